/*
 * Xamarin.Forms page whose constructor only loads its XAML-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace SyvaNix
{
	public partial class ShippingInformationPage : ContentPage
	{
		
		public ShippingInformationPage()
		{
			InitializeComponent();
		}
	}
}
