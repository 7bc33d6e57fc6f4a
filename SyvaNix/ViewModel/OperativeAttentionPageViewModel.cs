/*
 * Loads operative attention tickets from the API into a bindable list, and turns a tapped ticket
 * into an action sheet whose choice opens the detail, survey or add-info page or cancels the
 * ticket. Picking an item sets ItemSelected, whose setter runs ItemSelectedCommand, which builds
 * the options from the ticket's survey flag and status code. Three of the navigation handlers
 * share the IsBusy flag, so a second tap while one navigation runs is ignored, and IsItemSelected
 * keeps a second action sheet from opening. A cancel asks for a reason, posts it and reloads
 * through GetDataCommand. A stored notification URI keeps the list from loading until the page is
 * reached again without one.
 */
using Acr.UserDialogs;
using Prism;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Navigation.TabbedPages;
using Prism.Services;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xamarin.Forms.Internals;
using SyvaNix.Helpers;
using SyvaNix.Model;
using SyvaNix.Models;
using SyvaNix.Services;
using SyvaNix.ViewModels;

using AppResources = SyvaNix.Resx.AppResources;

using Xamarin.Forms;
using ViewModels;

namespace SyvaNix.ViewModel
{
    public class OperativeAttentionPageViewModel : BasePageViewModel, INavigationAware, INavigatedAware
    {
        
        #region Services

        /// <summary>
        /// Used only for the text prompt that asks for a cancellation reason.
        /// </summary>
        private IUserDialogs _userDialogs;

        #endregion

        #region Command Properties

        private DelegateCommand _createOperativeAttentionCommand;

        public DelegateCommand CreateOperativeAttentionCommand
        {
            get { return _createOperativeAttentionCommand; }
            set { SetProperty(ref _createOperativeAttentionCommand, value); }
        }

        private DelegateCommand _getDataCommand;

        public DelegateCommand GetDataCommand
        {
            get { return _getDataCommand; }
            set { SetProperty(ref _getDataCommand, value); }
        }

        private DelegateCommand<TechnicalAttention> _onCancelIncidenceCommand;

        public DelegateCommand<TechnicalAttention> OnCancelIncidenceCommand
        {
            get { return _onCancelIncidenceCommand; }
            set { SetProperty(ref _onCancelIncidenceCommand, value); }
        }

        private DelegateCommand<TechnicalAttention> _onFillPollCommand;

        public DelegateCommand<TechnicalAttention> OnFillPollCommand
        {
            get { return _onFillPollCommand; }
            set { SetProperty(ref _onFillPollCommand, value); }
        }

        private DelegateCommand<TechnicalAttention> _onCompleteInformationCommand;

        public DelegateCommand<TechnicalAttention> OnCompleteInformationCommand
        {
            get { return _onCompleteInformationCommand; }
            set { SetProperty(ref _onCompleteInformationCommand, value); }
        }

        private DelegateCommand<TechnicalAttention> _onOperativeAttentionDetailCommand;

        public DelegateCommand<TechnicalAttention> OnOperativeAttentionDetailCommand
        {
            get { return _onOperativeAttentionDetailCommand; }
            set { SetProperty(ref _onOperativeAttentionDetailCommand, value); }
        }

        #endregion

        #region Properties

        /// <summary>
        /// DoRetrieveData replaces the whole collection rather than editing it, so bindings learn
        /// of a reload through this setter's property change.
        /// </summary>
        private ObservableCollection<TechnicalAttention> _operativeAttentionList = new ObservableCollection<TechnicalAttention>();

        public ObservableCollection<TechnicalAttention> OperativeAttentionList
        {
            get { return _operativeAttentionList; }
            set { SetProperty(ref _operativeAttentionList, value); }
        }

        /// <summary>
        /// Starts true; after each successful load it becomes whether at least one ticket came
        /// back.
        /// </summary>
        private bool _isListVisible = true;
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

