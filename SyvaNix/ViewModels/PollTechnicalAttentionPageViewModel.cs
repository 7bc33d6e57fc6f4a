/*
 * Collects a technician-attention satisfaction survey and posts it. OnNavigatedTo first handles a
 * "uri" parameter by probing the session with ValidateToken; on a 401 it hands that uri to
 * OnExpiredSession. It then copies "data" into the survey's TicketId. NextCommand checks that the
 * survey is answered before SendData posts it, and SendData closes the page on success.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using SyvaNix.Helpers;
using SyvaNix.Models;
using SyvaNix.Resx;
using SyvaNix.Services;

namespace SyvaNix.ViewModels
{
    public class PollTechnicalAttentionPageViewModel : BasePageViewModel, INavigationAware
    {
        //FIELDS
        private DelegateCommand _nextCommand;
        private string _uriNotification;
        /// <summary>
        /// Set by ValidateToken when the session probe answers 401.
        /// </summary>
        private bool _isExpiredSession;
        private DelegateCommand _validateCommand;
        /// <summary>
        /// Created up front so OnNavigatedTo can set TicketId, and NextCommand can read its fields,
        /// without a null check.
        /// </summary>
        private SurveyTechnical _satisfactionSurvey = new SurveyTechnical();

        //PROPERTIES
        public DelegateCommand NextCommand
        {
            get { return _nextCommand; }
            set { SetProperty(ref _nextCommand, value); }
        }

        public string UriNotification
        {
            get { return _uriNotification; }
            set
            {
                if (string.Equals(_uriNotification, value, StringComparison.Ordinal))
                    return;
                _uriNotification = value;
                RaisePropertyChanged();
            }
        }

        public bool IsExpiredSession
        {
            get { return _isExpiredSession; }
            set
            {
                if (_isExpiredSession == value) return;
                _isExpiredSession = value;
                RaisePropertyChanged();
            }
        }

        public DelegateCommand ValidateCommand
        {
            get { return _validateCommand; }
            set { SetProperty(ref _validateCommand, value); }
        }

        public SurveyTechnical SatisfactionSurvey
        {
            get { return _satisfactionSurvey; }
            set
            {
                if (Equals(_satisfactionSurvey, value)) return;
                _satisfactionSurvey = value;
                RaisePropertyChanged();
            }
        }

        //CONSTRUCTORS
        public PollTechnicalAttentionPageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService) : base(apiManager)
        {

            _navigationService = navigationService;
            _pageDialogService = dialogService;
            NavPosition.Instance.CurrentPage = global::App.Models.AppPage.PollTechnicalAttention;

            ValidateCommand = new DelegateCommand(async () =>
            {
                await ValidateToken();
            });

            NextCommand = new DelegateCommand(async () =>
            {
                // A score of zero counts as no rating, and a null IsResolved_Show counts as an
                // unanswered question. Example: 4 points with IsResolved_Show null shows the
                // alert, and nothing is sent.
                if (SatisfactionSurvey.AgentAttentionPoints == 0 ||
                    SatisfactionSurvey.IsResolved_Show == null)
                {
                    await _pageDialogService.DisplayAlertAsync("", AppResources.NotEmptyPollValues, "Ok");
                    return;
                }

                await RunSafe(SendData(), true);
            });
        }

        // METHODS
        public async Task SendData()
        {
            // Only the status code is used; the response body is not read. A 401 passes the stored
            // UriNotification to OnExpiredSession, while other failures show the generic server
            // error.
            HttpResponseMessage response = await ApiManager.SendTechnicalPoll(SatisfactionSurvey);

            // The page is closed before the confirmation is awaited, so the alert comes after the
            // navigation back.
            if (response.IsSuccessStatusCode)
            {
                //CLOSE PAGE
                await _navigationService.GoBackAsync();

                //SHOW MESSAGE
                await _pageDialogService.DisplayAlertAsync("", AppResources.SurveySent, "Ok");
            }

            else if (response.StatusCode == HttpStatusCode.Unauthorized)
                await OnExpiredSession(UriNotification);

            else
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
        }
        public async Task ValidateToken()
        {
            IsBusy = true;

            // Only the status code matters, since the request serves as a session probe and its
            // content is not read.
            HttpResponseMessage response = await ApiManager.GetConfig("Prueba"); //resource arbitrario

            // Any other status leaves IsExpiredSession unchanged, so once set it stays true for
            // this view model.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                IsExpiredSession = true;
            IsBusy = false;
        }
        public void OnNavigatedFrom(INavigationParameters parameters) { }

        /// <summary>
        /// Runs as async void, so navigation does not wait for the probe or the session-expiry
        /// handling to finish.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("uri"))
            {
                UriNotification = (string)parameters["uri"];
                // The session probe is awaited, so the check below reads its answer.
                await ValidateToken();

                if (IsExpiredSession)
                    await OnExpiredSession(UriNotification);
            }

            // Handled after the uri branch. ToString accepts a value of any type, and without
            // "data" TicketId keeps whatever the new survey holds.
            if (parameters.ContainsKey("data"))
                SatisfactionSurvey.TicketId = parameters["data"].ToString();
        }
    }
}
