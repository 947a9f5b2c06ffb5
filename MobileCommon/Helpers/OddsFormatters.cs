/*
 * Formats betting odds as short strings with the invariant culture, so the decimal point is always
 * a dot, and the number of decimals shrinks as the odd grows. String inputs are parsed and passed
 * to the decimal overload, and empty or unreadable text gives "0.00". OddsFormatters and
 * OddFormattersCommon hold the same logic, so a change in one must be copied to the other.
 */
using System.CodeDom.Compiler;
using System.Globalization;

namespace MobileCommon.Helpers
{
    public static class OddsFormatters
    {
        //{{ oddFormatInFirstPage

        public static string FormatQuote(decimal? quote, string cultureName = "")
        {


            // A null quote fails every comparison and reaches the last branch, where string.Format
            // prints null as an empty string. For example, 150.7 gives "151", 12.34 gives "12.3"
            // and 2.5 gives "2.50".
            if (quote >= 100)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:0}", quote);
            }
            else if (quote >= 10)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:0.0}", quote);
            }
            else if (quote <= 1)
            {
                // Odds of exactly 1 and below, including zero and negative values, show as "0.00".
                return "0.00";
            }
            else
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:0.00}", quote);
            }


        }

        public static string FormatQuote(string quote, string cultureName = "")
        {
            decimal Amount = 0;

            if (string.IsNullOrEmpty(quote))
            { return "0.00"; }

            // NumberStyles.Number accepts a sign, surrounding spaces and comma group separators,
            // so "1,250" parses as 1250 and formats as "1250".
            if (decimal.TryParse(quote,
                                  NumberStyles.Number,
                                  CultureInfo.InvariantCulture,
                                 out Amount))
            {
                return FormatQuote(Amount, cultureName);
            }
            else
            {
                return "0.00";
            }

        }




        //}} oddFormatInFirstPage
    }

    //{{ ForAddingInUserProfileMobileModel
    public static class OddFormattersCommon
    {
        //{{ oddFormatInFirstPage

        public static string FormatQuote(decimal? quote, string cultureName = "")
        {


            // Uses the same thresholds and outputs as OddsFormatters.FormatQuote.
            if (quote >= 100)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:0}", quote);
            }
            else if (quote >= 10)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:0.0}", quote);
            }
            else if (quote <= 1)
            {
                return "0.00";
            }
            else
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:0.00}", quote);
            }


        }

        public static string FormatQuote(string quote, string cultureName = "")
        {
            decimal Amount = 0;

            if (string.IsNullOrEmpty(quote))
            { return "0.00"; }

            // Like OddsFormatters, this parse uses the invariant culture, so "2.5" is read
            // with a decimal point whatever the device settings.
            if (decimal.TryParse(quote,
                                  NumberStyles.Number,
                                  CultureInfo.InvariantCulture,
                                 out Amount))
            {
                return FormatQuote(Amount, cultureName);
            }
            else
            {
                return "0.00";
            }

        }




        //}} oddFormatInFirstPage
    }
    //}} ForAddingInUserProfileMobileModel
}
