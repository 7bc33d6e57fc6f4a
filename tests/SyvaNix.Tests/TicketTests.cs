/*
 * Tests answering a ticket request from the ticket list, with a fake camera fed through the
 * SYVANIX_PHOTO environment variable. Camera writes fixed bytes into the host's data folder and
 * points the variable at that file. AtTicket signs in and opens one request's form, and TakePhoto
 * answers the camera prompt. The variable is process-wide, so Dispose clears it after every test,
 * and the "App" collection keeps these tests from running in parallel with the others in it.
 */
using System;
using System.IO;
using System.Net.Http;
using SyvaNix.Helpers;
using SyvaNix.Resx;
using SyvaNix.Views;
using Xunit;

namespace SyvaNix.Tests
{
    [Collection("App")]
    public class TicketTests : IDisposable
    {
        /// <summary>
        /// The bytes the camera hands back; the server must store exactly their base64 form.
        /// </summary>
        static readonly byte[] Photo = { 137, 80, 78, 71, 1, 2, 3 };

        // The camera hands back Photo; without a call to this, the phone has no camera.
        static void Camera(AppHost app)
        {
            var path = Path.Combine(app.DataFolder, "voucher.png");
            File.WriteAllBytes(path, Photo);
            Environment.SetEnvironmentVariable("SYVANIX_PHOTO", path);
        }

        public void Dispose() => Environment.SetEnvironmentVariable("SYVANIX_PHOTO", null);

        static AppHost AtTicket(string row)
        {
            var app = new AppHost();
            app.SignIn("600000001", "admin1");
            app.WaitFor<HomePage>();
            app.Tap(AppResources.TicketsHome);
            app.WaitFor<TicketPage>();
            app.Tap(row);
            app.WaitFor<TicketFormPage>();
            return app;
        }

        static void TakePhoto(AppHost app)
        {
            app.Tap("ic_camera_alt");
            app.Answer(AppResources.Camera);
        }

        [Fact]
        public void TicketIsAnsweredWithObservationsAndAPhoto()
        {
            using var app = AtTicket("REQ-0001");
            Camera(app);
            var screen = app.Screen;
            foreach (var value in new[] { "01/02/2025", "4111********1111", "20/01/2025 12:30:00", "€45.90", "A1B2C3", "MF-1001" })
                Assert.Contains(value, screen);

            app.Type(1, "Signed by the customer");
            TakePhoto(app);
            Assert.Contains("(picture)", app.Screen);
            app.Tap(AppResources.Send);

            Assert.Equal(AppResources.RequestCompleted, app.Dialog.Message);
            app.Answer("Ok");
            app.WaitFor<TicketPage>();
            // The ticket is read back from the server with the app's own token.
            var ticket = app.Call(HttpMethod.Get, "v1/ticket/1", Settings.Token)["Data"];
            Assert.Equal(1, (int)ticket["Status"]);
            Assert.Equal("Signed by the customer", (string)ticket["Observations"]);
            Assert.Equal(Convert.ToBase64String(Photo), (string)ticket["Photos"][0]);
        }

        [Fact]
        public void PhotoNeedsACameraComesOnceAndIsDeletedOnlyWhenConfirmed()
        {
            using var app = AtTicket("REQ-0002");

            TakePhoto(app);
            // Before Camera is called, taking a photo shows the camera access error.
            Assert.Equal(AppResources.AccessCameraError, app.Dialog.Message);
            app.Answer("Ok");

            Camera(app);
            TakePhoto(app);
            // With a photo attached, a second camera tap opens no dialog, so only one photo is
            // taken.
            app.Tap("ic_camera_alt");
            Assert.Null(app.Dialog);

            app.Tap("(picture)");
            Assert.Equal(AppResources.DeleteTicketPhoto, app.Dialog.Message);
            app.Answer(AppResources.Cancel);
            // Cancelling the delete prompt keeps both the picture and the Send button. Confirming
            // with Ok removes both.
            Assert.Contains($"[{AppResources.Send}]", app.Screen);
            app.Tap("(picture)");
            app.Answer("Ok");
            Assert.DoesNotContain("(picture)", app.Screen);
            Assert.DoesNotContain($"[{AppResources.Send}]", app.Screen);
        }

        [Fact]
        public void EndedSessionWhileAnsweringSendsToSignIn()
        {
            using var app = AtTicket("REQ-0002");
            Camera(app);
            TakePhoto(app);
            // Logging out directly on the server with the app's token ends the session without the
            // app knowing, so the next send must lead to the sign-in screen.
            app.Call(HttpMethod.Get, "v1/user/logout", Settings.Token);

            app.Tap(AppResources.Send);

            app.WaitFor<IntroductionPage>();
            Assert.Contains(AppResources.SessionExpired, app.Screen);
        }
    }
}
