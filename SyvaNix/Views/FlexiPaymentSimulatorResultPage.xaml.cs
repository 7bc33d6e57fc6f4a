/*
 * Only builds the page from its XAML layout and adds no code of its own.
 */
using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class FlexiPaymentSimulatorResultPage : ContentPage
    {
        public FlexiPaymentSimulatorResultPage()
        {
            InitializeComponent();
        }
    }
}
