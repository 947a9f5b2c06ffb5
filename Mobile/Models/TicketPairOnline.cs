/*
 * One bindable ticket row. Each of the three tip slots is a parallel set of numbered fields: id,
 * odd, printed text, game name, limit and two flags. Only Rezultat raises change notifications, so
 * a changed result updates a bound view, while changes to any other property after binding do not
 * reach it.
 */
using System;

namespace Mobile.Models
{
    /// <summary>
    /// One pair of an online ticket with up to three tips.
    /// </summary>
    public class TicketPairOnline : MvvmHelpers.ObservableObject
    {
        /// <summary>
        /// Backing field for Rezultat, written through SetProperty so PropertyChanged fires only
        /// when the value actually changes.
        /// </summary>
        string rezultat;

        public string NazivNaPar { get; set; }
        public string ParInfo { get; set; }
        public string sifraNaziv { get; set; }
        public DateTime datumNaIgranje { get; set; }
        public string Rezultat { get => rezultat; set => SetProperty(ref rezultat, value); }
        public bool isLive { get; set; }
        public int Tip1Id { get; set; }
        public int Tip2Id { get; set; }
        public int Tip3Id { get; set; }
        /// <summary>
        /// The odds are nullable so an unused slot can carry no odd, while the granica limits are
        /// plain decimals that read 0 when unset.
        /// </summary>
        public decimal? Kvota1 { get; set; }
        public decimal? Kvota2 { get; set; }
        public decimal? Kvota3 { get; set; }
        public string TipPecati1 { get; set; }
        public string TipPecati2 { get; set; }
        public string TipPecati3 { get; set; }
        public string IgriWebNaziv1 { get; set; }
        public string IgriWebNaziv2 { get; set; }
        public string IgriWebNaziv3 { get; set; }
        public decimal granica1 { get; set; }
        public decimal granica2 { get; set; }
        public decimal granica3 { get; set; }
        /// <summary>
        /// Each slot has a dobien and an obraboteno flag; both default to false.
        /// </summary>
        public bool dobien1 { get; set; }
        public bool dobien2 { get; set; }
        public bool dobien3 { get; set; }
        public bool obraboteno1 { get; set; }
        public bool obraboteno2 { get; set; }
        public bool obraboteno3 { get; set; }
        public string SystemHeader { get; set; }
        public bool SystemHeaderShown { get; set; }
        /// <summary>
        /// The header height and three row heights are plain ints stored on the row, so each row
        /// carries its own sizes.
        /// </summary>
        public int TiketHeaderHeight { get; set; }
        public int TiketRowHeight1 { get; set; }
        public int TiketRowHeight2 { get; set; }
        public int TiketRowHeight3 { get; set; }
    }
}
