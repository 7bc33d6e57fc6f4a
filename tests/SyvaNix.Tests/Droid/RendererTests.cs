/*
 * Builds the Android renderers directly, without AppHost, and checks the native views they
 * produce: the TextInputLayout for an ExtendedEntry and the background of a LoginButtonView.
 * Several tests change the Forms element after SetElement, and they check that the native view
 * follows.
 */
using Android.Graphics.Drawables;
using Android.Text;
using Google.Android.Material.TextField;
using SyvaNix.Controls;
using SyvaNix.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace SyvaNix.Tests.Droid
{
    public class RendererTests
    {
        /// <summary>
        /// SetElement makes the renderer build its native control. The cast fails the test if that
        /// control is not a TextInputLayout.
        /// </summary>
        static TextInputLayout Render(ExtendedEntry entry)
        {
            var renderer = new ExtendedEntryRenderer();
            renderer.SetElement(entry);
            return (TextInputLayout)renderer.Control;
        }

        [Fact]
        public void EntryShowsPlaceholderAsHintAndItsText()
        {
            TextInputLayout view = Render(new ExtendedEntry { Placeholder = "E-mail", Text = "ana@shop.test" });

            Assert.Equal("E-mail", view.Hint);
            Assert.Equal("ana@shop.test", view.EditText.Text);
        }

        [Fact]
        public void TypedTextReachesEntryWhenFocusChanges()
        {
            var entry = new ExtendedEntry { Text = "12" };
            TextInputLayout view = Render(entry);

            view.EditText.RequestFocus();
            view.EditText.Text = "1234";
            // Text typed natively stays out of the element while the field has focus. Clearing the
            // focus copies 1234 back to the element.
            Assert.Equal("12", entry.Text);

            view.EditText.ClearFocus();
            Assert.Equal("1234", entry.Text);
        }

        [Fact]
        public void EmailKeyboardReplacesPasswordInputType()
        {
            TextInputLayout password = Render(new ExtendedEntry { IsPassword = true });
            // Both entries ask for a password. Adding Keyboard.Email switches the variation to
            // email address instead of keeping the password one.
            TextInputLayout email = Render(new ExtendedEntry { IsPassword = true, Keyboard = Keyboard.Email });

            Assert.Equal(InputTypes.ClassText | InputTypes.TextVariationPassword, password.EditText.InputType);
            Assert.Equal(InputTypes.ClassText | InputTypes.TextVariationEmailAddress, email.EditText.InputType);
        }

        [Fact]
        public void PlaceholderColorAndTextChangesReachNativeView()
        {
            var entry = new ExtendedEntry();
            TextInputLayout view = Render(entry);

            entry.PlaceholderColor = Color.Red;
            entry.Text = "new";

            Assert.Equal(Color.Red.ToAndroid(), view.EditText.HintTextColor);
            Assert.Equal("new", view.EditText.Text);
        }

        [Fact]
        public void LoginButtonHasOnlyItsBackgroundColor()
        {
            var button = new LoginButtonView { BackgroundColor = Color.Blue };
            var renderer = new FixedMarginRenderer();
            renderer.SetElement(button);
            // IsType requires a plain ColorDrawable as the background and returns it for the color
            // check. After the change, the background must again be a ColorDrawable, now green.
            Assert.Equal(Color.Blue.ToAndroid(), Assert.IsType<ColorDrawable>(renderer.Control.Background).Color);

            button.BackgroundColor = Color.Green;
            Assert.Equal(Color.Green.ToAndroid(), Assert.IsType<ColorDrawable>(renderer.Control.Background).Color);
        }
    }
}
