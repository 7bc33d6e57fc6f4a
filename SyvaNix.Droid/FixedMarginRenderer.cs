/*
 * Renders LoginButtonView as an Android button. Its default background drawable is removed and
 * replaced by a flat color from the element's BackgroundColor, which is reapplied whenever that
 * property changes.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using SyvaNix.Controls;
using SyvaNix.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(LoginButtonView), typeof(FixedMarginRenderer))]
namespace SyvaNix.Droid
{
   public class FixedMarginRenderer : ButtonRenderer
   {
      protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
      {
         base.OnElementChanged(e);

         if( Control == null ) return;


         // Clearing the drawable first drops the default button background, so only the plain
         // color set next is shown.
         Control.Background = null;
         Control.SetBackgroundColor( Element.BackgroundColor.ToAndroid() );
      }

      protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         base.OnElementPropertyChanged(sender, e);

         if (e.PropertyName == "BackgroundColor")
         {
            Control.SetBackgroundColor(Element.BackgroundColor.ToAndroid());
         }
      }
   }
}
