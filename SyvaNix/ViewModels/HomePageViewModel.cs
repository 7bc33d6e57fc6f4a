/*
 * Drives the home screen, where each command runs one method that navigates to a fixed absolute
 * URI under RootMasterDetailPage/NavigationPage, non-modally and with animation. The methods share
 * the inherited IsBusy flag as a re-entry guard: a tap that arrives while a navigation is being
 * awaited is dropped, and the flag is cleared once the await returns. Commerce ID and name are
 * copied from Settings once, when the view model is built, while the admin flags re-read Settings
 * on every get. The supplies path also registers a MessagingCenter listener that navigates again
 * later, passing the received message as a parameter.
 */
using System;
using App.Models;
using Prism.Commands;
using Prism.Navigation;
using SyvaNix.Controls;
using SyvaNix.Helpers;
using SyvaNix.Services;
using SyvaNix.Resx;
using SyvaNix.Models;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Net.Http;
using System.Collections.ObjectModel;
using Plugin.Settings;
using ImageCircle.Forms.Plugin.Abstractions;
using Acr.UserDialogs;

namespace SyvaNix.ViewModels
{
    public class HomePageViewModel : BasePageViewModel, IMessaging
    {
        #region Constructor
        /// <summary>
        /// Gives the base a null API manager, because nothing in this class calls the API. It also
        /// records Home as the current page in the NavPosition singleton.
        /// </summary>
        public HomePageViewModel(INavigationService navigationService) : base(null)
        {
            NavPosition.Instance.CurrentPage = AppPage.Home;
            _navigationService = navigationService;
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each of these expression-bodied getters builds a new DelegateCommand on every read. None
        /// has a CanExecute predicate, so the IsBusy checks inside the methods are the only guard
        /// against double taps.
        /// </summary>
        public DelegateCommand NextCommand => new DelegateCommand(NextAsync);
        public DelegateCommand IncidencePageCommand => new DelegateCommand(IncidencePage);
        public DelegateCommand OperativeAtenttionPageCommand => new DelegateCommand(OperativeAtenttionPage);
        public DelegateCommand ValidateTechnicianPageCommand => new DelegateCommand(ValidateTechnicianPage);
        public DelegateCommand SuppliesRequestPageCommand => new DelegateCommand(SuppliesRequestPage);
        public DelegateCommand FlexiPaymentPageCommand => new DelegateCommand(FlexiPaymentPage);
        public DelegateCommand FAQPageCommand => new DelegateCommand(FAQPage);
        public DelegateCommand ManualPageCommand => new DelegateCommand(ManualPage);
        public DelegateCommand UsersPageCommand => new DelegateCommand(UsersPage);
        public DelegateCommand MessagePageCommand => new DelegateCommand(MessagePage);
        public DelegateCommand TicketsPageCommand => new DelegateCommand(TicketsPage);

        #endregion

        #region Public Vars
        /// <summary>
        /// Initialised from Settings at construction. A later change in Settings is not seen here
        /// until the property is set.
        /// </summary>
        string _commerceID = Settings.CommerceID;
        public string CommerceID
        {
            get { return _commerceID; }
            set
            {
                if (string.Equals(_commerceID, value, StringComparison.Ordinal))
                    return;
                _commerceID = value;
                RaisePropertyChanged(nameof(CommerceID));
            }
        }

        string _commerceName = Settings.CommerceName;
        public string CommerceName
        {
            get { return _commerceName; }
            set
            {
                if (string.Equals(_commerceName, value, StringComparison.Ordinal))
                    return;
                _commerceName = value;
                RaisePropertyChanged(nameof(CommerceName));
            }
        }

        /// <summary>
        /// Shows the translation version from the resource file. Its visibility is controlled by
        /// AppVersionVisible.
        /// </summary>
        public string AppVersion => $"Translation Version: {AppResources.VersionTraducciones}";
        /// <summary>
        /// True only when the build configuration is Dev, so the version label is hidden in every
        /// other configuration.
        /// </summary>
        public bool AppVersionVisible
        {
            get
            {
                if (Config.ConfigurationType != ConfigurationType.Dev)
                    return false;
                return true;
            }
        }

        HomeItem _currentHomeItem;

        /// <summary>
        /// Private wrapper over _currentHomeItem. It skips values that are already equal and raises
        /// change notifications for both this name and the public TappedHomeItem.
        /// </summary>
        private HomeItem _tappedHomeItem
        {
            get { return _currentHomeItem; }
            set
            {
                if (Equals(_currentHomeItem, value))
                    return;
                _currentHomeItem = value;
                RaisePropertyChanged(nameof(TappedHomeItem));
                RaisePropertyChanged(nameof(_tappedHomeItem));
            }
        }
        /// <summary>
        /// Reads and writes go through _tappedHomeItem, so both setters compare the values before a
        /// change is stored.
        /// </summary>
        public HomeItem TappedHomeItem
        {
            get { return _tappedHomeItem; }
            set
            {
                if (object.Equals(TappedHomeItem, value))
                    return;

                _tappedHomeItem = value;
                RaisePropertyChanged(nameof(TappedHomeItem));
            }
        }

        /// <summary>
        /// Read from Settings on each get. No change notification is raised if the setting changes
        /// while the page is open.
        /// </summary>
        public bool IsUserAdmin => Settings.IsUserAdmin;

        /// <summary>
        /// Always the inverse of IsUserAdmin, so exactly one of the two is true at any time.
        /// </summary>
        public bool ShowBlank => !Settings.IsUserAdmin;

        ObservableCollection<string> _testData = new System.Collections.ObjectModel.ObservableCollection<string>() { "sd","sd","ass","ass","asa","sa","sadasd","sdsd" };
        public ObservableCollection<string> TestData
        {
            get { return _testData; }
            set
            {
                if (object.Equals(TestData, value))
                    return;
                _testData = value;
                RaisePropertyChanged(nameof(TestData));
            }
        }
        #endregion

        #region Methods
        public async void NextAsync()
        {
            if (IsBusy) return;
            IsBusy = true;
            IsBusy = false;
        }

        /// <summary>
        /// This is the only navigation method that catches failures. The exception is written to
        /// the console and its message is shown in an alert, so IsBusy is cleared after a failed
        /// navigation as well.
        /// </summary>
        public async void IncidencePage()
        {
            if (IsBusy)
                return;
            
            IsBusy = true;
            try
            {
                // The absolute URI rebuilds the stack as root, master-detail, navigation page and
                // then IncidentPage. The arguments are no parameters, non-modal and animated.
                await _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/IncidentPage"), null, false, true);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                await _pageDialogService.DisplayAlertAsync("Error", e.Message, "Ok");
            }
            IsBusy = false;
        }

        /// <summary>
        /// Same guard-navigate-clear pattern as the other page methods, with no exception handling.
        /// </summary>
        public async void OperativeAtenttionPage()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            await _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/OperativeAttentionPage"), null, false, true);
            IsBusy = false;
        }

