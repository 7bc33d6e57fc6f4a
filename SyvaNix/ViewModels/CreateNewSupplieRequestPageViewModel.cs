/*
 * Loads supply products from the API, keeps up to three of them for a selectable list, and hands
 * the selected product ids and the shipping fare on to the request-type page. OnGetDataCommand
 * runs GetProductSupplies through RunSafe. That call fills ProductSupllie and shippingFare, then
 * sets the list's visibility, height and pull-to-refresh flag from how many products were kept.
 * Tapping a row goes through OnElementSelected, which flips that product's IsSelected. SendCommand
 * needs at least one selected product before SendRequestType navigates on with the ids and totals.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using App.Models;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using SyvaNix.Helpers;
using SyvaNix.Model;
using SyvaNix.Models;
using SyvaNix.Resx;
using SyvaNix.Services;
using SyvaNix.Views;

namespace SyvaNix.ViewModels
{
    public class CreateNewSupplieRequestPageViewModel : BasePageViewModel
    {
        private DelegateCommand _onGetDataCommand, _sendCommand;

        public DelegateCommand OnGetDataCommand
        {
            get => _onGetDataCommand;
            set
            {
                if (Equals(_onGetDataCommand, value)) return;
                _onGetDataCommand = value;
                RaisePropertyChanged();
            }
        }

        public DelegateCommand SendCommand
        {
            get => _sendCommand;
            set
            {
                if (Equals(_sendCommand, value)) return;
                _sendCommand = value;
                RaisePropertyChanged();
            }
        }
        
        private ObservableCollection<ProductSupplie> _productSupllie;

        /// <summary>
        /// Bound list of products shown to the user; the setter's Equals check compares collection
        /// references, so assigning a new collection always raises the change.
        /// </summary>
        public ObservableCollection<ProductSupplie> ProductSupllie
        {
            get => _productSupllie;
            set
            {
                if (Equals(ProductSupllie, value)) return;
                _productSupllie = value;
                RaisePropertyChanged();
            }
        }

        bool _isListVisible = true;
        public bool IsListVisible
        {
            get => _isListVisible;
            set
            {
                if (_isListVisible == value) return;
                _isListVisible = value;
                RaisePropertyChanged();
            }
        }

        int _listHeight;
        public int ListHeight
        {
            get => _listHeight;
            set
            {
                if (_listHeight == value) return;
                _listHeight = value;
                RaisePropertyChanged();
            }
        }

        double _shippingFare;
        public double shippingFare
        {
            get => _shippingFare;
            set
            {
                if (_shippingFare == value) return;
                _shippingFare = value;
                RaisePropertyChanged();
            }
        }

        public static int RequestType { get; set; }

        bool _isPullRefreshEnabled = true;
        public bool IsPullRefreshEnabled
        {
            get => _isPullRefreshEnabled;
            set
            {
                if (_isPullRefreshEnabled == value) return;
                _isPullRefreshEnabled = value;
                RaisePropertyChanged();
            }
        }

        bool _isCourier;
        public bool IsCourier
        {
            get => _isCourier;
            set
            {
                if (_isCourier == value) return;
                _isCourier = value;
                RaisePropertyChanged();
            }
        }

        bool _isOffice;
        public bool IsOffice
        {
            get => _isOffice;
            set
            {
                if (_isOffice == value) return;
                _isOffice = value;
                RaisePropertyChanged();
            }
        }

        ProductSupplie _onElementSelected;
        public ProductSupplie OnElementSelected
        {
            get => _onElementSelected;
            set
            {
                if (Equals(_onElementSelected, value)) return;
                _onElementSelected = value;
                RaisePropertyChanged();
                // The toggle runs only when a different item is assigned; assigning the same
                // product again returns at the Equals check above, so it is not flipped back until
                // another item or null is set in between.
                if(_onElementSelected!=null)
                _onElementSelected.IsSelected = !_onElementSelected.IsSelected;
            }
        }

        public CreateNewSupplieRequestPageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService) : base(apiManager)
        {
            _navigationService = navigationService;
            _pageDialogService = dialogService;

            // Records in the shared navigation state that the supplies page is current as soon as
            // this view model is built.
            NavPosition.Instance.CurrentPage = AppPage.Supplies;
            OnGetDataCommand = new DelegateCommand(async () =>
            {
                await RunSafe(GetProductSupplies());
            });

            SendCommand = new DelegateCommand(async() =>
            {
                // Runs only when at least one product is selected; otherwise, or while no list is
                // loaded, the user gets an alert and nothing is sent.
                if (ProductSupllie?.Any(p => p.IsSelected == true) != true)
                {
                    await _pageDialogService.DisplayAlertAsync("", AppResources.SelectProduct,"Ok");
                }
                else
                {
                    await RunSafe(SendRequestType(), true);
                }
            });
        }

        public async Task SendRequestType()
        {
            // Returns without navigating while the base class reports a busy state.
            if (IsBusy) return;
            // Ids of the checked products, in the order they appear in the displayed list.
            var productIds = ProductSupllie.Where(p => p.IsSelected == true).Select(c => c.ProductId).ToList();
            double totalOffice = 0;
            // The fare loaded by GetProductSupplies is passed as the total, with the office total
            // fixed at zero; for a fare of 150 the page receives total 150 and totalOffice 0.
            double total = shippingFare;
            NavigationParameters param = new NavigationParameters
            {
                { "ProductIds", productIds}, { "totalOffice", totalOffice}, { "total", total}
            };

            await _navigationService.NavigateAsync(new Uri("SuppliesRequestTypePage", UriKind.Relative), param, false, true);
        }
        
        public async Task GetProductSupplies()
        {
            var result = await ApiManager.GetProductSupplies();
            if (result.IsSuccessStatusCode)
            {
                var resp = await result.Content.ReadAsStringAsync();
                // Deserialisation runs on a worker thread via Task.Run, and the result is awaited
                // before the list is built.
                RootObject<ProductList> rest = await Task.Run(() => JsonConvert.DeserializeObject<RootObject<ProductList>>(resp));
                // Sorting by description in descending order decides which product wins each pick
                // below. For "A30", "A20" and "A10", the "10" pick takes A10 and the "20" pick
                // takes A20. A30 is left for the last slot, so the list shows A10, A20, A30.
                ObservableCollection<ProductSupplie> sortedProducts = rest.Data.ProductSupplieList.OrderByDescending(x => x.ProductDescription).ToObservableCollection();
                ObservableCollection<ProductSupplie> products = new ObservableCollection<ProductSupplie>();

                // Takes the first description containing "10". If none matches, A10 is null and
                // is left out of the list below. A description that is null throws here.
                var A10 = sortedProducts.FirstOrDefault(c => c.ProductDescription.Contains("10"));
                products.Add(A10);
                // Removing the pick keeps it from being chosen again by a later slot; when the
                // pick is null, Remove finds nothing and the list is unchanged.
                sortedProducts.Remove(A10);
                
                var A20 = sortedProducts.FirstOrDefault(c => c.ProductDescription.Contains("20"));
                products.Add(A20);
                sortedProducts.Remove(A20);
                
                // Only one further product is kept; any others left in the sorted list are
                // dropped. Slots that found no product stay empty and are left out.
                products.Add(sortedProducts.FirstOrDefault());

                ProductSupllie = products.Where(p => p != null).ToObservableCollection();
                // Stored for SendRequestType, which forwards it as the request total.
                shippingFare = rest.Data.ShippingFare;
                // The list holds up to the three products picked above.
                IsListVisible = ProductSupllie != null && ProductSupllie.Count > 0;
                // Pull-to-refresh stays on only while nothing was loaded, so an empty result can
                // be retried by pulling the list.
                IsPullRefreshEnabled = !(ProductSupllie != null && ProductSupllie.Count > 0);
                // Each row is given 80 units of height, so three products give a list height of
                // 240.
                ListHeight = ProductSupllie?.Count * 80 ?? 0;
            }
            else if (result.StatusCode == HttpStatusCode.Unauthorized)
            {
                // A 401 response is handled as an expired session; any other failing status shows
                // the generic server error alert.
                await OnExpiredSession();
            }
            else await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
        }
        
    }
}
