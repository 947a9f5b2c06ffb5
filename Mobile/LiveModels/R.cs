/*
 * Holds a live result message whose fields are host-visitor strings read from short JSON keys,
 * with computed properties that split those strings on '-'. G, S and P give string parts, and Rc
 * gives integer red-card counts; C, Yc and Pn are kept as raw strings. Null JSON values are
 * ignored, so a field left out stays null and its computed parts return null, or 0 for red cards.
 */
using Newtonsoft.Json;

namespace Mobile.LiveModels
{ 
    public class R
    {
        [JsonProperty("G", NullValueHandling = NullValueHandling.Ignore)]
        public string G { get; set; }

        public string ResultGameHost 
        {
            get
            {
                if (this.G != null)
                {
                    // Example: a G of "2-1" gives host "2" and visitor "1"; any text after a
                    // second '-' is ignored by both parts.
                    return this.G.Split('-')[0];
                }
                return null;
            }
        }

        public string ResultGameVisitor
        {
            get
            {
                if (this.G != null)
                {
                    // Index 1 needs a '-' in G; a value without one throws
                    // IndexOutOfRangeException.
                    return this.G.Split('-')[1];
                }
                return null;
            }
        }

        [JsonProperty("C", NullValueHandling = NullValueHandling.Ignore)]
        public string C { get; set; }

        [JsonProperty("RC", NullValueHandling = NullValueHandling.Ignore)]
        public string Rc { get; set; }

        /// <summary>
        /// Plain settable values that are not derived from Rc, unlike RedCardsHost and
        /// RedCardsVisitor, which compute from Rc.
        /// </summary>
        public string NumberOfRedCardHost { get; set; }
        public string NumberOfRedCardVisitor { get; set; }

        public int RedCardsHost
        {
            get {
                if(this.Rc != null)
                {
                   // int.Parse throws FormatException when the part is not a number, for example
                   // the host part of an Rc of "x-1".
                   return int.Parse(this.Rc.Split('-')[0].TrimStart());
                }
                return 0;
            }
        }

        public int RedCardsVisitor
        {
            get
            {
                if (this.Rc != null)
                {
                    return int.Parse(this.Rc.Split('-')[1].TrimStart());
                }
                return 0;
            }
        }

        [JsonProperty("YC", NullValueHandling = NullValueHandling.Ignore)]
        public string Yc { get; set; }

        [JsonProperty("S", NullValueHandling = NullValueHandling.Ignore)]
        public string S { get; set; }

        public string ResultSetHost
        {
            get
            {
                if (this.S != null)
                {
                    return this.S.Split('-')[0];
                }
                return null;
            }
        }

        public string ResultSetVisitor
        {
            get
            {
                if (this.S != null)
                {
                    return this.S.Split('-')[1];
                }
                return null;
            }
        }

        [JsonProperty("P", NullValueHandling = NullValueHandling.Ignore)]
        public string P { get; set; }

        public string ResultPointHost
        {
            get
            {
                if (this.P != null)
                {
                    return this.P.Split('-')[0];
                }
                return null;
            }
        }

        public string ResultPointVisitor
        {
            get
            {
                if (this.P != null)
                {
                    return this.P.Split('-')[1];
                }
                return null;
            }
        }

        [JsonProperty("PN", NullValueHandling = NullValueHandling.Ignore)]
        public string Pn { get; set; }
    }
}
