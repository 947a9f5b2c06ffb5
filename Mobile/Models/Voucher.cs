/*
 * Holds one voucher's data and builds three translated display strings from it on each read.
 */
using System;
using Mobile.Helpers;
using Xamarin.Forms;

namespace Mobile.Models
{
    public class Voucher
    {
        public int SerijaVaucherID { get; set; }
        public Guid? KartickaKod { get; set; }
        public int? PotekloTiketID { get; set; }
        /// <summary>
        /// Formats IznosVaucer with two decimals, so 12.5 shows as "12.50" after the translated
        /// label; a null amount leaves the number empty.
        /// </summary>
        public string Amount { get => $"{TranslationsStatic.CheckGetTranslation("Mobile.Amount")}: {string.Format("{0:0.00}", IznosVaucer)}"; }
        /// <summary>
        /// Uses VaznostSerija when set, else CreatedDate plus 60 days. With both null,
        /// CreatedDate.Value throws InvalidOperationException.
        /// </summary>
        public string ValidUntill { get => $"{TranslationsStatic.CheckGetTranslation("MTVaznost")}: {(VaznostSerija is null ? CreatedDate.Value.AddDays(60) : VaznostSerija):dd.MM.yyyy}";}
        public string IssuedOn { get => $"{TranslationsStatic.CheckGetTranslation("MTDatum")}: {CreatedDate:dd.MM.yyyy}";}

        public byte? Vauceri { get; set; }
        public decimal? IznosVaucer { get; set; }
        public DateTime? VaznostSerija { get; set; }
        public byte? IskoristeniVauceri { get; set; }
        public DateTime? PosledenVaucer { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? ValidationDate { get; set; }
        public string WVTipNaziv { get; set; }
        /// <summary>
        /// A null IznosVaucer gives an empty number, so the text starts with a space.
        /// </summary>
        public string BetslipNaziv { get { return IznosVaucer.ToString() + " " + ValidUntill ; } }
        public bool IskoristenDnevenVaucer { get; set; }
    }
}
