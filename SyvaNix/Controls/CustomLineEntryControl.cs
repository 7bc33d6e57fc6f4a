using Xamarin.Forms;

namespace SyvaNix.Controls
{
    /// <summary>
    /// Empty subclass that gives platform renderers a distinct type to target: an entry drawn
    /// over a line.
    /// </summary>
    public class CustomLineEntryControl : Entry
    {
    }
}
