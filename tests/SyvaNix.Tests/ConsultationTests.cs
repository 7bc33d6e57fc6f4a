/*
 * Drives the app through AppHost as a user would and checks the consultation screens: FAQ
 * questions grouped under ordered category headers, manuals filtered by terminal model and opened
 * on the device, and technician lookup by code with its profile and its refusals. Each test starts
 * its own AppHost, so it gets a fresh server, data folder and app state.
 */
using SyvaNix.Resx;
using SyvaNix.Views;
using Xunit;

namespace SyvaNix.Tests
{
    /// <summary>
    /// The "App" collection disables parallelization, so these tests do not run in parallel with
    /// other tests.
    /// </summary>
    [Collection("App")]
    public class ConsultationTests
    {
        [Fact]
        public void FaqIsGroupedByCategoryAndOpensTheAnswer()
        {
            using var app = new AppHost();
            app.SignInAsAdmin();
            app.Tap(AppResources.FAQHome);
            app.WaitFor<FAQPage>();

            var screen = app.Screen;
            // The category headers must appear in this order on the printed screen. The screen is
            // passed as the message, so a failure shows it.
            Assert.True(screen.IndexOf("-- Payments") < screen.IndexOf("-- Supplies") && screen.IndexOf("-- Supplies") < screen.IndexOf("-- Terminal"), screen);
            Assert.True(screen.IndexOf("-- Terminal") < screen.IndexOf("The terminal has no connection"), screen);
            app.Tap("The terminal has no connection");
            app.WaitFor<FAQDetailPage>();
            Assert.Contains("Switch it off and on again.", app.Screen);
        }

        [Fact]
        public void ManualsAreFilteredByModelAndOpenedOnTheDevice()
        {
            using var app = new AppHost();
            app.SignInAsAdmin();
            app.Tap(AppResources.Manuals);
            app.WaitFor<ManualsPage>();
            Assert.Contains("Refunding a sale", app.Screen);

            // Options count from 0, so 2 is the third model, which the picker then shows as Move
            // 200. Option 0 later brings back the manual that this filter hides.
            app.Pick(AppResources.TpvModel, 2);
            Assert.Contains($"{AppResources.TpvModel}: Move 200", app.Screen);
            Assert.DoesNotContain("Refunding a sale", app.Screen);
            app.Tap("Charging the terminal");
            // The same row is tapped twice: each tap must open the document again, so OpenedUris
            // holds the same link twice.
            app.Tap("Charging the terminal");
            Assert.Equal(new[] { "https://www.example.com/manuals/move-200-charging.pdf", "https://www.example.com/manuals/move-200-charging.pdf" }, app.Phone.Platform.OpenedUris);
            app.Pick(AppResources.TpvModel, 0);
            Assert.Contains("Refunding a sale", app.Screen);
        }

        [Fact]
        public void TechnicianFoundByCodeShowsTheProfile()
        {
            using var app = new AppHost();
            app.SignInAsAdmin();
            app.Tap(AppResources.ValidateTechnician);
            app.WaitFor<ValidateTechnicianPage>();

            // The code is typed in lower case, but the profile's image link carries T002, so the
            // lookup is expected to ignore case.
            app.Type(1, "t002");
            app.Tap(AppResources.ValidateTechnician);

            app.WaitFor<TechnicianPofilePage>();
            var screen = app.Screen;
            Assert.Contains("https://www.example.com/technicians/T002.jpg", screen);
            Assert.Contains("Marta Lopez Ruiz", screen);
            Assert.Contains("87654321X", screen);
            Assert.Contains("600333444", screen);
        }

        [Fact]
        public void UnknownOrMissingTechnicianCodeIsRefused()
        {
            using var app = new AppHost();
            app.SignInAsAdmin();
            app.Tap(AppResources.ValidateTechnician);
            app.WaitFor<ValidateTechnicianPage>();

            // The button is tapped first with the entry empty, then with an unknown code. Each tap
            // shows its own message, and the page stays shown.
            app.Tap(AppResources.ValidateTechnician);
            app.Expect(AppResources.EnterTechnicionTecnician);
            app.Type(1, "T999");
            app.Tap(AppResources.ValidateTechnician);
            app.Expect(AppResources.NotTechnicFound);
            Assert.IsType<ValidateTechnicianPage>(app.Page);
        }
    }
}
