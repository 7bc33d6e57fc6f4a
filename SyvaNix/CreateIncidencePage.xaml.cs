/*
 * Xamarin.Forms page whose visible content is defined in its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SyvaNix
{
    public partial class CreateIncidencePage : ContentPage
    {
        public CreateIncidencePage()
        {
            // Builds the controls declared in XAML.
            InitializeComponent();
        }
    }
}
