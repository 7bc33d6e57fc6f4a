/*
 * Builds the side menu as four groups (home, tools, consult, session) and turns a selected entry
 * into navigation or logout. Each HomeMenuItem's Id is both its identity and its target.
 * OnMenuItemSelected sends the Id "Logout" to LogoutCommand and every other Id to NavigateCommand,
 * which passes it to Prism's navigation service. LogoutAsync ends the session on the server,
 * clears the stored token and email, removes the OneSignal "commerce" tag and resets navigation to
 * the introduction page.
 */
using Com.OneSignal;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using SyvaNix.Models;
using SyvaNix.Resx;
using SyvaNix.Services;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using SyvaNix.Helpers;

namespace SyvaNix.ViewModels
{
    public class RootMasterDetailPageViewModel : BasePageViewModel
    {
        // FIELDS
        DelegateCommand<string> _navigateCommand;
        DelegateCommand _logoutCommand;
        private string _username;
        private List<HomeMenuItem> _listViewMenu;
        private ObservableCollection<HomeItemGroup> _groupedItems;
        /// <summary>
        /// Backing field for OnMenuItemSelected, whose setter acts on every new selection.
        /// </summary>
        HomeMenuItem onMenuItemSelected;

        // PROPERTIES
        public DelegateCommand<string> NavigateCommand
        {
            get { return _navigateCommand; }
            set { SetProperty(ref _navigateCommand, value); }
        }
        public DelegateCommand LogoutCommand
        {
            get { return _logoutCommand; }
            set { SetProperty(ref _logoutCommand, value); }
        }
        public string Username
        {
            get { return _username; }
            set
            {
                if (string.Equals(_username, value, StringComparison.Ordinal))
                    return;

                _username = value;
                RaisePropertyChanged();
            }
        }
        public List<HomeMenuItem> ListViewMenu
        {
            get { return _listViewMenu; }
            set
            {
                if (object.Equals(_listViewMenu, value))
                    return;

                _listViewMenu = value;
                RaisePropertyChanged(nameof(ListViewMenu));
            }
        }
        public ObservableCollection<HomeItemGroup> GroupedItems
        {
            get { return _groupedItems; }
            set
            {
                if (object.Equals(_groupedItems, value))
                    return;

                _groupedItems = value;
                RaisePropertyChanged(nameof(GroupedItems));
            }
        }

        public HomeMenuItem OnMenuItemSelected
        {
            get { return onMenuItemSelected; }
            set
            {
                // Assigning the item that is already selected returns here and triggers nothing.
                // The value must change first, for example to null, before the same entry can fire
                // twice.
                if (object.Equals(onMenuItemSelected, value))
                    return;

                onMenuItemSelected = value;
                RaisePropertyChanged(nameof(OnMenuItemSelected));

                // Null, as when a selection is cleared, passes neither branch and only raises the
                // property change.
                if (onMenuItemSelected?.Id == "Logout")
                    LogoutCommand.Execute();

                else if (onMenuItemSelected != null)
                    NavigateCommand.Execute(onMenuItemSelected.Id);
            }
        }

