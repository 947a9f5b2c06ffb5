using System;
using System.Collections.ObjectModel;
using Mobile.Helpers;

namespace Mobile.Models
{
    /// <summary>
    /// A prematch match row of the league, sport and promoted lists, built by DataBroker.
    /// </summary>
    public class Pair : MvvmHelpers.ObservableObject
    {
        string k0, k1, k2, kOver, kUnder, border;
        ObservableCollection<Tipovi> listCoefficients;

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
        public string K0 { get => k0; set => SetProperty(ref k0, value); }
        public string K1 { get => k1; set => SetProperty(ref k1, value); }
        public string K2 { get => k2; set => SetProperty(ref k2, value); }
        public string K0Tid { get; set; }
        public string K2Tid { get; set; }
        public string KOver { get => kOver; set => SetProperty(ref kOver, value); }
        public string KUnder { get => kUnder; set => SetProperty(ref kUnder, value); }
        public string Border { get => border; set => SetProperty(ref border, value); }
        public bool IsTopBet { get; set; }
        public ObservableCollection<Tipovi> ListCoefficients { get => listCoefficients; set => SetProperty(ref listCoefficients, value); }

        /// <summary>The home and away sides of the match name "Host : Visitor", split as the live models split it.</summary>
        public string Host => HostOf(PN);
        public string Visitor => VisitorOf(PN);
        public string DisplayDI => DisplayOf(DI);

        internal static string HostOf(string pn) => pn?.Split(':')[0].TrimEnd();
        internal static string VisitorOf(string pn) => pn != null && pn.Contains(":") ? pn.Split(':')[1].TrimStart() : null;
        internal static string DisplayOf(DateTime di) => CalculateDayOrDateMobile.CalculateDayOrDate(di.ToString()) + ", " + di.ToString("HH:mm");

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
