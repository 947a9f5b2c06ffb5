/*
 * Extends ParMin with a Count and a list of ParTipStat entries.
 */
using System.Collections.Generic;

namespace MobileCommon
{
    public class ParMinStat : ParMin
    {
        public int Count { get; set; }
        public List<ParTipStat> ParTipovi { get; set; }
    }
}
