/*
 * Drives the flexi-payment simulator as a user would. The Simulator helper signs in as the admin
 * user and opens the simulator page. Each test then types an amount into the first field, taps
 * Calculate, and reads either the result page or the refusal dialog. The expected plan rows hold
 * numbers that follow from the typed amount, term and rate, so a change to the calculation or the
 * row format shows up here.
 */
using System.Linq;
using SyvaNix.Resx;
using SyvaNix.Views;
using Xunit;

namespace SyvaNix.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so these tests never run alongside
    /// others in "App" that read or write the same static state, such as Settings.
    /// </summary>
    [Collection("App")]
    public class FlexiPaymentTests
    {
        [Fact]
        public void PlansForAmountAreShownAndShared()
        {
            using var app = Simulator();

            app.Type(1, "600");
            app.Tap(AppResources.Calculate);

            app.WaitFor<FlexiPaymentSimulatorResultPage>();
            // 600 over 3 months at 0% gives 600 / 3 = 200 a month and no interest; over 12 months
            // at 4% it gives 600 / 12 = 50 a month and 600 × 0.04 = 24 of interest.
            Assert.Contains($"3 Meses | {AppResources.TpvCode} 3 | 0% | {AppResources.MonthlyFee}: €200 | {AppResources.TotalInterestTrade}: €0", app.Screen);
            Assert.Contains($"12 Meses | {AppResources.TpvCode} 12 | 4% | {AppResources.MonthlyFee}: €50 | {AppResources.TotalInterestTrade}: €24", app.Screen);
            app.Tap(AppResources.Share);
            var shared = app.Phone.Services.Shared.Single();
            Assert.StartsWith(AppResources.FlexiPaymentSimulation, shared);
            // The shared text has its own layout, with " - " separators and a double colon after
            // the fee label. The 6-month plan at 2.5% gives 600 / 6 = 100 a month and 600 × 0.025
            // = 15. {2.5} is formatted with the test's current culture.
            Assert.Contains($" 6 Meses - {AppResources.CodeOnTPV}:6 - {2.5}% - {AppResources.MonthlyFee}:: €100 - {AppResources.TotalInterestTrade}: €15", shared);
        }

        // Empty or unreadable amounts and amounts under the minimum are refused; plans under 30.05 a month are left out;
        // "1,500" is 1500.
        [Fact]
        public void AmountRulesAndSmallPlansLeftOut()
        {
            using var app = Simulator();

            // The dialog for each refused amount is answered before the next amount is typed, so
            // the next tap is not blocked by an open dialog.
            foreach (var (amount, message) in new[] { ("", AppResources.ValidAmount), ("abc", AppResources.ValidAmount), ("90", AppResources.FlexiPaymentAmountMinimunError) })
            {
                app.Type(1, amount);
                app.Tap(AppResources.Calculate);
                Assert.Equal(message, app.Dialog.Message);
                app.Answer("Ok");
            }
            app.Type(1, "150");
            app.Tap(AppResources.Calculate);
            app.WaitFor<FlexiPaymentSimulatorResultPage>();
            // 150 / 3 = 50 a month, which stays in. The 6-month plan would be 150 / 6 = 25, under
            // 30.05, so it is left out.
            Assert.Contains($"3 Meses | {AppResources.TpvCode} 3 | 0% | {AppResources.MonthlyFee}: €50", app.Screen);
            Assert.DoesNotContain("6 Meses", app.Screen);

            // A thousands separator that the check accepts is read the same way by the calculation.
            app.Do("back");
            app.Type(1, "1,500");
            app.Tap(AppResources.Calculate);
            app.WaitFor<FlexiPaymentSimulatorResultPage>();
            // 1500 / 3 = 500, which shows that the comma was taken as a thousands separator and
            // not as a decimal point.
            Assert.Contains($"3 Meses | {AppResources.TpvCode} 3 | 0% | {AppResources.MonthlyFee}: €500", app.Screen);
        }

        static AppHost Simulator()
        {
            var app = new AppHost();
            app.SignIn("600000001", "admin1");
            app.WaitFor<HomePage>();
            app.Tap(AppResources.FlexiPayment);
            app.WaitFor<FlexiPaymentSimulatorPage>();
            return app;
        }
    }
}
