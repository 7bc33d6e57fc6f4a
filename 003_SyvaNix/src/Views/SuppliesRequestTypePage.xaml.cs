using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class SuppliesRequestTypePage : ContentPage
    {
        public SuppliesRequestTypePage()
        {
            InitializeComponent();
        }
    }
}
