/*
 * Lets the user fill in shipping details for a courier order and passes them to the confirmation
 * page. The constructor fires LoadPickersDataCommand at once, which fetches the picker items into
 * TpvModelList. OnNavigatedTo then stores the incoming product ids and runs OpenCommerceCommand,
 * which replaces ShippingInformation with data fetched for Settings.CommerceID. Choosing a picker
 * item copies its name and id into ShippingInformation. NextCommand only navigates once every
 * string property of ShippingInformation has a value. Both server calls handle responses the same
 * way: success deserializes, 401 calls OnExpiredSession, and any other status shows the generic
 * server error.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using SyvaNix.Helpers;
using SyvaNix.Model;
using SyvaNix.Models;
using SyvaNix.Resx;
using SyvaNix.Services;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Net;
using ViewModels;
using DorleDex.ModelsPCL.Models;

namespace SyvaNix.ViewModels
{
	public class ShippingInformationPageViewModel : BasePageViewModel, INavigationAware
	{
		/// <summary>
		/// Static, so one list is shared by every instance; OnNavigatedTo writes it and NextAsync
		/// forwards it.
		/// </summary>
		public static List<int> ProductIds;

		ConsumableOrderShipmentViewModel _shippingInformation = new ConsumableOrderShipmentViewModel();

		public ConsumableOrderShipmentViewModel ShippingInformation
		{
			get => _shippingInformation;
			set
			{
				if (Equals(_shippingInformation, value))
					return;

				_shippingInformation = value;
				RaisePropertyChanged();
			}
		}

		DelegateCommand _nextCommand;
		public DelegateCommand NextCommand
		{
			get => _nextCommand;
			set
			{
				if (Equals(_nextCommand, value))
					return;

				_nextCommand = value;
				RaisePropertyChanged();
			}
		}

		DelegateCommand _openCommerceCommand;
		public DelegateCommand OpenCommerceCommand
		{
			get => _openCommerceCommand;
			set
			{
				if (Equals(_openCommerceCommand, value))
					return;

				_openCommerceCommand = value;
				RaisePropertyChanged();
			}
		}

		DelegateCommand _loadPickersDataCommand;
		ObservableCollection<TpvModel> _tpvModelList;

		public ObservableCollection<TpvModel> TpvModelList
		{
			get => _tpvModelList;
			set
			{
				if (Equals(TpvModelList, value))
					return;

				_tpvModelList = value;
				RaisePropertyChanged();
			}
		}

		public DelegateCommand LoadPickersDataCommand
		{
			get => _loadPickersDataCommand;
			set
			{
				if (Equals(_loadPickersDataCommand, value))
					return;

				_loadPickersDataCommand = value;
				RaisePropertyChanged();
			}
		}

		TpvModel _tpvModelListSelected;

		/// <summary>
		/// The setter reads Name and Id from the new value, so it expects a non-null item; this
		/// keeps ShippingInformation in step with the picker.
		/// </summary>
		public TpvModel TpvModelListSelected
		{
			get => _tpvModelListSelected;
			set
			{
				if (Equals(_tpvModelListSelected, value))
					return;

				_tpvModelListSelected = value;
				RaisePropertyChanged();
				ShippingInformation.TpvModel = _tpvModelListSelected.Name;
				ShippingInformation.TpvModelId = _tpvModelListSelected.Id;
			}
		}

		/// <summary>
		/// Commands are built before LoadPickersDataCommand.Execute is called, so the picker load
		/// starts while the page is still being created.
		/// </summary>
		public ShippingInformationPageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService) : base(apiManager)
		{
			NavPosition.Instance.CurrentPage = global::App.Models.AppPage.ShippingInfo;
			_navigationService = navigationService;
			_pageDialogService = dialogService;

			LoadPickersDataCommand = new DelegateCommand(async () => {
				await RunSafe(LoadPModelTpvData());
			});

			NextCommand = new DelegateCommand(async () => {
				// A single empty or null string property of ShippingInformation, whatever the
				// field, blocks navigation and shows the form prompt.
				if (IsAnyNullOrEmpty(ShippingInformation))
				{
					await _pageDialogService.DisplayAlertAsync(String.Empty, AppResources.CompleteShippingForm, "Ok");
					return;
				}

				await RunSafe(NextAsync());
			});

			OpenCommerceCommand = new DelegateCommand(async () => {
				await RunSafe(LoadCommerce());
			});

			LoadPickersDataCommand.Execute();
		}

		public async Task LoadPModelTpvData()
		{
			var responseMessage = await ApiManager.GetTPVList();
			if (responseMessage.IsSuccessStatusCode)
			{
				var responseContent = await responseMessage.Content.ReadAsStringAsync();

				// Deserialization runs on a pool thread; the collection is assigned after the
				// await, which raises the change for the picker binding.
				var myItem = await Task.Run(() => JsonConvert.DeserializeObject<RootObjectList<TpvModel>>(responseContent));
				TpvModelList = new ObservableCollection<TpvModel>(myItem.Data);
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

		/// <summary>
		/// Returns early while IsBusy is set and clears it after navigation; the parameter keys
		/// must match those the target page reads.
		/// </summary>
		public async Task NextAsync()
		{
			if (IsBusy)
			{
				return;
			}
			NavigationParameters navigationParams = new NavigationParameters
            {
                { "ShippingInformation", ShippingInformation },
				{ "ProductIds", ProductIds }
            };

            await _navigationService.NavigateAsync
		     (new Uri($"{nameof(Views.ConfirmationProductPage)}", UriKind.Relative), navigationParams);
			IsBusy = false;
		}

		/// <summary>
		/// Walks each string-typed property that GetRuntimeProperties reports and stops at the
		/// first null or empty one; properties of other types are ignored.
		/// </summary>
		bool IsAnyNullOrEmpty(object myObject)
		{
			foreach (System.Reflection.PropertyInfo pi in myObject.GetType().GetRuntimeProperties().Where(o => o.PropertyType == typeof(string)))
			{
				if (string.IsNullOrEmpty((string)pi.GetValue(myObject)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Replaces the whole ShippingInformation object rather than single fields, so values
		/// copied from a picker selection made earlier are replaced too.
		/// </summary>
		public async Task LoadCommerce()
		{
			var responseMessage = await ApiManager.GetCommerce(Settings.CommerceID);
			if (responseMessage.IsSuccessStatusCode)
			{
				var responseContent = await responseMessage.Content.ReadAsStringAsync();

				ShippingInformation = await Task.Run(() => JsonConvert.DeserializeObject<ConsumableOrderShipmentViewModel>(responseContent));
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

		#region Implement the If of the INavigationAware
		public void OnNavigatedFrom(INavigationParameters parameters)
		{
		}

		/// <summary>
		/// Acts only when "ProductIds" is present; the cast expects a List&lt;int&gt;, and the form
		/// is then prefilled through OpenCommerceCommand.
		/// </summary>
		public void OnNavigatedTo(INavigationParameters parameters)
		{
			if (!parameters.ContainsKey("ProductIds"))
			{
				return;
			}
			ProductIds = (List<int>)parameters["ProductIds"];
			OpenCommerceCommand.Execute();
		}
		#endregion
	}
}
