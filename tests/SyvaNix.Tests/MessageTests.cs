/*
 * Covers the message list and its detail page, and what happens when the list is opened with a
 * session already ended on the server. The list shows only the signed-in shop's messages, and back
 * from a detail returns to the list.
 */
using System.Net.Http;
using SyvaNix.Helpers;
using SyvaNix.Resx;
using SyvaNix.Views;
using Xunit;

namespace SyvaNix.Tests
{
    [Collection("App")]
    public class MessageTests
    {
        [Fact]
        public void MessagesListTheShopsMessagesAndATapOpensOne()
        {
            using var app = new AppHost();
            app.SignIn("600000001", "admin1");
            app.WaitFor<HomePage>();

            app.Tap(AppResources.Message);
            app.WaitFor<MessagePage>();
            Assert.Contains("New flexi-payment plans", app.Screen);
            // This message belongs to another shop and is left out of this shop's list.
            Assert.DoesNotContain("Notice for another shop", app.Screen);

            app.Tap("Welcome to Zona Comercios");
            app.WaitFor<MessageDetailPage>();
            Assert.Contains("From now on you can report incidences", app.Screen);
            app.Do("back");
            app.WaitFor<MessagePage>();
        }

        [Fact]
        public void MessagesOfAnEndedSessionSendToSignInAndThenHome()
        {
            using var app = new AppHost();
            app.SignIn("600000001", "admin1");
            app.WaitFor<HomePage>();
            // Ends the session on the server, so opening messages finds the token refused and
            // sends the user to sign in, and then on to home.
            app.Call(HttpMethod.Get, "v1/user/logout", Settings.Token);

            app.Tap(AppResources.Message);

            app.WaitFor<IntroductionPage>();
            Assert.Contains(AppResources.SessionExpired, app.Screen);
            app.SignIn("600000001", "admin1");
            app.WaitFor<HomePage>();
        }
    }
}
