/*
 * Pairs an integer N with a decimal O, read from JSON keys N and O.
 */
using Newtonsoft.Json;

namespace Mobile.LiveModels
{
    public class RootS
    {
        [JsonProperty("N")]
        public int N { get; set; }

        [JsonProperty("O")]
        public decimal O { get; set; }
    }
}
