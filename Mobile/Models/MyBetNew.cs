/*
 * Bet ticket summary with ids, counts, placement date, nullable money amounts and coefficient,
 * status flags and tax fields held as strings.
 */
using System;

namespace Mobile.Models
{
    public class MyBetNew
    {
        public int tiketID { get; set; }
        public int statusInt { get; set; }
        public int broj { get; set; }
        public DateTime uplatenNa { get; set; }
        public int fiks { get; set; }
        public int kombinacii { get; set; }
        /// <summary>
        /// Money amounts are decimal?, so each may be null rather than zero when absent.
        /// </summary>
        public decimal? dobivkaMin { get; set; }
        public decimal? dobivkaMax { get; set; }
        public decimal? uplata { get; set; }
        public decimal? osnovica { get; set; }
        public decimal? isplata { get; set; }
        /// <summary>
        /// storniran, isLive and isLiveAll are bool?, so null is distinct from false.
        /// </summary>
        public bool? storniran { get; set; }
        public decimal? poeni { get; set; }
        public string statusCekanje { get; set; }
        public string sistemStr { get; set; }
        public decimal? vkupenKoeficient { get; set; }
        public bool? isLive { get; set; }
        public bool? isLiveAll { get; set; }
        /// <summary>
        /// The four tax fields are strings, so any arithmetic on them needs parsing first.
        /// </summary>
        public string taxPercent { get; set; }
        public string taxDeduction { get; set; }
        public string possibleTax { get; set; }
        public string taxType { get; set; }

    }
}
