/*
 * Renders ExtendedEntry on Android as a Material TextInputLayout inflated from a layout resource,
 * with black text, hint and highlight colors. Typed text is cached on every change and is pushed
 * to Element.Text only when focus changes. Placeholder, placeholder color and text changes on the
 * element flow back to the native field.
 */
using System.ComponentModel;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using SyvaNix.Controls;
using SyvaNix.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using EditText = Android.Widget.EditText;
using TextView = Android.Widget.TextView;
using View = Android.Views.View;
using Google.Android.Material.TextField;
using Android.Text;

[assembly: ExportRenderer(typeof(ExtendedEntry), typeof(ExtendedEntryRenderer))]
namespace SyvaNix.Droid
{
   public class ExtendedEntryRenderer : ViewRenderer<ExtendedEntry, View>
   {
      /// <summary>
      /// Holds the latest text typed into the native field. It is copied to Element.Text only on a
      /// focus change, and stays null until the first text change.
      /// </summary>
      string ActualText;
      private TextInputLayout view;
      EditText editText;
      protected override void OnElementChanged( ElementChangedEventArgs<ExtendedEntry> e )
      {
         base.OnElementChanged(e);

         // Returns without building a native view when the element is being detached.
         if( e.NewElement == null ) return;

         if (e.NewElement.IsWhite)
         {
            view = LayoutInflater.From(Context).Inflate(Resource.Layout.emailLoginCustom, null) as TextInputLayout;
         }
         else
         {
            view = LayoutInflater.From(Context).Inflate(Resource.Layout.emailLoginCustom, null) as TextInputLayout;
         }

         view.Hint = Element.Placeholder;

         view.EditText.SetTextColor(Color.Black);
         view.EditText.SetHighlightColor(Color.Black);
         view.EditText.SetHintTextColor(Color.Black);

         // The handlers are attached before the initial text is assigned, so that assignment
         // raises TextChanged and seeds ActualText.
         view.EditText.TextChanged += EditTextOnTextChanged;
         view.EditText.FocusChange += EditTextOnFocusChanged;

         view.EditText.Text = Element.Text;

         SetIsPassword();
         SetKeyboard();
         SetEnabled();

         SetNativeControl(view);
      }

      protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         base.OnElementPropertyChanged(sender, e);

         if (e.PropertyName == Entry.PlaceholderProperty.PropertyName)
            view.Hint = Element.Placeholder;

         if (e.PropertyName == ExtendedEntry.PlaceholderColorProperty.PropertyName)
         {
            view.EditText.SetHighlightColor(Element.PlaceholderColor.ToAndroid());
            view.EditText.SetHintTextColor(Element.PlaceholderColor.ToAndroid());
         }

         if (e.PropertyName == Entry.TextProperty.PropertyName)
         {
            view.EditText.Text = Element.Text;
         }


      }

      private void SetIsPassword()
      {
         // Leaves InputType unchanged when IsPassword is false.
         view.EditText.InputType = Element.IsPassword ? InputTypes.ClassText | InputTypes.TextVariationPassword : view.EditText.InputType;
      }

      private void SetKeyboard()
      {
         // This runs after SetIsPassword, so an email keyboard replaces a password input type.
         if (Element.Keyboard == Keyboard.Email)
         {
            view.EditText.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
         }
         else if (Element.Keyboard == Keyboard.Numeric)
         {
            // Only the soft keyboard type changes here, and the field keeps its existing key
            // handling.
            view.EditText.SetRawInputType(InputTypes.ClassNumber);
         }
      }

      private void EditTextOnTextChanged(object sender, Android.Text.TextChangedEventArgs textChangedEventArgs)
      {
         ActualText = textChangedEventArgs.Text.ToString();
      }

      private void EditTextOnFocusChanged(object sender, Android.Views.View.FocusChangeEventArgs focusChangeEventArgs)
      {
         // This fires on both gaining and losing focus. Pushing the cached text here also sends it
         // back through OnElementPropertyChanged to the native field.
         Element.Text = ActualText;
      }

      private void SetEnabled()
      {
         view.EditText.Enabled = Element.IsEnabled;
      }
   }
}
