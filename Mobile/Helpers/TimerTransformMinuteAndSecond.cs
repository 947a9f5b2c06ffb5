/*
 * Formats live match status text for football, basketball and ice hockey from a period code and a
 * clock string, using translated labels, and builds a per-period result list. Finished and break
 * codes give a label alone or with a fixed 00:00. Running periods give a period label joined to
 * the clock by two spaces, and unknown codes are shown as received. The translated labels are
 * cached in static fields shared by every method.
 */
using Mobile.LiveModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms.Internals;

namespace Mobile.Helpers
{
    public static class TimerTransformMinuteAndSecond
    {
        /// <summary>
        /// Static initializers read TranslationsStatic once, when the class is first used, so the
        /// labels keep the values in effect at that moment.
        /// </summary>
        static string poluvreme = TranslationsStatic.Poluvreme;
        static string kraj = TranslationsStatic.EndGameTrans;
        static string prvoPoluvreme = TranslationsStatic.PrvoPoluvreme;
        static string vtoroPoluvreme = TranslationsStatic.Vtoropol;
        static string tretina = TranslationsStatic.Tretina;
        static string cetvrtina = TranslationsStatic.Cetvrtina;
        static string prodolzenie = TranslationsStatic.Prodolzenie;

        static string krajprvatretina = TranslationsStatic.lbP1_END;
        static string krajvtoratretina = TranslationsStatic.lbP2_END;
        static string krajtretatretina = TranslationsStatic.lbP3_END;

        static string krajprvacetvrtina = TranslationsStatic.lbQ1_END;
        static string krajvtoracetvrtina = TranslationsStatic.lbQ2_END;
        static string krajtretacetvrtina = TranslationsStatic.lbQ3_END;
        /// <summary>
        /// Football puts the clock before the period, e.g. ("SH", "67:12") gives "67:12  " followed
        /// by the second-half label.
        /// </summary>
        public static string TransformTimerCaseFootball(string actualPeriod, string tsfootball)
        {
            //Set on defaul F String
            StringBuilder sb = new StringBuilder("");
            //Switch case for live betting for Football
            if (actualPeriod == "F" || actualPeriod == "HT" || actualPeriod == "ETHT" || actualPeriod == "ETF" || actualPeriod == "P")
            {
                // These codes are states without a running clock, so tsfootball is not shown; "P"
                // outputs the fixed word Penalties.
                if (actualPeriod == "F")
                {
                    sb.Append(kraj);
                }
                else if (actualPeriod == "HT")
                {
                    sb.Append(poluvreme);
                }
                else if (actualPeriod == "ETHT")
                {
                    sb.Append("ET ");
                    sb.Append(poluvreme);
                }
                else if (actualPeriod == "ETF")
                {
                    sb.Append("ET ");
                    sb.Append(kraj);
                }
                else
                {
                    sb.Append("Penalties");
                }             
            }
            else
            {
                //Match without break
                if (actualPeriod == "FH")
                {
                    actualPeriod = prvoPoluvreme;
                }
                else if (actualPeriod == "SH")
                {
                    actualPeriod = vtoroPoluvreme;
                }
                else if (actualPeriod == "FET")
                {
                    actualPeriod = "ET 1-" + prodolzenie;
                }
                else if (actualPeriod == "SET")
                {
                    actualPeriod = "ET 2-" + prodolzenie; 
                }
                // Codes other than FH, SH, FET and SET are appended as received; the clock comes
                // first, then two spaces, then the period.
                sb.Append(tsfootball);
                sb.Append("  ");
                sb.Append(actualPeriod);
            }
            return sb.ToString();
        }


        /// <summary>
        /// Basketball puts the period before the clock, e.g. ("Q3", "05:41") gives "3 " plus the
        /// quarter label, two spaces, then "05:41".
        /// </summary>
        public static string TransformTimerCaseBasketball(string actualPeriod, string tsbasketball)
        {
            StringBuilder sb = new StringBuilder("");
            //Switch case for live betting for Basketball
            //Nested switch case
            if (actualPeriod.Contains("END") || actualPeriod == "F")
            {
                // Any code containing END lands here; the four known quarter ends add a fixed
                // 00:00, and other END codes are returned as received without the clock.
                if (actualPeriod == "F")
                {
                    sb.Append(kraj);
                }
                else if (actualPeriod == "1Q_END")
                {
                    sb.Append(krajprvacetvrtina);
                    sb.Append("  00:00");
                }
                else if (actualPeriod == "2Q_END")
                {
                    sb.Append(krajvtoracetvrtina);
                    sb.Append("  00:00");
                }
                else if (actualPeriod == "3Q_END")
                {
                    sb.Append(krajtretacetvrtina);
                    sb.Append(" 00:00");
                }
                else if (actualPeriod == "4Q_END")
                {
                    // The fourth quarter end reads "4  <quarter>  00:00 <end>" rather than using a
                    // dedicated end label.
                    sb.Append("4  ");
                    sb.Append(cetvrtina);
                    sb.Append("  00:00 ");
                    sb.Append(kraj);
                }
                else
                {
                    sb.Append(actualPeriod);
                }
                // Returns early so tsbasketball is not added to a finished or ended period.
                return sb.ToString();
            }
            else
            {
                //Not nested switch case
                if (actualPeriod == "Q1")
                {
                    sb.Append("1 ");
                    sb.Append(cetvrtina);
                }
                else if (actualPeriod == "Q2")
                {
                    sb.Append("2 ");
                    sb.Append(cetvrtina);
                }
                else if (actualPeriod == "Q3")
                {
                    sb.Append("3 ");
                    sb.Append(cetvrtina);
                }
                else if (actualPeriod == "Q4")
                {
                    sb.Append("4 ");
                    sb.Append(cetvrtina);
                }
                else
                {
                    // Codes other than Q1–Q4 are shown as received, still followed by the clock.
                    sb.Append(actualPeriod);
                }
                sb.Append("  ");
                sb.Append(tsbasketball);
            }



            return sb.ToString();
        }

