/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace SyvaNix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlexiPaymentSimulatorPage : ContentPage
    {
        public FlexiPaymentSimulatorPage()
        {
            // Builds the XAML-declared elements, so named controls exist only after this call.
            InitializeComponent();
        }
    }
}
