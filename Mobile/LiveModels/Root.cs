/*
 * Deserialization root for one live message: it maps single-letter JSON keys to nested parts,
 * holds S as an array of R results, and carries a receive timestamp.
 */
using System;
using Newtonsoft.Json;

namespace Mobile.LiveModels
{
    public class Root
    {
        [JsonProperty("H")]
        public H H { get; set; }

        [JsonProperty("P")]
        public P P { get; set; }

        [JsonProperty("R")]
        public R R { get; set; }

        [JsonProperty("S")]
        public R[] S { get; set; }

        [JsonProperty("M")]
        public M[] M { get; set; }

        [JsonProperty("TimeStampReceived")]
        public DateTime TimeStampReceived { set; get; }
    }
}
