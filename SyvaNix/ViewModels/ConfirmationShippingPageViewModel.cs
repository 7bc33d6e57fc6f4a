/*
 * Shows the shipping details for confirmation and, on NextCommand, opens the payment page outside
 * the app with the chosen products and shipping data in its query string. OnNavigatedTo copies
 * ShippingInformation and the static ProductIds from the parameters sent by the product
 * confirmation page. ProcessPayment reads both, so they must be set before NextCommand runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using SyvaNix.Helpers;
using SyvaNix.Model;
using SyvaNix.Models;
using SyvaNix.Resx;
using SyvaNix.Services;
using ViewModels;

namespace SyvaNix.ViewModels
{
    public class ConfirmationShippingPageViewModel : BasePageViewModel, INavigationAware
	{
        ConsumableOrderShipmentViewModel shippingInformation = new ConsumableOrderShipmentViewModel();
        public ConsumableOrderShipmentViewModel ShippingInformation
        {
            get { return shippingInformation; }
            set
            {
                if (Equals(shippingInformation, value))
                    return;

                shippingInformation = value;
                RaisePropertyChanged(nameof(ShippingInformation));
            }
        }

        /// <summary>
        /// Static, so the ids are shared by every instance and keep the last list received through
        /// navigation.
        /// </summary>
        public static List<int> ProductIds;

        DelegateCommand _nextCommand;
        public DelegateCommand NextCommand
        {
            get
            {
                return _nextCommand;
            }

            set
            {
                if (Equals(_nextCommand, value))
                    return;

                _nextCommand = value;
                RaisePropertyChanged(nameof(NextCommand));
            }
        }

        public ConfirmationShippingPageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService) : base(apiManager)
        {
			_navigationService = navigationService;
            _pageDialogService = dialogService;

			NavPosition.Instance.CurrentPage = global::App.Models.AppPage.ShippymentInformation;

            // Uses RunSafe with its default arguments, unlike the product page, which passes
            // false.
            NextCommand = new DelegateCommand(async () =>
            {
                await RunSafe(NextAsync());
            });
        }

        public void ProcessPayment()
        {
            // Repeats the ProductsIds key once per id, each followed by "&", so ids 3 and 7 give
            // "ProductsIds=3&ProductsIds=7&" and the UserId key that follows needs no leading
            // separator. With no ids, the query starts directly with UserId.
            string productIdsUrlParams = ProductIds.Aggregate("", (current, productId) => current + $"ProductsIds={productId}&");
            var baseUrl = $"{Config.UrlRoot}payment/index";
            // The typed values are URL encoded, so spaces, "&" or "#" in address fields stay
            // part of their value.
            var urlParams = $"?{productIdsUrlParams}" +
                            $"UserId={Settings.UserId}" +
                            $"&Address={WebUtility.UrlEncode(ShippingInformation.Address)}" +
                            $"&City={WebUtility.UrlEncode(ShippingInformation.City)}" +
                            $"&Phone={WebUtility.UrlEncode(ShippingInformation.Phone)}" +
                            $"&PostalCode={WebUtility.UrlEncode(ShippingInformation.PostalCode)}" +
                            $"&Province={WebUtility.UrlEncode(ShippingInformation.Province)}" +
                            $"&IsShipped={true}" +
                            $"&TpvModelName={WebUtility.UrlEncode(ShippingInformation.TpvModel)}" +
                            $"&Platform={Device.RuntimePlatform}" +
                            $"&Mail={WebUtility.UrlEncode(ShippingInformation.Mail)}" +
                            $"&Token={Settings.Token}";

            // Device.OpenUri hands the full address to the platform, which opens it outside the
            // app. Nothing here waits for or reads the payment result.
            Device.OpenUri(new Uri(baseUrl + urlParams));
        }

        /// <summary>
        /// Returns early while IsBusy is set. Otherwise it opens the payment page without awaiting
        /// anything and then clears IsBusy.
        /// </summary>
        public async Task NextAsync()
        {
            if (IsBusy)
                return;
            this.ProcessPayment();
            IsBusy = false;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        /// <summary>
        /// Reads ShippingInformation first and stops if that key is missing, the reverse of the
        /// product page's order. ProductIds is therefore updated only when both keys are present.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (!parameters.ContainsKey("ShippingInformation"))
                return;
            ShippingInformation = (ConsumableOrderShipmentViewModel)parameters["ShippingInformation"];

            if (!parameters.ContainsKey("ProductIds"))
                return;
            ProductIds = (List<int>)parameters["ProductIds"];
        }
    }
}
