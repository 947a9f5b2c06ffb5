/*
 * Defines a flat ticket row with three numbered slots of Kvota, IgraNaziv, TipNaziv, TipID and
 * Granica values. TiketParoviTmplMinViewModel groups such rows together with a Fiks count and a
 * Sistem string.
 */
using System;
using System.Collections.Generic;

namespace MobileCommon
{
    public class TiketParoviTmplMin
    {
        public int ParId { get; set; }
        public int TiketParId { get; set; }
        /// <summary>
        /// TiketId, the Kvota values, the Granica values and DatumNaIgranje are nullable. The TipID
        /// fields are plain ints and read 0 when not set.
        /// </summary>
        public int? TiketId { get; set; }
        public string NazivNaPar { get; set; }
        public Decimal? Kvota1 { get; set; }
        public Decimal? Kvota2 { get; set; }
        public Decimal? Kvota3 { get; set; }
        public string IgraNaziv1 { get; set; }
        public string IgraNaziv2 { get; set; }
        public string IgraNaziv3 { get; set; }
        public string TipNaziv1 { get; set; }
        public string TipNaziv2 { get; set; }
        public string TipNaziv3 { get; set; }
        public int TipID1 { get; set; }
        public int TipID2 { get; set; }
        public int TipID3 { get; set; }
        public decimal? Granica1 { get; set; }
        public decimal? Granica2 { get; set; }
        public decimal? Granica3 { get; set; }
        public DateTime? DatumNaIgranje { get; set; }
    }

    public class TiketParoviTmplMinViewModel
    {
        /// <summary>
        /// Fiks and Sistem sit beside the row list and are not derived from it.
        /// </summary>
        public int Fiks { get; set; }
        public string Sistem { get; set; }
        public List<TiketParoviTmplMin> TiketParoviTmpl { get; set; }
    }
}
