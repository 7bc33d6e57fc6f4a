/*
 * Convert turns the bound value into an int with System.Convert.ToInt32, so the text "42" becomes
 * 42. ConvertBack returns the value's ToString text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace SyvaNix.Converters
{
    public class IntToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToInt32(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString();
        }
    }
}
