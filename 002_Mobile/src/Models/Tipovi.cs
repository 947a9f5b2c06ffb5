using Newtonsoft.Json;

namespace Mobile.Models
{
    /// <summary>
    /// One odd button of a match. The JSON names are those of the match-details object DataBroker builds.
    /// </summary>
    public class Tipovi
    {
        [JsonProperty("TNC")]
        public int TID { get; set; }
        [JsonProperty("TNP")]
        public string TP { get; set; }
        public int PID { get; set; }
        public string IN { get; set; }
        [JsonProperty("KV")]
        public string K { get; set; }
        public decimal? G { get; set; }
        public string Granica { get; set; }
        public int TO { get; set; }
        public bool IsSelected { get; set; }
        public string TPGDisplay { get; set; }
    }
}
