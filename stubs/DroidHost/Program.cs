// Host stand-in: Xamarin.Forms on Android, loading the app's renderers (README's example for SyvaNix.Droid).
// It registers the renderers from the app's ExportRenderer attributes, as Forms.Init does, creates each control's
// renderer, hands it the element and plays the sign-in form; after each step it prints what the element and the
// native view hold.
using System;
using System.Linq;
using System.Reflection;
using Android.Graphics.Drawables;
using Google.Android.Material.TextField;
using SyvaNix.Controls;
using SyvaNix.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using AndroidButton = Android.Widget.Button;
using AndroidColor = Android.Graphics.Color;

namespace DroidHost
{
    public static class Program
    {
        public static void Main()
        {
            // Only handlers exported by the app's own assembly are registered, whereas Forms.Init
            // on Android also registers Forms' own renderers.
            Registrar.RegisterRenderers(Assembly.Load("SyvaNix.Droid").GetCustomAttributes<HandlerAttribute>().ToArray());

            var user = new ExtendedEntry { IsWhite = true, Placeholder = AppResources.User, Keyboard = Keyboard.Numeric };
            var password = new ExtendedEntry { IsWhite = true, IsPassword = true, Placeholder = AppResources.Password };
            var email = new ExtendedEntry { IsPassword = true, Keyboard = Keyboard.Email };
            var login = new LoginButtonView { Text = AppResources.Login, BackgroundColor = Color.White };
            var userView = (TextInputLayout)Render(user);
            var passwordView = (TextInputLayout)Render(password);
            var emailView = (TextInputLayout)Render(email);
            var loginView = (AndroidButton)Render(login);
            Show("rendered", user, userView, password, passwordView, email, emailView, login, loginView);

            userView.EditText.RequestFocus();
            Show("user field tapped", user, userView);
            foreach (char key in "600000001")
                userView.EditText.Text += key;
            Show("user typed 600000001", user, userView);

            userView.EditText.ClearFocus();
            passwordView.EditText.RequestFocus();
            Show("focus moved to the password", user, userView, password, passwordView);
            foreach (char key in "admin1")
                passwordView.EditText.Text += key;
            passwordView.EditText.ClearFocus();
            Show("password typed admin1, focus left", password, passwordView);

            email.Text = "ana@shop.test";
            email.Placeholder = AppResources.Email;
            email.PlaceholderColor = Color.Red;
            Show("app changed the e-mail entry's text, placeholder and placeholder colour", email, emailView);

            login.BackgroundColor = Color.FromHex("#1565C0");
            Show("app changed the button's colour", login, loginView);
        }

        // Forms on Android: the renderer registered for the element's type, handed the element.
        static object Render(VisualElement element)
        {
            // The renderer is made without an Android Context, unlike Forms on Android, which
            // passes the activity's context to the renderer's constructor, so a renderer with no
            // parameterless constructor fails here.
            dynamic renderer = Activator.CreateInstance(Registrar.Registered.GetHandlerType(element.GetType()));
            Console.WriteLine($"{element.GetType().Name} -> {renderer.GetType().Name}");
            renderer.SetElement((dynamic)element);
            return renderer.Control;
        }

        static void Show(string step, params object[] elementsAndViews)
        {
            Console.WriteLine($"== {step}");
            for (int i = 0; i < elementsAndViews.Length; i += 2)
            {
                if (elementsAndViews[i] is ExtendedEntry entry && elementsAndViews[i + 1] is TextInputLayout view)
                    Console.WriteLine($"  entry: element text={Quote(entry.Text)} placeholder={Quote(entry.Placeholder)} | native text={Quote(view.EditText.Text)}"
                        + $" hint={Quote(view.Hint)} input={view.EditText.InputType} enabled={view.EditText.Enabled}"
                        + $" focused={view.EditText.IsFocused} hint colour={Hex(view.EditText.HintTextColor)} background={Background(view)}");
                else if (elementsAndViews[i] is Button button && elementsAndViews[i + 1] is AndroidButton native)
                    Console.WriteLine($"  button: element colour={button.BackgroundColor.ToHex()} | native background={Background(native)}");
            }
        }

        static string Quote(string text) => text == null ? "null" : $"\"{text}\"";

        static string Hex(AndroidColor color) => $"#{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}";

        static string Background(Android.Views.View view) =>
            view.Background is ColorDrawable drawable ? Hex(drawable.Color) : view.Background?.GetType().Name ?? "none";
    }
}
