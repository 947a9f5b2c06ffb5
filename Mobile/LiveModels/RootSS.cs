/*
 * Holds N as a nullable long and O as a nullable decimal, so JSON nulls stay null.
 */
using Newtonsoft.Json;

namespace Mobile.LiveModels
{
    public class RootSS
    {
        [JsonProperty("N")]
        public long? N { get; set; }

        [JsonProperty("O")]
        public decimal? O { get; set; }
    }
}
