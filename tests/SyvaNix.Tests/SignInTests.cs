/*
 * Covers starting the app, signing in, and the password paths. Each test starts a new AppHost and
 * checks the root page type, the stored Settings and the OneSignal tag. The server's view is read
 * back through ServerLogin. Users 600000001, 600000002 and 600000003 stand for the admin, a
 * provisional password and unaccepted terms, and the tests expect each to land on a different
 * page.
 */
using System.Text.RegularExpressions;
using Com.OneSignal;
using SyvaNix.Helpers;
using SyvaNix.Resx;
using SyvaNix.Views;
using Xamarin.Forms;
using Xunit;

namespace SyvaNix.Tests
{
    [Collection("App")]
    public class SignInTests
    {
        [Fact]
        public void StartWithoutSessionShowsIntroduction()
        {
            using var app = new AppHost();

            app.WaitFor<IntroductionPage>();
            // Without a session the root is a NavigationPage; after sign-in it becomes
            // RootMasterDetailPage.
            Assert.IsType<NavigationPage>(app.MainPage);
        }

        [Fact]
        public void SignInStoresSessionTagsCommerceAndShowsHome()
        {
            using var app = new AppHost();

            app.SignIn("600000001", "admin1");

            app.WaitFor<HomePage>();
            Assert.IsType<RootMasterDetailPage>(app.MainPage);
            Assert.False(string.IsNullOrEmpty(Settings.Token));
            Assert.Equal("600000001", Settings.User);
            Assert.Equal("100200300", Settings.CommerceID);
            Assert.True(Settings.IsUserAdmin);
            // Sign-in tags the device with the shop's commerce id, the same value stored in
            // Settings.CommerceID.
            Assert.Equal("100200300", OneSignal.Current.Tags["commerce"]);
            Assert.Contains("Panaderia Sol", app.Screen);
            Assert.Contains(AppResources.UsersHome, app.Screen);
        }

        [Fact]
        public void StoredSessionStartsAtHomeInsideSideMenuPage()
        {
            using var app = new AppHost();
            app.SignIn("600000001", "admin1");
            app.WaitFor<HomePage>();

            // The stored session survives a restart, so no sign-in is needed.
            app.Restart();

            app.WaitFor<HomePage>();
            Assert.IsType<RootMasterDetailPage>(app.MainPage);
        }

        [Fact]
        public void TermsNotAcceptedAreShownAndAcceptingReachesHome()
        {
            using var app = new AppHost();

            app.SignIn("600000003", "terms3");

            app.WaitFor<LoginPage>();
            Assert.Contains(Config.TermsAndCondition, app.Screen);
            app.Tap(AppResources.Accept);
            app.WaitFor<HomePage>();
            // The acceptance is stored on the server, so a fresh login reports the terms as
            // accepted.
            Assert.True((bool)app.ServerLogin("600000003", "terms3")["Data"]["IsAcceptedTerms"]);
        }

        [Fact]
        public void ProvisionalPasswordIsChangedBeforeHome()
        {
            using var app = new AppHost();

            app.SignIn("600000002", "temp2");

            app.WaitFor<ChangePasswordPage>();
            app.Type(1, "bread22");
            app.Type(2, "bread22");
            app.Tap(AppResources.Send);
            app.WaitFor<HomePage>();
            Assert.DoesNotContain(AppResources.UsersHome, app.Screen);
            // The new password works, and the server no longer marks it as provisional.
            Assert.False((bool)app.ServerLogin("600000002", "bread22")["Data"]["ProvisionalPassword"]);

            // After the change, a restart goes straight home and not back to ChangePasswordPage.
            app.Restart();
            app.WaitFor<HomePage>();
        }

        [Fact]
        public void ForgotPasswordSendsNewPasswordByTextMessage()
        {
            using var app = new AppHost();
            app.ShowLogin();

            app.Tap(AppResources.RememberPassword);
            Assert.Equal(AppResources.InsertUser, app.Dialog.Message);
            app.Answer("600000001");

            Assert.Equal(AppResources.SendNewPasswordSms, app.Dialog.Message);
            // Takes the digits that follow "password" in the logged text message. If nothing
            // matches, Value is empty and the login below fails.
            var password = Regex.Match(app.Output, @"SMS to 600000001: .* password (\d+)").Groups[1].Value;
            Assert.True((bool)app.ServerLogin("600000001", password)["Data"]["ProvisionalPassword"]);
        }

        [Fact]
        public void WrongPasswordEmptyUserAndUnknownUserAreRefused()
        {
            using var app = new AppHost();

            app.SignIn("600000001", "wrong");
            Assert.Equal(AppResources.WrongDataMesssage, app.Dialog.Message);
            app.Answer("Ok");
            // A refused sign-in stores no token.
            Assert.Equal("", Settings.Token);

            // This time the field is found by its label and not by its position.
            app.Type(AppResources.User, "");
            app.Tap(AppResources.Login);
            Assert.Equal(AppResources.DataIncompleteMesssage, app.Dialog.Message);
            app.Answer("Ok");

            app.Tap(AppResources.RememberPassword);
            // The unknown user gets a dialog titled with the send error, and the app stays on
            // LoginPage.
            app.Answer("699999999");
            Assert.Equal(AppResources.ErrorSendNewPasswordSms, app.Dialog.Title);
            app.Answer("Ok");
            Assert.IsType<LoginPage>(app.Page);
        }

        // Offline: accepting the terms and asking for a new password show the unknown error.
        [Fact]
        public void UnreachableServerShowsTheUnknownErrorOnTermsAndForgottenPassword()
        {
            using var app = new AppHost();
            app.SignIn("600000003", "terms3");
            app.WaitFor<LoginPage>();
            // The server is stopped only after LoginPage is reached, so both later calls fail
            // while the app is already running.
            app.StopServer();

            app.Tap(AppResources.Accept);
            app.Expect(Config.ErrorUnknownMessage);
            app.Tap(AppResources.RememberPassword);
            app.Answer("600000001");
            app.Expect(Config.ErrorUnknownMessage);
            Assert.IsType<LoginPage>(app.Page);
        }

        [Fact]
        public void DifferentNewPasswordsAreRefused()
        {
            using var app = new AppHost();
            app.SignIn("600000002", "temp2");
            app.WaitFor<ChangePasswordPage>();

            app.Type(1, "bread22");
            app.Type(2, "bread23");
            app.Tap(AppResources.Send);

            Assert.Equal(AppResources.PasswordNeedtoBeSame, app.Dialog.Message);
            app.Answer("Ok");
            Assert.IsType<ChangePasswordPage>(app.Page);
            // The old password still logs in, which shows nothing was changed on the server.
            Assert.NotNull(app.ServerLogin("600000002", "temp2")["Data"]);
        }
    }
}
