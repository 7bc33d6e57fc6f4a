/*
 * Backs the supplies request list: it loads orders from the API into Supplies, labels each order
 * by status, and opens either a detail page for a tapped order or a creation page for a new one.
 * The constructor creates the commands. GetDataCommand runs DoRetrieveData through RunSafe.
 * Selecting an item through ItemSelected fires ItemSelectedCommand, which navigates with the order
 * id. IsBusy, from the base class, guards both navigations, so repeated taps while one is running
 * return early. On arrival, a message passed under "data" is shown once as an alert.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Common;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using SyvaNix.Annotations;
using SyvaNix.Helpers;
using SyvaNix.Model;
using SyvaNix.Models;
using SyvaNix.Resx;
using SyvaNix.Services;
using SyvaNix.ViewModels;
using ViewModels;

namespace SyvaNix.ViewModel
{
    public class SuppliesRequestPageViewModel : BasePageViewModel, INavigationAware, IMessaging
    {
        #region Propiedades

        DelegateCommand onNewCommand;

        public DelegateCommand OnNewCommand
        {
            get { return onNewCommand; }
            set
            {
                if (Equals(onNewCommand, value))
                {
                    return;
                }
                onNewCommand = value;
                OnPropertyChanged("OnNewCommand");
            }
        }

        /// <summary>
        /// Holds a message received through navigation until OnNavigatedTo has shown it; it is null
        /// again after that.
        /// </summary>
        string messagePayment;

        private string MessagePayment
        {
            get { return messagePayment; }
            set
            {
                if (string.Equals(messagePayment, value, StringComparison.Ordinal))
                {
                    return;
                }
                messagePayment = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// DoRetrieveData replaces this collection as a whole instead of editing it, so bindings
        /// are told about a new collection rather than about single items.
        /// </summary>
        private ObservableCollection<ConsumableOrderViewModel> suppliesList;

        public ObservableCollection<ConsumableOrderViewModel> Supplies
        {
            get { return suppliesList; }
            set
            {
                if (Equals(Supplies, value))
                {
                    return;
                }
                suppliesList = value;
                OnPropertyChanged();
            }
        }

        bool isItemSelected;

        private bool IsItemSelected
        {
            get { return isItemSelected; }
            set
            {
                if (isItemSelected == value)
                {
                    return;
                }
                isItemSelected = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts true so the list is shown before the first load; after a successful load it is
        /// true only when at least one order came back.
        /// </summary>
        private bool _isListVisible = true;

        public bool IsListVisible
        {
            get { return _isListVisible; }
            set
            {
                if (_isListVisible == value)
                {
                    return;
                }
                _isListVisible = value;
                OnPropertyChanged();
            }
        }


        DelegateCommand getDataCommand;

        public DelegateCommand GetDataCommand
        {
            get { return getDataCommand; }
            set
            {
                if (Equals(getDataCommand, value))
                {
                    return;
                }
                getDataCommand = value;
                OnPropertyChanged();
            }
        }


        DelegateCommand<ConsumableOrderViewModel> itemSelectedCommand;

        public DelegateCommand<ConsumableOrderViewModel> ItemSelectedCommand
        {
            get { return itemSelectedCommand; }
            set
            {
                if (Equals(itemSelectedCommand, value))
                {
                    return;
                }
                itemSelectedCommand = value;
                OnPropertyChanged();
            }
        }

        private ConsumableOrderViewModel _itemSelected;

        public ConsumableOrderViewModel ItemSelected
        {
            get { return _itemSelected; }
            set
            {
                if (Equals(_itemSelected, value))
                {
                    return;
                }
                _itemSelected = value;
                OnPropertyChanged();
                // A non-null item runs ItemSelectedCommand, so a list bound to ItemSelected
                // navigates on tap. The equality guard means setting the same item again does
                // nothing, and setting null does not navigate.
                if (_itemSelected != null)
                {
                    ItemSelectedCommand.Execute(_itemSelected);
                }
            }
        }

        #endregion

        public SuppliesRequestPageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService) : base(apiManager)
        {
            // Records this page in the shared NavPosition singleton as soon as the view model is
            // built.
            NavPosition.Instance.CurrentPage = global::App.Models.AppPage.SuppliesRequest;
            _navigationService = navigationService;
            _pageDialogService = dialogService;
            OnNewCommand = new DelegateCommand(CreateNewSupplie);
            Supplies = new ObservableCollection<ConsumableOrderViewModel>();
            GetDataCommand = new DelegateCommand(async () => { await RunSafe(DoRetrieveData()); });
            // GetDataCommand goes through RunSafe, while ItemSelectedCommand calls OnViewDetail
            // directly; OnViewDetail does its own busy check and catches navigation errors.
            ItemSelectedCommand = new DelegateCommand<ConsumableOrderViewModel>(async (param) => { await OnViewDetail(param); });

        }

        public async Task OnViewDetail(ConsumableOrderViewModel item)
        {
            if (IsBusy)
            {
                return;
            }
            // The flag stays set while the detail page opens, so a second tap during that time
            // returns above.
            IsBusy = true;
            NavigationParameters parameters = new NavigationParameters();
            // The detail page receives only the order id under "data", not the item itself.
            parameters.Add("data", item.ConsumableOrderId);
            try
            {
                // A navigation exception is caught here, so IsBusy is still reset below when
                // navigating fails.
                await _navigationService.NavigateAsync(new Uri("SuppliesRequestDetailPage", UriKind.Relative), parameters, false, true);
            }
            catch (Exception)
            {
            }
            IsBusy = false;
        }

        public async Task DoRetrieveData()
        {
            var resp = await ApiManager.GetSupplies();
            if (resp.IsSuccessStatusCode)
            {
                string contents = await resp.Content.ReadAsStringAsync();
                // The JSON is parsed on a worker thread through Task.Run; only its Data list is
                // used.
                var obj = await Task.Run(() => JsonConvert.DeserializeObject<RootObjectList<ConsumableOrderViewModel>>(contents));
                Supplies = new ObservableCollection<ConsumableOrderViewModel>(obj.Data);
                IsListVisible = (Supplies != null && Supplies.Count > 0);
                // Status 1 maps to PendingStatus and every other value maps to SendingStatus. For
                // example, orders with statuses 1, 2 and 3 read Pending, Sending, Sending.
                Supplies.ForEach(c=> c.StatusName = (c.Status == 1) ? AppResources.PendingStatus : AppResources.SendingStatus);
            }
            else
            {
                // A 401 is treated as an expired session; any other failure code shows the generic
                // server error.
                if (resp.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await OnExpiredSession();
                }
                else
                {
                    await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
                }
            }
        }

        /// <summary>
        /// The method is async void, so callers cannot await it. The busy flag is what stops a
        /// second navigation to the creation page while the first one is in progress.
        /// </summary>
        public async void CreateNewSupplie()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            await _navigationService.NavigateAsync(new Uri("CreateNewSupplieRequestPage", UriKind.Relative), null,false,true);
            
            IsBusy = false;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            
        }

        /// <summary>
        /// A non-empty "data" string is shown as an alert on arrival, once: MessagePayment is
        /// cleared after it is shown.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("data"))
            {
                // The cast throws if "data" holds something other than a string; a null value
                // leaves nothing to show.
                MessagePayment = (string)parameters["data"];
            }

            if (!string.IsNullOrEmpty(MessagePayment))
            {
             // The alert is not awaited, so MessagePayment is cleared while the alert is still on
             // screen. It shows again only if a later navigation passes a new "data" value.
             _pageDialogService.DisplayAlertAsync("", MessagePayment, "Ok");   
             MessagePayment = null;
            }
        }

        /// <summary>
        /// This overload takes the concrete NavigationParameters type and holds no logic; message
        /// handling is in the INavigationParameters overload above.
        /// </summary>
        public void OnNavigatedTo(NavigationParameters parameters)
        {
            
        }
    }
}
