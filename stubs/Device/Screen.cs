// Host/device stand-in: the phone's screen as text. The shown page, numbered as the user sees it:
// labels, entries, buttons, pickers, switches, images, web views, toolbar items, views with a tap gesture
// and list rows (with group headers). Commands act on these numbers.
using System.Collections.Generic;
using System.Linq;
using SyvaNix.Controls;
using Xamarin.Forms;

namespace DeviceHost
{
    public class ScreenItem
    {
        public int Number { get; set; }

        // label, entry, button, picker, switch, check, image, web, tap, row, toolbar; group = a list's group header (no number).
        public string Kind { get; set; }
        public string Text { get; set; }
        public object Element { get; set; }
        public ListView List { get; set; }
        public int Group { get; set; } = -1;
        public int Index { get; set; }

        public override string ToString() => Number == 0 ? $"   -- {Text}" : $"{Number,3} {Kind,-7} {Text}";
    }

    public class Screen
    {
        public Screen(Page page, string note = null)
        {
            Page = page;
            Note = note;
            if (page == null)
                return;
            foreach (var item in page.ToolbarItems)
                Add("toolbar", $"[{item.Text}]", item);
            Walk(page);
        }

        public Page Page { get; }
        public string Note { get; }
        public List<ScreenItem> Items { get; } = new List<ScreenItem>();

        public ScreenItem this[int number] => Items.FirstOrDefault(i => i.Number == number && number > 0);

        public override string ToString()
        {
            var head = Page == null ? "== (nothing shown) ==" : $"== {Page.GetType().Name}: {Page.Title} ==";
            return string.Join(System.Environment.NewLine,
                new[] { head + (Note == null ? "" : "  (" + Note + ")") }.Concat(Items.Select(i => i.ToString())));
        }

        ScreenItem Add(string kind, string text, object element)
        {
            var item = new ScreenItem { Number = Items.Count(i => i.Number > 0) + 1, Kind = kind, Text = text, Element = element };
            Items.Add(item);
            return item;
        }

        void Walk(Element e)
        {
            // Only IsVisible is checked here: unlike a real screen, elements that are clipped,
            // scrolled out of view, covered by others or of zero size are still listed and
            // numbered.
            if (e is VisualElement visual && !visual.IsVisible)
                return;
            switch (e)
            {
                case ListView list:
                    AddList(list);
                    return;
                case Button b:
                    Add("button", $"[{b.Text}]" + (b.IsEnabled ? "" : " (disabled)"), b);
                    return;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    Add("tap", string.Join(" | ", Texts(view)), view);
                    return;
                case Label label:
                    if (!string.IsNullOrEmpty(Text(label)))
                        Add("label", Text(label), label);
                    return;
                case InputView input:
                    var text = input is Entry { IsPassword: true } ? new string('*', input.Text?.Length ?? 0) : input.Text;
                    Add("entry", $"{input.Placeholder}: {(string.IsNullOrEmpty(text) ? "_" : text)}", input);
                    return;
                case Picker picker:
                    var options = string.Join(", ", picker.Items.Select((o, i) => $"{i} {o}"));
                    Add("picker", $"{picker.Title}: {(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "_")}  [{options}]", picker);
                    return;
                case Switch toggle:
                    Add("switch", toggle.IsToggled ? "[on]" : "[off]", toggle);
                    return;
                case CheckBox check:
                    Add("check", check.IsChecked ? "[x]" : "[ ]", check);
                    return;
                case CustomCheckBox check:
                    Add("check", check.Checked ? "[x]" : "[ ]", check);
                    return;
                case Image image:
                    // The image's file name or address is listed as text, where a real screen
                    // draws the picture.
                    Add("image", Source(image.Source), image);
                    return;
                case WebView web:
                    // The HTML or the address is listed as text, where a real web view renders the
                    // page.
                    Add("web", web.Source is HtmlWebViewSource html ? html.Html : (web.Source as UrlWebViewSource)?.Url, web);
                    return;
            }
            foreach (var child in ((IElementController)e).LogicalChildren)
                Walk(child);
        }

        void AddList(ListView list)
        {
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (!list.IsGroupingEnabled)
            {
                for (var i = 0; i < cells.Count; i++)
                    AddCell(list, cells[i], -1, i);
                return;
            }
            for (var g = 0; g < cells.Count; g++)
            {
                var group = cells.GetGroup(g);
                Items.Add(new ScreenItem { Kind = "group", Text = CellText(group.HeaderContent) });
                for (var i = 0; i < group.Count; i++)
                    AddCell(list, group[i], g, i);
            }
        }

        // A row whose cell holds buttons or tap gestures (a FlowListView row) is shown as those; else as one tappable row.
        void AddCell(ListView list, Cell cell, int group, int index)
        {
            if (cell is ViewCell viewCell && viewCell.View != null && Acts(viewCell.View))
            {
                Walk(viewCell.View);
                return;
            }
            var row = Add("row", CellText(cell), cell);
            row.List = list;
            row.Group = group;
            row.Index = index;
        }

        static bool Acts(Element e) =>
            e is Button || (e is View view && view.GestureRecognizers.Count > 0)
            || ((IElementController)e).LogicalChildren.Any(Acts);

        static string CellText(Cell cell) => cell switch
        {
            TextCell text => Join(text.Text, text.Detail),
            SwitchCell toggle => Join(toggle.Text, toggle.On ? "[on]" : "[off]"),
            EntryCell entry => Join(entry.Label, entry.Text),
            ViewCell view when view.View != null => string.Join(" | ", Texts(view.View)),
            _ => ""
        };

        static IEnumerable<string> Texts(Element e)
        {
            if (e is VisualElement visual && !visual.IsVisible)
                yield break;
            var own = e switch
            {
                Label label => Text(label),
                Button button => $"[{button.Text}]",
                Image image => Source(image.Source),
                InputView input => input.Text,
                Switch toggle => toggle.IsToggled ? "[on]" : "[off]",
                _ => null
            };
            if (!string.IsNullOrEmpty(own))
                yield return own;
            foreach (var child in ((IElementController)e).LogicalChildren)
                foreach (var text in Texts(child))
                    yield return text;
        }

        static string Text(Label label) => label.FormattedText?.ToString() ?? label.Text;

        static string Join(params string[] parts) => string.Join(" | ", parts.Where(p => !string.IsNullOrEmpty(p)));

        static string Source(ImageSource source) => source switch
        {
            FileImageSource file => file.File,
            UriImageSource uri => uri.Uri.ToString(),
            null => "(none)",
            _ => "(picture)"
        };
    }
}
