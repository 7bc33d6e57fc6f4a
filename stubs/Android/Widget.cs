// Stand-in for Android (not served here): text views, edit texts, buttons and input types.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 0x1,
        ClassNumber = 0x2,
        TextVariationEmailAddress = 0x20,
        TextVariationPassword = 0x80,
    }

    /// <summary>
    /// Carries only the text, while Android's event also gives the start, before and after counts.
    /// </summary>
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text)
        {
            Text = text;
        }

        public IEnumerable<char> Text { get; }
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        string text = "";

        public TextView(Context context) : base(context)
        {
        }

        public string Text
        {
            get => text;
            set
            {
                text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(text));
            }
        }

        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public Color TextColor { get; private set; }
        public Color HighlightColor { get; private set; }
        public Color HintTextColor { get; private set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>
        /// Same as the InputType setter here, while in Android only that setter also changes the
        /// key listener and transformation.
        /// </summary>
        public void SetRawInputType(InputTypes type) => InputType = type;
        public void SetTextColor(Color color) => TextColor = color;
        public void SetHighlightColor(Color color) => HighlightColor = color;
        public void SetHintTextColor(Color color) => HintTextColor = color;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        // The theme's button drawable.
        public Button(Context context) : base(context)
        {
            Background = new Drawable();
        }
    }
}
