namespace MobileCommon
{
    /// <summary>
    /// One odd of a match inside ParSync.ParTipovi / ParMin.ParTipovi.
    /// </summary>
    public class ParTip
    {
        public int ParID { get; set; }
        public int TipID { get; set; }
        public decimal Kvota { get; set; }
        public decimal? Granica { get; set; }
        public int TipOrder { get; set; }
        public int IgraWebID { get; set; }
    }
}
