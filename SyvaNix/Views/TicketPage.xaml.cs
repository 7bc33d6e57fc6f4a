/*
 * Builds the page from XAML. Every time it appears, it runs the view model's data command, but
 * only if the binding context is that view model.
 */
using SyvaNix.ViewModels;
using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class TicketPage : ContentPage
    {
        public TicketPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as TicketPageViewModel)?.GetDataCommand.Execute();
        }
    }
}
