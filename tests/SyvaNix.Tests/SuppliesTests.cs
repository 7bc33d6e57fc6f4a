/*
 * Covers the supplies area: the order list and its detail, and new orders placed through an office
 * or sent by courier. The Supplies helper signs in and opens the list, and Choose picks products
 * and a delivery type. Orders reads the stored orders with the app's own token, so the tests can
 * check what was saved. The courier path ends in a payment URL handed to the platform, which the
 * test compares in full, encoding included.
 */
using System.Linq;
using System.Net.Http;
using SyvaNix.Helpers;
using SyvaNix.Resx;
using SyvaNix.Views;
using Xunit;

namespace SyvaNix.Tests
{
    [Collection("App")]
    public class SuppliesTests
    {
        [Fact]
        public void OrdersListShowsStatusAndRowOpensDetail()
        {
            using var app = Supplies();

            // A list row reads: id | date | price | status. The date and price use the current
            // culture's formats.
            Assert.Contains($"2 | {new System.DateTime(2025, 2, 1):d} | {6.5:0.00} € | {AppResources.SendingStatus}", app.Screen);
            Assert.Contains($"| {AppResources.PendingStatus}", app.Screen);
            app.Tap(AppResources.SendingStatus);
            app.WaitFor<SuppliesRequestDetailPage>();
            Assert.Contains("Paper rolls 20 units", app.Screen);
            Assert.Contains(AppResources.OptionTypeRequest, app.Screen);
            Assert.Contains("Calle Mayor 10", app.Screen);
            Assert.Contains("Desk 100", app.Screen);
            app.Do("back");
            // The pending order is delivered to an office, so its detail has no terminal model.
            app.Tap(AppResources.PendingStatus);
            Assert.Contains("Calle Alcala 50", app.Screen);
            Assert.Contains(AppResources.OptionTypeOffice, app.Screen);
            Assert.Contains("Terminal charger", app.Screen);
            Assert.DoesNotContain("Desk 100", app.Screen);
        }

        [Fact]
        public void OfficeOrderFoundBySearchIsStoredAndListed()
        {
            using var app = Supplies();

            Choose(app, AppResources.OptionTypeOffice, "Paper rolls 10 units", "Terminal charger");
            app.WaitFor<OfficePage>();
            // The search text filters the offices as typed.
            app.Type(1, "barcelona");
            Assert.DoesNotContain("Calle Alcala", app.Screen);
            app.Tap("0150");
            Assert.Equal(AppResources.SuppliesRequestSuccessOffice, app.Dialog.Message);
            app.Answer("Ok");
            app.WaitFor<SuppliesRequestPage>();
            // The seed data holds orders 1 and 2, so the new one is 3.
            Assert.Contains($"3 | {System.DateTime.Now:d}", app.Screen);
            var order = Orders(app).Single(o => (int)o["ConsumableOrderId"] == 3);
            // The ids of the two products chosen; the courier test shows that "Paper rolls 20
            // units" is 2.
            Assert.Equal(new[] { 1, 3 }, order["ProductsIds"].Select(i => (int)i));
            // The order goes to the office tapped after the search, not to the default one.
            Assert.Equal(3, (int)order["BankOffice"]["BankOfficeId"]);
        }

        // A product tapped twice is unchosen again; the type page shows each way's cost, and a way chosen again after back
        // acts again; the default office takes the order.
        [Fact]
        public void OfficeOrderNeedsProductAndGoesToDefaultOffice()
        {
            using var app = Supplies();
            app.Tap(AppResources.NewSuppliesRequest);
            app.WaitFor<CreateNewSupplieRequestPage>();

            app.Tap("Paper rolls 20 units");
            // A second tap unselects the product, so Accept finds nothing chosen.
            app.Tap("Paper rolls 20 units");
            app.Tap(AppResources.Accept);
            Assert.Equal(AppResources.SelectProduct, app.Dialog.Message);
            app.Answer("Ok");
            app.Tap("Paper rolls 20 units");
            app.Tap(AppResources.Accept);
            app.WaitFor<SuppliesRequestTypePage>();
            // The type page shows the price of each way: 0 for an office and 6.5 for shipping.
            Assert.Contains($"{AppResources.LabelMessageCostOffice}: {0:0.00} €", app.Screen);
            Assert.Contains($"{AppResources.LabelMessageCostShipping}: {6.5:0.00} €", app.Screen);
            app.Tap(AppResources.OptionTypeOffice);
            app.WaitFor<OfficePage>();
            // The office way is chosen again after back, to show it still navigates a second time.
            app.Do("back");
            app.WaitFor<SuppliesRequestTypePage>();
            app.Tap(AppResources.OptionTypeOffice);
            app.WaitFor<OfficePage>();
            Assert.Contains("Gran Via 1", app.Screen);
            app.Tap(AppResources.Accept);
            app.Answer("Ok");
            app.WaitFor<SuppliesRequestPage>();
            var order = Orders(app).Single(o => (int)o["ConsumableOrderId"] == 3);
            Assert.Equal(new[] { 2 }, order["ProductsIds"].Select(i => (int)i));
            // Accepting with no office chosen sends the order to office 1, the default shown as
            // "Gran Via 1".
            Assert.Equal(1, (int)order["BankOffice"]["BankOfficeId"]);
        }

