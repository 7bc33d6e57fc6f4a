using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SyvaNix.Views
{
    [XamlFilePath("Views/TicketFormPage.xaml")]
    public partial class TicketFormPage : ContentPage
    {
        public TicketFormPage()
        {
            // Builds the page from its XAML, so named elements stay null until this runs.
            InitializeComponent();
        }

        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }
    }
}