        /// <summary>
        /// Guards OnItemSelected: while true, further selections return at once, so only one action
        /// sheet is open at a time.
        /// </summary>
        private bool _isItemSelected = false;
        public bool IsItemSelected
        {
            get
            {
                return _isItemSelected;
            }
            set
            {
                if (_isItemSelected == value)
                    return;

                _isItemSelected = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Filled from the "uri" navigation parameter and cleared on a later navigation without
        /// one.
        /// </summary>
        private string _urlNotification;
        public string urlNotification
        {
            get { return _urlNotification; }
            set
            {
                if (string.Equals(_urlNotification, value, StringComparison.Ordinal))
                    return;
                _urlNotification = value;
                OnPropertyChanged();
            }
        }


        private DelegateCommand<TechnicalAttention> _itemSelectedCommand;
        public DelegateCommand<TechnicalAttention> ItemSelectedCommand
        {
            get { return _itemSelectedCommand; }
            set { SetProperty(ref _itemSelectedCommand, value); }
        }
        private TechnicalAttention _itemSelected;
        public TechnicalAttention ItemSelected
        {
            get { return _itemSelected; }
            set
            {
                // An assignment equal to the held item raises no change and runs no command.
                if (_itemSelected == value)
                    return;

                _itemSelected = value;
                OnPropertyChanged();
                // Assigning null clears the selection without showing the action sheet.
                if (_itemSelected != null)
                    ItemSelectedCommand.Execute(_itemSelected);
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// The command tasks are wrapped in RunSafe with differing flags, while ItemSelectedCommand
        /// calls OnItemSelected directly without it.
        /// </summary>
        public OperativeAttentionPageViewModel(
             IApiManager apiManager,
            INavigationService navigationService,
            IUserDialogs userDialogs,
            IPageDialogService dialogService) : base(apiManager)
        {
            // Init navigation-related services
            _navigationService = navigationService;

            // Init dialog service
            _pageDialogService = dialogService;
            // Set current page for navigation bar
            NavPosition.Instance.CurrentPage = NavPosition.MyAttention;
            _userDialogs = userDialogs;
            CreateOperativeAttentionCommand = new DelegateCommand(CreateOperativeAttention);
            GetDataCommand = new DelegateCommand(async () => await RunSafe(DoRetrieveData(), false));
            ItemSelectedCommand = new DelegateCommand<TechnicalAttention>(async param => await OnItemSelected(param));
            OnFillPollCommand = new DelegateCommand<TechnicalAttention>(async param => await RunSafe(OnFillPoll(param), true));
            OnCompleteInformationCommand = new DelegateCommand<TechnicalAttention>(async param => await RunSafe(OnCompleteInfo(param), true));
            OnOperativeAttentionDetailCommand = new DelegateCommand<TechnicalAttention>(async param => await RunSafe(OnOperativeAttentionDetail(param), true));
            OnCancelIncidenceCommand = new DelegateCommand<TechnicalAttention>(async element =>
            {
                var title = string.Format(Resx.AppResources.CancelReazon);
                // The message is the label, a space, '#' and the ticket id, so ticket 42 reads as
                // the label followed by "#42".
                var promptResult = await _userDialogs.PromptAsync(title, string.Format("{0} #{1}", Resx.AppResources.OperativeAtenttion, element.TicketId), "Ok", Resx.AppResources.Cancel);
                // Only the Ok button leads on; the typed reason is sent as entered, even when
                // empty.
                if (promptResult.Ok)
                {

                    var cancel = new CancelTechnicalAttentionViewModel
                    {
                        ReasonCancellation = promptResult.Text,
                        AttentionTicket = element.TicketId
                    };
                    await RunSafe(CancelIncidence(cancel), false);
                }
            });
        }

        /// <summary>
        /// Passes only the ticket id under "data"; returns at once while another navigation holds
        /// IsBusy, and clears it once the navigation call completes.
        /// </summary>
        public async System.Threading.Tasks.Task OnFillPoll(TechnicalAttention element)
        {
            if (this.IsBusy) return;

            this.IsBusy = true;

            var navigationParams = new NavigationParameters();
            navigationParams.Add("data", element.TicketId);
            await _navigationService.NavigateAsync(new Uri("PollTechnicalAttentionPage", UriKind.Relative), navigationParams, useModalNavigation: false);
            this.IsBusy = false;
        }

        public async System.Threading.Tasks.Task CancelIncidence(CancelTechnicalAttentionViewModel cancel)
        {
            var response = await ApiManager.CancelOperativeAttention(cancel);

            // A 401 hands over to OnExpiredSession; any other failing status shows the generic
            // server error.
            if (response.IsSuccessStatusCode)
            {
                await _pageDialogService.DisplayAlertAsync(String.Empty, Resx.AppResources.OperativeAttentionCanceledSucces, "Ok");
                // Execute starts the reload without awaiting it, so this method finishes before
                // the list is refreshed.
                GetDataCommand.Execute();
            }
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                await OnExpiredSession();
            }
            else
                await _pageDialogService.DisplayAlertAsync(String.Empty, Resx.AppResources.ServerMessageError, "Ok");
        }

        public async System.Threading.Tasks.Task OnCompleteInfo(TechnicalAttention element)
        {

            var navigationParams = new NavigationParameters();
            // Unlike the detail and survey handlers this passes the whole ticket, plus the
            // "moreInfo" type, to the same page CreateOperativeAttention opens with no parameters;
            // it has no IsBusy guard.
            navigationParams.Add("data", element);
            navigationParams.Add("type", "moreInfo");
            await _navigationService.NavigateAsync(new Uri("CreateOperativeAttentionPage", UriKind.Relative), navigationParams, useModalNavigation: false);
        }

        public async System.Threading.Tasks.Task OnItemSelected(TechnicalAttention element)
        {

            if (IsItemSelected)
                return;
            IsItemSelected = true;
            string optionSelected = string.Empty;
            // This order is the order shown in the sheet, with FillPoll last when present.
            // Example: a ticket ready for survey with StatusCode 1 ends up with ViewDetail and
            // FillPoll.
            var options = new List<string>() { AppResources.AddInfo, AppResources.ViewDetail, AppResources.CancelIncidence };
            if (element.IsReadyToSurvey)
            {
                options.Add(AppResources.FillPoll);
            }
            // Tickets with StatusCode 1 must not offer add-info or cancel.
            if (element.StatusCode == 1)
            {
                options.Remove(AppResources.AddInfo);
                options.Remove(AppResources.CancelIncidence);
            }
            // The list always holds ViewDetail, so this early exit is not reached while that
            // stays true.
            if (options.Count == 0)
            {
                IsItemSelected = false;
                return;
            }
            // Returns the chosen text; picking Cancel or dismissing the sheet yields a value that
            // matches no branch below, so only the flag is reset.
            optionSelected = await _pageDialogService.DisplayActionSheetAsync(String.Empty, Resx.AppResources.Cancel, null, options.ToArray());



            // Choices are matched by their localized resource text. Execute does not await the
            // command, so the flag is cleared while the chosen action may still be running.
            if (optionSelected == AppResources.FillPoll)
            {
                OnFillPollCommand.Execute(element);
            }
            else if (optionSelected == AppResources.ViewDetail)
            {

                OnOperativeAttentionDetailCommand.Execute(element);
            }
            else if (optionSelected == AppResources.AddInfo)
            {
                OnCompleteInformationCommand.Execute(element);
            }
            else if (optionSelected == AppResources.CancelIncidence)
            {
                IsItemSelected = false;
                OnCancelIncidenceCommand.Execute(element);
            }
            IsItemSelected = false;
        }

        /// <summary>
        /// Any exception thrown here is caught and dropped, so a failed navigation shows nothing to
        /// the user.
        /// </summary>
        public async System.Threading.Tasks.Task OnOperativeAttentionDetail(TechnicalAttention element)
        {
            try
            {
                if (this.IsBusy) return;

                this.IsBusy = true;

                var navigationParams = new NavigationParameters();
                navigationParams.Add("data", element.TicketId);
                await _navigationService.NavigateAsync(new Uri("OperativeAttentionDetailPage", UriKind.Relative), navigationParams, useModalNavigation: false);
                this.IsBusy = false;
            }
            catch (Exception)
            {

            }
        }

        public async System.Threading.Tasks.Task DoRetrieveData()
        {
            // While the page stands under the page a notification opened, the list is not loaded.
            if (!String.IsNullOrEmpty(urlNotification))
                return;

            var response = await ApiManager.GetOperativeAttentionList();

            // A 401 hands over to OnExpiredSession; any other failing status shows the generic
            // server error and leaves the current list as it is.
            if (response.IsSuccessStatusCode)
            {
                var resp = await response.Content.ReadAsStringAsync();
                // Deserialization runs on a thread-pool thread through Task.Run, and the
                // collection is built after the await.
                var objects = await System.Threading.Tasks.Task.Run(() => Newtonsoft.Json.JsonConvert.DeserializeObject<RootObjectList<TechnicalAttention>>(resp));
                OperativeAttentionList = new ObservableCollection<TechnicalAttention>(objects.Data);
                // Visibility depends only on the count, and statuses are filled in afterwards.
                // Example: an empty Data array hides the list.
                IsListVisible = OperativeAttentionList != null && OperativeAttentionList.Count > 0;
                // StatusCode 0 maps to PendingStatus; any other code, such as 1 or 2, maps to
                // ResultStatus.
                OperativeAttentionList.ForEach(c => c.Status = c.StatusCode == 0 ? AppResources.PendingStatus : AppResources.ResultStatus);
            }
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                await OnExpiredSession();
            }
            else
            {
                await _pageDialogService.DisplayAlertAsync(String.Empty, Resx.AppResources.ServerMessageError, "Ok");
            }
        }

        /// <summary>
        /// async void, so callers cannot await it; IsBusy blocks a second tap until NavigateAsync
        /// returns. Opens the creation page with no parameters.
        /// </summary>
        public async void CreateOperativeAttention()
        {
            if (this.IsBusy) return;

            this.IsBusy = true;

            await _navigationService.NavigateAsync(new Uri("CreateOperativeAttentionPage", UriKind.Relative), useModalNavigation: false);
            this.IsBusy = false;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // A "uri" parameter means the page came from a notification. It is stored, and it
            // suppresses DoRetrieveData until the page is navigated to without one (back from the
            // survey), which loads the list.
            if (parameters.ContainsKey("uri"))
            {
                urlNotification = (string)parameters["uri"];
            }
            else if (!String.IsNullOrEmpty(urlNotification))
            {
                urlNotification = null;
                // Execute is not awaited, so OnNavigatedTo returns while the load runs.
                GetDataCommand.Execute();
            }
        }

        #endregion
    }
}
