/*
 * Live score record with short-coded fields: strings T1 and T2, several DateTime values (P, PP,
 * P2, PP2 and the nullable NU and NU2), nullable double T1K, T0K and T02, and many int and bool
 * fields. Where names match, LivescoreShortModel holds the dates as strings and these numbers as
 * decimals.
 */
using System;

namespace Mobile.Models
{
    public class LiveScore
    {
        public int RID { get; set; }
        public string T1 { get; set; }
        public string T2 { get; set; }
        public int S { get; set; }
        public int L { get; set; }
        public string LN { get; set; }
        /// <summary>
        /// P is a non-nullable DateTime, so when never set it is DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime P { get; set; }
        public string PD { get; set; }
        public string PT1 { get; set; }
        public string PT2 { get; set; }
        public string KT1 { get; set; }
        public string KT2 { get; set; }
        public int SID { get; set; }
        public string SET { get; set; }
        /// <summary>
        /// T1K, T0K and T02 are double? here, whereas LivescoreShortModel uses decimal? for the
        /// same names.
        /// </summary>
        public double? T1K { get; set; }
        public double? T0K { get; set; }
        public double? T02 { get; set; }
        public int SPID { get; set; }
        public int? N { get; set; }
        public DateTime? NU { get; set; }
        public int F { get; set; }
        public string IM { get; set; }
        public bool HHT { get; set; }
        public string CS { get; set; }
        public bool? HCS { get; set; }
        public int? CB { get; set; }
        public int CSL { get; set; }
        /// <summary>
        /// CNO is a string here but an int? in LivescoreShortModel.
        /// </summary>
        public string CNO { get; set; }
        public string SMK { get; set; }
        public string SP { get; set; }
        public int CT1 { get; set; }
        public int CT2 { get; set; }
        public DateTime PP { get; set; }
        public string ZU { get; set; }
        public DateTime P2 { get; set; }
        public DateTime PP2 { get; set; }
        public DateTime? NU2 { get; set; }
        public int TF { get; set; }
        public string GN { get; set; }
        public int? PID { get; set; }
        public bool? HET { get; set; }
        public bool? HP { get; set; }
        public int? PKT1 { get; set; }
        public int? PKT2 { get; set; }
        public int? ETPT1 { get; set; }
        public int? ETPT2 { get; set; }
    }
}
