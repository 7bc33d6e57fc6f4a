/*
 * Adds no members to Entry; only its distinct type sets it apart.
 */
using Xamarin.Forms;

namespace SyvaNix.Controls
{
    public class CustomEditorControl: Entry
    {
    }
}
