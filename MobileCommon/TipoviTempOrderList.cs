/*
 * Holds five string fields, K, G, IN, TP and TID, plus an integer T; TiketParoviJSMin keeps these
 * in its tipoviTemp list.
 */
namespace MobileCommon
{
    public class TipoviTempOrderList
    {
        public string K { get; set; }
        public string G { get; set; }
        public string IN { get; set; }
        public string TP { get; set; }
        public int T { get; set; }
        public string TID { get; set; }
    }
}
