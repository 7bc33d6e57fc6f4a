/*
 * Drives the login screen: it checks that user and password are filled, sends them with the
 * device's push-notification id, stores the returned session and commerce data in Settings, and
 * then routes the user. The push id arrives through a OneSignal callback started in the
 * constructor, which keeps a loading dialog up until it fires. After login the route is, in order:
 * the notification Uri when the page was opened after a session expiry, the terms panel when terms
 * are unaccepted, the change-password page for a provisional password, and otherwise the home
 * page. Accepting terms continues with the last two routes, using the user id saved at login.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using SyvaNix.Services;
using Acr.UserDialogs;
using SyvaNix.Resx;
using Newtonsoft.Json;
using SyvaNix.Helpers;

using App.Models;
using global::ViewModels;
using SyvaNix.Model;
using SyvaNix.Models;
using System.Resources;
using Com.OneSignal;
using Com.OneSignal.Abstractions;

namespace SyvaNix.ViewModels
{
    public class LoginPageViewModel : BasePageViewModel, INavigationAware, INavigatedAware
    {

        DelegateCommand _forgotPasswordCommand;
        public DelegateCommand ForgotPasswordCommand
        {
            get => _forgotPasswordCommand;
            set => SetProperty(ref _forgotPasswordCommand, value);
        }

        DelegateCommand _nextPageCommand;
        public DelegateCommand NextCommand
        {
            get => _nextPageCommand;
            set => SetProperty(ref _nextPageCommand, value);
        }

        DelegateCommand _onAcceptTermsCommand;
        public DelegateCommand OnAcceptTermsCommand
        {
            get => _onAcceptTermsCommand;
            set => SetProperty(ref _onAcceptTermsCommand, value);
        }

        /// <summary>
        /// Holds the form fields bound to the page plus NotificationId; the whole object is what
        /// LoginAsync receives.
        /// </summary>
        LoginViewModel _data;
        public LoginViewModel Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }
        string _uriNotification;
        public string UriNotification
        {
            get => _uriNotification;
            set => SetProperty(ref _uriNotification, value);
        }


        private readonly IUserDialogs _userDialogs;

        /// <summary>
        /// DoLogin sets this to true when the server reports the terms as unaccepted. The guard
        /// raises PropertyChanged only on a real change.
        /// </summary>
        private bool _isTermsAndConditionVisibility;
        public bool IsTermsAndConditionVisible
        {
            get { return _isTermsAndConditionVisibility; }
            set
            {

                if (_isTermsAndConditionVisibility == value)
                    return;

                _isTermsAndConditionVisibility = value; OnPropertyChanged();
            }
        }

        private string _termAndCondition;
        public string UserTypeTerm
        {
            get => _termAndCondition;
            set => SetProperty(ref _termAndCondition, value);
        }
      
        /// <summary>
        /// Comes from the sessionExpired navigation parameter. It redirects DoLogin only together
        /// with a non-empty UriNotification.
        /// </summary>
        private bool _isFromSessionExpired;
        public bool IsFromSessionExpired
        {
            get { return _isFromSessionExpired; }
            set
            {

                if (_isFromSessionExpired == value)
                    return;

                _isFromSessionExpired = value; OnPropertyChanged();
            }
        }

        public LoginPageViewModel(IApiManager apiManager, INavigationService navigationService, IUserDialogs userDialogs, IPageDialogService pageDialogService)
            : base(apiManager)
        {
            _navigationService = navigationService;
            this._userDialogs = userDialogs;
            _pageDialogService = pageDialogService;
            NavPosition.Instance.CurrentPage = AppPage.Login;

            // Prefills the user name and language saved by an earlier successful login. Password
            // starts empty, so validate fails until one is typed.
            Data = new LoginViewModel() { User = Settings.User, Lang = Settings.LanguageCode };

            NextCommand = new DelegateCommand(async () =>
            {
                if (validate())
                {
                    await RunSafe(DoLogin());
                }
                else
                {
                    await UserDialogs.Instance.AlertAsync(AppResources.DataIncompleteMesssage, AppResources.DataIncompleteTitle, "Ok");
                }
            });

            ForgotPasswordCommand = new DelegateCommand(async () =>
            {
                // Whatever text is entered is sent as it is, so confirming an empty prompt still
                // calls ForgotPassword with empty text.
                PromptResult result = await _userDialogs.PromptAsync(msg: string.Format(AppResources.InsertUser), title: AppResources.RememberPassword,
                okText: "Ok", cancelText: AppResources.Cancel, placeholder: "", inputType: InputType.Number);

                // A cancelled prompt does nothing. A failed request shows the unknown error, as
                // RunSafe does.
                if (result.Ok)
                {
                    try
                    {
                        var answer = await ApiManager.ForgotPassword(result.Text);

                        if (answer.IsSuccessStatusCode)
                        {
                            await _pageDialogService.DisplayAlertAsync("", AppResources.SendNewPasswordSms, "Ok");
                        }
                        else
                        {
                            // Any non-success status, including 401, is reported as wrong data
                            // rather than as an expired session.
                            await UserDialogs.Instance.AlertAsync(AppResources.WrongDataMesssage, AppResources.ErrorSendNewPasswordSms, "Ok");
                        }
                    }
                    catch (Exception)
                    {
                        await UserDialogs.Instance.AlertAsync(Config.ErrorUnknownMessage, Config.AppName, "Ok");
                    }
                }
            });

            OnAcceptTermsCommand = new DelegateCommand(async () =>
            {
                await RunSafe(AcceptTermsAndCondition());
            });

            // The dialog is hidden only inside the IdsAvailable callback, so it stays up until
            // OneSignal reports its ids. Until then Data.NotificationId is unset, and a login sent
            // earlier goes without it.
            UserDialogs.Instance.ShowLoading(AppResources.LoadingMessage);

            OneSignal.Current.IdsAvailable((playerID, pushToken) =>
            {
                Data.NotificationId = playerID;

                UserDialogs.Instance.HideLoading();
            });

        }
        public bool validate()
        {
            // Only emptiness is checked, so a password of spaces passes and is left to the server
            // to reject.
            if (String.IsNullOrEmpty(Data.User) || String.IsNullOrEmpty(Data.Password))
            {
                return false;
            }
            else { return true; }

        }

        public async Task AcceptTermsAndCondition()
        {
            try
            {
                // Settings.UserId is written by DoLogin, so this call depends on a successful
                // login having run first.
                var response = await ApiManager.AcceptTermsAndCondition(Settings.UserId);
                if (response.IsSuccessStatusCode)
                {
                    // IsChangePasswordRequested mirrors the ProvisionalPassword flag stored at
                    // login. It makes the user set a new password before reaching the home page.
                    if (Settings.IsChangePasswordRequested)
                        await _navigationService.NavigateAsync(new Uri("Tienda://ZonaComercios/NavigationPage/ChangePasswordPage"));
                    else
                        await _navigationService.NavigateAsync(new Uri("Tienda://ZonaComercios/RootMasterDetailPage/NavigationPage/HomePage"));
                }
                else
                    if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                   await OnExpiredSession();
                else
                    await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
            }
            catch (Exception exce)
            {
                // The exception is handled here, so RunSafe receives a completed task and shows
                // nothing more.
                await UserDialogs.Instance.AlertAsync(Config.ErrorUnknownMessage, Config.AppName, "Ok");
            }

        }


        public async Task DoLogin()
        {
            // Every non-success status, 401 included, ends in the wrong-data alert at the bottom.
            // No session-expiry handling is done here.
            var response = await ApiManager.LoginAsync(Data);

            if (response.IsSuccessStatusCode)
            {
                string resp = await response.Content.ReadAsStringAsync();

                RootObject<UserViewModel> result = await Task.Run(() => JsonConvert.DeserializeObject<RootObject<UserViewModel>>(resp));

                // result.Data and its Commerce must be present. A null one throws
                // NullReferenceException into RunSafe, leaving only the settings already written
                // and no navigation.
                Settings.IsUserAdmin = result.Data.IsAdmin;
                Settings.Token = result.Data.Token;
                Settings.Email = result.Data.Email;
                Settings.User = Data.User;
                Settings.IsChangePasswordRequested = result.Data.ProvisionalPassword;
                Settings.CommerceID = result.Data.Commerce.Id;
                Settings.CommerceName = result.Data.Commerce.Name;
                Settings.UserId = result.Data.Id;

                // Tags this OneSignal device with the commerce id just stored.
                OneSignal.Current.SendTag("commerce", Settings.CommerceID);

                // The expiry redirect is checked first, so a user with unaccepted terms still
                // returns to the notification Uri and skips the terms panel.
                if (IsFromSessionExpired && !string.IsNullOrEmpty(UriNotification))
                {
                    await _navigationService.NavigateAsync(new Uri(UriNotification));
                    return;
                }
                else
                {
                    // Stops here with the terms panel shown. OnAcceptTermsCommand then finishes
                    // the routing through AcceptTermsAndCondition.
                    if (!result.Data.IsAcceptedTerms)
                    {
                        IsTermsAndConditionVisible = true;
                        UserTypeTerm = Config.TermsAndCondition;
                        return;
                    }

                    if (Settings.IsChangePasswordRequested)
                        await _navigationService.NavigateAsync(new Uri("Tienda://ZonaComercios/NavigationPage/ChangePasswordPage"));
                    else
                        await _navigationService.NavigateAsync(new Uri("Tienda://ZonaComercios/RootMasterDetailPage/NavigationPage/HomePage"));
                }
            }
            else
            {
                await UserDialogs.Instance.AlertAsync(AppResources.WrongDataMesssage, AppResources.WrongDataTitle, "Ok");
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // The flag changes only when the key is present, so a value from an earlier visit
            // persists. UriNotification, by contrast, is reset to null whenever no uri is passed.
            if (parameters.ContainsKey("sessionExpired"))
                IsFromSessionExpired = (bool)parameters["sessionExpired"];

            if (parameters.ContainsKey("uri"))
                UriNotification = (string)parameters["uri"]; else UriNotification = null;
        }
    }
}
