/*
 * Xamarin.Forms page whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SyvaNix.Views
{
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FAQDetailPage : ContentPage
{
 public FAQDetailPage ()
 {
 // Builds the XAML-declared controls, so it must run before they are used.
 InitializeComponent ();
 }
}
}
