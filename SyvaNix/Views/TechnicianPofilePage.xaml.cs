/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SyvaNix.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TechnicianPofilePage : ContentPage
	{
		public TechnicianPofilePage()
		{
			// Builds the XAML-declared controls, so named elements are usable only after this
			// call.
			InitializeComponent();
		}
	}
}
