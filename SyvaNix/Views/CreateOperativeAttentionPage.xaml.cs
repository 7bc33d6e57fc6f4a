/*
 * Xamarin.Forms page whose constructor builds its UI from the generated InitializeComponent.
 */
using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class CreateOperativeAttentionPage : ContentPage
    {
        public CreateOperativeAttentionPage()
        {
            InitializeComponent();
        }
    }
}
