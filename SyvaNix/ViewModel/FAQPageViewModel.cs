/*
 * Loads the FAQ list from the API, groups it by category for a grouped list view, and opens the
 * detail page for the entry the user picks. GetDataCommand runs DoRetrieveData through RunSafe.
 * The response either fills FAQList and IsListVisible, or leads to the expired-session path or a
 * server error alert. Choosing an entry sets FAQSelected, whose setter runs OnItemSelectedCommand.
 * OnItemSelectedAsync then passes the entry to FAQDetailPage under the "data" key that its view
 * model reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

using SyvaNix.Services;
using SyvaNix.ViewModels;
using SyvaNix.Helpers;
using SyvaNix.Model;
using System.Collections.ObjectModel;
using System.Net;
using Newtonsoft.Json;
using ViewModels;

namespace SyvaNix.ViewModel
{
    public class FAQPageViewModel : BasePageViewModel
    {
        private DelegateCommand _getDataCommand;
        private ObservableCollection<Grouping<string, FaqViewModel>> _fAQList;
        /// <summary>
        /// Starts true, so the list counts as visible before any data is loaded; DoRetrieveData
        /// sets it from the result.
        /// </summary>
        private bool _isListVisible = true;
        private DelegateCommand<FaqViewModel> _onItemSelectedCommand;
        private FaqViewModel _fAQSelected;

        public DelegateCommand GetDataCommand
        {
            get
            {
                return _getDataCommand;
            }

            set
            {
                if (object.Equals(_getDataCommand, value))
                {
                    return;
                }

                _getDataCommand = value;
                OnPropertyChanged(nameof(GetDataCommand));
            }
        }

        public ObservableCollection<Grouping<string, FaqViewModel>> FAQList
        {
            get
            {
                return _fAQList;
            }

            set
            {
                if (object.Equals(FAQList, value))
                {
                    return;
                }

                _fAQList = value;
                OnPropertyChanged(nameof(FAQList));
            }
        }

        public DelegateCommand<FaqViewModel> OnItemSelectedCommand
        {
            get
            {
                return this._onItemSelectedCommand;
            }

            set
            {
                if (object.Equals(_onItemSelectedCommand, value))
                {
                    return;
                }

                _onItemSelectedCommand = value;
                OnPropertyChanged(nameof(OnItemSelectedCommand));
            }
        }

        public bool IsListVisible
        {
            get
            {
                return _isListVisible;
            }

            set
            {
                if (this._isListVisible == value)
                {
                    return;
                }

                _isListVisible = value;
                OnPropertyChanged(nameof(IsListVisible));
            }
        }

        public FaqViewModel FAQSelected
        {
            get
            {
                return _fAQSelected;
            }

            set
            {
                // Picking the entry that is already selected returns here, so it doesn't navigate
                // again.
                if (object.Equals(_fAQSelected, value))
                {
                    return;
                }

                _fAQSelected = value;
                OnPropertyChanged(nameof(FAQSelected));

                // Only a non-null selection navigates; setting FAQSelected to null just clears it
                // and notifies.
                if (_fAQSelected != null)
                {
                    OnItemSelectedCommand.Execute(_fAQSelected);
                }
            }
        }

        public FAQPageViewModel(
            IApiManager apiManager,
            INavigationService navigationService,
            IPageDialogService dialogService) : base(apiManager)
        {
                _navigationService = navigationService;
                _pageDialogService = dialogService;
                NavPosition.Instance.CurrentPage = global::App.Models.AppPage.FAQPage;

                GetDataCommand = new DelegateCommand(async () => await RunSafe(DoRetrieveData(), false));
                OnItemSelectedCommand = new DelegateCommand<FaqViewModel>(async (param) => await RunSafe(OnItemSelectedAsync(param), false));

        }

        public async Task OnItemSelectedAsync(FaqViewModel param)
        {
            // IsBusy stays true while the detail page is pushed and is reset once NavigateAsync
            // completes.
            IsBusy = true;

            NavigationParameters parameters = new NavigationParameters
            {
                { "data", param }
            };
            await _navigationService.NavigateAsync(new Uri("FAQDetailPage", UriKind.Relative), parameters, false, true);

            IsBusy = false;
        }


        public async Task DoRetrieveData()
        {
            var response = await ApiManager.GetFAQList();

            if (response.IsSuccessStatusCode)
            {
                var resp = await response.Content.ReadAsStringAsync();

                // Deserialization runs on a worker thread via Task.Run. Sorting before grouping
                // makes the groups come out in category order, since GroupBy keeps the order in
                // which keys first appear. OrderBy is stable, so entries keep their received order
                // inside a category. Example: categories B, A, B give group A with one entry, then
                // group B with two.
                IEnumerable<Grouping<string, FaqViewModel>> sortedData = (await Task.Run(() => { return JsonConvert.DeserializeObject<RootObjectList<FaqViewModel>>(resp); }))
                                                          .Data.OrderBy(data => data.Category).GroupBy(data => data.Category)
                                                          .Select(categoryGroup => new Grouping<string, FaqViewModel>(categoryGroup.Key, categoryGroup));

                FAQList = new ObservableCollection<Grouping<string, FaqViewModel>>(sortedData);
                // FAQList was just built here, so this is true only when at least one category
                // group exists; an empty Data array hides the list.
                IsListVisible = (FAQList != null && FAQList.Count > 0) ? true : false;
            }
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // A 401 goes to OnExpiredSession; any other failure status shows the generic
                // server error alert.
                await OnExpiredSession();
            }
            else
            {
                await _pageDialogService.DisplayAlertAsync("", Resx.AppResources.ServerMessageError, "Ok");
            }
        }
    }
}
