/*
 * Loads the product supply list from the API, narrows it to the products whose ids arrived through
 * navigation, and shows them as a short selectable list before passing the same ids and shipping
 * details on to the shipping confirmation page. OnNavigatedTo fills the static ProductIds and
 * ShippingInformation, and GetProductSupplies then filters by those ids, so the ids must be
 * received before the data command runs. OnGetDataCommand and NextCommand both run their work
 * through RunSafe from the base class. After each successful load, the list's visibility,
 * pull-to-refresh flag and height are recomputed from the final item count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using SyvaNix.Helpers;
using SyvaNix.Model;
using SyvaNix.Models;
using SyvaNix.Resx;
using SyvaNix.Services;
using ViewModels;

namespace SyvaNix.ViewModels
{
    public class ConfirmationProductPageViewModel : BasePageViewModel, INavigationAware
	{
        DelegateCommand _onGetDataCommand;
        public DelegateCommand OnGetDataCommand
        {
            get
            {
                return _onGetDataCommand;
            }

            set
            {
                if (Equals(_onGetDataCommand, value))
                    return;

                _onGetDataCommand = value;
                RaisePropertyChanged(nameof(OnGetDataCommand));
            }
        }

        /// <summary>
        /// Bound list that GetProductSupplies reassigns several times per load; after a successful
        /// load it holds at most three items.
        /// </summary>
        private ObservableCollection<ProductSupplie> productSupllie = new ObservableCollection<ProductSupplie>();
        public ObservableCollection<ProductSupplie> ProductSupllie
        {
            get
            {
                return productSupllie;
            }

            set
            {
                if (Equals(productSupllie, value))
                    return;

                productSupllie = value;
                RaisePropertyChanged(nameof(ProductSupllie));
            }
        }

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

        private bool isListVisible = true;

        public bool IsListVisible
        {
            get { return isListVisible; }
            set
            {
                if (isListVisible == value)
                    return;
                isListVisible = value;
                RaisePropertyChanged(nameof(IsListVisible));
            }
        }

        /// <summary>
        /// Set to 50 per shown item, or 0 when nothing is shown, so the list grows only as tall as
        /// its rows.
        /// </summary>
        private int listHeight;

        public int ListHeight
        {
            get { return listHeight; }
            set
            {
                if (listHeight == value)
                    return;
                listHeight = value;
                RaisePropertyChanged(nameof(ListHeight));
            }
        }

        public static int RequestType { get; set; }

        private bool isPullRefreshEnabled = true;

        /// <summary>
        /// Kept as the inverse of IsListVisible: pull to refresh is offered only while no products
        /// are shown.
        /// </summary>
        public bool IsPullRefreshEnabled
        {
            get { return isPullRefreshEnabled; }
            set { 
                if (isPullRefreshEnabled == value)
                    return;
                isPullRefreshEnabled = value;
                RaisePropertyChanged(nameof(IsPullRefreshEnabled));
            }
        }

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

		private ProductSupplie _onElementSelected;
		/// <summary>
		/// Setting a different item flips that item's IsSelected. Setting the same item again is
		/// stopped by the Equals check and does not flip it back. Setting null clears the selection
		/// without touching any item.
		/// </summary>
		public ProductSupplie OnElementSelected
		{
			get { return _onElementSelected; }
			set
			{
				if (Equals(_onElementSelected, value))
					return;

				_onElementSelected = value;
				RaisePropertyChanged(nameof(OnElementSelected));
				if (_onElementSelected != null)
				{
					_onElementSelected.IsSelected = !_onElementSelected.IsSelected;
				}
			}
		}

        /// <summary>
        /// Marks the shipping information step as the current page and wraps both commands in
        /// RunSafe, passing false as its second argument.
        /// </summary>
        public ConfirmationProductPageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService) : base(apiManager)
        {
			_navigationService = navigationService;
            _pageDialogService = dialogService;

			NavPosition.Instance.CurrentPage = global::App.Models.AppPage.ShippymentInformation;

            OnGetDataCommand = new DelegateCommand(async () =>
            {
                await RunSafe(GetProductSupplies(), false);
            });

            NextCommand = new DelegateCommand(async () =>
            {
                await RunSafe(SendRequestType(), false);
            });
        }

        /// <summary>
        /// Does nothing while IsBusy is set. Otherwise it passes ProductIds and ShippingInformation
        /// on under the same keys that the shipping page's OnNavigatedTo reads.
        /// </summary>
        public async Task SendRequestType()
        {
            if (IsBusy)
                return;

            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("ProductIds", ProductIds);
            parameters.Add("ShippingInformation", ShippingInformation);
            await _navigationService.NavigateAsync(new Uri("ConfirmationShippingPage", UriKind.Relative), parameters, false, true);

        }

        /// <summary>
        /// Static, so every instance of this view model shares the ids and keeps the last list
        /// received through navigation.
        /// </summary>
        public static List<int> ProductIds;

        public async Task GetProductSupplies()
        {
            var resp = await ApiManager.GetProductSupplies();
            if (resp.IsSuccessStatusCode)
            {
                var resp2 = await resp.Content.ReadAsStringAsync();
                var data = await Task.Run(() => JsonConvert.DeserializeObject<RootObject<ProductList>>(resp2));
                // Sorts the products by description, descending, then keeps only those whose id is
                // in ProductIds, so ProductIds must already be set.
                ProductSupllie = data.Data.ProductSupplieList.OrderByDescending(x => x.ProductDescription).ToObservableCollection();
                ProductSupllie = ProductSupllie.Where(c => ProductIds.Contains(c.ProductId)).ToObservableCollection();

                // Builds the shown list in a fixed order: first a product whose description
                // contains "10", then one containing "20", then the first product still left. The
                // first two picks are removed from ProductSupllie, so no product is picked twice.
                // For example, the filtered products "Pack 20", "Pack 10" and "Kit" end up as Pack
                // 10, Pack 20, Kit, which gives a ListHeight of 150.
                var elementToAdd = new ObservableCollection<ProductSupplie>();

                var auxProduct = ProductSupllie.FirstOrDefault(c => c.ProductDescription.Contains("10"));
                if (auxProduct != null)
                {
                    elementToAdd.Add(auxProduct);
                    ProductSupllie.Remove(auxProduct);
                }
                auxProduct = ProductSupllie.FirstOrDefault(c => c.ProductDescription.Contains("20"));
                if (auxProduct != null)
                {
                    elementToAdd.Add(auxProduct);
                    ProductSupllie.Remove(auxProduct);
                }
                auxProduct = ProductSupllie.FirstOrDefault(c => ProductIds.Contains(c.ProductId));
                if (auxProduct != null)
                {
                    elementToAdd.Add(auxProduct);
                }
                ProductSupllie = elementToAdd;

                // An empty result hides the list, turns pull to refresh on and sets the height to
                // 0.
                IsListVisible = ProductSupllie != null && ProductSupllie.Count > 0;
                IsPullRefreshEnabled = ProductSupllie == null || !(ProductSupllie.Count > 0);
                ListHeight = 
                    ProductSupllie == null ?
                    0 :
                    ProductSupllie.Count * 50;
            }
            else if (resp.StatusCode == HttpStatusCode.Unauthorized)
            {
                // A 401 response is handled as an expired session instead of a server error.
                await OnExpiredSession(null);
            }
            else
            {
                // Any other failed status shows the generic server error alert with an empty
                // title.
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        /// <summary>
        /// Reads ProductIds first and stops if that key is missing, so ShippingInformation is taken
        /// only when both keys are present. A missing key leaves the earlier value in place.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (!parameters.ContainsKey("ProductIds"))
                return;
            ProductIds = (List<int>)parameters["ProductIds"];

            if (!parameters.ContainsKey("ShippingInformation"))
                return;
            ShippingInformation = (ConsumableOrderShipmentViewModel)parameters["ShippingInformation"];
        }
    }
}
