/*
 * Holds one match with its odds, with fewer fields than ParSync, which adds LigaID, ParKomentar,
 * LigaNazivWeb, NazivGrupa, isMin, Uver and the Tez fields.
 */
using System;
using System.Collections.Generic;

namespace MobileCommon
{
    /// <summary>
    /// Compact match of the promoted and last-minute lists.
    /// </summary>
    public class ParMin
    {
        public int ParID { get; set; }
        public int Sifra { get; set; }
        public string ParNaziv { get; set; }
        public string LigaNaziv { get; set; }
        public int BrojNaTipovi { get; set; }
        public DateTime DatumNaIgranje { get; set; }
        public int SportID { get; set; }
        public List<ParTip> ParTipovi { get; set; }
    }
}
