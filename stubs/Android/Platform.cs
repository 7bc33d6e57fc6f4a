// Stand-in for Xamarin.Forms.Platform.Android (not served here): renderers that keep a native view for a Forms
// element and follow its property changes, and the attribute that registers them.
using System;
using System.ComponentModel;
using global::Android.Content;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    /// <summary>
    /// This renderer is not an Android view group and its constructor takes no Context, whereas the
    /// ViewRenderer of Xamarin.Forms is itself a view and is given the Android context.
    /// </summary>
    public abstract class ViewRenderer<TElement, TNativeView>
        where TElement : View
        where TNativeView : global::Android.Views.View
    {
        // The app package is the assembly that holds the renderer.
        protected ViewRenderer()
        {
            Context = new Context(GetType().Assembly);
        }

        public Context Context { get; }
        public TElement Element { get; private set; }
        public TNativeView Control { get; private set; }

        public void SetElement(TElement element)
        {
            TElement oldElement = Element;
            if (oldElement != null)
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null)
                element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        /// <summary>
        /// Only creates an empty button, while the ButtonRenderer of Xamarin.Forms also copies the
        /// element's text, colours and font onto it.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
                SetNativeControl(new global::Android.Widget.Button(Context));
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            return new global::Android.Graphics.Color((int)(255 * self.R), (int)(255 * self.G), (int)(255 * self.B), (int)(255 * self.A));
        }
    }
}

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}
