/*
 * Loads one ticket's detail for display and splits its stages into a history list and a separate
 * closing stage. Navigation passes the ticket id under "data", and OnNavigatedTo stores it in
 * TicketId and runs GetDataCommand. That command calls LoadDetail with the id through RunSafe.
 * LoadDetail fills OperativeAttentionDetail and Stages. The detail setter also signals CloseStage
 * and IsTicketClosed, which are computed from the same stage list.
 */
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using SyvaNix.Helpers;
using SyvaNix.Model;
using SyvaNix.Models;
using SyvaNix.Resx;
using SyvaNix.Services;
using DorleDex.ModelsPCL.Models;

namespace SyvaNix.ViewModels
{
    internal class OperativeAttentionDetailPageViewModel : BasePageViewModel, INavigationAware
    {
        // FIELDS
        private DelegateCommand _getDataCommand;
        private zc_detalleticketsau _operativeAttentionDetail;
        private ObservableCollection<Etapa> _stages = new ObservableCollection<Etapa>();
        /// <summary>
        /// Starts true, so the stage list is shown until a load finds no stages to list.
        /// </summary>
        private bool _isStageListVisible = true;
        private int _ticketId;
        private IApiManager _apiManagerValue;

        //LIFECYCLE METHODS
        public OperativeAttentionDetailPageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService) : base(apiManager)
        {


            _navigationService = navigationService;
            _pageDialogService = dialogService;
            NavPosition.Instance.CurrentPage = global::App.Models.AppPage.OperativeAttentionDetail;
            _apiManager = apiManager;


            // TicketId is read when the command runs, not when it is built, so the id stored by
            // OnNavigatedTo is the one that gets loaded. LoadDetail is called before RunSafe is
            // entered, so it runs up to its first await before RunSafe receives the task.
            GetDataCommand = new DelegateCommand(async () =>
            {
                await RunSafe(LoadDetail(TicketId), false);
            });
        }

        //METHODS
        public async Task LoadDetail(int numticket)
        {
            HttpResponseMessage response = await ApiManager.GetOperativeAttentionDetail(numticket);

            if (response.IsSuccessStatusCode)
            {
                var resp = await response.Content.ReadAsStringAsync();

                // Deserialization runs on a pool thread via Task.Run. The JSON is expected to wrap
                // the detail in a RootObject whose Data holds it.
                RootObject<zc_detalleticketsau> respresultJson = await Task.Run(() => JsonConvert.DeserializeObject<RootObject<zc_detalleticketsau>>(resp));

                OperativeAttentionDetail = respresultJson.Data;

                // The closing stage is left out of the list because CloseStage exposes it
                // separately, and the remaining stages are ordered newest first. Example: stages B
                // at 10:00, C at 12:00 and a closing stage give Stages = [C, B].
                Stages = OperativeAttentionDetail.Stages.Any()
                ? new ObservableCollection<Etapa>(OperativeAttentionDetail.Stages.Where(s => s.Action != TicketNextState.Cerrar)
                    .OrderByDescending(s => s.StageDateTime))
                : new ObservableCollection<Etapa>();

                // With only a closing stage, Stages is empty, so the list is hidden while
                // IsTicketClosed is true.
                IsStageListVisible = Stages.Any();
            }

            else if (response.StatusCode == HttpStatusCode.Unauthorized)
                await OnExpiredSession(null);

            else
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
        }

        public void OnNavigatedFrom(INavigationParameters parameters) { }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("data"))
            {
                // The value must be a boxed int; any other type makes this cast throw
                // InvalidCastException.
                TicketId = (int)parameters["data"];
                // An id of zero is treated as "no ticket" and nothing is loaded. The load runs
                // through GetDataCommand, so a failure shows the unknown error.
                if (TicketId != 0)
                    GetDataCommand.Execute();
            }
        }

        // PROPERTIES
        public DelegateCommand GetDataCommand
        {
            get { return _getDataCommand; }
            set { SetProperty(ref _getDataCommand, value); }
        }

        public zc_detalleticketsau OperativeAttentionDetail
        {
            get { return _operativeAttentionDetail; }
            set
            {
                if (Equals(_operativeAttentionDetail, value))
                    return;

                _operativeAttentionDetail = value;
                // The two computed properties are raised here because they have no setters of
                // their own and read this detail.
                RaisePropertyChanged(nameof(CloseStage));
                RaisePropertyChanged(nameof(IsTicketClosed));
                RaisePropertyChanged(nameof(OperativeAttentionDetail));
            }
        }

        public ObservableCollection<Etapa> Stages
        {
            get { return _stages; }
            set
            {
                if (Equals(Stages, value))
                    return;

                _stages = value;
                RaisePropertyChanged(nameof(Stages));
            }
        }

        /// <summary>
        /// Null until a detail is loaded. After that, it is the first stage with the closing
        /// action, or null when the ticket has none.
        /// </summary>
        public Etapa CloseStage => OperativeAttentionDetail?.Stages.FirstOrDefault(s => s.Action == TicketNextState.Cerrar);

        public bool IsTicketClosed => OperativeAttentionDetail != null
                            && OperativeAttentionDetail.Stages.Any(s => s.Action == TicketNextState.Cerrar);

        public bool IsStageListVisible
        {
            get { return _isStageListVisible; }
            set
            {
                if (_isStageListVisible == value) return;
                _isStageListVisible = value;
                RaisePropertyChanged();
            }
        }

        public int TicketId
        {
            get { return _ticketId; }
            set
            {
                if (_ticketId == value) return;
                _ticketId = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Holds the manager passed to the constructor in _apiManagerValue and raises a change
        /// under the literal name "_apiManager" when a different instance is assigned.
        /// </summary>
        private IApiManager _apiManager
        {
            get { return _apiManagerValue; }
            set
            {
                if (object.Equals(_apiManagerValue, value))
                    return;

                _apiManagerValue = value;
                base.RaisePropertyChanged("_apiManager");
            }
        }
    }
}
