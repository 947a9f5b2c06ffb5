/*
 * Holds one display row of a ticket: a name, sport, date and result, plus three slots of odd data
 * whose properties share the suffix 1, 2 or 3. Properties with the same suffix describe the same
 * slot, and nothing here keeps them in step.
 */
using System;

namespace MobileCommon
{
    public class TiketParoviViewModel
    {
        public string NazivNaPar { get; set; }
        public int SportId { get; set; }
        public System.Nullable<System.DateTime> DatumNaIgranje { get; set; }


        public string DI { get; set; }
        public string Rezultat { get; set; }
        public bool isLive { get; set; }

        /// <summary>
        /// These flags are set apart from Kvota1 to Kvota3, so a slot can be visible while its odd
        /// is null.
        /// </summary>
        public bool isVisibleK1 { get; set; }
        public bool isVisibleK2 { get; set; }
        public bool isVisibleK3 { get; set; }

        /// <summary>
        /// When passed to OddsFormatters.FormatQuote(decimal?), a null odd prints as an empty
        /// string rather than "0.00".
        /// </summary>
        public System.Nullable<decimal> Kvota1 { get; set; }
        public System.Nullable<decimal> Kvota2 { get; set; }
        public System.Nullable<decimal> Kvota3 { get; set; }

        public bool Dobiten1 { get; set; }
        public bool Dobiten2 { get; set; }
        public bool Dobiten3 { get; set; }

        public bool Obraboteno1 { get; set; }
        public bool Obraboteno2 { get; set; }
        public bool Obraboteno3 { get; set; }

        /// <summary>
        /// Nullable, so each flag has a third, unset state besides true and false.
        /// </summary>
        public System.Nullable<bool> PonistenaKvota1 { get; set; }
        public System.Nullable<bool> PonistenaKvota2 { get; set; }
        public System.Nullable<bool> PonistenaKvota3 { get; set; }



        public string TipPecati1 { get; set; }
        public string TipPecati2 { get; set; }
        public string TipPecati3 { get; set; }

        public string TiketParStatus1 { get; set; }
        public string TiketParStatus2 { get; set; }
        public string TiketParStatus3 { get; set; }

        public int Tip1ID { get; set; }
        public int Tip2ID { get; set; }
        public int Tip3ID { get; set; }

        //{{ webNaziv
        public string IgriWebNaziv1 { get; set; }
        public string IgriWebNaziv2 { get; set; }
        public string IgriWebNaziv3 { get; set; }
        //}} webNaziv

        public decimal granica1 { get; set; }
        public decimal granica2 { get; set; }
        public decimal granica3 { get; set; }

        public string ParInfo { get; set; }
        public string StatusStr { get; set; }
        public string SystemHeader { get; set; }
        public bool SystemHeaderShown { get; set; }
        public int TiketHeaderHeight { get; set; }
        /// <summary>
        /// The heights are plain integers; no unit or range is enforced here.
        /// </summary>
        public int TiketRowHeight1 { get; set; }
        public int TiketRowHeight2 { get; set; }
        public int TiketRowHeight3 { get; set; }

        public int ParID { get; set; }
    }
}
