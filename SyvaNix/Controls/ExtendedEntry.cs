using Xamarin.Forms;

namespace SyvaNix.Controls
{
    /// <summary>
    /// The sign-in form's entry, drawn natively with a floating hint; IsWhite picks its light look.
    /// </summary>
    public class ExtendedEntry : Entry
    {
        public bool IsWhite { get; set; }
    }
}
