/*
 * Backs the incident list page: it fetches the user's incidence orders from the API, labels each
 * one's status and offers per-item actions through an action sheet. GetDataCommand runs
 * DoRetrieveData, which replaces IncidencesList, sets IsIncidenceListVisible and fills in each
 * item's Status text. Assigning a non-null ItemSelected runs ItemSelectedCommand, and
 * OnItemSelected then routes the chosen label to the poll, detail, complete-information or cancel
 * command. The IsItemSelected and IsBusy flags stop repeated taps from opening a second sheet or
 * starting a second navigation. A "uri" navigation parameter stored in urlNotification blocks
 * fetching until the page is navigated to again without one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using SyvaNix.Helpers;
using SyvaNix.Model;
using SyvaNix.Models;
using SyvaNix.Resx;
using SyvaNix.Services;
using SyvaNix.ViewModels;
using ViewModels;

namespace SyvaNix.ViewModel
{
    public class IncidentPageViewModel : BasePageViewModel, INavigationAware
    {
        /// <summary>
        /// Set while OnItemSelected runs, so a second selection arriving before it finishes returns
        /// at once instead of opening another action sheet.
        /// </summary>
        private bool _isItemSelected;

        public bool IsItemSelected
        {
            get => _isItemSelected;
            set
            {
                if (_isItemSelected == value)
                    return;

                _isItemSelected = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Used only for the cancel-reason text prompt; action sheets and alerts go through
        /// _pageDialogService.
        /// </summary>
        private IUserDialogs _userDialogs;

        private DelegateCommand _createIncidenteCommand;
        private DelegateCommand _getDataCommand;
        private DelegateCommand<IncidenceOrder> _onCancelIncidenceCommand;
        private DelegateCommand<IncidenceOrder> _onCompleteInformationCommand;
        private DelegateCommand<IncidenceOrder> _onFillPollCommand;
        private DelegateCommand<IncidenceOrder> _onIncidenceDetailCommand;
        private DelegateCommand<IncidenceOrder> _itemSelectedCommand;

        public DelegateCommand CreateIncidenteCommand
        {
            get => _createIncidenteCommand;
            set
            {
                if (Equals(_createIncidenteCommand, value))
                {
                    return;
                }

                _createIncidenteCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand GetDataCommand
        {
            get => _getDataCommand;
            set
            {
                if (Equals(_getDataCommand, value))
                {
                    return;
                }

                _getDataCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<IncidenceOrder> OnCancelIncidenceCommand
        {
            get => _onCancelIncidenceCommand;
            set
            {
                // The setter compares against the getter, which reads the same backing field, so
                // assigning the current instance again raises no change notification.
                if (Equals(OnCancelIncidenceCommand, value))
                {
                    return;
                }

                _onCancelIncidenceCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<IncidenceOrder> OnCompleteInformationCommand
        {
            get => _onCompleteInformationCommand;
            set
            {
                if (Equals(OnCompleteInformationCommand, value))
                {
                    return;
                }

                _onCompleteInformationCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<IncidenceOrder> OnFillPollCommand
        {
            get => _onFillPollCommand;
            set
            {
                if (Equals(OnFillPollCommand, value))
                {
                    return;
                }

                _onFillPollCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<IncidenceOrder> OnIncidenceDetailCommand
        {
            get => _onIncidenceDetailCommand;
            set
            {
                if (Equals(OnIncidenceDetailCommand, value))
                {
                    return;
                }

                _onIncidenceDetailCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<IncidenceOrder> ItemSelectedCommand
        {
            get => _itemSelectedCommand;
            set
            {
                if (Equals(ItemSelectedCommand, value))
                {
                    return;
                }

                _itemSelectedCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts as an empty collection so bindings have a non-null list before the first fetch.
        /// DoRetrieveData swaps in a new instance instead of editing this one, so the setter's
        /// notification is what refreshes the view.
        /// </summary>
        private ObservableCollection<IncidenceOrder> _incidenceList =
                new ObservableCollection<IncidenceOrder>();

        /// <summary>
        /// Gets or sets the list of incidences list.  When the value changes,
        /// tell Xamarin.Forms to update
        /// </summary>
        public ObservableCollection<IncidenceOrder> IncidencesList
        {
            get => _incidenceList;
            set
            {
                if (Equals(IncidencesList, value))
                {
                    return;
                }

                _incidenceList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts true, so the list shows until a successful fetch decides. After that it is true
        /// only when the fetched list has at least one element.
        /// </summary>
        private bool _isIncidenceListVisible = true;

        /// <summary>
        /// Gets or sets if the incidences list is visible
        /// </summary>
        public bool IsIncidenceListVisible
        {
            set
            {
                if (_isIncidenceListVisible == value)
                    return;

                _isIncidenceListVisible = value;
                OnPropertyChanged();
            }
            get => _isIncidenceListVisible;
        }

        /// <summary>
        /// A non-empty value makes DoRetrieveData return without calling the API. It is set and
        /// cleared only in OnNavigatedTo.
        /// </summary>
        private string _urlNotification;

        /// <summary>
        /// Url received as navigation parameter
        /// </summary>
        public string urlNotification
        {
            set
            {
                if (string.Equals(_urlNotification, value, StringComparison.Ordinal))
                    return;

                _urlNotification = value;
                OnPropertyChanged();
            }
            get => _urlNotification;
        }

        private IncidenceOrder _itemSelected;

        public IncidenceOrder ItemSelected
        {
            get => _itemSelected;
            set
            {
                if (Equals(_itemSelected, value))
                    return;

                _itemSelected = value;
                OnPropertyChanged();
                // Only a non-null item opens the action sheet, so clearing the selection to null
                // just notifies. Assigning the instance that is already selected returns early, so
                // the sheet opens again only after the selection has changed.
                if (_itemSelected != null)
                {
                    ItemSelectedCommand.Execute(_itemSelected);
                }
            }
        }

        public IncidentPageViewModel(
            IApiManager apiManager,
            INavigationService navigationService, IPageDialogService dialogService,
            IUserDialogs userDialogs)
            : base(apiManager)
        {
            // Its important to set the injected services
            _navigationService = navigationService;
            _pageDialogService = dialogService;
            _userDialogs = userDialogs;
            // Records this page in the shared NavPosition singleton each time the view model is
            // constructed.
            NavPosition.Instance.CurrentPage = global::App.Models.AppPage.INC;
            CreateIncidenteCommand = new DelegateCommand(CreateIncidente);
            GetDataCommand = new DelegateCommand(async () => { await RunSafe(DoRetrieveData(), false, null); });
            // Unlike the other item commands, this one is not wrapped in RunSafe, so it awaits
            // OnItemSelected directly.
            ItemSelectedCommand = new DelegateCommand<IncidenceOrder>(async (param) => await OnItemSelected(param));
            OnCompleteInformationCommand = new DelegateCommand<IncidenceOrder>(async (param) => await RunSafe(OnCompleteInfo(param), true, null));
            OnFillPollCommand = new DelegateCommand<IncidenceOrder>(async (param) => await RunSafe(OnFillPoll(param), true, null));
            OnIncidenceDetailCommand = new DelegateCommand<IncidenceOrder>(async (param) => await RunSafe(OnIncidenceDetail(param), true, null));

            OnCancelIncidenceCommand = new DelegateCommand<IncidenceOrder>(async element =>
            {
                var msg = string.Format(AppResources.CancelReazon);
                // The prompt title pairs the incidence label with the order's Pid. The typed
                // reason is sent as entered, and only when the user confirms with Ok.
                var response = await _userDialogs.PromptAsync(msg,
                    $"{AppResources.Incidence} {element.Pid}", "Ok", AppResources.Cancel);
                if (response.Ok)
                {
                    var cancel = new CancelIncidenceViewModel
                    {
                        Pid = element.Pid,
                        Description = element.Description,
                        ReasonCancelation = response.Text,
                        Commerce = Helpers.Settings.CommerceID
                    };
                    await RunSafe(CancelIncidence(cancel), false, null);
                }
            });
        }

        /// <summary>
        /// Muestra las acciones disponibles para la incidencia seleccionada
        /// </summary>
        public async Task OnItemSelected(IncidenceOrder element)
        {
            // Re-entry guard: a second call while the sheet from an earlier call is still pending
            // returns here.
            if (IsItemSelected)
            {
                return;
            }
            IsItemSelected = true;
            var action = string.Empty;
            var actionArray = new List<string>
            {
                AppResources.AddInfo,
                AppResources.ViewDetail,
                AppResources.CancelIncidence
            };
            // Example: a ready-to-survey order with StatusCode 5 offers ViewDetail and FillPoll. A
            // not-ready order with StatusCode 0 offers AddInfo, ViewDetail and CancelIncidence.
            if (element.IsReadyToSurvey)
            {
                actionArray.Add(AppResources.FillPoll);
            }
            if (element.StatusCode == 5 || element.StatusCode == 6)
            {
                actionArray.Remove(AppResources.AddInfo);
                actionArray.Remove(AppResources.CancelIncidence);
            }

            if (actionArray.Count == 0)
            {
                IsItemSelected = false;
                return;
            }

            // Any result that matches none of the labels below, such as dismissing the sheet,
            // skips every branch and only clears the flag.
            action = await _pageDialogService.DisplayActionSheetAsync("", AppResources.Cancel, null,
                actionArray.ToArray());

            // Routing compares localized label text, so the branch taken depends on the resource
            // strings currently in use.
            if (action == AppResources.FillPoll)
            {
                OnFillPollCommand.Execute(element);
            }
            else if (action == AppResources.ViewDetail)
            {
                OnIncidenceDetailCommand.Execute(element);
            }
            else if (action == AppResources.AddInfo)
            {
                OnCompleteInformationCommand.Execute(element);
            }
            else if (action == AppResources.CancelIncidence)
            {
                // Each Execute starts an async lambda and returns at its first await. The flag is
                // therefore cleared while the prompt or navigation may still be open, and another
                // item can be selected meanwhile.
                IsItemSelected = false;
                OnCancelIncidenceCommand.Execute(element);
            }
            IsItemSelected = false;
        }

        public async Task CancelIncidence(CancelIncidenceViewModel cancel)
        {
            // On success the list is reloaded through GetDataCommand, which is not awaited, so the
            // success alert can appear before the refreshed list does. A 401 response goes to
            // OnExpiredSession, and any other failure shows the generic server error.
            var cancelResponse = await ApiManager.CancelIncidence(cancel);
            if (cancelResponse.IsSuccessStatusCode)
            {
                GetDataCommand.Execute();
                await _pageDialogService.DisplayAlertAsync("", AppResources.IncidenceCanceledSucces, "Ok");
            }
            else if (cancelResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                await OnExpiredSession(null);
            }
            else
            {
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
            }
        }

        /// <summary>
        /// Passes only the order's Pid as "data", whereas the detail and complete-information pages
        /// receive the whole order.
        /// </summary>
        public async Task OnFillPoll(IncidenceOrder element)
        {
            try
            {
                // Shares the base IsBusy flag with OnIncidenceDetail and CreateIncidente, so while
                // one of these navigations runs the others return without navigating.
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                var navigationParams = new NavigationParameters { { "data", element.Pid } };
                await _navigationService.NavigateAsync(new Uri("PollPage", UriKind.Relative), navigationParams, false, true);
                IsBusy = false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public async Task OnIncidenceDetail(IncidenceOrder element)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            var navigationParams = new NavigationParameters { { "data", element } };
            await _navigationService.NavigateAsync(new Uri("IncidenceDetailPage", UriKind.Relative), navigationParams, false, true);
            IsBusy = false;
        }

        /// <summary>
        /// Reuses the creation page, with "type" set to "moreInfo", to add information to an
        /// existing order. CreateIncidente opens the same page with no parameters. This method does
        /// not check IsBusy.
        /// </summary>
        public async Task OnCompleteInfo(IncidenceOrder element)
        {
            var navigationParams = new NavigationParameters
            {
                {"data", element},
                {"type","moreInfo" }
            };
            await _navigationService.NavigateAsync(new Uri("CreateIncidencePage", UriKind.Relative), navigationParams, false, true);
        }

        /// <summary>
        /// Método que recoge las incidencias 
        /// </summary>
        public async Task DoRetrieveData()
        {
            try
            {
                // While the page stands under the page a notification opened (its uri parameter is
                // set), the list is not fetched.
                if (!string.IsNullOrEmpty(urlNotification))
                {
                    return;
                }
                // The 401 and error branches below mirror CancelIncidence: 401 goes to
                // OnExpiredSession, and any other non-success status shows the generic server
                // error.
                var httpResponse = await ApiManager.GetIncidentList();

                if (httpResponse.IsSuccessStatusCode)
                {
                    var resp = await httpResponse.Content.ReadAsStringAsync();
                    // Deserialization runs on a thread-pool task. The payload wraps the orders in
                    // its Data member, which becomes the new list.
                    var result = await Task.Run(() => JsonConvert.DeserializeObject<RootObjectList<IncidenceOrder>>(resp));
                    IncidencesList = new ObservableCollection<IncidenceOrder>(result.Data);
                    // Visibility is decided from the new list's count before the status labels are
                    // filled in.
                    IsIncidenceListVisible = IncidencesList != null && IncidencesList.Count > 0;
                    // Example: StatusCode 0 gets PendingStatus. Any other code, including 5 and 6,
                    // gets ResultStatus.
                    IncidencesList.ForEach(c =>
                        c.Status = c.StatusCode == 0 ? AppResources.PendingStatus : AppResources.ResultStatus
                    );
                }
                else if (httpResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await OnExpiredSession(null);
                }
                else
                {
                    await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Declared async void, so callers such as the command cannot await it or observe its
        /// exceptions.
        /// </summary>
        public async void CreateIncidente()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            await _navigationService.NavigateAsync(new Uri("CreateIncidencePage", UriKind.Relative), null, false, true);
            IsBusy = false;
        }

        /// <summary>
        /// Empty; it is present to satisfy INavigationAware.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Stores the notification uri, or clears it when the page is navigated to without one (back
        /// from the survey) and loads the list again.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // A "uri" parameter is stored and blocks fetching. Arriving without one while a value
            // is stored clears it and reloads the list. Arriving without one when nothing is
            // stored does nothing here, so this method does not load the list on that path.
            if (parameters.ContainsKey("uri"))
            {
                urlNotification = (string)parameters["uri"];
            }
            else if (!string.IsNullOrEmpty(urlNotification))
            {
                urlNotification = null;
                GetDataCommand.Execute();
            }
        }
    }
}
