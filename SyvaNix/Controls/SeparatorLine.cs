using Xamarin.Forms;

namespace SyvaNix.Controls
{
    /// <summary>
    /// A thin line between two parts of a form.
    /// </summary>
    public class SeparatorLine : BoxView
    {
        public SeparatorLine()
        {
            HeightRequest = 1;
            Color = Color.LightGray;
        }
    }
}
