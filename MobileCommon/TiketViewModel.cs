/*
 * Two ticket shapes: TiketTmplMin keeps Fiks, DobivkaMax and Uplata nullable, while TiketViewModel
 * holds non-nullable counterparts, so filling one from the other needs a default for missing
 * values.
 */
using System;

namespace MobileCommon
{
    public class TiketTmplMin
    {
        public int TiketId  { get; set; }
        public DateTime UplatenNa  { get; set; }
        public int? Fiks  { get; set; }
        public decimal? DobivkaMax  { get; set; }
        public decimal? Uplata  { get; set; }
        public string Kod { get; set; }

        public string Sistem { get; set; }
        //{{ LocaleTickets
        public Boolean IsLocale { get; set; }
        //}} LocaleTickets
        public string DisplayDI { get; set; }
    }
    public class TiketViewModel
    {
        public int TicketId { get; set; }
        public decimal VkupenKoeficient { get; set; }
        public decimal Uplata { get; set; }
        public decimal DobivkaMax { get; set; }
        public decimal DobivkaMin { get; set; }
        public string SistemStr { get; set; }
        public decimal Bonus { get; set; }
        public int Fiks { get; set; }
        public bool isLive { get; set; }
        public string TiketStatus { get; set; }
        public int StatusInt { get; set; }
        public int StatusCekanje { get; set; }
        /// <summary>
        /// ObservableCollection signals rows that are added, removed or replaced, but
        /// TiketParoviViewModel raises no change events, so edits to a row's own properties are not
        /// announced.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TiketParoviViewModel> TiketParovi { get; set; }
    }
}
