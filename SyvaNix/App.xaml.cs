/*
 * Starts the app. On iOS and Android it sets the UI culture, then picks a start page from the
 * login state and registers the API services and every navigable page with the Prism container. It
 * also turns tapped push notifications into deep-link navigations. The static pendingNativation
 * string is shared between the notification handler and OnInitialized, so a target stored by a tap
 * becomes the start page the next time OnInitialized runs, and is cleared once used. Prism runs
 * RegisterTypes before OnInitialized, so the start URIs can only resolve pages registered there.
 */
using DLToolkit.Forms.Controls;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Refit;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Com.OneSignal.Abstractions;
using Com.OneSignal;
using SyvaNix.Services;
using Prism.Unity;
using Acr.UserDialogs;
using SyvaNix.Helpers;

namespace SyvaNix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Built once from Config.ApiUrl and registered as an instance, so every consumer of
        /// IApiService&lt;IBrivetroService&gt; gets this same object.
        /// </summary>
        static Services.IApiService<Services.IBrivetroService> appApi = new Services.ApiService<Services.IBrivetroService>(Config.ApiUrl);
        /// <summary>
        /// Deep-link URI of the last tapped notification. It is static, so it outlives any single
        /// App instance; OnInitialized reads it and then clears it. Null or empty means start on
        /// the home page.
        /// </summary>
        static string pendingNativation;
        public static double ScreenWidth;
        public static double ScreenHeight;

        public static INavigationService Navigation { get; set; }

        /// <summary>
        /// The optional initializer lets each platform project add its own registrations; it is
        /// passed straight to the Prism base.
        /// </summary>
        public App(IPlatformInitializer initializer = null) : base(initializer) { }

        protected override void OnInitialized()
        {
            // Loads the App.xaml resources, and FlowListView.Init prepares that control, before
            // any start page below is built.
            InitializeComponent();
            FlowListView.Init();

            //Save language
            if(Device.OS == TargetPlatform.iOS || Device.OS == TargetPlatform.Android) {
                // Resolved through the Xamarin DependencyService, so each platform project must
                // supply an ILocalize implementation for this call to succeed.
                var ci = DependencyService.Get<Helpers.ILocalize>().GetCurrentCultureInfo();
                // Any English culture is normalised to US English, e.g. "en-GB" becomes "en-US".
                if (ci.ToString().Contains("en")) {
                    ci = new CultureInfo("en-US");
                }

                // Set before navigating, so the first page already loads strings in this culture.
                Resx.AppResources.Culture = ci;
                // Hands the chosen culture to the platform implementation after the resource
                // culture has been set.
                DependencyService.Get<Helpers.ILocalize>().SetLocale(ci);
            }

            // Settings.IsLogged chooses between the authenticated flows and the introduction page.
            if (Settings.IsLogged)
            {
                // A requested password change takes precedence over any pending notification
                // target.
                if(Settings.IsChangePasswordRequested)
                {
                    // An absolute URI makes Prism replace the whole page stack. Here that stack is
                    // a NavigationPage holding ChangePasswordPage, without the master-detail menu.
                    NavigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/NavigationPage/ChangePasswordPage", UriKind.Absolute));
                }
                else
                {
                    // A pending notification target replaces the home page as the start page, and
                    // is then cleared so later starts go home. The password-change branch keeps it
                    // stored.
                    if(string.IsNullOrEmpty(pendingNativation))
                        NavigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/HomePage", UriKind.Absolute));
                    else
                        NavigationService.NavigateAsync(new Uri(pendingNativation, UriKind.Absolute));

                    // Cleared after either start page, so a stored target is used at most once.
                    pendingNativation = string.Empty;
                }
            }
            else
            {
                // Users who are not logged in start on IntroductionPage inside a NavigationPage.
                // Any pending target stays stored.
                NavigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/NavigationPage/IntroductionPage", UriKind.Absolute));
            }

            // Notification taps are only handled once the start page navigation has been issued.
            OneSignal.Current.StartInit(Config.OneSignalKey)
                .HandleNotificationOpened(HandleNotificationOpened)
                .EndInit();
        }

        /// <summary>
        /// Each RegisterForNavigation pairs a view with its view model. The view's type name is the
        /// segment used in the URIs in OnInitialized and HandleNotificationOpened, so renaming a
        /// view breaks those strings.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance(appApi);
            // Registered as a type rather than an instance, so each resolve creates a new
            // ApiManager.
            containerRegistry.Register<IApiManager, ApiManager>();
            // The shared UserDialogs instance, resolved by every page or service that asks for it.
            containerRegistry.RegisterInstance(UserDialogs.Instance);

            // The plain NavigationPage needs its own registration because the URIs use it as a
            // segment.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<Views.RootMasterDetailPage, ViewModels.RootMasterDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.IntroductionPage, ViewModels.IntroductionPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.LoginPage, ViewModels.LoginPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.ChangePasswordPage, ViewModels.ChangePasswordPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.HomePage, ViewModels.HomePageViewModel>();
            containerRegistry.RegisterForNavigation<Views.MessagePage, ViewModels.MessagePageViewModel>();
            containerRegistry.RegisterForNavigation<Views.TicketPage, ViewModels.TicketPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.FAQDetailPage, ViewModel.FAQDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.FlexiPaymentSimulatorPage, ViewModel.FlexiPaymentSimulatorPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.MessageDetailPage, ViewModels.MessageDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.PollPage, ViewModel.PollPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.PollTechnicalAttentionPage, ViewModels.PollTechnicalAttentionPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.TechnicianPofilePage, ViewModel.TechnicianPofilePageViewModel>();
            containerRegistry.RegisterForNavigation<Views.IncidentPage, ViewModel.IncidentPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.IncidenceDetailPage, ViewModels.IncidenceDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.OperativeAttentionPage, ViewModel.OperativeAttentionPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.OperativeAttentionDetailPage, ViewModels.OperativeAttentionDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.FAQPage, ViewModel.FAQPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.ManualsPage, ViewModels.ManualsPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.ValidateTechnicianPage, ViewModel.ValidateTechnicianPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.UsersPage, ViewModel.UsersPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.TicketFormPage, ViewModels.TicketFormPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.CreateOperativeAttentionPage, ViewModels.CreateOperativeAttentionPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.OfficePage, ViewModels.OfficePageViewModel>();
            containerRegistry.RegisterForNavigation<Views.ConfirmationProductPage, ViewModels.ConfirmationProductPageViewModel>();
            containerRegistry.RegisterForNavigation<CreateIncidencePage, ViewModels.CreateIncidencePageViewModel>();
            containerRegistry.RegisterForNavigation<ShippingInformationPage, ViewModels.ShippingInformationPageViewModel>();
            containerRegistry.RegisterForNavigation<ConfirmationShippingPage, ViewModels.ConfirmationShippingPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.SuppliesRequestPage, ViewModel.SuppliesRequestPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.SuppliesRequestDetailPage, ViewModels.SuppliesRequestDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.CreateNewSupplieRequestPage, ViewModels.CreateNewSupplieRequestPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.SuppliesRequestTypePage, ViewModels.SuppliesRequestTypePageViewModel>();
            containerRegistry.RegisterForNavigation<Views.FlexiPaymentSimulatorResultPage, ViewModels.FlexiPaymentSimulatorResultPageViewModel>();
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        
        /// <summary>
        /// Runs when a notification is tapped. It stores the target URI in pendingNativation and
        /// also navigates to it at once.
        /// </summary>
        async void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
            // additionalData holds the custom keys sent with the notification, and is checked for
            // null before use.
            var payload = result.notification.payload;
            var data = payload.additionalData;

            // Notifications without NotificationType, or with an unlisted type, are ignored.
            if (data != null && data.ContainsKey("NotificationType"))
            {
                // Starts empty; the MESSAGE and survey cases replace it with one that carries the
                // URI.
                var navparam = new NavigationParameters();
                // The null-conditional turns a null type value into a null switch value, which
                // falls through to default.
                switch (data["NotificationType"]?.ToString())
                {
                    case "MESSAGE":
                        // MessageId must be present. For example, MessageId 42 gives
                        // "…/MessageDetailPage?data=42". The full URI is also passed as the "uri"
                        // parameter.
                        var id = data["MessageId"].ToString();
                        pendingNativation = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/MessagePage/MessageDetailPage?data=" + id;
                        navparam = new NavigationParameters
                        {
                            { "uri", pendingNativation }
                        };
                        // pendingNativation stays set after this navigation. The next time
                        // OnInitialized runs for a logged-in user without a password change, it
                        // opens this same detail page.
                        await NavigationService.NavigateAsync(new Uri(pendingNativation, UriKind.Absolute), navparam);
                        break;
                    case "TICKET":
                        // TICKET needs no id from the data, so the URI is fixed.
                        pendingNativation = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/TicketPage";
                        // No parameters, not modal, animated.
                        await NavigationService.NavigateAsync(new Uri(pendingNativation, UriKind.Absolute), null, false, true);
                        break;
                    case "SATISFACTIONSURVEY":
                        // IncidenceId must be present. For example, IncidenceId 7 gives
                        // "…/IncidentPage/PollPage?data=7", which puts IncidentPage beneath
                        // PollPage in the stack.
                        var incId = data["IncidenceId"].ToString();
                        pendingNativation = "Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/IncidentPage/PollPage?data=" + incId;
                        navparam = new NavigationParameters
                        {
                            { "uri", pendingNativation }
                        };

                        await NavigationService.NavigateAsync(new Uri(pendingNativation, UriKind.Absolute), navparam);
                        break;
                    case "TECHNICALATTENTIONSURVEY":
                        // A null TechnicalAttentionId interpolates as empty, giving "?data=".
                        pendingNativation = $"Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/OperativeAttentionPage/PollTechnicalAttentionPage?data={data["TechnicalAttentionId"]}";
                        // As with the other surveys, the full URI is also passed under the "uri"
                        // key.
                        navparam = new NavigationParameters
                        {
                            { "uri", pendingNativation }
                        };

                        await NavigationService.NavigateAsync(new Uri(pendingNativation, UriKind.Absolute), navparam);
                        break;
                    // Any other type leaves both the page and pendingNativation as they were.
                    default:
                        break;
                }
            }  
        }
    }
}
