// Stand-in for DLToolkit FlowListView (not served here): a ListView that shows its items in rows
// of FlowColumnCount cells made from FlowColumnTemplate; a tap on a cell sets FlowLastTappedItem,
// then runs FlowItemTappedCommand with the item.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    /// <summary>
    /// This stub raises no FlowItemTapped event and has no FlowGroupingEnabled, though DLToolkit's
    /// FlowListView has both.
    /// </summary>
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(
            nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1, propertyChanged: Rebuild);

        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(
            nameof(FlowItemsSource), typeof(IEnumerable), typeof(FlowListView), null, propertyChanged: ItemsSourceChanged);

        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(
            nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null, propertyChanged: Rebuild);

        public static readonly BindableProperty FlowItemTappedCommandProperty = BindableProperty.Create(
            nameof(FlowItemTappedCommand), typeof(ICommand), typeof(FlowListView));

        public static readonly BindableProperty FlowLastTappedItemProperty = BindableProperty.Create(
            nameof(FlowLastTappedItem), typeof(object), typeof(FlowListView), null, BindingMode.TwoWay);

        // Nothing to set up here; kept because the app calls it at start.
        public static void Init()
        {
        }

        public FlowListView()
        {
            SelectionMode = ListViewSelectionMode.None;
            ItemTemplate = new DataTemplate(() => new RowCell(this));
        }

        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        public IEnumerable FlowItemsSource
        {
            get => (IEnumerable)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        public ICommand FlowItemTappedCommand
        {
            get => (ICommand)GetValue(FlowItemTappedCommandProperty);
            set => SetValue(FlowItemTappedCommandProperty, value);
        }

        public object FlowLastTappedItem
        {
            get => GetValue(FlowLastTappedItemProperty);
            set => SetValue(FlowLastTappedItemProperty, value);
        }

        static void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (FlowListView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= list.ItemsChanged;
            }
            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += list.ItemsChanged;
            }
            list.BuildRows();
        }

        static void Rebuild(BindableObject bindable, object oldValue, object newValue) => ((FlowListView)bindable).BuildRows();

        void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildRows();

        // The ListView's own items are the rows: lists of up to FlowColumnCount items.
        void BuildRows()
        {
            var columns = System.Math.Max(1, FlowColumnCount);
            var items = FlowItemsSource?.Cast<object>().ToList() ?? new List<object>();
            ItemsSource = Enumerable.Range(0, (items.Count + columns - 1) / columns)
                .Select(row => items.Skip(row * columns).Take(columns).ToList())
                .ToList();
        }

        View BuildRow(List<object> row)
        {
            var grid = new Grid();
            for (var column = 0; column < FlowColumnCount; column++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }
            for (var column = 0; column < row.Count && FlowColumnTemplate != null; column++)
            {
                var item = row[column];
                // A DataTemplateSelector is not resolved per item here, unlike DLToolkit, which
                // picks the template for each item.
                var view = (View)FlowColumnTemplate.CreateContent();
                view.BindingContext = item;
                view.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Tap(item)) });
                grid.Children.Add(view, column, 0);
            }
            return grid;
        }

        void Tap(object item)
        {
            FlowLastTappedItem = item;
            var command = FlowItemTappedCommand;
            if (command != null && command.CanExecute(item))
            {
                command.Execute(item);
            }
        }

        class RowCell : ViewCell
        {
            readonly FlowListView list;

            public RowCell(FlowListView list)
            {
                this.list = list;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                View = BindingContext is List<object> row ? list.BuildRow(row) : null;
            }
        }
    }
}
