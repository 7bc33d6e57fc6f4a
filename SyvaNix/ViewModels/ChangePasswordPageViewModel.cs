/*
 * Holds a new password and its repeat, both bound from the view through change-notifying
 * properties, plus a NextCommand that guards the server call. The command first requires both
 * fields to be non-empty, then requires them to match exactly, and shows an alert when either
 * check fails. Only then does DoChangePassword run through RunSafe. A successful response clears
 * the pending-change flag and goes to the home page, a 401 hands off to the expired-session
 * handler, and any other status shows a generic server error.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using SyvaNix.Helpers;
using SyvaNix.Resx;
using SyvaNix.Services;

namespace SyvaNix.ViewModels
{
    /// <summary>
    /// View model for the change-password screen; the new password is sent only after both fields
    /// are filled and match exactly.
    /// </summary>
    public class ChangePasswordPageViewModel : BasePageViewModel
    {
        DelegateCommand _nextCommand;
        private string _password;
        private string _repeatPassword;

		public DelegateCommand NextCommand
        {
            get
            {
                return _nextCommand;
            }

			set
            {
                if (Equals(_nextCommand, value))
                    return;

                _nextCommand = value;
                RaisePropertyChanged(nameof(NextCommand));
            }
        }

		public string Password
		{
			get
			{
				return _password;
			}

			set
			{
				// The ordinal comparison skips the notification when the text is unchanged, so
				// typing the same value again raises no PropertyChanged event.
				if (string.Equals(_password, value, StringComparison.Ordinal))
					return;

				_password = value;
				RaisePropertyChanged(nameof(Password));
			}
		}

		public string RepeatPassword
		{
			get
			{
				return _repeatPassword;
			}

			set
			{
				if (string.Equals(_repeatPassword, value, StringComparison.Ordinal))
					return;

				_repeatPassword = value;
				RaisePropertyChanged(nameof(RepeatPassword));
			}
		}

        public ChangePasswordPageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService)
            : base(apiManager)
        {
            _navigationService = navigationService;
            _pageDialogService = dialogService;

			// Marks the account section as current in the shared NavPosition instance as soon as
			// this view model is built.
			NavPosition.Instance.CurrentPage = global::App.Models.AppPage.Account;

            NextCommand = new DelegateCommand(async () =>
            {
				// Emptiness is checked first so the Equals call below never runs on a null
				// Password.
				if (!this.validate())
				{
					await UserDialogs.Instance.AlertAsync(AppResources.DataIncompleteMesssage,
						AppResources.DataIncompleteTitle,
						"Ok");
				}
				else if (!(this.Password.Equals(this.RepeatPassword)))
                {
                    // This is reached when the two texts differ under the ordinal comparison that
                    // string.Equals uses, so "Abc" and "abc" count as different.
                    await UserDialogs.Instance.AlertAsync(AppResources.PasswordNeedtoBeSame,
                        AppResources.Notification,
                        "Ok");
                }
				else
				{
                    // Only the first field is sent; RepeatPassword exists solely for the match
                    // check.
                    await RunSafe(DoChangePassword(), true, null);
                }
            });
        }
        /// <summary>
        /// Returns false when either field is null or empty; whitespace-only input passes.
        /// </summary>
        public bool validate()
        {
			if (string.IsNullOrEmpty(Password) || string.IsNullOrEmpty(RepeatPassword))
            {
                return false;
            }
            return true;
        }
		public async Task DoChangePassword()
		{
			HttpResponseMessage resp = await ApiManager.ChangePassword(Password);
			if (resp.IsSuccessStatusCode)
			{
				// The flag is cleared only after the server accepts the change, so a failed
				// request leaves the change still pending.
				Settings.IsChangePasswordRequested = false;
				// An absolute URI makes Prism rebuild the navigation stack from the root, so back
				// navigation cannot return to this page.
				await _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/HomePage", UriKind.Absolute), null);
			}
			else if (resp.StatusCode == HttpStatusCode.Unauthorized)
				await OnExpiredSession(null);
			else
				await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
		}
    }
}
