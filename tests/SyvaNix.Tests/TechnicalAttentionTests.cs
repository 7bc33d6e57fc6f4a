/*
 * Drives the technical attention screens end to end through AppHost, with a fresh host for each
 * test. Every test signs in as admin and opens the list through OpenTechnicalAttention, then taps
 * rows, answers action dialogs and reads the rendered screen text. Results are checked on screen
 * and in the server's detail record for the ticket, so a step that changes only the display fails.
 * Rows are matched by "#" plus the ticket number. Both creation tests expect ticket 1004, so each
 * new host must start from the same seeded tickets.
 */
using System;
using SyvaNix.Resx;
using SyvaNix.Views;
using Xunit;

namespace SyvaNix.Tests
{
    [Collection("App")]
    public class TechnicalAttentionTests
    {
        /// <summary>
        /// Shared entry path. The WaitFor call makes each test go on only once the list page is
        /// shown, so the first Tap or screen read happens on that page.
        /// </summary>
        static void OpenTechnicalAttention(AppHost app)
        {
            app.SignInAsAdmin();
            app.Tap(AppResources.OperativeAtenttion);
            app.WaitFor<OperativeAttentionPage>();
        }

        [Fact]
        public void TechnicalAttentionIsListedDetailedAndSurveyed()
        {
            using var app = new AppHost();
            OpenTechnicalAttention(app);
            // A row joins number, type, description, date and status with " | ", and ticket 1002
            // is expected in the result status.
            Assert.Contains($"#1002 | Terminal configuration | The terminal shows the wrong time | 20/02/2025 | {AppResources.ResultStatus}", app.Screen);

            app.Tap("#1001");
            // The actions offered depend on the ticket: 1001 offers only detail and cancel, while
            // 1002 also offers adding information, cancelling the incidence and the poll.
            Assert.Equal(new[] { AppResources.ViewDetail, AppResources.Cancel }, app.Dialog.Buttons);
            app.Answer(AppResources.Cancel);
            app.Tap("#1002");
            Assert.Equal(new[] { AppResources.AddInfo, AppResources.ViewDetail, AppResources.CancelIncidence, AppResources.FillPoll, AppResources.Cancel }, app.Dialog.Buttons);
            app.Answer(AppResources.Cancel);
            app.Tap("#1002");
            app.Answer(AppResources.ViewDetail);
            app.WaitFor<OperativeAttentionDetailPage>();
            var screen = app.Screen;
            Assert.Contains("1002", screen);
            // History entries must appear on the detail page in this order: Opened, then Closed,
            // then the resolution note. The whole screen is passed as the failure message.
            Assert.True(screen.IndexOf("Opened") < screen.IndexOf("Closed") && screen.IndexOf("Closed") < screen.IndexOf("The time was set remotely"), screen);
            app.Do("back");

            app.Tap("#1002");
            app.Answer(AppResources.FillPoll);
            app.WaitFor<PollTechnicalAttentionPage>();
            app.Tap(AppResources.Send);
            // Sending an untouched poll is refused with a prompt. The answers are then filled in
            // before sending again.
            app.Expect(AppResources.NotEmptyPollValues);
            app.Tap(AppResources.No);
            app.TapNth("1", 1);
            app.Tap(AppResources.Send);
            app.Expect(AppResources.SurveySent);
            app.WaitFor<OperativeAttentionPage>();
            // Completion is stored on the server, and after that the poll action is no longer
            // offered for 1002.
            Assert.True((bool)app.Server("v1/technicalattention/detailticket/1002")["IsCompleteSurvey"]);
            app.Tap("#1002");
            Assert.DoesNotContain(AppResources.FillPoll, app.Dialog.Buttons);

            // Offline, the detail shows the unknown error.
            app.StopServer();
            // The action dialog opened by the tap before StopServer is still showing, so this
            // answer asks for the detail with no server running.
            app.Answer(AppResources.ViewDetail);
            app.WaitFor<OperativeAttentionDetailPage>();
            app.Expect(Config.ErrorUnknownMessage);
        }

