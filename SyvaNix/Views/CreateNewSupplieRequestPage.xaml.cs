using SyvaNix.ViewModels;
using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class CreateNewSupplieRequestPage : ContentPage
    {
        public CreateNewSupplieRequestPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as CreateNewSupplieRequestPageViewModel)?.OnGetDataCommand.Execute();
        }

        // The view model toggles a product when the selection changes: clear it so the same row toggles again.
        void OnItemTapped(object sender, ItemTappedEventArgs e) => ((ListView)sender).SelectedItem = null;
    }
}
