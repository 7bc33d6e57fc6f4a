using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class SuppliesRequestTypePage : ContentPage
    {
        public SuppliesRequestTypePage()
        {
            InitializeComponent();
        }

        // Clears the selection so that tapping the same row again acts again.
        void OnItemTapped(object sender, ItemTappedEventArgs e) => ((ListView)sender).SelectedItem = null;
    }
}
