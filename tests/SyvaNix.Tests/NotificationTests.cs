/*
 * Sends push notifications into a signed-in app through the "notify" command with JSON payloads.
 * Each test checks which page opens, what that page loaded, and where back leads. Known types open
 * messages, tickets and the two kinds of survey. Unknown or missing types leave the current page
 * in place. A session ended on the server sends the user through sign-in to the target, and a
 * pending target survives exactly one restart.
 */
using System.Net.Http;
using SyvaNix.Helpers;
using SyvaNix.ViewModel;
using SyvaNix.ViewModels;
using SyvaNix.Views;
using Xunit;

namespace SyvaNix.Tests
{
    [Collection("App")]
    public class NotificationTests
    {
        static AppHost SignedIn()
        {
            var app = new AppHost();
            app.SignIn("600000001", "admin1");
            app.WaitFor<HomePage>();
            return app;
        }

        [Fact]
        public void OpenedNotificationsShowTheirPages()
        {
            using var app = SignedIn();

            app.Do("notify {\"NotificationType\":\"MESSAGE\",\"MessageId\":1}");
            app.WaitFor<MessageDetailPage>();
            Assert.Contains("Welcome to Zona Comercios", app.Screen);

            app.Do("notify {\"NotificationType\":\"TICKET\"}");
            app.WaitFor<TicketPage>();
            Assert.Contains("REQ-0001", app.Screen);

            app.Do("notify {\"NotificationType\":\"SATISFACTIONSURVEY\",\"IncidenceId\":\"INC0002\"}");
            // The page's view model shows which incidence the survey belongs to. IsBusy being
            // false means its loading has finished.
            var poll = (PollPageViewModel)app.WaitFor<PollPage>().BindingContext;
            Assert.Equal("INC0002", poll.SatisfactionSurvey.IncidencePid);
            Assert.False(poll.IsBusy);
            // Back from a survey opened by notification goes to the list beneath it, and that list
            // must be loaded.
            app.Do("back");
            app.WaitFor<IncidentPage>();
            Assert.Contains("INC0001", app.Screen);

            app.Do("notify {\"NotificationType\":\"TECHNICALATTENTIONSURVEY\",\"TechnicalAttentionId\":1002}");
            var technicalPoll = (PollTechnicalAttentionPageViewModel)app.WaitFor<PollTechnicalAttentionPage>().BindingContext;
            // The numeric TechnicalAttentionId in the payload ends up as the text "1002".
            Assert.Equal("1002", technicalPoll.SatisfactionSurvey.TicketId);
            Assert.False(technicalPoll.IsBusy);
            app.Do("back");
            app.WaitFor<OperativeAttentionPage>();
            Assert.Contains("#1001", app.Screen);
            app.Do("back");
            app.WaitFor<HomePage>();
        }

        [Fact]
        public void SurveyNotificationsOfAnEndedSessionSignInAgainIntoTheSurvey()
        {
            using var app = SignedIn();

            foreach (var (notification, page) in new[]
            {
                ("{\"NotificationType\":\"SATISFACTIONSURVEY\",\"IncidenceId\":\"INC0002\"}", typeof(PollPage)),
                ("{\"NotificationType\":\"TECHNICALATTENTIONSURVEY\",\"TechnicalAttentionId\":1002}", typeof(PollTechnicalAttentionPage))
            })
            {
                // Each pass ends the session first, so every notification meets a stale token.
                app.Call(HttpMethod.Get, "v1/user/logout", Settings.Token);
                app.Do("notify " + notification);
                app.WaitFor<IntroductionPage>();
                app.SignIn("600000001", "admin1");
                app.WaitUntil(() => app.Page.GetType() == page, page.Name);
            }
        }

        [Fact]
        public void NotificationsWithoutAKnownTypeChangeNothing()
        {
            using var app = SignedIn();
            var home = app.Page;

            // A payload with no type, and one with a type the app does not handle.
            app.Do("notify {\"MessageId\":1}");
            app.Do("notify {\"NotificationType\":\"OFFER\",\"MessageId\":1}");

            // Same instance means no navigation took place at all.
            Assert.Same(home, app.Page);
        }

        [Fact]
        public void AppStartsAtThePendingNotificationTargetOnce()
        {
            using var app = SignedIn();
            app.Do("notify {\"NotificationType\":\"MESSAGE\",\"MessageId\":2}");
            app.WaitFor<MessageDetailPage>();

            // The first restart opens the pending target again; the second restart starts at home,
            // so the target is used only once.
            app.Restart();
            app.WaitFor<MessageDetailPage>();
            Assert.Contains("New flexi-payment plans", app.Screen);

            app.Restart();
            app.WaitFor<HomePage>();
        }
    }
}
