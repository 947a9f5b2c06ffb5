/*
 * Formats decimals as currency, plain numbers, rounded values and dot-decimal text from a table of
 * named number formats. Each format is cloned from en-GB and given its own symbol, patterns,
 * separators and digit count. AddCulture fills the table and picks the default, and
 * SetDefaultCulture can later switch to a name already added. Every formatting method resolves its
 * format through getCulture, where an empty name means the default. Names are lower-cased both
 * when stored and when looked up, so callers may use any case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MobileCommon
{
    public class BetO2CurrencyFormater
    {
        /// <summary>
        /// Keys are lower-cased names; the values are the customised formats passed to
        /// String.Format.
        /// </summary>
        private Dictionary<string, NumberFormatInfo> BO2Cultures;
        /// <summary>
        /// Name used when a caller passes no culture; it stays empty until the first AddCulture.
        /// </summary>
        private string DefaultCulture = string.Empty;

        public BetO2CurrencyFormater()
        {
            BO2Cultures = new Dictionary<string, NumberFormatInfo>();
        }

        /// <summary>
        /// The single culture added here becomes the default because DefaultCulture is still empty.
        /// </summary>
        public BetO2CurrencyFormater(string Name, string CurrencySymbol,
                                     int PositivePattern, int NegativePattern,
                                     string GroupSeparator, string DecimalSeparator, int CurrencyDecimalDigits)
        {
            BO2Cultures = new Dictionary<string, NumberFormatInfo>();
            AddCulture(Name, CurrencySymbol,
                       PositivePattern, NegativePattern,
                       GroupSeparator, DecimalSeparator, CurrencyDecimalDigits);
        }

        public void AddCulture(string Name, string CurrencySymbol,
                               int PositivePattern, int NegativePattern,
                               string GroupSeparator, string DecimalSeparator, int CurrencyDecimalDigits, bool MakeDefault = false)
        {
            Name = Name.ToLower();
            // Clone gives a writable copy, because the cached en-GB format is read-only and
            // setting its properties directly would throw.
            var NewMARCulture = (NumberFormatInfo)CultureInfo.GetCultureInfo("en-GB").NumberFormat.Clone();
            NewMARCulture.CurrencySymbol = CurrencySymbol;
            NewMARCulture.CurrencyPositivePattern = PositivePattern;
            NewMARCulture.CurrencyNegativePattern = NegativePattern;
            NewMARCulture.CurrencyGroupSeparator = GroupSeparator;
            NewMARCulture.CurrencyDecimalSeparator = DecimalSeparator;
            NewMARCulture.CurrencyDecimalDigits = CurrencyDecimalDigits;

            // Number and percent settings copy the currency separators and digits, so the "n"
            // format and the rounding in DecimalToNormalizedDecimal match the currency output.
            NewMARCulture.NumberDecimalDigits = CurrencyDecimalDigits;
            NewMARCulture.NumberGroupSeparator = GroupSeparator;
            NewMARCulture.NumberDecimalSeparator = DecimalSeparator;

            NewMARCulture.PercentGroupSeparator = GroupSeparator;
            NewMARCulture.PercentDecimalSeparator = DecimalSeparator;

            // Dictionary.Add throws ArgumentException on a repeated name, and "EUR" after "eur"
            // counts as a repeat after lower-casing.
            BO2Cultures.Add(Name, NewMARCulture);

            // The first culture added becomes the default, and a later one replaces it only with
            // MakeDefault true: add "mkd", then "eur", and the default stays "mkd".
            if (string.IsNullOrEmpty(DefaultCulture) | MakeDefault) { DefaultCulture = Name; };

        }

        public void SetDefaultCulture(string DefaultCultureName)
        {
            DefaultCultureName = DefaultCultureName.ToLower();
            // An unknown name is ignored and the previous default is kept.
            if (BO2Cultures.ContainsKey(DefaultCultureName))
            {
                DefaultCulture = DefaultCultureName;
            }
        }

        /// <summary>
        /// A null or empty name selects the default. Other names are lower-cased, as AddCulture
        /// stores them. A miss returns null.
        /// </summary>
        private NumberFormatInfo getCulture(string CultureName)
        {
            NumberFormatInfo retVal;
            if (string.IsNullOrEmpty(CultureName))
            {
                BO2Cultures.TryGetValue(DefaultCulture, out retVal);
            }
            else
            {
                BO2Cultures.TryGetValue(CultureName.ToLower(), out retVal);
            }
            return retVal;
        }

        public string DecimalToCurrencyString(decimal value, string cultureName = "")
        {
            // The "c" format uses the symbol, the positive and negative patterns and
            // CurrencyDecimalDigits of the chosen culture.
            return String.Format(getCulture(cultureName), "{0:c}", value);
        }

        public string DecimalToNumberString(decimal value, string cultureName = "")
        {
            // With "." as group separator, "," as decimal separator and 2 digits, 1234.5 becomes
            // "1.234,50".
            return String.Format(getCulture(cultureName), "{0:n}", value);
        }

        public decimal DecimalToNormalizedDecimal(decimal value, string cultureName = "")
        {
            // AwayFromZero rounds 2.345 with 2 digits to 2.35 and -2.345 to -2.35. An unknown
            // culture name makes getCulture return null, which throws NullReferenceException here.
            return Math.Round(value, getCulture(cultureName).NumberDecimalDigits, MidpointRounding.AwayFromZero);
        }

        public string CurrencySymbol(string cultureName = "")
        {
            return getCulture(cultureName).CurrencySymbol;
        }

        public string DecimalToIsoDecimalString(decimal value, string cultureName = "")
        {
            // The clone keeps the stored format unchanged. Rounding and output use this
            // culture's digits. For example, 1234.5 with 2 digits gives "1234.50".
            var ci = (NumberFormatInfo)getCulture(cultureName).Clone();

            ci.NumberGroupSeparator = "";
            ci.NumberDecimalSeparator = ".";

            return String.Format(ci, "{0:n}", DecimalToNormalizedDecimal(value, cultureName));

        }

        public string GetDecimalSeparator()
        {
            // Ignores any caller choice and always reads the default culture's currency decimal
            // separator.
            return getCulture(DefaultCulture).CurrencyDecimalSeparator;
        }

        public string GetDefaultCulture()
        {
            return DefaultCulture;
        }
    }

}
