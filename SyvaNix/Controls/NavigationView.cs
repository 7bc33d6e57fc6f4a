using System;
using Xamarin.Forms;

namespace SyvaNix.Controls
{
    /// <summary>
    /// The side menu that a platform draws natively; it reports the index of the row tapped.
    /// </summary>
    public class NavigationView : View
    {
        public event NavigationItemSelectedEventHandler NavigationItemSelected;

        public void SelectItem(int index)
        {
            NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs { Index = index });
        }
    }

    public class NavigationItemSelectedEventArgs : EventArgs
    {
        public int Index { get; set; }
    }
}
