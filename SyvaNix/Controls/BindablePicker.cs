using Xamarin.Forms;

namespace SyvaNix.Controls
{
    /// <summary>
    /// A picker that shows the member of each item named by DisplayMember.
    /// </summary>
    public class BindablePicker : Picker
    {
        public static readonly BindableProperty DisplayMemberProperty = BindableProperty.Create(nameof(DisplayMember), typeof(string), typeof(BindablePicker), null,
            propertyChanged: (bindable, oldValue, newValue) => ((BindablePicker)bindable).ItemDisplayBinding = new Binding((string)newValue));

        public string DisplayMember
        {
            get => (string)GetValue(DisplayMemberProperty);
            set => SetValue(DisplayMemberProperty, value);
        }
    }
}
