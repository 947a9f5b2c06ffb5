/*
 * Data holder for one bet ticket's details, where the ids, counts, amounts and flags are nullable
 * and so may each be absent, plus an observable collection of TicketParkartickaDetails items.
 */
using System.Collections.ObjectModel;

namespace Mobile.Models
{
    public class BetTicketDetailsKarticka
    {
        public int? ticketId { get; set; }
        public int? statusInt { get; set; }
        public int? fiks { get; set; }
        public decimal? dobivkaMin { get; set; }
        public decimal? dobivkaMax { get; set; }
        public decimal? uplata { get; set; }
        public decimal? bonus { get; set; }
        public string sistemStr { get; set; }
        public string tiketStatus { get; set; }
        public bool? isLive { get; set; }
        public decimal? isplata { get; set; }
        /// <summary>
        /// Being an ObservableCollection, adding or removing items raises change notifications to
        /// any bound view.
        /// </summary>
        public ObservableCollection<TicketParkartickaDetails> tiketParovi { get; set; }
    }
}
