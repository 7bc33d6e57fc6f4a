using SyvaNix.ViewModel;
using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class FAQPage : ContentPage
    {
        public FAQPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as FAQPageViewModel)?.GetDataCommand.Execute();
        }

        // Clears the selection so that the same question can be opened again.
        void OnItemTapped(object sender, ItemTappedEventArgs e) => ((ListView)sender).SelectedItem = null;
    }
}
