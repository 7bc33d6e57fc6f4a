/*
 * Only builds the page from its XAML layout.
 */
using Xamarin.Forms;

namespace SyvaNix.Views
{
    public partial class OperativeAttentionDetailPage : ContentPage
    {
        public OperativeAttentionDetailPage()
        {
            InitializeComponent();
        }
    }
}
