/*
 * Builds the page from XAML. Each time the page appears, it runs the view model's data command if
 * the binding context is that view model.
 */
using SyvaNix.ViewModels;
using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class ConfirmationProductPage : ContentPage
    {
        public ConfirmationProductPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as ConfirmationProductPageViewModel)?.OnGetDataCommand.Execute();
        }
    }
}
