/*
 * Declares JSON shapes read with Newtonsoft.Json, mapping short wire keys to properties through
 * JsonProperty. M holds MS, an array of RootS and two optional strings. H derives SportID, Host
 * and Visitor from S and ParNaziv on each read. P picks serve icons from S and SportId, and the
 * caller must set SportId because it is not in the JSON.
 */
using Mobile.Helpers;
using Mobile.Enums;
using Newtonsoft.Json;

namespace Mobile.LiveModels
{
    public class M
    {
        [JsonProperty("MS")]
        public string MS { get; set; }

        [JsonProperty("S")]
        public RootS[] S { get; set; }

        /// <summary>
        /// With NullValueHandling.Ignore, B and R are left out of the output when null on
        /// serialization, and a JSON null is skipped on reading, keeping the current value.
        /// </summary>
        [JsonProperty("B", NullValueHandling = NullValueHandling.Ignore)]
        public string B { get; set; }

        [JsonProperty("R", NullValueHandling = NullValueHandling.Ignore)]
        public string R { get; set; }
    }

    public class H
    {
        [JsonProperty("Sifra")]
        public int Sifra { get; set; }

        [JsonProperty("EID")]
        public long Eid { get; set; }

        [JsonProperty("ES")]
        public string Es { get; set; }

        [JsonProperty("LigaNaziv")]
        public string LigaNaziv { get; set; }

        [JsonProperty("Pocetok")]
        public string Pocetok { get; set; }

        [JsonProperty("ParNaziv")]
        public string ParNaziv { get; set; }

        [JsonProperty("SLID")]
        public int Slid { get; set; }

        [JsonProperty("S")]
        public string S { get; set; }

        [JsonProperty("NG")]
        public string Ng { get; set; }

        [JsonProperty("N2")]
        public string N2 { get; set; }

        [JsonProperty("PID")]
        public int Pid { get; set; }

        [JsonProperty("BM")]
        public long[] Bm { get; set; }

        [JsonProperty("marketcounter")]
        public long? Marketcounter { get; set; }

        [JsonProperty("OC")]
        public long? Oc { get; set; }

        /// <summary>
        /// Recomputed on each read from S through FromShortSportToIntSportID, so it follows any
        /// change to S.
        /// </summary>
        public int SportID => FromShortSportToIntSportID.ConvertSportShortToInt(S);

        /// <summary>
        /// Host is not trimmed, while Visitor drops leading spaces: "Alpha : Beta" gives "Alpha "
        /// and "Beta". A null ParNaziv gives null; without ':' Visitor throws
        /// IndexOutOfRangeException.
        /// </summary>
        public string Host => ParNaziv?.Split(':')[0];

        public string Visitor => ParNaziv?.Split(':')[1].TrimStart();
    }

    public class P
    {
        // not in received json
        public int SportId { get; set; }
        [JsonProperty("N")]
        public string N { get; set; }

        [JsonProperty("S", NullValueHandling = NullValueHandling.Ignore)]
        public string S { get; set; }

        /// <summary>
        /// S "A" puts the serve icon on the host and S "H" on the visitor. The tennis ball is
        /// chosen only when SportId equals EnumSport.Tennis; every other SportId gets the
        /// volleyball image.
        /// </summary>
        public string HostServeIcon
        {
            get
            {
                if (S == "A")
                {
                    if (SportId == (int)EnumSport.Tennis)
                        return "tennis_ball.webp";
                    return "volleyball_ball.png";
                }
                else
                {
                    return null;
                }
            }
        }
        public string VisitorServeIcon
        {
            get
            {
                if (S == "H")
                {
                    if (SportId == (int)EnumSport.Tennis)
                        return "tennis_ball.webp";
                    return "volleyball_ball.png";
                }
                else
                {
                    return null;
                }
            }
        }

        [JsonProperty("T", NullValueHandling = NullValueHandling.Ignore)]
        public T T { get; set; }
    }
}
