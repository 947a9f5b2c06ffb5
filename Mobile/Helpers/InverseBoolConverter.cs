/*
 * Negates a bound bool for XAML display and returns values back as given; the class doubles as its
 * own markup extension.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Helpers
{
    public class InverseBoolConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        /// <summary>
        /// Returning the instance lets XAML use the converter inline as a markup extension without
        /// declaring it as a resource.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
