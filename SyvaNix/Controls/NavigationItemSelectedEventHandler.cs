/*
 * Delegate for handlers that receive NavigationItemSelectedEventArgs from a sender when a
 * navigation item is selected.
 */
namespace SyvaNix.Controls
{
    public delegate void NavigationItemSelectedEventHandler(object sender, NavigationItemSelectedEventArgs e);

}
