/*
 * Binding converters that turn model values into display text, colours or layout sizes. All are
 * one-way except StringCaseConverter, and any unexpected input type falls through to a default
 * instead of throwing.
 */
using System;
using System.Globalization;
using MobileCommon.Helpers;
using Xamarin.Forms;

namespace Mobile
{
    /// <summary>Upper-cases the text when the parameter is "u", lower-cases it for "l".</summary>
    public class StringCaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-string input such as null or a number is returned unchanged.
            var text = value as string;
            if (text == null)
                return value;
            // Any parameter other than "u" or "l" leaves the text as is. Invariant casing keeps
            // the result the same on every device language.
            switch (parameter as string)
            {
                case "u": return text.ToUpperInvariant();
                case "l": return text.ToLowerInvariant();
                default: return text;
            }
        }

        /// <summary>
        /// Returns the value as it is, so a two-way binding writes back the case-changed text.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
    }

    /// <summary>A used voucher is shown in the lost colour, a good one in the won colour.</summary>
    public class BooleanToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true picks LostRed; false, null or a non-bool value gives WonGreen.
            return Application.Current.Resources[value is bool b && b ? "LostRed" : "WonGreen"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A message body in HTML as plain text.</summary>
    public class HtmlLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that isn't a string, including null, passes through untouched.
            return value is string html ? Helpers.HtmlUtilities.ConvertToPlainText(html) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>An odd as the app prints odds.</summary>
    public class FormatOdd : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only decimal and string values are formatted; a double, an int or null is returned
            // unchanged.
            switch (value)
            {
                case decimal d: return OddsFormatters.FormatQuote(d, "");
                case string s: return OddsFormatters.FormatQuote(s, "");
                default: return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A cell's share of the row ("50%" or "0.5") as a flex basis.</summary>
    public class StringToFlexBasisConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = (value as string)?.Trim();
            if (string.IsNullOrEmpty(text))
                return FlexBasis.Auto;
            bool percent = text.EndsWith("%");
            // Invariant culture means "0.5" parses on any device, while "0,5" fails and gives
            // Auto. "50%" becomes 0.5 and a bare "0.5" stays 0.5, both as relative bases.
            if (!float.TryParse(text.TrimEnd('%'), NumberStyles.Float, CultureInfo.InvariantCulture, out float share))
                return FlexBasis.Auto;
            return new FlexBasis(percent ? share / 100f : share, true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>The login button in the accent colour once the form is valid.</summary>
    public class isValidBtnBackgroundColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true picks Accent; anything else, including null, gives the OddButton
            // colour.
            return value is bool b && b ? Application.Current.Resources["Accent"] : Application.Current.Resources["OddButton"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
