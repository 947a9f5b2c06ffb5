/*
 * Extends ParTip with a single integer Count and nothing else.
 */
namespace MobileCommon
{
    public class ParTipStat : ParTip
    {
        public int Count { get; set; }
    }

}
