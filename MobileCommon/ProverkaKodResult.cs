/*
 * Pairs a Success flag with a message string.
 */
namespace MobileCommon
{
    public class ProverkaKodResult
    {
        public bool Success { get; set; }
        public string message { get; set; }
    }
}