        [Fact]
        public void CourierOrderHandsPaymentPageToBrowserWhichAnswersNotPaid()
        {
            using var app = Supplies();

            Choose(app, AppResources.OptionTypeRequest, "Paper rolls 20 units");
            app.WaitFor<ShippingInformationPage>();
            Assert.Contains("tienda@panaderiasol.example", app.Screen);
            app.Tap(AppResources.Accept);
            Assert.Equal(AppResources.CompleteShippingForm, app.Dialog.Message);
            app.Answer("Ok");
            app.Pick("", 1);
            // The address holds '#', '&' and spaces so the URL below shows them encoded as %23,
            // %26 and '+'.
            app.Type(2, "Calle Mayor 12 #3 & 4");
            app.Tap(AppResources.Accept);
            app.WaitFor<ConfirmationProductPage>();
            Assert.Contains("Paper rolls 20 units", app.Screen);
            Assert.DoesNotContain("Paper rolls 10 units", app.Screen);
            app.Tap(AppResources.Accept);
            app.WaitFor<ConfirmationShippingPage>();
            Assert.Contains("Move 200", app.Screen);
            app.Tap(AppResources.Send);

            // The app opens exactly one URI. It holds the form fields, the chosen product and
            // model, the platform, the mail with '@' encoded as %40, and the session token.
            Assert.Equal($"{Config.UrlRoot}payment/index?ProductsIds=2&UserId={Settings.UserId}&Address=Calle+Mayor+12+%233+%26+4&City=Madrid&Phone=910000000"
                + $"&PostalCode=28013&Province=Madrid&IsShipped=True&TpvModelName=Move+200&Platform=iOS&Mail=tienda%40panaderiasol.example&Token={Settings.Token}",
                app.Phone.Platform.OpenedUris.Single());
            app.WaitFor<SuppliesRequestPage>();
            Assert.Contains("Paper rolls 20 units to Calle Mayor 12 #3 & 4, Madrid", app.Dialog.Message);
            Assert.Contains("Not paid", app.Dialog.Message);
            // An unpaid courier order is not stored, so the list still has its two seeded orders.
            Assert.Equal(2, Orders(app).Count());
        }

        // The detail's own error paths: an unknown order shows the server error; an ended session goes back to the start.
        [Fact]
        public void DetailShowsServerErrorAndEndsExpiredSession()
        {
            using var app = Supplies();
            app.Tap(AppResources.PendingStatus);
            var page = app.WaitFor<SuppliesRequestDetailPage>();
            Assert.Contains("Calle Alcala 50", app.Screen);

            // Runs the detail's command with order id 99, which the server does not know. The
            // command object is fetched through app.Run, and the server error dialog comes from
            // that call.
            app.Run(() => ((ViewModels.SuppliesRequestDetailPageViewModel)page.BindingContext).NextCommand).Execute(99);
            app.WaitUntil(() => app.Phone.Dialogs.Pending != null, "the server error");
            Assert.Equal(AppResources.ServerMessageError, app.Dialog.Message);
            app.Answer("Ok");
            app.Do("back");
            // A token the server does not accept makes the next detail load end the session.
            Settings.Token = "ended";
            app.Tap(AppResources.PendingStatus);
            app.WaitFor<IntroductionPage>();
        }

        // Offline: the detail shows the server error, and a new request whose products could not load asks for a product.
        [Fact]
        public void UnreachableServerShowsErrorsOnDetailAndNewRequest()
        {
            using var app = Supplies();
            app.StopServer();

            app.Tap(AppResources.PendingStatus);
            app.WaitFor<SuppliesRequestDetailPage>();
            app.Expect(AppResources.ServerMessageError);
            app.Do("back");
            // Going back to the list also fails to load and shows the unknown error.
            app.Expect(Config.ErrorUnknownMessage);
            app.Tap(AppResources.NewSuppliesRequest);
            app.WaitFor<CreateNewSupplieRequestPage>();
            // The product list cannot load, so Accept finds no product chosen.
            app.Expect(Config.ErrorUnknownMessage);
            app.Tap(AppResources.Accept);
            Assert.Equal(AppResources.SelectProduct, app.Dialog.Message);
        }

        static AppHost Supplies()
        {
            var app = new AppHost();
            app.SignIn("600000001", "admin1");
            app.WaitFor<HomePage>();
            app.Tap(AppResources.SuppliesRequest);
            app.WaitFor<SuppliesRequestPage>();
            return app;
        }

        /// <summary>
        /// Opens a new request, taps each named product once, accepts, and then picks the delivery
        /// way.
        /// </summary>
        static void Choose(AppHost app, string way, params string[] products)
        {
            app.Tap(AppResources.NewSuppliesRequest);
            app.WaitFor<CreateNewSupplieRequestPage>();
            foreach (var product in products)
                app.Tap(product);
            app.Tap(AppResources.Accept);
            app.WaitFor<SuppliesRequestTypePage>();
            app.Tap(way);
        }

        /// <summary>
        /// Uses Settings.Token, so it reads the orders of the app's current session.
        /// </summary>
        static Newtonsoft.Json.Linq.JArray Orders(AppHost app) =>
            (Newtonsoft.Json.Linq.JArray)app.Call(HttpMethod.Get, "v1/consumableorder/order", Settings.Token)["Data"];
    }
}
