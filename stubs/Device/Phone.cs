// Host/device stand-in: the phone. Starts the platform, the device services and the dialogs, creates
// the app as a platform head does, shows the screen and carries out the user's commands on the UI thread.
using System;
using System.Linq;
using Acr.UserDialogs;
using Com.OneSignal;
using Newtonsoft.Json.Linq;
using Prism.Navigation;
using Xamarin.Forms;

namespace DeviceHost
{
    public class Phone
    {
        bool menuShown;

        public Phone()
        {
            Platform = new Platform();
            Services = new DeviceServices(Platform);
            Dialogs = new Dialogs();
            Dialogs.Subscribe();
        }

        public Platform Platform { get; }
        public DeviceServices Services { get; }
        public Dialogs Dialogs { get; }
        public SyvaNix.App App { get; private set; }

        // The screen last shown: what the numbers of the commands refer to.
        public Screen Screen { get; private set; }

        public void StartApp() => Platform.Run(() =>
        {
            App = new SyvaNix.App(Services);
            App.SendStart();
        });

        // Waits until the app has nothing left to do but wait for the user (at most the timeout).
        public bool WaitIdle(int timeoutMs = 10000)
        {
            bool Idle() => Platform.Quiet || Dialogs.Pending != null;
            if (!Platform.WaitUntil(Idle, timeoutMs))
                return false;
            // Work handed to other threads (a timer, a push callback) may still post back.
            System.Threading.Thread.Sleep(30);
            return Platform.WaitUntil(Idle, timeoutMs);
        }

        // Reads the shown page (or the side menu after `menu`) into Screen and returns it as text,
        // with the loading indicator and the pending dialog.
        public string Show()
        {
            Screen = Platform.Run(() =>
            {
                var flyout = Application.Current?.MainPage as FlyoutPage;
                if (menuShown && flyout != null)
                    return new Screen(flyout.Flyout, "side menu");
                return new Screen(PageNavigationService.GetCurrentPage(), flyout?.IsPresented == true ? "side menu open" : null);
            });
            var text = Screen.ToString();
            if (UserDialogs.LoadingTitle != null)
                text += Environment.NewLine + "loading: " + UserDialogs.LoadingTitle;
            var dialog = Dialogs.Pending;
            return dialog == null ? text : text + Environment.NewLine + dialog;
        }

        // One typed command; returns what went wrong, or null.
        public string Execute(string line)
        {
            var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var number = parts.Length > 1 && int.TryParse(parts[1], out var n) ? n : 0;
            var wasMenu = menuShown;
            menuShown = false;
            switch (parts.FirstOrDefault())
            {
                case "tap" when number > 0:
                    return Act(number, wasMenu, Tap);
                case "type" when number > 0:
                    return Act(number, wasMenu, item => Type(item, parts.Length == 3 ? parts[2] : ""));
                case "pick" when number > 0 && parts.Length == 3 && int.TryParse(parts[2], out var index):
                    return Act(number, wasMenu, item => Pick(item, index));
                case "back":
                    return Platform.Run(Back);
                case "menu":
                    return Platform.Run(Menu);
                case "notify" when parts.Length > 1:
                    return Platform.Run(() => Notify(line.Trim().Substring(6)));
                default:
                    return "Commands: tap N | type N [text] | pick N index | back | menu | notify {json} | quit";
            }
        }

        string Act(int number, bool onMenu, Func<ScreenItem, string> action)
        {
            var item = Screen?[number];
            if (item == null)
                return $"There is no {number} on the screen.";
            return Platform.Run(() =>
            {
                // Touching the page closes an open side menu, as on a phone.
                if (!onMenu && Application.Current.MainPage is FlyoutPage flyout)
                    flyout.IsPresented = false;
                return action(item);
            });
        }

        static string Tap(ScreenItem item)
        {
            switch (item.Element)
            {
                case Button button when item.Kind == "button":
                    if (!button.IsEnabled)
                        return "The button is disabled.";
                    ((IButtonController)button).SendClicked();
                    return null;
                case View view when item.Kind == "tap":
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(view);
                    return null;
                case Cell cell when item.List != null:
                    if (item.Group < 0)
                        item.List.NotifyRowTapped(item.Index, cell);
                    else
                        item.List.NotifyRowTapped(item.Group, item.Index, cell);
                    return null;
                case ToolbarItem toolbarItem:
                    ((IMenuItemController)toolbarItem).Activate();
                    return null;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return null;
                case CheckBox check:
                    check.IsChecked = !check.IsChecked;
                    return null;
                case SyvaNix.Controls.CustomCheckBox check:
                    check.Checked = !check.Checked;
                    return null;
                default:
                    return $"{item.Number} is a {item.Kind}: nothing happens on a tap.";
            }
        }

        // Sets the text, then presses the keyboard's return key.
        static string Type(ScreenItem item, string text)
        {
            if (!(item.Element is InputView input))
                return $"{item.Number} is a {item.Kind}: it takes no text.";
            input.Text = text;
            if (input is Entry entry)
                ((IEntryController)entry).SendCompleted();
            else if (input is Editor editor)
                ((IEditorController)editor).SendCompleted();
            else if (input is SearchBar search)
                ((ISearchBarController)search).OnSearchButtonPressed();
            return null;
        }

        static string Pick(ScreenItem item, int index)
        {
            if (!(item.Element is Picker picker))
                return $"{item.Number} is a {item.Kind}, not a picker.";
            if (index < 0 || index >= picker.Items.Count)
                return $"The picker has options 0 to {picker.Items.Count - 1}.";
            picker.SelectedIndex = index;
            return null;
        }

        // The platform's back button: the shown root page may handle it; if not, the top modal page
        // or an open side menu closes.
        static string Back()
        {
            var main = Application.Current.MainPage;
            var modals = main.Navigation.ModalStack;
            if ((modals.Count > 0 ? modals[modals.Count - 1] : main).SendBackButtonPressed())
                return null;
            if (modals.Count > 0)
                main.Navigation.PopModalAsync();
            else if (main is FlyoutPage flyout && flyout.IsPresented)
                flyout.IsPresented = false;
            else
                return "Nothing to go back to (a phone would close the app).";
            return null;
        }

        string Menu()
        {
            if (!(Application.Current.MainPage is FlyoutPage flyout))
                return "This page has no side menu.";
            flyout.IsPresented = true;
            menuShown = true;
            return null;
        }

        static string Notify(string json)
        {
            JObject data;
            try
            {
                data = JObject.Parse(json);
            }
            catch (Exception e)
            {
                return "Not a JSON object: " + e.Message;
            }
            var additionalData = data.Properties().ToDictionary(p => p.Name, p => p.Value is JValue v ? v.Value : (object)p.Value.ToString());
            return OneSignal.Current.Open(additionalData) ? null : "The app does not handle notifications yet.";
        }
    }
}
