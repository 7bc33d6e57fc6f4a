/*
 * Tests user management from the admin's users list: inviting by phone number, switching a user
 * off and on, resending the password and deleting. It also covers the paths where an invitation is
 * refused or a step is declined. Invitations are observed through the "SMS to <phone>" lines in
 * app.Output, and the password in that line is then used to log in directly on the server.
 */
using System.Linq;
using System.Text.RegularExpressions;
using SyvaNix.Resx;
using SyvaNix.Views;
using Xunit;

namespace SyvaNix.Tests
{
    [Collection("App")]
    public class UsersTests
    {
        static void OpenUsers(AppHost app)
        {
            app.SignInAsAdmin();
            app.Tap(AppResources.UsersHome);
            app.WaitFor<UsersPage>();
        }

        [Fact]
        public void AdminInvitesDeactivatesResendsAndDeletesAUser()
        {
            using var app = new AppHost();
            OpenUsers(app);
            // Rows show the phone, the email and an [on] or [off] marker.
            Assert.Contains("600000004 | eva@panaderiasol.example | [off]", app.Screen);

            app.Tap(AppResources.NewUser);
            app.Answer("600000009");
            // The typed number is shown back in a confirmation dialog before anything is sent.
            Assert.Equal("600000009", app.Dialog.Message);
            app.Answer("Ok");
            app.Expect(AppResources.SendinvitationSuccess);
            Assert.Contains("600000009 | [on]", app.Screen);
            // Group 1 captures the digits after "password" in the invitation SMS, and a server
            // login with them must return data.
            var password = Regex.Match(app.Output, @"SMS to 600000009: .* password (\d+)").Groups[1].Value;
            Assert.NotNull(app.ServerLogin("600000009", password)["Data"]);

            app.Tap("600000009");
            app.Answer(AppResources.DesactiveUser);
            app.Expect(AppResources.UserUpdatedSuccesfully);
            Assert.Contains("600000009 | [off]", app.Screen);
            app.Tap("600000009");
            app.Answer(AppResources.ActiveUser);
            app.Expect(AppResources.UserUpdatedSuccesfully);
            Assert.Contains("600000009 | [on]", app.Screen);

            app.Tap("600000009");
            app.Answer(AppResources.ResentPassword);
            app.Expect(AppResources.PasswordResent);
            // Resending adds a second SMS line for the number, counting the invitation.
            Assert.Equal(2, Regex.Matches(app.Output, "SMS to 600000009").Count);

            app.Tap("600000009");
            app.Answer(AppResources.DeleteUser);
            // The delete prompt is accepted. Afterwards the row is gone and the old password no
            // longer logs in.
            app.Expect(AppResources.DeleteUserPrompt, AppResources.Accept);
            app.Expect(AppResources.DisabledUser);
            Assert.DoesNotContain("600000009", app.Screen);
            Assert.Null(app.ServerLogin("600000009", password)["Data"]);
        }

        [Fact]
        public void FailedInvitationShowsTheServersMessageAndDeclinedStepsSendNothing()
        {
            using var app = new AppHost();
            OpenUsers(app);

            app.Tap(AppResources.NewUser);
            app.Answer("600000002");
            app.Answer("Ok");
            app.Expect("That phone number already belongs to a user");
            app.Tap(AppResources.NewUser);
            // An empty number gets the 9 digits message.
            app.Answer("");
            app.Answer("Ok");
            app.Expect("The phone number must have 9 digits");

            app.Tap(AppResources.NewUser);
            app.Answer("600000008");
            app.Answer(AppResources.Cancel);
            app.Tap("600000002");
            app.Answer(AppResources.DeleteUser);
            app.Expect(AppResources.DeleteUserPrompt, AppResources.Cancel);
            app.Tap("600000002");
            app.Answer(AppResources.Cancel);
            // After the confirmation, the delete prompt and the action menu were each declined, no
            // SMS was sent, the user is still listed and the server still holds 4 users.
            Assert.DoesNotContain("SMS to", app.Output);
            Assert.Contains("600000002", app.Screen);
            Assert.Equal(4, app.Server("v1/user/userlist").Count());

            // Offline: the invitation shows the unknown error and leaves no loading shown.
            app.StopServer();
            app.Tap(AppResources.NewUser);
            app.Answer("600000008");
            app.Answer("Ok");
            app.Expect(Config.ErrorUnknownMessage);
            Assert.DoesNotContain("loading:", app.Screen);
        }
    }
}
