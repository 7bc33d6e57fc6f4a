using SyvaNix.ViewModel;
using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class SuppliesRequestPage : ContentPage
    {
        public SuppliesRequestPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as SuppliesRequestPageViewModel)?.GetDataCommand.Execute();
        }

        // The view model opens an order when the selection changes: clear it so the same row opens again.
        void OnItemTapped(object sender, ItemTappedEventArgs e) => ((ListView)sender).SelectedItem = null;
    }
}
