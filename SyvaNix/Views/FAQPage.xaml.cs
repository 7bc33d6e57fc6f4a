/*
 * Builds the page from XAML. On every appearance it runs the view model's data command; if the
 * binding context is not that view model, nothing loads.
 */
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
    }
}
