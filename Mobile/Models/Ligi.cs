/*
 * Flat record for one league keyed by LigaId, the only non-nullable value; every int? and bool?
 * field and each string may be null, so readers must handle absent values.
 */
namespace Mobile.Models
{
   public class Ligi
    {
        public int LigaId { get; set; }
        public string Naziv { get; set; }
        public string NazivBilten { get; set; }
        public int? Sifra { get; set; }
        public int? Opseg { get; set; }
        public int? SportId { get; set; }
        public bool? Statistika { get; set; }
        public string Komentar { get; set; }
        public int? OrderNumber { get; set; }
        public int? TezMaster { get; set; }
        public int? TezGrupa { get; set; }
        public int? TezLiga { get; set; }
        public string NazivGrupa { get; set; }
        /// <summary>
        /// EPopularna is a bool?, so null is distinct from false.
        /// </summary>
        public bool? EPopularna { get; set; }
        public string Naziv2Chars { get; set; }
        public string NazivWeb { get; set; }
        public int? UrnekBiltenId { get; set; }
        public int? LigiGrupaId { get; set; }
    }
}
