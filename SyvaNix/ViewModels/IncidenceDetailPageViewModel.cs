/*
 * Shows one incidence order received through navigation and fills in its detail from the API.
 * OnNavigatedTo takes the IncidenceOrder under "data" and awaits LoadDetail through RunSafe. It
 * then copies summary fields from the order, and the stage description and reception date from the
 * fetched detail. LoadDetail fetches by Pid, unwraps a RootObject, and orders the stages newest
 * first. A 401 goes to OnExpiredSession, and any other failure shows a generic server-error alert.
 * GetDataCommand repeats the same load for the order already held.
 */
using System;
using DorleDex.ModelsPCL.Models;
using SyvaNix.Services;
using Prism.Navigation;
using System.Threading.Tasks;
using SyvaNix.Model;
using System.Net.Http;
using SyvaNix.Models;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using Prism.Commands;
using System.Linq;
using FFImageLoading.Work;
using Prism.Services;
using SyvaNix.Resx;
using System.Net;

namespace SyvaNix.ViewModels
{
    class IncidenceDetailPageViewModel : BasePageViewModel, INavigationAware
    {
        // This ViewModels represents the concrete IncidenceOrder that is sent from IncidencePageViewModel.

        #region Constructors
        public IncidenceDetailPageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService) : base(apiManager)
        {
            // The navigation and dialog services are stored for LoadDetail's alerts and for
            // OnExpiredSession.
            _navigationService = navigationService;
            _pageDialogService = dialogService;
            // Marks IncidenceList, not a detail entry, as the current page in the NavPosition
            // singleton.
            SyvaNix.Helpers.NavPosition.Instance.CurrentPage = global::App.Models.AppPage.IncidenceList;
            _apiManager = apiManager;
            // Incidence.Pid is read when the command runs, so the command needs OnNavigatedTo to
            // have set Incidence first. The property is read before RunSafe is entered.
            GetDataCommand = new DelegateCommand(async () => 
            {
                await RunSafe(LoadDetail(Incidence.Pid));
            });
        }

        #endregion

        #region Public Variables
        /// <summary>
        /// Private: the view binds to the copied fields below, not to the order itself.
        /// </summary>
        private IncidenceOrder Incidence
        {
            get { return _incidence; }
            set
            {
                if (object.Equals(_incidence, value))
                    return;
                _incidence = value;
                RaisePropertyChanged(nameof(Incidence));
            }
        }

        /// <summary>
        /// Set only by a successful LoadDetail. It stays null after a failed or non-success
        /// response.
        /// </summary>
        public Zc_detalleincidencia IncidenceDetail
        {
            get { return _incidenceDetail; }
            set
            {
                if (object.Equals(_incidenceDetail, value))
                    return;
                _incidenceDetail = value;
                RaisePropertyChanged(nameof(IncidenceDetail));
            }
        }

        public DelegateCommand GetDataCommand
        {
            get { return _getDataCommand; }
            set
            {
                if (object.Equals(_getDataCommand, value))
                    return;
                _getDataCommand = value;
                RaisePropertyChanged(nameof(GetDataCommand));
            }
        }

        public ObservableCollection<Etapa> Stages
        {
            get { return _stages; }
            set
            {
                if (object.Equals(_stages, value))
                    return;
                _stages = value;
                RaisePropertyChanged(nameof(Stages));
            }
        }

        /// <summary>
        /// Property wrapper over _privateIApiManager that skips equal values before storing.
        /// </summary>
        IApiManager _apiManager
        {
            get { return _privateIApiManager; }
            set
            {
                if(Equals(_privateIApiManager,value))
                return;

                _privateIApiManager = value;
                RaisePropertyChanged(nameof(_apiManager));
            }
        }

        /// <summary>
        /// Set from whether Stages has any items after each successful load.
        /// </summary>
        bool _isStageListVisible;
        public bool IsStageListVisible
        {
            get { return _isStageListVisible; }
            set
            {
                if (_isStageListVisible == value)
                    return;

                _isStageListVisible = value;
                RaisePropertyChanged(nameof(IsStageListVisible));
            }
        }

        public string IncidenceTypeName
        {
            get { return _incidenceTypeName; }
            set
            {
                if (string.Equals(_incidenceTypeName, value, StringComparison.Ordinal))
                    return;
                _incidenceTypeName = value;
                RaisePropertyChanged(nameof(IncidenceTypeName));
            }
        }

