using System;
using System.Collections.ObjectModel;
using Mobile.Helpers;

namespace Mobile.Models
{
    /// <summary>
    /// A prematch match row of the league, sport and promoted lists, built by DataBroker.
    /// </summary>
    public class Pair
    {
        public int PID { get; set; }
        public string PN { get; set; }
        public DateTime DI { get; set; }
        public int S { get; set; }
        public int Sifra { get; set; }
        public string PK { get; set; }
        public string LN { get; set; }
        public int BT { get; set; }
        public int SID { get; set; }
        public string SN { get; set; }
        public string K0 { get; set; }
        public string K1 { get; set; }
        public string K2 { get; set; }
        public string K0Tid { get; set; }
        public string K2Tid { get; set; }
        public string KOver { get; set; }
        public string KUnder { get; set; }
        public string Border { get; set; }
        public bool IsTopBet { get; set; }
        public ObservableCollection<Tipovi> ListCoefficients { get; set; }

        /// <summary>The home and away sides of the match name "Host - Visitor".</summary>
        public string Host => PN?.Split(new[] { " - " }, 2, StringSplitOptions.None)[0];
        public string Visitor => PN != null && PN.Contains(" - ") ? PN.Split(new[] { " - " }, 2, StringSplitOptions.None)[1] : null;
        public string DisplayDI => CalculateDayOrDateMobile.CalculateDayOrDate(DI.ToString()) + ", " + DI.ToString("HH:mm");

        /// <summary>
        /// 0 three-way (1 X 2), 1 two-way (1 2), 2 one-way (1), 3 over/under (player props), by sport
        /// as the league and sport pages pick their columns.
        /// </summary>
        public int ThreeTwoOneWayOrOverUnder
        {
            get
            {
                if (SID == 37 || SID == 38 || SID == 39 || SID == 43 || SID == 45)
                    return 1;
                if (SID == 25)
                    return 2;
                if ((SID == 22 || SID == 7) && LN != null && LN.Contains("Player"))
                    return 3;
                return 0;
            }
        }
    }
}
