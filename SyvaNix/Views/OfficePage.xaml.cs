/*
 * Builds the page from XAML. On each appearance it runs the view model's data command; this is
 * skipped when the binding context is not that view model.
 */
using SyvaNix.ViewModels;
using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class OfficePage : ContentPage
    {
        public OfficePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as OfficePageViewModel)?.OnGetDataCommand.Execute();
        }
    }
}
