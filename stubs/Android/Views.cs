// Stand-in for Android (not served here): views, view groups and the layout inflater, which builds the views
// of a layout XML file embedded in the app package.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Google.Android.Material.TextField;

namespace Android.Views
{
    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public bool Enabled { get; set; } = true;
        public Drawable Background { get; set; }
        public bool IsFocused { get; private set; }

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public void SetBackgroundColor(Color color)
        {
            if (Background is ColorDrawable drawable)
                drawable.Color = color;
            else
                Background = new ColorDrawable(color);
        }

        /// <summary>
        /// Always succeeds here and leaves any other view focused. In Android, a view that cannot
        /// take focus returns false, and focus leaves the previously focused view.
        /// </summary>
        public bool RequestFocus()
        {
            SetFocused(true);
            return true;
        }

        public void ClearFocus()
        {
            SetFocused(false);
        }

        void SetFocused(bool focused)
        {
            if (IsFocused == focused)
                return;
            IsFocused = focused;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(focused));
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => children[index];

        public virtual void AddView(View child)
        {
            children.Add(child);
        }
    }

    public class LayoutInflater
    {
        /// <summary>
        /// Only EditText and TextInputLayout tags can be inflated here, and they are read from an
        /// embedded XML file. Android's inflater builds any view class from compiled layout
        /// resources and reports an unknown tag with an InflateException.
        /// </summary>
        static readonly Dictionary<string, Func<Context, View>> Classes = new Dictionary<string, Func<Context, View>>
        {
            ["android.widget.EditText"] = c => new EditText(c),
            ["com.google.android.material.textfield.TextInputLayout"] = c => new TextInputLayout(c),
        };

        readonly Context context;

        LayoutInflater(Context context)
        {
            this.context = context;
        }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root)
        {
            View view = Create(ReadLayout(resource).Root);
            if (root == null)
                return view;
            root.AddView(view);
            return root;
        }

        // The layout's name is the field of the app's Resource.Layout class that holds the id; the file is
        // embedded in the app package as "layout/<name>.xml".
        XDocument ReadLayout(int resource)
        {
            Assembly package = context.Package;
            FieldInfo field = package.GetTypes()
                .Where(t => t.Name == "Layout" && t.DeclaringType?.Name == "Resource")
                .SelectMany(t => t.GetFields())
                .FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == resource);
            if (field == null)
                throw new ArgumentException($"No layout resource 0x{resource:x8} in {package.GetName().Name}.");
            using var stream = package.GetManifestResourceStream($"layout/{field.Name}.xml");
            return XDocument.Load(stream);
        }

        View Create(XElement element)
        {
            string name = element.Name.LocalName.Contains('.') ? element.Name.LocalName : "android.widget." + element.Name.LocalName;
            if (!Classes.TryGetValue(name, out var create))
                throw new InvalidOperationException($"Error inflating class {element.Name.LocalName}.");
            View view = create(context);
            foreach (XElement child in element.Elements())
                ((ViewGroup)view).AddView(Create(child));
            return view;
        }
    }
}
