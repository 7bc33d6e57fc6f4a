/*
 * Reads the current culture and sets a new one, both as CultureInfo values.
 */
using System.Globalization;

namespace SyvaNix.Helpers
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo ci);
    }
}
