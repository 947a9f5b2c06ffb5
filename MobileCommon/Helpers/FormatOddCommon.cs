/*
 * Formats a string odd through OddsFormatters.FormatQuote, so an empty or unreadable value becomes
 * "0.00" and "2.5" becomes "2.50"; a null value is returned as null.
 */
using MobileCommon.Helpers;

namespace MobileCommon.Helpers
{
    public class FormatOddCommon
    {
        
        public static string ConvertTo4Digit(string value)
        {
            if (value != null)
            {
                string convertedValue = OddsFormatters.FormatQuote(value);

                if (convertedValue == "-")
                {
                    convertedValue = "0.00";
                }
                
                return convertedValue;
}
            else
                return value;
        }
    }

  
}
