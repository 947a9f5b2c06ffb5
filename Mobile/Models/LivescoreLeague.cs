/*
 * League entry for livescore lists, with a flag Image and a combined key.
 */
using Xamarin.Forms;

namespace Mobile.Models
{
    public class LivescoreLeague
    {
        public int SID { get; set; }
        public string LeagueName { get; set; }
        /// <summary>
        /// Joins SID and LeagueName with a comma, so SID 3 with "Cup" gives "3,Cup"; a comma inside
        /// the name makes splitting it ambiguous.
        /// </summary>
        public string LNAndSID
        {
            get
            {
                return SID.ToString() + "," + LeagueName;
            }
        }
        public Image CountryFlag { get; set; }
        public int LeagueID { get; set; }
    }
}