        public async void ValidateTechnicianPage()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            await _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/ValidateTechnicianPage"), null, false, true);
            IsBusy = false;
        }

        /// <summary>
        /// Opens the supplies page and then listens for "PaymentResponse" messages, which reopen
        /// the same page with the message as data.
        /// </summary>
        public async void SuppliesRequestPage()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            
            // Removing any earlier subscription first keeps repeated taps from stacking handlers,
            // so each message triggers one navigation.
            MessagingCenter.Unsubscribe<IMessaging, string>(this, "PaymentResponse");
            // Accepts messages from any IMessaging sender. The handler may run off the UI thread,
            // so it hands the navigation to the main thread.
            MessagingCenter.Subscribe<IMessaging, string>(this, "PaymentResponse", (sender, message) => {
                try
                {
                    IsBusy = true;
                    // BeginInvokeOnMainThread only queues the work and returns, so IsBusy becomes
                    // false again before the queued navigation runs.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                         // The message string is passed under the "data" key for the supplies page
                         // to read.
                         NavigationParameters navParam = new NavigationParameters
                        {
                           
                           { "data", message}
                         };

                        // The returned task is not awaited, so the handler does not wait for this
                        // navigation to finish.
                        _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/SuppliesRequestPage"), navParam, false, true);

                    });
                    IsBusy = false;
                }
                catch (Exception)
                {
                }
            });
            // The first visit carries no parameters. Only visits triggered by a message include
            // "data".
            await _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/SuppliesRequestPage"), null, false, true);
            IsBusy = false;
        }
        
        /// <summary>
        /// Opens the flexible payment simulator page, using the same IsBusy guard.
        /// </summary>
        public async void FlexiPaymentPage()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            await _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/FlexiPaymentSimulatorPage"), null, false, true);
            IsBusy = false;
        }

        public async void FAQPage()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            await _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/FAQPage"), null, false, true);
            IsBusy = false;
        }

        public async void ManualPage()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            await _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/ManualsPage"), null, false, true);
            IsBusy = false;
        }

        /// <summary>
        /// Opens the users page. This is separate from the IsUserAdmin and ShowBlank flags, which
        /// only read Settings.
        /// </summary>
        public async void UsersPage()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            await _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/UsersPage"), null, false, true);
            IsBusy = false;
        }

        public async void MessagePage()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            await _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/MessagePage"), null, false, true);
            IsBusy = false;
        }

        /// <summary>
        /// Opens TicketPage, the last of the fixed navigation targets.
        /// </summary>
        public async void TicketsPage()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            await _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/TicketPage"), null, false, true);
            IsBusy = false;
        }
        #endregion
    }
}
