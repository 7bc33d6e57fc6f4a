using Xamarin.Forms;

namespace SyvaNix.Controls
{
    /// <summary>
    /// The sign-in form's button, drawn natively without the platform's default margins.
    /// </summary>
    public class LoginButtonView : Button
    {
    }
}
