/*
 * Defines the shapes of a whole ticket. TiketJS carries Uplata, the counts, the Sis string, a
 * token, several flags and a list of TiketParoviJS rows. Each row holds up to three numbered
 * slots, with parallel Z, T, K, T?ID, TID?, G and ELNeZemajZaMaxDobivka? fields for slots 1 to 3.
 */
using System;
using System.Collections.Generic;

namespace MobileCommon
{
    public class TiketJS
    {
        public decimal Uplata { get; set; }
        public int BrPar { get; set; }
        public int Fiks { get; set; }
        public string Sis { get; set; }
        public string AuthorizationToken { get; set; }
        /// <summary>
        /// No constructor creates this list, so it stays null unless assigned.
        /// </summary>
        public List<TiketParoviJS> tiketParovi { get; set; }
        public Int32 betType { get; set; }
		public bool PrifakjamPromenetiKvoti { get; set; }
		public bool PrifakjamPogolemiKvoti { get; set; }
        public int VaucherID { get; set; }
        public string uuid { get; set; }
        public long ticketSequence { get; set; }
        public string lng { get; set; }
        public bool IsFreeBet { get; set; }
    }

    public class TiketParoviJS
    {
        /// <summary>
        /// Every row field is a string except PID, DatumNaIgranje and the three flags, so the K, G
        /// and id values are held as text.
        /// </summary>
        public string Sifra { get; set; }
        public string PN { get; set; }
        public int PID { get; set; }
        public DateTime DatumNaIgranje { get; set; }
        public string Z1 { get; set; }
        public string T1 { get; set; }
        public string K1 { get; set; }
        public string Z2 { get; set; }
        public string T2 { get; set; }
        public string K2 { get; set; }
        public string Z3 { get; set; }
        public string T3 { get; set; }
        public string K3 { get; set; }
        public string T1ID { get; set; }
        public string T2ID { get; set; }
        public string T3ID { get; set; }
        public string TID1 { get; set; }
        public string TID2 { get; set; }
        public string TID3 { get; set; }
        public string L { get; set; }
        /// <summary>
        /// The flags match slots 1 to 3 by their numeric suffix, like the other numbered fields.
        /// </summary>
        public bool ELNeZemajZaMaxDobivka1 { get; set; }
        public bool ELNeZemajZaMaxDobivka2 { get; set; }
        public bool ELNeZemajZaMaxDobivka3 { get; set; }

        public string G1 { get; set; }
        public string G2 { get; set; }
        public string G3 { get; set; }
	}
}
