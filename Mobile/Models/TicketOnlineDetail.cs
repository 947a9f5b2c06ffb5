using System.Collections.ObjectModel;

namespace Mobile.Models
{
    /// <summary>
    /// An online ticket with its pairs, as the server sends it.
    /// </summary>
    public class TicketOnlineDetail
    {
        public int? StatusInt { get; set; }
        public int Fiks { get; set; }
        public int Kombinacii { get; set; }
        public string SistemStr { get; set; }
        public decimal? Uplata { get; set; }
        public decimal? DobivkaMin { get; set; }
        public decimal? DobivkaMax { get; set; }
        public decimal? Isplata { get; set; }
        public ObservableCollection<TicketPairOnline> TiketParovi { get; set; }
    }

    /// <summary>
    /// The online ticket shown on its details page.
    /// </summary>
    public class TicketOnline : TicketOnlineDetail
    {
    }
}
