using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Mobile.Models
{
    /// <summary>
    /// A match with its game groups, read from the object DataBroker.CheckIsParMin builds.
    /// </summary>
    public class Par
    {
        public int PID { get; set; }
        public string PN { get; set; }
        public DateTime DI { get; set; }
        public int S { get; set; }
        public string LN { get; set; }
        [JsonProperty("SID")]
        public int SportId { get; set; }
        [JsonProperty("IGTG")]
        public List<TipoviGroups> TGroups { get; set; }

        /// <summary>The header of the match-details page, as Pair shows it.</summary>
        public string Host => Pair.HostOf(PN);
        public string Visitor => Pair.VisitorOf(PN);
        public string DisplayDI => Pair.DisplayOf(DI);
    }
}