        /// <summary>
        /// Mirrors the basketball layout with thirds: P1–P3 become "n &lt;third&gt;", and
        /// P1_END–P3_END become the matching end label plus 00:00.
        /// </summary>
        public static string TransformTimerCaseIceHockey(string actualPeriod, string tshockey)
        {
            StringBuilder sb = new StringBuilder("");
            //Switch case for live betting for Ice hockey
            //Nested switch case
            if (actualPeriod.Contains("END") || actualPeriod == "F")
            {
                if (actualPeriod == "F")
                {
                    sb.Append(kraj);
                }
                else if (actualPeriod == "P1_END")
                {
                    sb.Append(krajprvatretina);
                    sb.Append("  00:00");
                }
                else if (actualPeriod == "P2_END")
                {
                    sb.Append(krajvtoratretina);
                    sb.Append("  00:00");
                }
                else if (actualPeriod == "P3_END")
                {
                    sb.Append(krajtretatretina);
                    sb.Append("  00:00");
                }
                else
                {
                    sb.Append(actualPeriod);
                }
                // Returns early so the clock is never appended to an ended period.
                return sb.ToString();
            }
            else
            {
                //Not nested switch case
                if (actualPeriod == "P1")
                {
                    sb.Append("1 ");
                    sb.Append(tretina);
                }
                else if (actualPeriod == "P2")
                {
                    sb.Append("2 ");
                    sb.Append(tretina);
                }
                else if (actualPeriod == "P3")
                {
                    sb.Append("3 ");
                    sb.Append(tretina);
                }
                else
                {
                    // Codes other than P1–P3 pass through unchanged before the clock.
                    sb.Append(actualPeriod);
                }
                sb.Append("  ");
                sb.Append(tshockey);
            }



            return sb.ToString();
        }


        public  static System.Collections.ObjectModel.ObservableCollection<ResultPeriodHostVisitor> AllPeriods(Dictionary<string, string> allPeriods)
        {
            Dictionary<int, string> orderByPeriodsNumber = new Dictionary<int, string>();
            var list = new System.Collections.ObjectModel.ObservableCollection<ResultPeriodHostVisitor>();
            foreach (var item in allPeriods)
            {
                if (item.Key.Contains("Q") || item.Key.Contains("SET") || item.Key.Contains("I") || item.Key.Contains("P"))
                {
                    // Only the key's digits are kept, e.g. "SET3" gives "3"; keys with no digits
                    // are skipped.
                    var periodDigits = new string(item.Key.Where(char.IsDigit).ToArray());
                    if (!string.IsNullOrEmpty(periodDigits))
                    {
                        //Add to collection
                        ResultPeriodHostVisitor keyVal = new ResultPeriodHostVisitor();

                        keyVal.ResultHost = item.Value;
                        keyVal.ResultVisitor = item.Value;
                        keyVal.Period = item.Key;
                        list.Add(keyVal);
                        // Two keys with the same digits, such as "Q1" and "P1", make
                        // Dictionary.Add throw ArgumentException.
                        orderByPeriodsNumber.Add(Int32.Parse(periodDigits), item.Value);
                    }
                }
            }
            // Sorting compares the Period strings, not the numbers, so "Q10" sorts before "Q2".
            return new System.Collections.ObjectModel.ObservableCollection<ResultPeriodHostVisitor>(list.OrderBy(x=> x.Period));
        }

        /// <summary>
        /// Appends the period, a space and the end label to the given builder, and returns that
        /// same builder for chaining.
        /// </summary>
        public static System.Text.StringBuilder StringBuilderAppend(System.Text.StringBuilder sb, string period)
        {
            sb.Append(period);
            sb.Append(" ");
            sb.Append(kraj);
            return sb;

        }
    }
}