        // INICIALIZACION
        public RootMasterDetailPageViewModel(IApiManager apiManager,
           INavigationService navigationService, IPageDialogService pageDialogService) : base(apiManager)
        {

            _navigationService = navigationService;
            _pageDialogService = pageDialogService;

            // Initialize Commands
            NavigateCommand = new DelegateCommand<string>(async (value) =>
            {
                await NavigateAsync(value);
            });

            LogoutCommand = new DelegateCommand(async () =>
            {
                // LogoutAsync is called before RunSafe is entered, so its IsBusy check sees the
                // flag as it stood before RunSafe ran.
                await RunSafe(LogoutAsync(), true);
            });

            // Menu
            var _homeGroup = new HomeItemGroup(AppResources.Home, "H");
            var _toolsGroup = new HomeItemGroup(AppResources.Tools, "H");
            var _consultGroup = new HomeItemGroup(AppResources.Consult, "C");
            var _sessionGroup = new HomeItemGroup("Sesión", "");

            _homeGroup.Add(new HomeMenuItem { Title = AppResources.Home, Icon = "icon_home.png", Id = "NavigationPage/HomePage" });
            // Ids that are absolute URIs make Prism rebuild the navigation stack from the root
            // page. Relative Ids such as "NavigationPage/ValidateTechnicianPage" are navigated
            // from the current page.
            _toolsGroup.Add(new HomeMenuItem { Title = AppResources.IncidentReport, Icon = new FileImageSource { File = "icon_incidence.png" }, Id = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/IncidentPage" });
            _toolsGroup.Add(new HomeMenuItem { Title = AppResources.ValidateTechnician, Icon = new FileImageSource { File = "icon_technic.png" }, Id = "NavigationPage/ValidateTechnicianPage" });
            _toolsGroup.Add(new HomeMenuItem { Title = AppResources.TicketsHome, Icon = new FileImageSource { File = "icon_tickets.png" }, Id = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/TicketPage" });
            // Settings.IsUserAdmin is read once, when the view model is built, so the users entry
            // reflects the admin flag at that moment.
            if (Settings.IsUserAdmin)
                _toolsGroup.Add(new HomeMenuItem { Title = AppResources.UsersHome, Icon = new FileImageSource { File = "users.png" }, Id = "NavigationPage/UsersPage" });
            _toolsGroup.Add(new HomeMenuItem { Title = AppResources.FlexiPayment, Icon = new FileImageSource { File = "icon_calculator" }, Id = "NavigationPage/FlexiPaymentSimulatorPage" });
            _toolsGroup.Add(new HomeMenuItem { Title = AppResources.SuppliesRequest, Icon = new FileImageSource { File = "icon_supplies.png" }, Id = "NavigationPage/SuppliesRequestPage" });


            _consultGroup.Add(new HomeMenuItem { Title = AppResources.FAQHome, Icon = new FileImageSource { File = "operativeInterrogation.png" }, Id = "NavigationPage/FAQPage" });
            _consultGroup.Add(new HomeMenuItem { Title = AppResources.OperativeAtenttion, Icon = new FileImageSource { File = "operativeAttentionicon.png" }, Id = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/OperativeAttentionPage" });
            _consultGroup.Add(new HomeMenuItem { Title = AppResources.Manuals, Id = "NavigationPage/ManualsPage", Icon = new FileImageSource { File = "icon_manual.png" } });
            _consultGroup.Add(new HomeMenuItem { Title = AppResources.Message, Icon = new FileImageSource { File = "ic_message.png" }, Id = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/MessagePage" });

            // "Logout" is the sentinel Id that OnMenuItemSelected routes to LogoutCommand instead
            // of to navigation.
            _sessionGroup.Add(new HomeMenuItem { Title = AppResources.LogOut, Id = "Logout", Icon = new FileImageSource { File = "icon_logout2.png" } });

            // The groups are added in display order: home, tools, consult, then session.
            GroupedItems = new ObservableCollection<HomeItemGroup>();
            GroupedItems.Add(_homeGroup);
            GroupedItems.Add(_toolsGroup);
            GroupedItems.Add(_consultGroup);
            GroupedItems.Add(_sessionGroup);
        }

        // METHODS
        public async Task LogoutAsync()
        {
            // Returns without calling the server whenever IsBusy is already set.
            if (IsBusy)
                return;

            HttpResponseMessage response = await ApiManager.DoLogOut();

            if (response.IsSuccessStatusCode)
            {
                // Token and email are reset to empty strings only after the server confirms the
                // logout.
                Settings.Token = "";
                Settings.Email = "";

                // The device's "commerce" push tag is removed along with the stored credentials.
                OneSignal.Current.DeleteTag("commerce");

                // An absolute URI replaces the whole navigation stack, so the menu pages are not
                // left behind the introduction page.
                await _navigationService.NavigateAsync(
                    new Uri("Renlevex://ZonaComercios/NavigationPage/IntroductionPage", UriKind.Absolute), null);
            }

            else if (response.StatusCode == HttpStatusCode.Unauthorized)
                await OnExpiredSession(null);

            else
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
        }

        /// <summary>
        /// Passes the menu Id unchanged; Prism parses it as a relative or absolute URI.
        /// </summary>
        public async Task NavigateAsync(string value)
        {
            await _navigationService.NavigateAsync(value);
        }
    }
}
