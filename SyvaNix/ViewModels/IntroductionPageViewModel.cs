/*
 * Runs the intro screen and decides where the user goes next. OnNavigatedTo records whether the
 * arrival carried a "sessionExpired" key and any "uri" string. NextAsync then goes straight to
 * HomePage when Settings marks the user as logged in. Otherwise it opens LoginPage modally and
 * forwards both values. IsBusy drops repeat taps while a navigation is being awaited.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using FFImageLoading.Work;
using Xamarin.Forms;
using Com.OneSignal.Abstractions;
using SyvaNix.Helpers;

namespace SyvaNix.ViewModels
{
    public class IntroductionPageViewModel : BasePageViewModel, INavigationAware
    {
        #region Constructos
        /// <summary>
        /// Gives the base a null API manager, because this page makes no API calls. It also records
        /// Introduction as the current page.
        /// </summary>
        public IntroductionPageViewModel(INavigationService navigationService) : base(null)
        {
            _navigationService = navigationService;
            SyvaNix.Helpers.NavPosition.Instance.CurrentPage = global::App.Models.AppPage.Introduction;
            NextCommand = new DelegateCommand(NextAsync);

        }
        #endregion

        #region Public Vars
        /// <summary>
        /// Declared here, so the constructor and NextAsync use this field rather than the inherited
        /// one.
        /// </summary>
        INavigationService _navigationService;

        DelegateCommand _nextCommand;
        public DelegateCommand NextCommand
        {
            get { return _nextCommand; }
            set
            {
                if (object.Equals(_nextCommand, value))
                    return;
                _nextCommand = value;
                RaisePropertyChanged(nameof(NextCommand));
            }
        }

        bool _isFromSessionExpired = false;
        public bool IsFromSessionExpired
        {
            get { return _isFromSessionExpired; }
            set
            {
                if (_isFromSessionExpired == value)
                    return;

                _isFromSessionExpired = value;
                RaisePropertyChanged(nameof(IsFromSessionExpired));
            }
        }

        string _uriNotification;
        public string UriNotification
        {
            get { return _uriNotification; }
            set
            {
                if (string.Equals(_uriNotification, value, StringComparison.Ordinal))
                    return;
                _uriNotification = value;
                RaisePropertyChanged(nameof(UriNotification));
            }
        }

        /// <summary>
        /// Copied from Settings at construction.
        /// </summary>
        string _lang = Settings.LanguageCode;
        public string Lang
        {
            get { return _lang; }
            set
            {
                if (string.Equals(_lang, value, StringComparison.Ordinal))
                    return;
                _lang = value;
                RaisePropertyChanged(nameof(Lang));
            }
        }
        #endregion

        #region Public Methods
        public async void NextAsync()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            // A logged-in user skips login and goes to the home page through an absolute URI,
            // which rebuilds the stack.
            if(Settings.IsLogged)
            {
                await _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/HomePage"));
            }
            else
            {
                // The login page receives the expiry flag and the notification URI, even when the
                // URI is null.
                NavigationParameters param = new NavigationParameters();
                param.Add("sessionExpired", IsFromSessionExpired);
                param.Add("uri", UriNotification);

                // Relative URI, so LoginPage is pushed modally on top of the current stack.
                await _navigationService.NavigateAsync(new Uri("LoginPage", UriKind.Relative), param, useModalNavigation: true);
            }
            IsBusy = false;

        }
        #endregion

        #region Overrides
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Reset on every arrival. Only the key's presence matters, so "sessionExpired" set to
            // false still makes this true.
            IsFromSessionExpired = false;
            if (parameters.ContainsKey("sessionExpired"))
                IsFromSessionExpired = true;

            // The value must be a string or null for this cast to succeed.
            if (parameters.ContainsKey("uri"))
                UriNotification = (string)parameters["uri"];
        }
    #endregion
    }
}
