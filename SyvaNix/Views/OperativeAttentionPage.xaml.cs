using SyvaNix.ViewModel;
using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class OperativeAttentionPage : ContentPage
    {
        public OperativeAttentionPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as OperativeAttentionPageViewModel)?.GetDataCommand.Execute();
        }

        // Clears the selection so that tapping the same row again opens its actions again.
        void OnItemTapped(object sender, ItemTappedEventArgs e) => ((ListView)sender).SelectedItem = null;
    }
}
