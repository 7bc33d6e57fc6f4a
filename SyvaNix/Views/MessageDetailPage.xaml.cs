/*
 * Xamarin.Forms content page whose layout comes from compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SyvaNix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageDetailPage : ContentPage
    {
        public MessageDetailPage()
        {
            // Builds the XAML-declared controls; named elements are set only after this call.
            InitializeComponent();
        }
    }
}