        public string ModelID
        {
            get { return _modelID; }
            set
            {
                if (string.Equals(_modelID, value, StringComparison.Ordinal))
                    return;
                _modelID = value;
                RaisePropertyChanged(nameof(ModelID));
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (string.Equals(_description, value, StringComparison.Ordinal))
                    return;
                _description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }

        public string Status
        {
            get { return _status; }
            set
            {
                if (string.Equals(_status, value, StringComparison.Ordinal))
                    return;
                _status = value;
                RaisePropertyChanged(nameof(Status));
            }
        }

        public string StageDescription
        {
            get { return _stageDescription; }
            set
            {
                if (string.Equals(_stageDescription, value, StringComparison.Ordinal))
                    return;
                _stageDescription = value;
                RaisePropertyChanged(nameof(StageDescription));
            }
        }

        public string ReceptionDate
        {
            get { return _receptionDate; }
            set
            {
                if (string.Equals(_receptionDate, value, StringComparison.Ordinal))
                    return;
                _receptionDate = value;
                RaisePropertyChanged(nameof(ReceptionDate));
            }
        }

        /// <summary>
        /// Holds the stage count. It stays 0 until OnNavigatedTo copies Stages.Count.
        /// </summary>
        int _cantidad = 0;
        public int Cantidad
        {
            get { return _cantidad; }
            set
            {
                if (_cantidad == value)
                    return;

                _cantidad = value;
                RaisePropertyChanged(nameof(Cantidad));
            }
        }

        #endregion

        #region Private Variables
        IncidenceOrder _incidence = null;
        Zc_detalleincidencia _incidenceDetail = null;
        DelegateCommand _getDataCommand;
        ObservableCollection<Etapa> _stages = new ObservableCollection<Etapa>();
        IApiManager _privateIApiManager;
        string _incidenceTypeName;
        string _modelID;
        string _description;
        string _status;
        string _stageDescription;
        string _receptionDate;
        #endregion

        #region Public Methods

        /// <summary>
        /// Nothing to clean up when leaving, because this page holds no subscriptions.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Fetches the detail for the given pid and fills IncidenceDetail, Stages and
        /// IsStageListVisible. The outcome depends on the HTTP status.
        /// </summary>
        public async Task LoadDetail(string pid)
        {
            HttpResponseMessage response = await ApiManager.GetIncidentDetail(pid);
            if (response.IsSuccessStatusCode)
            {
                var resp = await response.Content.ReadAsStringAsync();
                // Deserialization runs on a thread-pool thread, so a large payload does not block
                // the UI thread.
                var data = await Task.Run(() => JsonConvert.DeserializeObject<RootObject<Zc_detalleincidencia>>(resp));
                IncidenceDetail = data.Data;
                
                // Sorted newest first by StageDateTime. For example, stages stamped at times 1, 3
                // and 2 appear in the order 3, 2, 1. No stages gives an empty collection.
                Stages = IncidenceDetail.Stages.Any() ? new ObservableCollection<Etapa>( IncidenceDetail.Stages.OrderByDescending(s => s.StageDateTime)) : new ObservableCollection<Etapa>();
                // The list is visible only when at least one stage exists.
                IsStageListVisible = Stages.Any();
            }
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // A 401 means the session token is no longer accepted, so the expired-session flow
                // handles it instead of an alert.
                await OnExpiredSession();
            }
            else
            {
                // Any other non-success status shows the generic server-error text with no title.
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
            }
        }
        

        /// <summary>
        /// Runs only when "data" is present and holds a non-null IncidenceOrder.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("data"))
            {
                // The cast requires the "data" value to be an IncidenceOrder.
                Incidence = ((IncidenceOrder)parameters["data"]);

                if (Incidence != null)
                {
                    // Awaited before the copies below, so the detail fields and Stages already
                    // reflect the fetch when they are read.
                    await RunSafe(LoadDetail(Incidence.Pid));
                    IncidenceTypeName = Incidence.IncidenceTypeName;
                    ModelID = Incidence.ModelId;
                    Description = Incidence.Description;
                    Status = Incidence.Status;
                    // The null-conditional reads leave these two fields null when no detail was
                    // loaded, for example after a non-success response.
                    StageDescription = IncidenceDetail?.StageDescription;
                    ReceptionDate = IncidenceDetail?.ReceptionDate;
                    // For example, three returned stages give Cantidad 3. An empty list gives 0.
                    Cantidad = Stages.Count;
                }
            }
        }

        #endregion
    }
}
