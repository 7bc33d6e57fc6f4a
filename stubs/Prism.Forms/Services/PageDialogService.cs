// Stand-in for Prism (not served here): page dialogs shown through the current Xamarin.Forms page.
using System;
using System.Threading.Tasks;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);

        Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);
    }

    public class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton) =>
            ShownPage().DisplayAlert(title, message, cancelButton);

        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons) =>
            ShownPage().DisplayActionSheet(title, cancelButton, destroyButton, otherButtons);

        /// <summary>
        /// Prism shows dialogs on MainPage. This stub uses the current page and throws when no page
        /// is shown.
        /// </summary>
        static Page ShownPage() =>
            PageNavigationService.GetCurrentPage() ?? throw new InvalidOperationException("No page is shown.");
    }
}
