using SyvaNix.ViewModel;
using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class UsersPage : ContentPage
    {
        public UsersPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as UsersPageViewModel)?.GetDataCommand.Execute();
        }

        // Clears the selection so that tapping the same user again opens the actions again.
        void OnItemTapped(object sender, ItemTappedEventArgs e) => ((ListView)sender).SelectedItem = null;
    }
}
