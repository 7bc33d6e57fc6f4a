/*
 * Collects a satisfaction survey for one incidence and posts it to the API. Navigation supplies
 * the incidence id under "data" and, when the page is reached from a notification, a URI under
 * "uri" that first triggers a session probe; a 401 from that probe leads to OnExpiredSession with
 * the URI. NextCommand refuses to send while either score is zero or the resolved answer is unset.
 * SendData goes back and then confirms on success.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using SyvaNix.Helpers;
using SyvaNix.Model;
using SyvaNix.Models;
using SyvaNix.Services;
using SyvaNix.ViewModels;
using AppResources = SyvaNix.Resx.AppResources;

namespace SyvaNix.ViewModel
{
    public class PollPageViewModel : BasePageViewModel, INavigationAware, INavigatedAware
    {
        #region Properties

        private bool _isListVisible = true;
        /// <summary>
        /// Set by ValidateToken when the session probe answers 401.
        /// </summary>
        private bool _isExpiredSession;

        private DelegateCommand _nextCommand;

        public DelegateCommand NextCommand
        {
            get { return _nextCommand; }
            set { SetProperty(ref _nextCommand, value); }
        }

        private ObservableCollection<TechnicalAttention> _operativeAttentionList = new ObservableCollection<TechnicalAttention>();

        public ObservableCollection<TechnicalAttention> OperativeAttentionList
        {
            get { return _operativeAttentionList; }
            set { SetProperty(ref _operativeAttentionList, value); }
        }


        public bool IsListVisible
        {
            get { return _isListVisible; }
            set
            {
                if (_isListVisible == value)
                    return;

                _isListVisible = value;
                OnPropertyChanged();
            }
        }

        private string _uriNotification;

        public string UriNotification
        {
            get { return _uriNotification; }
            set
            {
                if (string.Equals(_uriNotification, value, StringComparison.Ordinal))
                    return;
                _uriNotification = value;
                OnPropertyChanged();
            }
        }

        public bool IsExpiredSession
        {
            get
            {
                return _isExpiredSession;
            }
            set
            {
                if (_isExpiredSession == value)
                    return;

                _isExpiredSession = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _validateCommand;

        public DelegateCommand ValidateCommand
        {
            get { return _validateCommand; }
            set { SetProperty(ref _validateCommand, value); }
        }

        /// <summary>
        /// Starts as a new Survey, so it is not null when OnNavigatedTo writes IncidencePid or
        /// NextCommand reads the scores.
        /// </summary>
        private Survey _satisfactionSurvey = new Survey();

        public Survey SatisfactionSurvey
        {
            get { return _satisfactionSurvey; }
            set { SetProperty(ref _satisfactionSurvey, value); }
        }

        #endregion
		#region Constructor

		public PollPageViewModel(IApiManager apiManager,
            INavigationService navigationService,
            IPageDialogService dialogService) : base(apiManager)
        {

            // Init navigation-related services
            _navigationService = navigationService;
            // Init dialog service
            _pageDialogService = dialogService;
            // Set current page for navigation bar
            NavPosition.Instance.CurrentPage = NavPosition.Poll;
            ValidateCommand = new DelegateCommand(async () => await ValidateToken());
            NextCommand = new DelegateCommand(async () =>
            {

                // A zero score counts as unanswered and a null IsResolved_Show as no choice; for
                // example, scores of 4 and 0 show the alert and send nothing.
                if (SatisfactionSurvey.AgentAttentionPoints == 0 ||
                SatisfactionSurvey.TechnicalAttentionPoints == 0 || SatisfactionSurvey.IsResolved_Show == null)
                {
                    await _pageDialogService.DisplayAlertAsync(String.Empty, Resx.AppResources.NotEmptyPollValues, "Ok");

                    return;
                }

                await RunSafe(SendData(), true);
            });

        }

        public async System.Threading.Tasks.Task SendData()
        {

            var response = await ApiManager.SendPoll(SatisfactionSurvey);

            if (response.IsSuccessStatusCode)
            {
                // Goes back first, so the confirmation alert is shown after returning to the
                // previous page.
                await _navigationService.GoBackAsync();
                await _pageDialogService.DisplayAlertAsync(String.Empty, Resx.AppResources.SurveySent, "Ok");
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                // Passes the stored notification URI, which is null when the page was not opened
                // from a notification.
                await OnExpiredSession(UriNotification);
            }
            else
                await _pageDialogService.DisplayAlertAsync(String.Empty, Resx.AppResources.ServerMessageError, "Ok");
        }

        public async System.Threading.Tasks.Task ValidateToken()
        {
            // IsBusy is set while the probe runs.
            IsBusy = true;

            // Only the status code is read: 401 marks the session expired, and any other answer,
            // success or not, leaves the flag as it was. No code in this class sets it back to
            // false.
            var response = await ApiManager.GetConfig("Prueba");

            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                IsExpiredSession = true;
            }
            IsBusy = false;
        }


        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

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
            // Runs after the probe even when the session was found expired, and stores the value
            // as text through ToString, whatever type the caller passed.
            if (parameters.ContainsKey("data"))
            {
                SatisfactionSurvey.IncidencePid = parameters["data"].ToString();
            }
        }

        #endregion
    }
}
