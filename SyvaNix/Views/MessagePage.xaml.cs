/*
 * Builds the page from XAML. Whenever it appears, it asks the view model to fetch data; if the
 * binding context is some other type, nothing loads.
 */
using SyvaNix.ViewModels;
using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class MessagePage : ContentPage
    {
        public MessagePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as MessagePageViewModel)?.GetDataCommand.Execute();
        }
    }
}
