/*
 * Turns a date string into a short display label: the translated word for today, tomorrow or
 * yesterday, a translated weekday name for dates two to six days ahead, and a dd.MM.yyyy string
 * for anything else. The labels are built once into the shared static AllDays list, loading
 * translations first when needed. CalculateDayOrDate reads them by fixed index, so its indexes
 * depend on the order in which GetAllDayOrDateTranslate adds them.
 */
using Mobile.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Mobile.Helpers
{
    public static class CalculateDayOrDateMobile
    {
        /// <summary>
        /// Shared cache of ten labels filled once: index 0 to 2 hold the Denes, Utre and Vcera
        /// entries, and 3 to 9 hold Monday through Sunday.
        /// </summary>
        public static List<string> AllDays =  new List<string>();

        public static List<string> GetAllDayOrDateTranslate()
        {
            if(AllDays == null || AllDays.Count() == 0)
            {
                if (TranslationsStatic.Denes == "----") //If translations are not loaded
                {
                    InitialSettingsDataStore tds = new InitialSettingsDataStore();
                    // Blocks the calling thread until GetTranslations finishes, so the entries
                    // added below read loaded values rather than the placeholder.
                    Task.Run(async () =>
                    {
                        await tds.GetTranslations();
                    }).Wait();
                }

                AllDays.Add(TranslationsStatic.Denes);
                AllDays.Add(TranslationsStatic.Utre);
                AllDays.Add(TranslationsStatic.Vcera);
                AllDays.Add(TranslationsStatic.Monday);
                AllDays.Add(TranslationsStatic.Tuesday);
                AllDays.Add(TranslationsStatic.Wednesday);
                AllDays.Add(TranslationsStatic.Thursday);
                AllDays.Add(TranslationsStatic.Friday);
                AllDays.Add(TranslationsStatic.Saturday);
                AllDays.Add(TranslationsStatic.Sunday);

                return AllDays;
            }
            else
            {
                return AllDays;
            }
        }

        public static string CalculateDayOrDate(string date)
        {
            if (AllDays == null || AllDays.Count() == 0)
            {
                AllDays = GetAllDayOrDateTranslate();
            }

            var date_njekame = Convert.ToDateTime(date).Date;
            // Whole-day difference with both dates at midnight, so the time of day does not
            // matter: tomorrow gives 1 and yesterday gives -1.
            int dayOffset = (int)(date_njekame - DateTime.Now.Date).TotalDays;

            if (dayOffset == 0)
                return AllDays[0];
            else if (dayOffset == 1)
                return AllDays[1];
            else if (dayOffset == -1)
                return AllDays[2];
            else if (dayOffset >= 2 && dayOffset < 7)
                if (Math.Round((date_njekame - DateTime.Now.Date).TotalDays) > 0)
                {
                    // DayOfWeek.ToString() gives the English enum name in every culture, so these
                    // cases match. Example: today is Wednesday and the date is Friday, which gives
                    // offset 2 and AllDays[7].
                    switch (date_njekame.DayOfWeek.ToString())
                    {
                        case "Monday":
                            return AllDays[3];
                        case "Tuesday":
                            return AllDays[4];
                        case "Wednesday":
                            return AllDays[5];
                        case "Thursday":
                            return AllDays[6];
                        case "Friday":
                            return AllDays[7];
                        case "Saturday":
                            return AllDays[8];
                        case "Sunday":
                            return AllDays[9];
                        default:
                            return date_njekame.DayOfWeek.ToString();
                    }
                }
            // Reached for offsets of 7 or more and of -2 or less. A null date converts to
            // DateTime.MinValue and prints 01.01.0001, and an unparseable one throws
            // FormatException.
            return Convert.ToDateTime(date).ToString("dd.MM.yyyy");
        }
    }
}
