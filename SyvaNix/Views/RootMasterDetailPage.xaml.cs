/*
 * Hosts the app's side menu and detail area, turning menu selections into navigation or logout
 * commands on the bound view model. The constructor wires menu taps through GetNavigationId, which
 * maps a menu index to a navigation path. It also subscribes to a slide event that switches the
 * swipe gesture for the menu on or off. Hardware back presses on a root detail page are
 * intercepted: from Home the user is asked whether to exit, and from any other page they are sent
 * to Home.
 */
using App.Models;
using Prism.Events;
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SyvaNix.Events;
using SyvaNix.Helpers;
using SyvaNix.Resx;
using SyvaNix.Services;
using SyvaNix.ViewModels;

namespace SyvaNix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootMasterDetailPage : MasterDetailPage, IMasterDetailPageOptions, INavigationAware
    {
        private IEventAggregator _eventAggregator;
        private INavigationHelper _navigationHelper;

        /// <summary>
        /// BindingContext must be a RootMasterDetailPageViewModel by the time a menu item is
        /// selected; otherwise the cast yields null and Execute throws a NullReferenceException.
        /// </summary>
        public RootMasterDetailPage(IEventAggregator eventAggregator, INavigationHelper navigationHelper)
        {
            InitializeComponent();

            this._eventAggregator = eventAggregator;
            this._navigationHelper = navigationHelper;
            // Each MasterSlideEvent payload directly sets whether the menu can be swiped open.
            _eventAggregator.GetEvent<MasterSlideEvent>().Subscribe(OnSlideStateChange);

            NavView.NavigationItemSelected += (sender, e) =>
            {
                // The logout row skips path lookup and runs LogoutCommand. Every other row goes
                // through GetNavigationId; for example, the Messages index becomes
                // "NavigationPage/MessagePage".
                if (e.Index != (int)AppPage.Logout)
                    (this.BindingContext as RootMasterDetailPageViewModel).NavigateCommand.Execute(GetNavigationId(e.Index));
                else
                    (this.BindingContext as RootMasterDetailPageViewModel).LogoutCommand.Execute();
            };
        }

        /// <summary>
        /// Compares the index against AppPage values cast to int. Matching cases return a path
        /// relative to this page, so the target is wrapped in a new NavigationPage that becomes the
        /// detail.
        /// </summary>
        public string GetNavigationId(int Index)
        {
            switch (Index)
            {
                case (int)AppPage.Home:
                    return @"NavigationPage/HomePage";

                case (int)AppPage.Incidences:
                    return @"NavigationPage/IncidentPage";

                case (int)AppPage.FAQ:
                    return @"NavigationPage/FAQPage";

                case (int)AppPage.OperativeConsults:
                    return @"NavigationPage/OperativeAttentionPage";

                case (int)AppPage.TechnisianValidation:
                    return @"NavigationPage/ValidateTechnicianPage";

                case (int)AppPage.Users:
                    return @"NavigationPage/UsersPage";

                case (int)AppPage.Messages:
                    return @"NavigationPage/MessagePage";

                case (int)AppPage.SuppliesRequests:
                    return @"NavigationPage/SuppliesRequestPage";

                case (int)AppPage.FlexiPayment:
                    return @"NavigationPage/FlexiPaymentSimulatorPage";

                case (int)AppPage.Manuals:
                    return @"NavigationPage/ManualsPage";

                case (int)AppPage.Logout:
                    return @"NavigationPage/ManualsPage";

                case (int)AppPage.Tickets:
                    return @"NavigationPage/TicketPage";

                // An index that matches no case yields an absolute URI, which rebuilds navigation
                // from the app root down to the home page instead of replacing only the detail.
                default:
                    return "Sabadel://ZonaComercios/RootMasterDetailPage/NavigationPage/HomePage";
            }
        }

        private void OnSlideStateChange(bool state)
        {
            this.IsGestureEnabled = state;
        }

        protected override bool OnBackButtonPressed()
        {
            // Reads the application's main page rather than this instance, so nothing is
            // intercepted unless a master-detail page is the main page.
            var mdp = Application.Current.MainPage as MasterDetailPage;
            if (mdp != null && !mdp.IsPresented)
            {
                var currentNavigationPage = mdp.Detail as NavigationPage;

                // Interception applies only with the menu closed and the detail at its root:
                // either it is not a NavigationPage, or it holds one page and no modals. Deeper
                // stacks fall through to the default pop.
                if (currentNavigationPage == null || (currentNavigationPage.Navigation.NavigationStack.Count == 1
                    && currentNavigationPage.Navigation.ModalStack.Count == 0))
                {
                    // When the tracked position is Home, back asks whether to exit; any other
                    // root page goes home instead.
                    if (NavPosition.Instance.CurrentPage == AppPage.Home)
                    {
                        // The dialog is awaited asynchronously, so true is returned at once to
                        // keep the system from closing the app while the user decides.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var rta = await DisplayAlert("Brivetro Zona Comercios", AppResources.ExitApplicationMessage, AppResources.Yes, AppResources.No);

                            if (rta)
                            {
                                (this.BindingContext as RootMasterDetailPageViewModel).LogoutCommand.Execute();

                                // Logout runs first, then the helper moves to the home screen.
                                _navigationHelper.NavigateToHomeScreen();
                            }
                        });
                        return true;
                    }
                    else
                    {
                        // Navigation is deferred to the main-thread queue rather than run inside
                        // the back-button callback.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            (this.BindingContext as RootMasterDetailPageViewModel).NavigateCommand.Execute("NavigationPage/HomePage");

                        });
                        return true;
                    }
                }
            }

            return base.OnBackButtonPressed();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            
        }

        /// <summary>
        /// Phones close the menu after navigating; tablets keep it open.
        /// </summary>
        public bool IsPresentedAfterNavigation
        {
            // Every idiom other than Phone, desktop included, keeps the menu open.
            get { return Device.Idiom != TargetIdiom.Phone; }
        }

        // Clears the menu's selection once its navigation has started, so that each tap of a row acts.
        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