        [Fact]
        public void InformationIsAddedAndADismissedCancelSendsNothing()
        {
            using var app = new AppHost();
            OpenTechnicalAttention(app);
            app.Tap("#1003");
            app.Answer(AppResources.AddInfo);
            app.WaitFor<CreateOperativeAttentionPage>();
            // Adding information reuses the creation page without the reason picker. The text goes
            // into field 1, and the success message carries ticket 1003.
            Assert.DoesNotContain(AppResources.Reason, app.Screen);
            app.Type(1, "The refund button is greyed out");
            app.Tap(AppResources.Send);
            app.Expect($"{AppResources.UpdateTechnicalAttentionSucess} {AppResources.NumberTicket} 1003");

            app.WaitFor<OperativeAttentionPage>();
            app.Tap("#1003");
            app.Answer(AppResources.ViewDetail);
            app.WaitFor<OperativeAttentionDetailPage>();
            Assert.Contains("The refund button is greyed out", app.Screen);
            app.Do("back");
            app.Tap("#1003");
            app.Answer(AppResources.CancelIncidence);
            app.Answer(AppResources.Cancel);
            // After the cancel reason prompt is dismissed, the server status must read 3, so no
            // cancel request was sent.
            Assert.Equal(3, (int)app.Server("v1/technicalattention/detailticket/1003")["Status"]);
        }

        [Fact]
        public void NewTechnicalAttentionGetsATicketNumberIsListedAndCancelled()
        {
            using var app = new AppHost();
            app.GivePhoto();
            OpenTechnicalAttention(app);
            app.Tap(AppResources.CreateOperativeAtention);
            app.WaitFor<CreateOperativeAttentionPage>();

            app.Tap(AppResources.Send);
            // Sending with nothing chosen is refused with the incomplete data message.
            app.Expect(AppResources.DataIncompleteMesssage);
            app.Choose("Desk 100");
            app.Choose("Terminal fault");
            app.Choose("Terminal configuration");
            app.Type(1, "Receipts print without the logo");
            app.Tap("ic_camera_alt");
            app.Answer(AppResources.Camera);
            Assert.Contains("(picture)", app.Screen);
            app.RecordAudio();
            app.Tap(AppResources.Send);

            app.Expect($"{AppResources.CreateTechnicalAttentionSucess} {AppResources.NumberTicket} 1004");
            app.WaitFor<OperativeAttentionPage>();
            Assert.Contains($"#1004 | Terminal configuration | Receipts print without the logo | {DateTime.Now:dd/MM/yyyy} | {AppResources.PendingStatus}", app.Screen);
            var attention = app.Server("v1/technicalattention/detailticket/1004");
            Assert.Equal("SN-1001", (string)attention["ModelId"]);
            Assert.Equal(2, (int)attention["ReasonId"]);
            // The three choices reach the server as these ids.
            Assert.Equal(3, (int)attention["Typeticket"]);

            app.Tap("#1004");
            app.Answer(AppResources.CancelIncidence);
            app.Answer("Sent by mistake");
            app.Expect(AppResources.OperativeAttentionCanceledSucces);
            Assert.Contains($"#1004 | Terminal configuration | Receipts print without the logo | {DateTime.Now:dd/MM/yyyy} | {AppResources.ResultStatus}", app.Screen);
            // Cancelling with a reason moves the row to the result status and sets the server
            // status to 6.
            Assert.Equal(6, (int)app.Server("v1/technicalattention/detailticket/1004")["Status"]);
        }

        [Fact]
        public void AnAutomaticAnswerOpensTheNewTicketsDetail()
        {
            using var app = new AppHost();
            OpenTechnicalAttention(app);
            app.Tap(AppResources.CreateOperativeAtention);
            app.WaitFor<CreateOperativeAttentionPage>();

            app.Choose("Settlement query");
            app.Tap(AppResources.Send);
            app.Expect($"{AppResources.CreateTechnicalAttentionSucess} {AppResources.NumberTicket} 1004");

            app.WaitFor<OperativeAttentionDetailPage>();
            // Choosing a query that has an automatic answer skips the list and opens the new
            // ticket's detail, which shows the answer text.
            Assert.Contains("Card sales are paid into your account two working days after the operation.", app.Screen);
            app.Do("back");
            app.WaitFor<OperativeAttentionPage>();
            Assert.Contains($"#1004 | Settlement query", app.Screen);
        }
    }
}
