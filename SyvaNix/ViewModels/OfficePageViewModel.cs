/*
 * Loads a list of bank offices, lets the user filter it by text and pick one, then posts a
 * supplies request for that office together with product IDs received through navigation.
 * GetBankOficce fills BankOfficeList as the full source, picks out the office flagged Default, and
 * shows at most PageSize of the other offices in BankOfficeListPaging. SearchBankOficce rebuilds
 * that shown page from the full list. Picking an item through OnElementSelected marks it and runs
 * SendCommand, while SendCommandDefault sends the default office instead. All four commands run
 * through RunSafe, and the send and search methods use IsBusy so that one cannot start while
 * another is running.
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
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using SyvaNix.Helpers;
using SyvaNix.Models;
using SyvaNix.Model;
using SyvaNix.Resx;
using SyvaNix.Services;
using ViewModels;

namespace SyvaNix.ViewModels
{
    /// <summary>
    /// Implements INavigationAware so that Prism passes navigation parameters in; only arrival is
    /// handled, to read ProductIds.
    /// </summary>
    public class OfficePageViewModel : BasePageViewModel, INavigationAware
    {
        #region Commands
        DelegateCommand onGetDataCommand;

        public DelegateCommand OnGetDataCommand
        {
            get => onGetDataCommand;
            set
            {
                if (Equals(onGetDataCommand, value))
                {
                    return;
                }
                onGetDataCommand = value;
                OnPropertyChanged(KsPropertyName.OnGetDataCommand);
            }
        }
        DelegateCommand searchCommand;

        public DelegateCommand SearchCommand
        {
            get => searchCommand;
            set
            {
                if (Equals(searchCommand, value))
                {
                    return;
                }
                searchCommand = value;
                OnPropertyChanged(KsPropertyName.SearchCommand);
            }
        }
        DelegateCommand sendCommandDefault;

        public DelegateCommand SendCommandDefault
        {
            get => sendCommandDefault;
            set
            {
                if (Equals(sendCommandDefault, value))
                {
                    return;
                }
                sendCommandDefault = value;
                OnPropertyChanged(KsPropertyName.SendCommandDefault);
            }
        }
        DelegateCommand sendCommand;

        public DelegateCommand SendCommand
        {
            get => sendCommand;
            set
            {
                if (Equals(sendCommand, value))
                {
                    return;
                }
                sendCommand = value;
                OnPropertyChanged(KsPropertyName.SendCommand);
            }
        }

        /// <summary>
        /// Full server list that both the initial page and every search filter from; the view's
        /// page is always a slice of it.
        /// </summary>
        ObservableCollection<BankOffice> bankOfficeList;

        public ObservableCollection<BankOffice> BankOfficeList
        {
            get => bankOfficeList;
            set
            {
                // Two collections compare by reference here, so assigning a new collection always
                // notifies, even if it holds the same items.
                if (Equals(BankOfficeList, value))
                {
                    return;
                }
                bankOfficeList = value;
                OnPropertyChanged(KsPropertyName.BankOfficeList);
            }
        }

        /// <summary>
        /// Starts as an empty collection so that IsListEmpty can read Count before anything is
        /// loaded.
        /// </summary>
        ObservableCollection<BankOffice> bankOfficeListPaging = new ObservableCollection<BankOffice>();

        public ObservableCollection<BankOffice> BankOfficeListPaging
        {
            get => bankOfficeListPaging;
            set
            {
                if (Equals(BankOfficeListPaging, value))
                {
                    return;
                }
                bankOfficeListPaging = value;
                // IsListEmpty depends on this collection's Count, so it is re-raised with it.
                OnPropertyChanged(KsPropertyName.IsListEmpty);
                OnPropertyChanged(KsPropertyName.BankOfficeListPaging);
            }
        }
        BankOffice defaultBankOffice = new BankOffice();

        public BankOffice DefaultBankOffice
        {
            get => defaultBankOffice;
            set
            {
                if (Equals(DefaultBankOffice, value))
                {
                    return;
                }
                defaultBankOffice = value;
                OnPropertyChanged(KsPropertyName.DefaultBankOffice);
            }
        }
        bool isListVisible = true;

        public bool IsListVisible
        {
            get => isListVisible;
            set
            {
                if (isListVisible == value)
                {
                    return;
                }
                isListVisible = value;
                OnPropertyChanged(KsPropertyName.IsListEmpty);
                OnPropertyChanged(KsPropertyName.IsListVisible);
            }
        }
        int listHeight;

        public int ListHeight
        {
            get => listHeight;
            set
            {
                if (listHeight == value)
                {
                    return;
                }
                listHeight = value;
                OnPropertyChanged(KsPropertyName.ListHeight);
            }
        }
        string searchText;

        public string SearchText
        {
            get => searchText;
            set
            {
                if (string.Equals(searchText, value, StringComparison.Ordinal))
                {
                    return;
                }
                searchText = value;
                OnPropertyChanged(KsPropertyName.SearchText);
            }
        }
        /// <summary>
        /// Caps how many offices the load and search put on the page, 10 unless changed.
        /// </summary>
        int pageSize = 10;

        public int PageSize
        {
            get => pageSize;
            set
            {
                if (pageSize == value)
                {
                    return;
                }
                pageSize = value;
                OnPropertyChanged(KsPropertyName.PageSize);
            }
        }

        public static int RequestType { get; set; }

        bool isPullRefreshEnabled = true;
        public bool IsPullRefreshEnabled
        {
            get => isPullRefreshEnabled;
            set
            {
                if (isPullRefreshEnabled == value)
                {
                    return;
                }
                isPullRefreshEnabled = value;
                OnPropertyChanged(KsPropertyName.IsPullRefreshEnabled);
            }
        }
        bool isVisibleDefault;
        public bool IsVisibleDefault
        {
            get => isVisibleDefault;
            set
            {
                if (isVisibleDefault == value)
                {
                    return;
                }
                isVisibleDefault = value;
                OnPropertyChanged(KsPropertyName.IsVisibleDefault);
            }
        }
        bool isNotVisibleDefault;
        public bool IsNotVisibleDefault
        {
            get => isNotVisibleDefault;
            set
            {
                if (isNotVisibleDefault == value)
                {
                    return;
                }
                isNotVisibleDefault = value;
                OnPropertyChanged(KsPropertyName.IsNotVisibleDefault);
            }
        }
        /// <summary>
        /// True only when nothing is shown and the list is hidden, for example after a search that
        /// matches nothing; the initial load hides the list but still fills the page, so this stays
        /// false there unless no offices came back.
        /// </summary>
        public bool IsListEmpty =>
            BankOfficeListPaging.Count == 0 && IsListVisible == false;
        #endregion

        /// <summary>
        /// Static, so it is shared by every instance and keeps its last value when a later
        /// navigation omits it.
        /// </summary>
        public static List<int> ProductIds;
        public OfficePageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService) : base(apiManager)
        {
            NavPosition.Instance.CurrentPage = AppPage.Office;
            _navigationService = navigationService;
            _pageDialogService = dialogService;
            // Each command wraps its task in RunSafe; GetBankOficce has no IsBusy guard, so a load
            // can overlap a send or search.
            OnGetDataCommand = new DelegateCommand(async () =>
               await RunSafe(GetBankOficce()));

            SearchCommand = new DelegateCommand(async () =>
               await RunSafe(SearchBankOficce()));

            SendCommand = new DelegateCommand(async () =>
                await RunSafe(SendAsync()));

            SendCommandDefault = new DelegateCommand(async () =>
                await RunSafe(SendAsyncDefault()));
        }

        BankOffice _onElementSelected;

        public BankOffice OnElementSelected
        {
            get => _onElementSelected;
            set
            {
                if (Equals(_onElementSelected, value))
                {
                    return;
                }
                // A null assignment, for example when the view clears its selection, leaves the
                // current choice in place and sends nothing.
                if (value == null)
                {
                    return;
                }
                _onElementSelected = value;
                OnPropertyChanged(KsPropertyName.OnElementSelected);
                if (_onElementSelected != null)
                {
                    foreach (var x in BankOfficeListPaging)
                    {
                        // Flips the flag on the chosen item and clears it on every other item, so
                        // at most one office is marked before sending.
                        x.IsSelectede = x == _onElementSelected && !x.IsSelectede;
                    }
                }
                // Selecting an office sends the request at once; SendAsync picks the first marked
                // item from the page.
                SendCommand.Execute();
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Without the key, ProductIds keeps whatever the last navigation set; with it, the
            // value must be a List<int> or the cast throws.
            if (!parameters.ContainsKey("ProductIds")) return;
            ProductIds = (List<int>)parameters["ProductIds"];
        }
        public async Task SendAsync()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            var selecteditem = BankOfficeListPaging.FirstOrDefault(c => c.IsSelectede);
            // If no item is marked, selecteditem is null and Convert.ToInt32 turns the missing ID
            // into 0.
            var param = new NewConsumableOfficeViewModel { ProductIds = ProductIds, OfficeId = Convert.ToInt32(selecteditem?.BankOfficeId) };
            var serverResponse = await ApiManager.CreateNewSupplieRequest(param);
            if (serverResponse.IsSuccessStatusCode)
            {
                await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.SuppliesRequestSuccessOffice, "Ok");
                // An absolute URI makes Prism rebuild the navigation stack from the root, so the
                // user cannot go back to this page after a successful request.
                _ = await _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/SuppliesRequestPage", UriKind.Absolute), null, false, true);
            }
            else if (serverResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                // A 401 goes to the shared expired-session handling rather than to the generic
                // error alert.
                await OnExpiredSession(null);
            }
            else
            {
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
            }
            // Reached only if the API call and dialogs do not throw; on an exception RunSafe,
            // which runs this, clears IsBusy.
            IsBusy = false;
        }
        public async Task SendAsyncDefault()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // Same flow as SendAsync, but it always uses the office flagged Default; if none was
            // loaded, the ID sent is 0.
            var selecteditem = DefaultBankOffice;
            var param = new NewConsumableOfficeViewModel { ProductIds = ProductIds, OfficeId = Convert.ToInt32(selecteditem?.BankOfficeId) };
            var serverResponse = await ApiManager.CreateNewSupplieRequest(param);
            if (serverResponse.IsSuccessStatusCode)
            {
                await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.SuppliesRequestSuccessOffice, "Ok");
                _ = await _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/SuppliesRequestPage", UriKind.Absolute), null, false, true);
            }
            else if (serverResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                await OnExpiredSession(null);
            }
            else
            {
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
            }
            IsBusy = false;

        }

        public async Task SearchBankOficce()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // Lower-casing both sides makes the match case-insensitive. A branch's null code,
            // address, postal code or city matches nothing.
            string text = SearchText?.ToLower().Trim();
            if (string.IsNullOrEmpty(text))
            {
                // An empty or whitespace-only search restores the first PageSize offices of the
                // full list; unlike the initial load, the default office is not filtered out here.
                BankOfficeListPaging = BankOfficeList.Take(PageSize).ToObservableCollection();
            }
            else
            {
                // A branch matches if any one of the four fields contains the text, for example
                // "12" matching either a postal code or an office code.
                var result = BankOfficeList.Where(c => c.OfficeCode?.ToLower().Contains(text) == true || c.Address?.ToLower().Contains(text) == true
                || c.PostalCode?.ToLower().Contains(text) == true || c.City?.ToLower().Contains(text) == true);
                BankOfficeListPaging = result.Take(PageSize).ToObservableCollection();
            }

            // With PageSize 10 and 3 matches, the list is shown, pull-to-refresh is off and
            // ListHeight is 270; with no match, the list is hidden, refresh is on and IsListEmpty
            // turns true.
            IsListVisible = BankOfficeListPaging != null && BankOfficeListPaging.Count > 0;
            IsPullRefreshEnabled = BankOfficeListPaging == null || BankOfficeListPaging.Count <= 0;
            // Height grows by 90 for each shown office, so a full page of 10 gives 900.
            ListHeight = (BankOfficeListPaging?.Count ?? 0) * 90;
            IsBusy = false;
        }
        public async Task GetBankOficce()
        {
            // Unlike the other methods, this one does not check or set IsBusy.
            var serverResponse = await ApiManager.GetBankOfficeList();
            if (serverResponse.IsSuccessStatusCode)
            {
                var resp = await serverResponse.Content.ReadAsStringAsync();
                // Deserialization runs on a worker thread so that a large response does not block
                // the calling thread.
                RootObjectList<BankOffice> rootObject = await Task.Run(() =>
                      JsonConvert.DeserializeObject<RootObjectList<BankOffice>>(resp));
                BankOfficeList = rootObject.Data;
                // Only the first office flagged Default is used; IsVisibleDefault and
                // IsNotVisibleDefault are kept as opposite values so the view can switch between
                // the two layouts.
                DefaultBankOffice = rootObject.Data.FirstOrDefault(c => c.Default);
                IsVisibleDefault = DefaultBankOffice != null;
                IsNotVisibleDefault = !IsVisibleDefault;

                // The default office is left out of the page because it is offered separately
                // through SendCommandDefault.
                BankOfficeListPaging = rootObject.Data.Where(c => !c.Default)
                                            .Take(PageSize).ToObservableCollection();
                // The page is filled but marked hidden after a load; a search with results is what
                // sets it visible.
                IsListVisible = false;

                // Refresh is enabled only when the loaded page is empty, for example when the
                // default is the only office.
                IsPullRefreshEnabled = BankOfficeListPaging == null || BankOfficeListPaging.Count <= 0;
                ListHeight = (BankOfficeListPaging?.Count ?? 0) * 90;
            }
            else if (serverResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                await OnExpiredSession(null);
            }
            else
            {
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
            }
        }
    }
}
