/*
 * Lets the user choose between office pickup and courier delivery for a supplies request.
 * OnNavigatedTo needs "ProductIds". It stores the ids and the optional totals in static fields,
 * adds one office and one courier option to the list, and sets visibility, pull-refresh and height
 * from the item count. Selecting an item marks it, clears the others and runs NextCommand. Next
 * then finds the marked item and navigates to OfficePage or ShippingInformationPage, passing the
 * product ids on. IsBusy keeps Next from running twice at once.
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
using SyvaNix.Resx;
using SyvaNix.Services;
using SyvaNix.Views;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace SyvaNix.ViewModels
{
    public class SuppliesRequestTypePageViewModel : BasePageViewModel, INavigationAware
	{
		DelegateCommand _onGetDataCommand;
		public DelegateCommand OnGetDataCommand
		{
			get => _onGetDataCommand;
			set
			{
				if (Equals(_onGetDataCommand, value))
					return;

				_onGetDataCommand = value;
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

		/// <summary>
		/// One collection instance for the page's life; each OnNavigatedTo that carries ProductIds
		/// adds two items to it and then hands it to ListSuppliesRequestType.
		/// </summary>
		private readonly ObservableCollection<SuppliesRequestType> _listSuppliesRequestType = new ObservableCollection<SuppliesRequestType>();
		ObservableCollection<SuppliesRequestType> _listSuppliesRequestTypeItem;

		/// <summary>
		/// Static fields shared by every instance; when a later navigation lacks "totalOffice" or
		/// "total", the value from an earlier one stays and is shown.
		/// </summary>
		public static List<int> ProductIds;
		public static double totalOffice;
		public static double total;

		public ObservableCollection<SuppliesRequestType> ListSuppliesRequestType
		{
			get => _listSuppliesRequestTypeItem;
			set
			{
				if (Equals(ListSuppliesRequestType, value))
					return;

				_listSuppliesRequestTypeItem = value;
				RaisePropertyChanged();
			}
		}
		bool isListVisible = true;
		public bool IsListVisible
		{
			get => isListVisible;
			set
			{
				if (isListVisible == value)
					return;

				isListVisible = value;
				RaisePropertyChanged();
			}
		}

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
		bool isPullRefreshEnabled = true;
		public bool IsPullRefreshEnabled
		{
			get => isPullRefreshEnabled;
			set
			{
				if (isPullRefreshEnabled == value)
					return;

				isPullRefreshEnabled = value;
				RaisePropertyChanged();
			}
		}

		SuppliesRequestType _onElementSelected;
		/// <summary>
		/// The setter is the selection entry point; a non-null value goes to NextCommand straight
		/// after marking, so selecting an item both marks it and moves on.
		/// </summary>
		public SuppliesRequestType OnElementSelected
		{
			get => _onElementSelected;
			set
			{
				if (Equals(_onElementSelected, value))
					return;

				// A null selection (the list clearing it) is stored and does nothing else, so the
				// same type can be chosen again.
				if (value != null)
				{
					_onElementSelected = value;
					RaisePropertyChanged();

					if (_onElementSelected != null)
					{
						foreach (var item in ListSuppliesRequestType)
						{
							// Selecting one item clears all the others.
							item.IsSelected = item == _onElementSelected;
						}
					}
				}
				else
				{
					_onElementSelected = null;
					return;
				}
				NextCommand.Execute();
			}
		}

		/// <summary>
		/// Only NextCommand is created here; the list is filled later, in OnNavigatedTo.
		/// </summary>
		public SuppliesRequestTypePageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService) : base(apiManager)
		{
			NavPosition.Instance.CurrentPage = global::App.Models.AppPage.ShippingInfo;
			_navigationService = navigationService;
			_pageDialogService = dialogService;

			NextCommand = new DelegateCommand(async () => {
				await RunSafe(Next());
			});
		}

		/// <summary>
		/// Next runs inside RunSafe and runs the chosen navigation through RunSafe again; IsBusy is
		/// reset on each path, including the no-selection alert.
		/// </summary>
		public async Task Next()
		{
			if (IsBusy)
			{
				return;
			}
			IsBusy = true;

			var selected = ListSuppliesRequestType.FirstOrDefault(p => p.IsSelected);
			
			if (selected == null)
			{
				await _pageDialogService.DisplayAlertAsync(String.Empty, AppResources.SelectTypeRequest, "Ok");
				IsBusy = false;
				return;
			}

			// A TypeId that matches neither case navigates nowhere and only clears IsBusy.
			switch (selected.TypeId)
			{
				case (int)RequestTypeEnum.Office:
					await RunSafe(SendOfficePage());
					break;

				case (int)RequestTypeEnum.Courier:
					await RunSafe(SendShippingInformationPage());
					break;
			}
			IsBusy = false;
		}
		
		/// <summary>
		/// Forwards the same static ProductIds under the key that
		/// ShippingInformationPageViewModel.OnNavigatedTo reads.
		/// </summary>
		public async Task SendShippingInformationPage()
		{
			NavigationParameters navigationParams = new NavigationParameters
			{
				{"ProductIds", ProductIds}
			};

			await _navigationService.NavigateAsync
		     (new Uri($"{nameof(ShippingInformationPage)}", UriKind.Relative), navigationParams);
		}

		public async Task SendOfficePage()
		{
			try
			{
			NavigationParameters navigationParams = new NavigationParameters
			{
				{"ProductIds", ProductIds}
			};
			await _navigationService.NavigateAsync(new Uri($"{nameof(OfficePage)}", UriKind.Relative), navigationParams);
			}
			catch (Exception)
			{
				throw;
			}
		}

		#region Implement the If of the INavigationAware
		public void OnNavigatedFrom(INavigationParameters parameters)
		{
		}

		public void OnNavigatedTo(INavigationParameters parameters)
		{
			if (!parameters.ContainsKey("ProductIds"))
			{
				return;
			}
			ProductIds = (List<int>)parameters["ProductIds"];

			if (parameters.ContainsKey("totalOffice"))
			{
				totalOffice = (double)parameters["totalOffice"];
			}
			if (parameters.ContainsKey("total"))
			{
				total = (double)parameters["total"];				
			}

			// The office option carries totalOffice and the courier option carries total, so each
			// row shows its own cost.
			_listSuppliesRequestType.Add(new SuppliesRequestType { TypeId = (int)RequestTypeEnum.Office, TypeDescription = AppResources.OptionTypeOffice, Total = totalOffice, LabelMessage = AppResources.LabelMessageCostOffice });
			_listSuppliesRequestType.Add(new SuppliesRequestType { TypeId = (int)RequestTypeEnum.Courier, TypeDescription = AppResources.OptionTypeRequest, Total = total, LabelMessage = AppResources.LabelMessageCostShipping });
			ListSuppliesRequestType = _listSuppliesRequestType;
			// With two items, the list is visible, pull-refresh is off and the height is 2 × 80 =
			// 160; after a second navigation there are four items and 320.
			IsListVisible = ListSuppliesRequestType != null && ListSuppliesRequestType.Count > 0;
			IsPullRefreshEnabled = ListSuppliesRequestType == null || !(ListSuppliesRequestType.Count > 0);
			ListHeight = ListSuppliesRequestType?.Count * 80 ?? 0;
		}
        #endregion
    }
}
