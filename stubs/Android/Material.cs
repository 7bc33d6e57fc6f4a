// Stand-in for Google Material for Android (not served here): the text input layout with its floating hint.
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.TextField
{
    public class TextInputLayout : ViewGroup
    {
        public TextInputLayout(Context context) : base(context)
        {
        }

        public string Hint { get; set; }
        public EditText EditText { get; private set; }

        public override void AddView(View child)
        {
            base.AddView(child);
            if (child is EditText editText)
                EditText = editText;
        }
    }
}
