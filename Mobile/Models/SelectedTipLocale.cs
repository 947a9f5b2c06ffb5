using SQLite;

namespace Mobile.Models
{
    /// <summary>
    /// One local row per selected tip, holding pair and tip IDs plus a live flag.
    /// </summary>
    public class SelectedTipLocale
    {
        [PrimaryKey, AutoIncrement]
        public int ID {get; set;}
        public int ParId { get; set; }
        public int TipId { get; set; }
        public decimal? Border { get; set; } // Na tipovi koi vo svojot sostav imaat border vrednost
        public bool IsLive { get; set; }
    }
}
