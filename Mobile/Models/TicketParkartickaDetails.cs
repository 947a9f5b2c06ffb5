/*
 * A plain ticket-pair record with camelCase names and no change notifications, unlike
 * TicketPairOnline. Its three tip slots are parallel numbered fields, so slot 2 reads tip2ID,
 * kvota2, granica2, dobiten2 and obraboteno2 together.
 */
using System;

namespace Mobile.Models
{
    /// <summary>
    /// One pair of a shop ("karticka") ticket with up to three tips.
    /// </summary>
    public class TicketParkartickaDetails
    {
        public int parID { get; set; }
        public string nazivNaPar { get; set; }
        public string parInfo { get; set; }
        public int sportId { get; set; }
        /// <summary>
        /// SportIcon is stored as text next to the numeric sportId.
        /// </summary>
        public string SportIcon { get; set; }
        public DateTime datumNaIgranje { get; set; }
        public string rezultat { get; set; }
        public bool isLive { get; set; }
        public bool IsFinished { get; set; }
        /// <summary>
        /// StatusID is nullable, so a pair can carry no status at all, unlike the tip ids, which
        /// read 0 when unset.
        /// </summary>
        public int? StatusID { get; set; }
        public int tip1ID { get; set; }
        public int tip2ID { get; set; }
        public int tip3ID { get; set; }
        public string tipPecati1 { get; set; }
        public string tipPecati2 { get; set; }
        public string tipPecati3 { get; set; }
        public string igriWebNaziv1 { get; set; }
        public string igriWebNaziv2 { get; set; }
        public string igriWebNaziv3 { get; set; }
        /// <summary>
        /// The odds are nullable per slot, while the granica limits and the flags have non-null
        /// defaults of 0 and false.
        /// </summary>
        public decimal? kvota1 { get; set; }
        public decimal? kvota2 { get; set; }
        public decimal? kvota3 { get; set; }
        public decimal granica1 { get; set; }
        public decimal granica2 { get; set; }
        public decimal granica3 { get; set; }
        public bool dobiten1 { get; set; }
        public bool dobiten2 { get; set; }
        public bool dobiten3 { get; set; }
        public bool obraboteno1 { get; set; }
        public bool obraboteno2 { get; set; }
        public bool obraboteno3 { get; set; }
        /// <summary>
        /// There is a single status string, numbered 1, alongside the three-slot tip fields.
        /// </summary>
        public string tiketParStatus1 { get; set; }
        public string systemHeader { get; set; }
        public bool systemHeaderShown { get; set; }
        /// <summary>
        /// The header height and row heights are plain ints stored on each pair record.
        /// </summary>
        public int tiketHeaderHeight { get; set; }
        public int tiketRowHeight1 { get; set; }
        public int tiketRowHeight2 { get; set; }
        public int tiketRowHeight3 { get; set; }
    }
}
