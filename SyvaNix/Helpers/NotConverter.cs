/*
 * Inverts a bool in both directions, so a binding shows the opposite of its source and writes the
 * opposite back. The cast to bool throws on null or non-bool input.
 */
using System;
using System.Text;
using Xamarin.Forms;
namespace SyvaNix.Helpers
{
    public class NotConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ! (bool) value;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
