/*
 * A Xamarin.Forms content page whose constructor only builds its components.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SyvaNix
{
    public partial class ConfirmationShippingPage : global::Xamarin.Forms.ContentPage
    {
        public ConfirmationShippingPage()
        {
            // Creates the page's elements, so any code added after this call can use them.
            InitializeComponent();
        }
    }
}
