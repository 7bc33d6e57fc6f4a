using Xamarin.Forms;

namespace SyvaNix.Controls
{
    /// <summary>
    /// Empty subclass that gives platform renderers a distinct type to target.
    /// </summary>
    public class CustomEntryControl : Entry
    {
    }
}
