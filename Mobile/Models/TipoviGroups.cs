using System.Collections.Generic;
using Newtonsoft.Json;

namespace Mobile.Models
{
    /// <summary>
    /// One game group of the match-details page.
    /// </summary>
    public class TipoviGroups
    {
        [JsonProperty("N")]
        public string IN { get; set; }
        [JsonProperty("NSF")]
        public List<Tipovi> T { get; set; }
        [JsonProperty("W")]
        public int IWGID { get; set; }
        public int IWID { get; set; }
    }
}
