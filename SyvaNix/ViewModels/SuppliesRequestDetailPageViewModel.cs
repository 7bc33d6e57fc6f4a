/*
 * Shows the detail of one supplies request. DoRetrieveData, started from OnNavigatedTo with the
 * "data" value or from NextCommand with an id, fetches the request and keeps the first record. It
 * copies the product details into ProductList and fills PickupPlace, PostalCode, Address and City
 * from the shipment or the bank office, depending on IsShipped. It then sets the status label, the
 * list height and trimmed product names. Any error status other than 401, and any exception in the
 * try, ends in the same server error alert.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using SyvaNix.Helpers;
using SyvaNix.Model;
using SyvaNix.Models;
using SyvaNix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Newtonsoft.Json;
using SyvaNix.Resx;
using System.Net;
using ViewModels;

namespace SyvaNix.ViewModels
{
    public class SuppliesRequestDetailPageViewModel : BasePageViewModel, INavigationAware
	{
		ConsumableOrderViewModel _suppliesRequestDetail;

		public ConsumableOrderViewModel SuppliesRequestDetail
		{
			get => _suppliesRequestDetail;
			private set
			{
				if (Equals(_suppliesRequestDetail, value))
					return;

				_suppliesRequestDetail = value;
				RaisePropertyChanged();
			}
		}
        ObservableCollection<ConsumableOrderDetailViewModel> _productList;
        public ObservableCollection<ConsumableOrderDetailViewModel> ProductList
        {
            get => _productList;
            set
            {
                if (Equals(ProductList, value))
                    return;

                _productList = value;
                RaisePropertyChanged();
            }
        }

		/// <summary>
		/// Expression-bodied, so each read of the property builds a new command object.
		/// </summary>
		public DelegateCommand<int> NextCommand => new DelegateCommand<int>(async (param) => { await DoRetrieveData(param);}); 

		int _listHeight;
		public int ListHeight
		{
			get => _listHeight;
			set
			{
				if (_listHeight == value)
					return;

				_listHeight = value;
				RaisePropertyChanged();
			}
		}

		IApiManager _apiManagerField;
		/// <summary>
		/// Private property over the API manager set in the constructor; DoRetrieveData calls
		/// through it instead of the base ApiManager.
		/// </summary>
		IApiManager _apiManager
		{
			get => _apiManagerField;
			set
			{
				if (Equals(_apiManagerField, value))
					return;

				_apiManagerField = value;
				RaisePropertyChanged();
			}
		}
		string pickupPlace;
		public string PickupPlace
		{
			get => pickupPlace;
			set
			{
				if (string.Equals(pickupPlace, value, StringComparison.Ordinal))
					return;

				pickupPlace = value;
				RaisePropertyChanged();
			}
		}
		string postalCode;
		public string PostalCode
		{
			get => postalCode;
			set
			{
				if (string.Equals(postalCode, value, StringComparison.Ordinal))
					return;

				postalCode = value;
				RaisePropertyChanged();
			}
		}
		string address;
		public string Address
		{
			get => address;
			set
			{
				if (string.Equals(address, value, StringComparison.Ordinal))
					return;

				address = value;
				RaisePropertyChanged();
			}
		}
		string city;
		public string City
		{
			get => city;
			set
			{
				if (string.Equals(city, value, StringComparison.Ordinal))
					return;

				city = value;
				RaisePropertyChanged();
			}
		}
		bool visible;
		public bool Visible
		{
			get => visible;
			set
			{
				if (visible == value)
					return;

				visible = value;
				RaisePropertyChanged();
			}
		}

		public SuppliesRequestDetailPageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService) : base(apiManager)
		{
			NavPosition.Instance.CurrentPage = global::App.Models.AppPage.SuppliesRequestDetail;
			_apiManager = apiManager;
			_navigationService = navigationService;
			_pageDialogService = dialogService;
		}

		public async Task DoRetrieveData(int param)
		{
			try
			{
				// The API returns a list; only its first element is shown, and an empty list
				// throws and shows the server error below.
				var responseMessage = await _apiManager.GetSuppliesRequestDetail(param);
				if (responseMessage.IsSuccessStatusCode)
				{
					var responseContent = await responseMessage.Content.ReadAsStringAsync();
					var myItem = await Task.Run(() => JsonConvert.DeserializeObject<RootObjectList<ConsumableOrderViewModel>>(responseContent));
					SuppliesRequestDetail = myItem.Data.First();
					// Gives an empty collection when there are no details; a null ProductDetails
					// throws inside the try and ends in the error alert.
					ProductList = SuppliesRequestDetail.ProductDetails.Any() ? new ObservableCollection<ConsumableOrderDetailViewModel>(SuppliesRequestDetail.ProductDetails) : new ObservableCollection<ConsumableOrderDetailViewModel>() ;

					// Shipped requests take their address from the shipment and show the extra
					// section through Visible; others take it from the bank office and hide it.
					if (SuppliesRequestDetail.IsShipped)
					{
						PickupPlace = AppResources.OptionTypeRequest;
						PostalCode = SuppliesRequestDetail.ConsumableOrderShipment.PostalCode;
						Address = SuppliesRequestDetail.ConsumableOrderShipment.Address;
						City = SuppliesRequestDetail.ConsumableOrderShipment.City;
						Visible = true;
					}
					else
					{
						PickupPlace = AppResources.OptionTypeOffice;
						PostalCode = SuppliesRequestDetail.BankOffice.PostalCode;
						Address = SuppliesRequestDetail.BankOffice.Address;
						City = SuppliesRequestDetail.BankOffice.City;
						Visible = false;
					}

					// Status 1 maps to the pending label and every other value to the sending
					// label, e.g. 2 becomes SendingStatus.
					SuppliesRequestDetail.StatusName = SuppliesRequestDetail.Status == 1 ? AppResources.PendingStatus : AppResources.SendingStatus;

					// Each row is given 32 units, so 3 products give a height of 96 and an empty
					// list gives 0.
					ListHeight = 32 * ProductList.Count;
					ProductList.ForEach(c =>
					{
						// Trims names in place on the loaded objects; a null name throws and shows
						// the server error below.
						c.ProductName = c.ProductName.Trim();
					});
				}
				else if (responseMessage.StatusCode == HttpStatusCode.Unauthorized)
				{
					await OnExpiredSession();
				}
				else
				{
					await _pageDialogService.DisplayAlertAsync(String.Empty, AppResources.ServerMessageError, "Ok");
				}
			}
			catch (Exception)
			{
				await _pageDialogService.DisplayAlertAsync(String.Empty, AppResources.ServerMessageError, "Ok");
			}
		}

		#region Implement the If of the INavigationAware
		public void OnNavigatedFrom(INavigationParameters parameters)
		{
		}

		/// <summary>
		/// A value under "data" that is not an int becomes null, and GetValueOrDefault then asks
		/// for id 0; the load is not awaited, so this method returns before data arrives.
		/// </summary>
		public void OnNavigatedTo(INavigationParameters parameters)
		{
			if (parameters.ContainsKey("data"))
			{
				var param = parameters["data"] as int?;

				DoRetrieveData(param.GetValueOrDefault());
			}
		}
		#endregion
	}
}
