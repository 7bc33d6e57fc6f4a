/*
 * Xamarin.Forms page whose content is declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SyvaNix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PollPage : ContentPage
    {
        public PollPage()
        {
            // Creates the XAML-declared controls, so it must run before any of them is used.
            InitializeComponent();
        }
    }
}
