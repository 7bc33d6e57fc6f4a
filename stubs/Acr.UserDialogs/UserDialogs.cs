// Stand-in for Acr.UserDialogs (not served here): the dialogs the app calls, shown through the
// current Xamarin.Forms page (DisplayAlert / DisplayPromptAsync / DisplayActionSheet), so whatever
// hosts Forms answers them; the loading indicator is kept as a title the host can show.
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    /// <summary>
    /// Only Default and Number exist here, while the InputType of Acr.UserDialogs also has others,
    /// such as Email and Password.
    /// </summary>
    public enum InputType
    {
        Default,
        Number
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }
        public string Text { get; }
    }

    public interface IUserDialogs
    {
        Task AlertAsync(string message, string title = null, string okText = "OK");
        Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText);
        Task<PromptResult> PromptAsync(string msg, string title = null, string okText = "OK", string cancelText = "Cancel",
            string placeholder = "", InputType inputType = InputType.Default);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null,
            params string[] buttons);
        void ShowLoading(string title = null);
        void HideLoading();
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogs();

        // Title of the loading indicator while it is shown ("" when shown without a title), null when hidden.
        public static string LoadingTitle { get; private set; }

        public static event EventHandler LoadingChanged;

        public Task AlertAsync(string message, string title = null, string okText = "OK")
        {
            return Device.InvokeOnMainThreadAsync(() => CurrentPage().DisplayAlert(title, message, okText));
        }

        public Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText)
        {
            return Device.InvokeOnMainThreadAsync(() => CurrentPage().DisplayAlert(title, message, okText, cancelText));
        }

        public async Task<PromptResult> PromptAsync(string msg, string title = null, string okText = "OK",
            string cancelText = "Cancel", string placeholder = "", InputType inputType = InputType.Default)
        {
            var keyboard = inputType == InputType.Number ? Keyboard.Numeric : Keyboard.Default;
            var text = await Device.InvokeOnMainThreadAsync(() =>
                CurrentPage().DisplayPromptAsync(title, msg, okText, cancelText, placeholder, -1, keyboard, ""));
            return new PromptResult(text != null, text);
        }

        /// <summary>
        /// cancelToken is ignored here, so it cannot dismiss the sheet as it does in
        /// Acr.UserDialogs.
        /// </summary>
        public Task<string> ActionSheetAsync(string title, string cancel, string destructive,
            CancellationToken? cancelToken = null, params string[] buttons)
        {
            return Device.InvokeOnMainThreadAsync(() => CurrentPage().DisplayActionSheet(title, cancel, destructive, buttons));
        }

        /// <summary>
        /// Shows nothing itself: it stores the title and raises LoadingChanged, whereas
        /// Acr.UserDialogs shows a native loading dialog.
        /// </summary>
        public void ShowLoading(string title = null)
        {
            LoadingTitle = title ?? "";
            LoadingChanged?.Invoke(this, EventArgs.Empty);
        }

        public void HideLoading()
        {
            LoadingTitle = null;
            LoadingChanged?.Invoke(this, EventArgs.Empty);
        }

        // The page the user sees: the top modal page, else down through flyout Detail and navigation CurrentPage.
        static Page CurrentPage()
        {
            var page = Application.Current.MainPage;
            var modals = page.Navigation.ModalStack;
            if (modals.Count > 0)
            {
                page = modals[modals.Count - 1];
            }
            while (true)
            {
                if (page is FlyoutPage flyout && flyout.Detail != null)
                {
                    page = flyout.Detail;
                }
                else if (page is NavigationPage navigation && navigation.CurrentPage != null)
                {
                    page = navigation.CurrentPage;
                }
                else
                {
                    return page;
                }
            }
        }
    }
}
