/*
 * Turns a date string into a short label relative to the device's current date, picking each label
 * from the caller's list by position. Index 0 is for the same day, 1 for the next day and 2 for
 * the previous day. Indexes 3 to 9 are for Monday to Sunday when the date is two to six days
 * ahead. Any other date is printed as dd.MM.yyyy.
 */
using System;
using System.Collections.Generic;

namespace MobileCommon.Helpers
{
    public static class CalculateDayOrDate
    {
        /// <summary>
        /// translations needs at least ten entries; with a shorter list, picking a label past its
        /// end throws ArgumentOutOfRangeException.
        /// </summary>
        public static string calculateDayOrDate(string date,List<String> translations)
        {
            // Parsed with the current culture, so a string it cannot read throws FormatException.
            DateTime DateFromDb = Convert.ToDateTime(date).Date;
            // Both dates are cut to midnight, so the difference is a whole number of days: a date
            // tomorrow at 23:00 still gives 1.
            var days = (int)(DateFromDb - DateTime.Now.Date).TotalDays;
            if (days == 0)
            {
                return translations[0];
            }
            if (days == 1)
            {
                return translations[1];
            }
            if (days == -1)
            {
                return translations[2];
            }
            if (days >= 2 && (days < 7))
            {
                if (Math.Round((DateFromDb - DateTime.Now.Date).TotalDays) > 0)
                {
                    switch (DateFromDb.DayOfWeek.ToString())
                    {
                        case "Monday":
                            {
                                return translations[3];
                            }
                        case "Tuesday":
                            {
                                return translations[4];
                            }
                        case "Wednesday":
                            {
                                return translations[5];
                            }
                        case "Thursday":
                            {
                                return translations[6];
                            }
                        case "Friday":
                            {
                                return translations[7];
                            }
                        case "Saturday":
                            {
                                return translations[8];
                            }
                        case "Sunday":
                            {
                                return translations[9];
                            }
                        default:
                            {
                                return DateFromDb.DayOfWeek.ToString();
                            }
                    }
                }

            }
            // Reached for dates two or more days back or seven or more days ahead; a date exactly
            // a week away prints as dd.MM.yyyy.
            return Convert.ToDateTime(date).ToString("dd.MM.yyyy");
        }
    }
}
