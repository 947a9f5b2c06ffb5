/*
 * Mostly nullable variant of the live score record: fields that are DateTime in LiveScore (P, PP,
 * P2, PP2, NU, NU2) are strings here, and T1K, T0K and T02 are decimal?. Every bool is nullable,
 * and SPID and PID are the only non-nullable ints.
 */
namespace Mobile.Models
{
    public class LivescoreShortModel
    {
        public int? RID { get; set; }
        public string T1 { get; set; }
        public string T2 { get; set; }
        public int? S { get; set; }
        public int? L { get; set; }
        public string LN { get; set; }
        /// <summary>
        /// P is kept as text, so any parsing into a date happens outside this class.
        /// </summary>
        public string P { get; set; }
        public string PD { get; set; }
        public string PT1 { get; set; }
        public string PT2 { get; set; }
        public string KT1 { get; set; }
        public string KT2 { get; set; }
        public int? SID { get; set; }
        public string SET { get; set; }
        public decimal? T1K { get; set; }
        public decimal? T0K { get; set; }
        public decimal? T02 { get; set; }
        public int SPID { get; set; }
        public int? N { get; set; }
        public string NU { get; set; }
        public int? F { get; set; }
        public string IM { get; set; }
        public bool? HHT { get; set; }
        public string CS { get; set; }
        public bool? HCS { get; set; }
        public int? CB { get; set; }
        public int? CSL { get; set; }
        /// <summary>
        /// CNO is an int? here, while LiveScore holds it as a string.
        /// </summary>
        public int? CNO { get; set; }
        public string SMK { get; set; }
        public string SP { get; set; }
        public int? CT1 { get; set; }
        public int? CT2 { get; set; }
        public string PP { get; set; }
        public string ZU { get; set; }
        public string P2 { get; set; }
        public string PP2 { get; set; }
        public string NU2 { get; set; }
        public int? TF { get; set; }
        public string GN { get; set; }
        /// <summary>
        /// PID defaults to 0 when absent, unlike the nullable fields around it.
        /// </summary>
        public int PID { get; set; }
        public bool? HET { get; set; }
        public bool? HP { get; set; }
        public int? PKT1 { get; set; }
        public int? PKT2 { get; set; }
        public int? ETPT1 { get; set; }
        public int? ETPT2 { get; set; }
    }
}
