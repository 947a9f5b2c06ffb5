/*
 * Holds two strings read from the JSON keys M and S.
 */
using Newtonsoft.Json;

namespace Mobile.LiveModels
{
    public class T
    {
        [JsonProperty("M")]
        public string M { get; set; }

        [JsonProperty("S")]
        public string S { get; set; }
    }
}
