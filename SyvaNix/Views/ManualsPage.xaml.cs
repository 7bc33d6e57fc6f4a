using SyvaNix.ViewModels;
using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class ManualsPage : ContentPage
    {
        public ManualsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as ManualsPageViewModel)?.GetTrainingListCommand.Execute();
        }

        // Clears the selection so that tapping the same row again acts again.
        void OnItemTapped(object sender, ItemTappedEventArgs e) => ((ListView)sender).SelectedItem = null;
    }
}
