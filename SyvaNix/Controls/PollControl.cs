/*
 * Draws one survey question as a row of buttons and keeps the chosen answer in RangeSelected.
 * Build clears the row and fills it again, first from the constructor and then whenever Type,
 * Range or RangeSelected changes. A tap that sets RangeSelected therefore redraws the buttons and
 * moves the selected style to the tapped one. The title and both footers are labels bound to this
 * control's own properties, so they update without a rebuild.
 */
using SyvaNix.Resx;
using Xamarin.Forms;

namespace SyvaNix.Controls
{
    /// <summary>
    /// One survey question: a yes/no answer, or a score from 1 to Range between two footers.
    /// RangeSelected holds the answer (true/false, or the score) and stays null until one is chosen.
    /// </summary>
    public class PollControl : ContentView
    {
        /// <summary>
        /// With the Numeric default and Range's default of 0, the loop in Build adds no buttons, so
        /// a numeric question shows none until Range is set.
        /// </summary>
        public static readonly BindableProperty TypeProperty = BindableProperty.Create(nameof(Type), typeof(PollType), typeof(PollControl), PollType.Numeric, propertyChanged: Rebuild);
        public static readonly BindableProperty RangeProperty = BindableProperty.Create(nameof(Range), typeof(int), typeof(PollControl), 0, propertyChanged: Rebuild);
        /// <summary>
        /// TwoWay, so the answer a tap stores flows back to the bound model. The answer is a boxed
        /// bool or int, which is why the property is typed object.
        /// </summary>
        public static readonly BindableProperty RangeSelectedProperty = BindableProperty.Create(nameof(RangeSelected), typeof(object), typeof(PollControl), null, BindingMode.TwoWay, propertyChanged: Rebuild);
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(PollControl));
        public static readonly BindableProperty StartFooterProperty = BindableProperty.Create(nameof(StartFooter), typeof(string), typeof(PollControl));
        public static readonly BindableProperty EndFooterProperty = BindableProperty.Create(nameof(EndFooter), typeof(string), typeof(PollControl));

        /// <summary>
        /// Holds only the answer buttons; Build replaces its children while the title and footer
        /// labels around it stay.
        /// </summary>
        readonly StackLayout _buttons = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };

        public PollControl()
        {
            var title = new Label { TextColor = Color.Black };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            var startFooter = new Label();
            startFooter.SetBinding(Label.TextProperty, new Binding(nameof(StartFooter), source: this));
            var endFooter = new Label { HorizontalOptions = LayoutOptions.EndAndExpand };
            endFooter.SetBinding(Label.TextProperty, new Binding(nameof(EndFooter), source: this));
            Content = new StackLayout
            {
                Children = { title, _buttons, new StackLayout { Orientation = StackOrientation.Horizontal, Children = { startFooter, endFooter } } }
            };
            // Draws the first set of buttons from the default values, since defaults do not raise
            // the change callbacks.
            Build();
        }

        public PollType Type
        {
            get => (PollType)GetValue(TypeProperty);
            set => SetValue(TypeProperty, value);
        }

        public int Range
        {
            get => (int)GetValue(RangeProperty);
            set => SetValue(RangeProperty, value);
        }

        public object RangeSelected
        {
            get => GetValue(RangeSelectedProperty);
            set => SetValue(RangeSelectedProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string StartFooter
        {
            get => (string)GetValue(StartFooterProperty);
            set => SetValue(StartFooterProperty, value);
        }

        public string EndFooter
        {
            get => (string)GetValue(EndFooterProperty);
            set => SetValue(EndFooterProperty, value);
        }

        static void Rebuild(BindableObject bindable, object oldValue, object newValue) => ((PollControl)bindable).Build();

        void Build()
        {
            _buttons.Children.Clear();
            if (Type == PollType.YesOrNot)
            {
                AddButton(AppResources.Yes, true);
                AddButton(AppResources.No, false);
            }
            else
            {
                // Example: Range 5 gives buttons "1" to "5" with answers 1 to 5; Range 0 or below
                // gives none.
                for (var score = 1; score <= Range; score++)
                    AddButton(score.ToString(), score);
            }
        }

        void AddButton(string text, object answer)
        {
            var button = new Button { Text = text, Command = new Command(() => RangeSelected = answer) };
            // Equals compares the boxed values, so after a tap on "3" RangeSelected holds 3 and
            // only that button gets PollButtonSelected. A bound value of another type, such as the
            // string "3", matches no button.
            button.SetDynamicResource(StyleProperty, answer.Equals(RangeSelected) ? "PollButtonSelected" : "PollButton");
            _buttons.Children.Add(button);
        }
    }
}
