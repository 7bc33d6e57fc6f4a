/*
 * Incidence tests and the Jobs helpers they share with other test files. Jobs wraps user actions
 * as extension methods on AppHost. Each UI action acts on app.Phone.Screen items, checks that the
 * command returned null, and then waits for the app to go idle. Server and OpenLink reach past the
 * UI: one reads server state with a fresh login, the other drives Prism navigation directly. The
 * IncidenceTests follow incidences from the list, through the action sheet whose buttons depend on
 * status, into detail, add-info, cancel, creation and survey. Each one checks the listed row and
 * the server record.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Prism.Navigation;
using Prism.Unity;
using SyvaNix.Resx;
using SyvaNix.Views;
using Xamarin.Forms;
using Xunit;

namespace SyvaNix.Tests
{
    // What the job tests do as the user: sign in, pick by option text, tap the nth of equal buttons, answer late
    // dialogs; and what they read from the server.
    static class Jobs
    {
        public static void SignInAsAdmin(this AppHost app)
        {
            app.SignIn("600000001", "admin1");
            app.WaitFor<HomePage>();
        }

        // Picks this option in the picker that offers it.
        public static void Choose(this AppHost app, string option)
        {
            // The Screen text is read only for its effect, ahead of the use of Phone.Screen.Items,
            // and the text itself is dropped.
            _ = app.Screen;
            // Takes the first picker whose items include the option; First throws if no picker
            // offers it.
            var item = app.Phone.Screen.Items.First(i => i.Element is Picker picker && picker.Items.Contains(option));
            // The command is "pick <item number> <option index>". A non-null result from Execute
            // is treated as a failure.
            Assert.Null(app.Phone.Execute($"pick {item.Number} {((Picker)item.Element).Items.IndexOf(option)}"));
            app.Idle();
        }

        // Taps the nth (from 1) button reading exactly "[text]", e.g. the second "[2]" of a survey.
        public static void TapNth(this AppHost app, string text, int nth)
        {
            _ = app.Screen;
            // nth counts from 1. ElementAt throws if fewer buttons match. For example, TapNth("2",
            // 2) skips the first "[2]" button and taps the second.
            var item = app.Phone.Screen.Items.Where(i => i.Kind == "button" && i.Text == $"[{text}]").ElementAt(nth - 1);
            Assert.Null(app.Phone.Execute($"tap {item.Number}"));
            app.Idle();
        }

        // Waits for a dialog with this title or message (some come from work the app does off the UI thread), answers it.
        public static void Expect(this AppHost app, string text, string answer = "Ok")
        {
            // The `is { } d` pattern only matches when a dialog is pending. The text doubles as
            // the description WaitUntil is given.
            app.WaitUntil(() => app.Phone.Dialogs.Pending is { } d && (d.Title == text || d.Message == text), text);
            app.Answer(answer);
        }

        // Camera and gallery hand back this picture until the test's data folder goes.
        public static void GivePhoto(this AppHost app)
        {
            var path = Path.Combine(app.DataFolder, "photo.jpg");
            // The file is written again on each call, so each test gets the same four bytes in its
            // own data folder.
            File.WriteAllBytes(path, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            // An environment variable set here is process-wide and nothing here resets it, so it
            // stays set for later code in the same process.
            Environment.SetEnvironmentVariable("SYVANIX_PHOTO", path);
        }

        public static void RecordAudio(this AppHost app)
        {
            // The recorder is driven in this fixed order: open, record, stop, then play back the
            // recording. The check below looks for the playback line in the app's output.
            app.Tap("ic_microphone");
            app.Tap(AppResources.Record);
            app.Tap("ic_stop_recording");
            app.Tap("ic_audio_recorded");
            Assert.Contains("speaker: playing", app.Output);
        }

        /// <summary>
        /// Logs in to the server as the admin on each call and uses that token, not Settings.Token,
        /// so reads still work after the app's own session has ended. Only the "Data" part of the
        /// reply is returned.
        /// </summary>
        public static JToken Server(this AppHost app, string path) =>
            app.Call(HttpMethod.Get, path, (string)app.ServerLogin("600000001", "admin1")["Data"]["Token"])["Data"];

        // Opens the link the way the app opens a notification's: an absolute URI with the "uri" parameter.
        public static void OpenLink(this AppHost app, string link)
        {
            // Gets PrismApplication's non-public NavigationService from the running application;
            // the Application.Current lookup goes through app.Run. If the property were not found,
            // GetProperty would return null and the GetValue call would throw.
            var navigation = (INavigationService)typeof(PrismApplication)
                .GetProperty("NavigationService", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app.Run(() => Application.Current));
            // Navigation runs through app.Run, and the "uri" parameter carries the same link.
            app.Run(() => navigation.NavigateAsync(new Uri(link), new NavigationParameters { { "uri", link } }));
            app.Idle();
        }
    }

    [Collection("App")]
    public class IncidenceTests
    {
        /// <summary>
        /// Signs in as admin and opens the incidence list from the home page's IncidentReport
        /// button.
        /// </summary>
        static void OpenIncidences(AppHost app)
        {
            app.SignInAsAdmin();
            app.Tap(AppResources.IncidentReport);
            app.WaitFor<IncidentPage>();
        }

        [Fact]
        public void IncidencesAreListedDetailedCompletedAndCancelled()
        {
            using var app = new AppHost();
            OpenIncidences(app);
            // A row reads: id | type | description | date | status.
            Assert.Contains($"INC0001 | Does not print | The terminal does not print receipts | 01/03/2025 | {AppResources.PendingStatus}", app.Screen);

            app.Tap("INC0003");
            app.Answer(AppResources.ViewDetail);
            app.WaitFor<IncidenceDetailPage>();
            var screen = app.Screen;
            // The detail lists its stages newest first: the 7th comes before the 6th, which comes
            // before the 5th. The whole screen is the failure message.
            Assert.True(screen.IndexOf("2025-01-07T") < screen.IndexOf("2025-01-06T") && screen.IndexOf("2025-01-06T") < screen.IndexOf("2025-01-05T"), screen);
            app.Do("back");

            app.Tap("INC0001");
            app.Answer(AppResources.AddInfo);
            app.WaitFor<CreateIncidencePage>();
            app.Type(1, "It does not switch on either");
            app.Tap(AppResources.Send);
            // Expect waits for the dialog, which may come from work off the UI thread.
            app.Expect(AppResources.CorrectIncidenceUpdate);

            app.WaitFor<IncidentPage>();
            app.Tap("INC0001");
            app.Answer(AppResources.CancelIncidence);
            // The reason typed here comes back in the last server stage with the "Cancelled by the
            // shop: " prefix.
            app.Answer("Repaired it myself");
            app.Expect(AppResources.IncidenceCanceledSucces);
            var incidence = app.Server("v1/incidence/incidencedetail/INC0001");
            // A cancelled incidence has status code 6. Compare this with the 0 that stays after a
            // dismissed cancel in the next test.
            Assert.Equal(6, (int)incidence["StatusCode"]);
            Assert.Equal(new[] { "It does not switch on either", "Cancelled by the shop: Repaired it myself" },
                incidence["Stages"].Skip(1).Select(s => (string)s["StageDescription"]));
            Assert.Contains($"INC0001 | Does not print | The terminal does not print receipts | 01/03/2025 | {AppResources.ResultStatus}", app.Screen);
        }

        [Fact]
        public void ActionsFollowTheStatusAndADismissedCancelSendsNothing()
        {
            using var app = new AppHost();
            OpenIncidences(app);

            app.Tap("INC0001");
            // A pending incidence offers add-info, detail and cancel, then the sheet's own Cancel.
            Assert.Equal(new[] { AppResources.AddInfo, AppResources.ViewDetail, AppResources.CancelIncidence, AppResources.Cancel }, app.Dialog.Buttons);
            app.Answer(AppResources.Cancel);
            app.Tap("INC0001");
            app.Answer(AppResources.CancelIncidence);
            // Dismissing the reason prompt must send nothing, so the server status stays 0.
            app.Answer(AppResources.Cancel);
            Assert.Equal(0, (int)app.Server("v1/incidence/incidencedetail/INC0001")["StatusCode"]);

            app.Tap("INC0002");
            // INC0002 offers the survey instead of add-info and cancel, and INC0003 offers only
            // the detail.
            Assert.Equal(new[] { AppResources.ViewDetail, AppResources.FillPoll, AppResources.Cancel }, app.Dialog.Buttons);
            app.Answer(AppResources.Cancel);
            app.Tap("INC0003");
            Assert.Equal(new[] { AppResources.ViewDetail, AppResources.Cancel }, app.Dialog.Buttons);
        }

        [Fact]
        public void NewIncidenceWithPhotoAndAudioIsStoredAndListed()
        {
            using var app = new AppHost();
            // The photo is set before any page opens, so the gallery returns it.
            app.GivePhoto();
            OpenIncidences(app);
            app.Tap(AppResources.CreateIncidence);
            app.WaitFor<CreateIncidencePage>();

            app.Tap(AppResources.Send);
            // Send with nothing chosen is refused before any picker is filled.
            app.Expect(AppResources.DataIncompleteMesssage);
            app.Choose("Move 200");
            app.Choose("Card reader fails");
            app.Type(1, "Chip cards are rejected");
            app.Tap("ic_camera_alt");
            app.Answer(AppResources.Gallery);
            Assert.Contains("(picture)", app.Screen);
            app.RecordAudio();
            app.Tap(AppResources.Send);

            // The seed data holds INC0001 to INC0003, so the new one is INC0004.
            app.Expect(AppResources.CorrectIncidenceCreated + " INC0004");
            app.WaitFor<IncidentPage>();
            Assert.Contains($"INC0004 | Card reader fails | Chip cards are rejected | {DateTime.Now:dd/MM/yyyy} | {AppResources.PendingStatus}", app.Screen);
            var incidence = app.Server("v1/incidence/incidencedetail/INC0004");
            // ModelID comes back as text and TypeId as a number, so the casts differ.
            Assert.Equal("2", (string)incidence["ModelID"]);
            Assert.Equal(3, (int)incidence["TypeId"]);
        }

        [Fact]
        public void SurveyNeedsEveryAnswerThenIsSentOnce()
        {
            using var app = new AppHost();
            OpenIncidences(app);
            app.Tap("INC0002");
            app.Answer(AppResources.FillPoll);
            app.WaitFor<PollPage>();

            // Send before any answer is refused with the "not empty" message.
            app.Tap(AppResources.Send);
            app.Expect(AppResources.NotEmptyPollValues);
            app.Tap(AppResources.Yes);
            // Takes the first "[3]" for one rating and the second "[2]" for the next. These map to
            // "technician 3/3, agent 2/3" in the stage checked below.
            app.TapNth("3", 1);
            app.TapNth("2", 2);
            app.Tap(AppResources.Send);

            app.Expect(AppResources.SurveySent);
            app.WaitFor<IncidentPage>();
            var incidence = app.Server("v1/incidence/incidencedetail/INC0002");
            Assert.True((bool)incidence["IsCompleteSurvey"]);
            Assert.Equal("Survey answered: resolved yes, technician 3/3, agent 2/3", (string)incidence["Stages"].Last["StageDescription"]);
            app.Tap("INC0002");
            // Once the survey is complete, FillPoll is no longer offered for that incidence.
            Assert.DoesNotContain(AppResources.FillPoll, app.Dialog.Buttons);
        }

        [Fact]
        public void ListsUnderANotificationLinkLoadWhenNavigatedBackTo()
        {
            using var app = new AppHost();
            app.SignInAsAdmin();

            // The link names the whole page stack. After the create page is sent, it returns to
            // IncidentPage, whose list must then be loaded, as the check for INC0001 shows.
            app.OpenLink("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/IncidentPage/CreateIncidencePage");
            app.WaitFor<CreateIncidencePage>();
            app.Choose("Desk 100");
            app.Choose("Does not print");
            app.Type(1, "No paper feed");
            app.Tap(AppResources.Send);
            app.Expect(AppResources.CorrectIncidenceCreated + " INC0004");
            app.WaitFor<IncidentPage>();
            Assert.Contains("INC0001", app.Screen);

            app.OpenLink("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/OperativeAttentionPage/CreateOperativeAttentionPage");
            app.WaitFor<CreateOperativeAttentionPage>();
            app.Choose("General question");
            app.Tap(AppResources.Send);
            // The operative-attention ticket gets number 1004. Going back shows the list, with
            // #1001 loaded.
            app.Expect($"{AppResources.CreateTechnicalAttentionSucess} {AppResources.NumberTicket} 1004");
            app.WaitFor<OperativeAttentionPage>();
            Assert.Contains("#1001", app.Screen);
        }
    }
}
