using System;
using System.Collections.Generic;

namespace MobileCommon
{
    /// <summary>
    /// One match of the offer with all its odds, as api/OfferEx sends it and the SQLite cache keeps it.
    /// </summary>
    public class ParSync
    {
        public int ParID { get; set; }
        public int Sifra { get; set; }
        public string ParNaziv { get; set; }
        public string ParKomentar { get; set; }
        public DateTime DatumNaIgranje { get; set; }
        public int SportID { get; set; }
        public int LigaID { get; set; }
        public string LigaNaziv { get; set; }
        public string LigaNazivWeb { get; set; }
        public string NazivGrupa { get; set; }
        public int BrojNaTipovi { get; set; }
        public bool isMin { get; set; }
        public string Uver { get; set; }
        public int? TezinskiFaktor { get; set; }
        public int? TezMaster { get; set; }
        public int? TezGrupa { get; set; }
        public int? TezLiga { get; set; }
        public List<ParTip> ParTipovi { get; set; }
    }
}
