/*
 * Links TicketFormPage to its XAML file; the other partial's constructor builds the photo grid,
 * and this item-selection handler takes no action.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SyvaNix.Views
{
    [XamlFilePath("Views/TicketFormPage.xaml")]
    public partial class TicketFormPage : ContentPage
    {
        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }
    }
}
