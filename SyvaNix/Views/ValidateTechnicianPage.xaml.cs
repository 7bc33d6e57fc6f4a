/*
 * Only builds the page from its XAML layout.
 */
using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class ValidateTechnicianPage : ContentPage
    {
        public ValidateTechnicianPage()
        {
            InitializeComponent();
        }
    }
}
