/*
 * Covers the side menu, the hardware back button and the end of a session. Menu opens the side
 * menu and reduces the group headers and rows to their last " | " part. The tests compare that
 * list, open pages from it, and follow back from root pages. They also check what logout or a
 * session ended on the server leaves behind: the cleared Settings fields, the OneSignal tag, the
 * server's refusal of the old token, and the page the app lands on.
 */
using System.Linq;
using System.Net.Http;
using Com.OneSignal;
using SyvaNix.Helpers;
using SyvaNix.Resx;
using SyvaNix.Views;
using Xamarin.Forms;
using Xunit;

namespace SyvaNix.Tests
{
    [Collection("App")]
    public class MenuAndSessionTests
    {
        // The side menu's group headers and row titles, in order.
        static string[] Menu(AppHost app)
        {
            app.Do("menu");
            // The Screen text is read only for its effect before Phone.Screen.Items is used.
            _ = app.Screen;
            // Keeps only the last " | " part of each group or row text; for example "x | Home"
            // becomes "Home".
            return app.Phone.Screen.Items.Where(i => i.Kind == "group" || i.Kind == "row").Select(i => i.Text.Split(" | ").Last()).ToArray();
        }

        [Fact]
        public void SideMenuShowsItsGroupsAndRowsOpenTheirPages()
        {
            using var app = new AppHost();
            app.SignIn("600000001", "admin1");
            app.WaitFor<HomePage>();

            // Home appears twice, first as a group header and then as its row. "Sesión" is a
            // literal header and does not come from AppResources.
            Assert.Equal(new[]
            {
                AppResources.Home, AppResources.Home,
                AppResources.Tools, AppResources.IncidentReport, AppResources.ValidateTechnician, AppResources.TicketsHome,
                AppResources.UsersHome, AppResources.FlexiPayment, AppResources.SuppliesRequest,
                AppResources.Consult, AppResources.FAQHome, AppResources.OperativeAtenttion, AppResources.Manuals, AppResources.Message,
                "Sesión", AppResources.LogOut
            }, Menu(app));

            // Each row is opened from a freshly opened menu. Home comes last, so the loop ends
            // back on HomePage.
            foreach (var (row, page) in new[]
            {
                (AppResources.IncidentReport, typeof(IncidentPage)), (AppResources.ValidateTechnician, typeof(ValidateTechnicianPage)),
                (AppResources.TicketsHome, typeof(TicketPage)), (AppResources.UsersHome, typeof(UsersPage)),
                (AppResources.FlexiPayment, typeof(FlexiPaymentSimulatorPage)), (AppResources.SuppliesRequest, typeof(SuppliesRequestPage)),
                (AppResources.FAQHome, typeof(FAQPage)), (AppResources.OperativeAtenttion, typeof(OperativeAttentionPage)),
                (AppResources.Manuals, typeof(ManualsPage)), (AppResources.Message, typeof(MessagePage)), (AppResources.Home, typeof(HomePage))
            })
            {
                app.Do("menu");
                app.Tap(row);
                app.WaitUntil(() => app.Page.GetType() == page, page.Name);
            }

            // The menu closes on a phone, and its row acts again after back.
            app.Do("menu");
            app.Tap(AppResources.Manuals);
            app.WaitFor<ManualsPage>();
            app.Do("back");
            app.WaitFor<HomePage>();
            app.Do("menu");
            app.Tap(AppResources.Manuals);
            app.WaitFor<ManualsPage>();
        }

        [Fact]
        public void MenuOfAUserWhoIsNoAdminHasNoUsersRow()
        {
            using var app = new AppHost();
            // This user must accept the terms before reaching home.
            app.SignIn("600000003", "terms3");
            app.Tap(AppResources.Accept);
            app.WaitFor<HomePage>();

            Assert.DoesNotContain(AppResources.UsersHome, Menu(app));
        }

        [Fact]
        public void BackOnARootPageGoesHomeAndFromHomeAsksToExit()
        {
            using var app = new AppHost();
            app.SignIn("600000001", "admin1");
            app.WaitFor<HomePage>();
            app.Do("menu");
            app.Tap(AppResources.TicketsHome);
            app.WaitFor<TicketPage>();

            app.Do("back");
            app.WaitFor<HomePage>();
            // The token is kept so the test can check afterwards that the server no longer accepts
            // it.
            var token = Settings.Token;
            app.Do("back");
            Assert.Equal(AppResources.ExitApplicationMessage, app.Dialog.Message);
            app.Answer(AppResources.No);
            // Answering No keeps the app running on HomePage.
            Assert.False(app.Phone.Platform.Left);
            Assert.IsType<HomePage>(app.Page);

            app.Do("back");
            app.Answer(AppResources.Yes);
            Assert.True(app.Phone.Platform.Left);
            Assert.Equal("", Settings.Token);
            // Logging out again with the old token returns an Error, which shows the server
            // session was ended on exit.
            Assert.NotNull(app.Call(HttpMethod.Get, "v1/user/logout", token)["Error"]);
        }

        [Fact]
        public void LogOutEndsTheSessionAndBackDoesNotReturnIntoIt()
        {
            using var app = new AppHost();
            app.SignIn("600000001", "admin1");
            app.WaitFor<HomePage>();
            var token = Settings.Token;

            app.Do("menu");
            app.Tap(AppResources.LogOut);

            app.WaitFor<IntroductionPage>();
            Assert.Equal("", Settings.Token);
            Assert.Equal("", Settings.Email);
            // Logout removes the "commerce" OneSignal tag that sign-in sets.
            Assert.False(OneSignal.Current.Tags.ContainsKey("commerce"));
            Assert.NotNull(app.Call(HttpMethod.Get, "v1/user/logout", token)["Error"]);
            // A non-null result from Execute means the back command was not carried out, so the
            // app stays on IntroductionPage.
            Assert.NotNull(app.Phone.Execute("back"));
            Assert.IsType<IntroductionPage>(app.Page);
            // After logout the root is a plain NavigationPage again, not the side-menu page.
            Assert.IsType<NavigationPage>(app.MainPage);
        }

        [Fact]
        public void LogOutOfASessionEndedElsewhereShowsItHasEnded()
        {
            using var app = new AppHost();
            app.SignIn("600000001", "admin1");
            app.WaitFor<HomePage>();
            // Ends the session on the server behind the app's back, so the app's stored token is
            // stale.
            app.Call(HttpMethod.Get, "v1/user/logout", Settings.Token);

            app.Do("menu");
            app.Tap(AppResources.LogOut);

            app.WaitFor<IntroductionPage>();
            Assert.Contains(AppResources.SessionExpired, app.Screen);
            Assert.Equal("", Settings.Token);
        }

        [Fact]
        public void ExpiredSessionSignsInAgainIntoTheNotificationsPage()
        {
            using var app = new AppHost();
            app.SignIn("600000001", "admin1");
            app.WaitFor<HomePage>();
            app.Call(HttpMethod.Get, "v1/user/logout", Settings.Token);

            // A message notification that arrives with a stale token sends the user to sign in.
            // Signing in again then opens the message it pointed to.
            app.Do("notify {\"NotificationType\":\"MESSAGE\",\"MessageId\":2}");

            app.WaitFor<IntroductionPage>();
            Assert.Contains(AppResources.SessionExpired, app.Screen);
            Assert.Equal("", Settings.Token);
            app.SignIn("600000001", "admin1");
            app.WaitFor<MessageDetailPage>();
            Assert.Contains("New flexi-payment plans", app.Screen);
        }
    }
}
