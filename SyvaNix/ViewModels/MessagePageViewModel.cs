/*
 * Loads the bank's message list and opens a message when the list's selection changes.
 * GetDataCommand runs DoRetrieveData under RunSafe with the loading overlay. Setting
 * SelectedMessage from the view executes OpenMessageCommand, which navigates without the overlay.
 * A 401 answer sends the user back through OnExpiredSession.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading.Tasks;
using App.Models;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using SyvaNix.Helpers;
using SyvaNix.Model;
using SyvaNix.Resx;
using SyvaNix.Services;
using ViewModels;

namespace SyvaNix.ViewModels
{
    /// <summary>
    /// The bank's messages to the shop; a tap opens the message in MessageDetailPage.
    /// </summary>
    public class MessagePageViewModel : BasePageViewModel
    {
        ObservableCollection<MessageListViewModel> _messageList;
        MessageListViewModel _selectedMessage;

        public MessagePageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService) : base(apiManager)
        {
            _navigationService = navigationService;
            _pageDialogService = dialogService;
            // Recorded when the view model is built, before any data is loaded.
            NavPosition.Instance.CurrentPage = AppPage.Messages;

            GetDataCommand = new DelegateCommand(async () => await RunSafe(DoRetrieveData()));
            OpenMessageCommand = new DelegateCommand<MessageListViewModel>(async message => await RunSafe(OpenMessage(message), false));
        }

        public DelegateCommand GetDataCommand { get; }
        public DelegateCommand<MessageListViewModel> OpenMessageCommand { get; }

        public ObservableCollection<MessageListViewModel> MessageList
        {
            get => _messageList;
            set => SetProperty(ref _messageList, value);
        }

        public MessageListViewModel SelectedMessage
        {
            get => _selectedMessage;
            set
            {
                // SetProperty returns false for the same message, so tapping an already selected
                // row opens nothing until the selection changes. A null selection, as when the
                // list clears it, is stored but opens nothing.
                if (SetProperty(ref _selectedMessage, value) && value != null)
                    OpenMessageCommand.Execute(value);
            }
        }

        public async Task DoRetrieveData()
        {
            var response = await ApiManager.GetMessageList();

            // The list is replaced as a whole from the envelope's Data. A body that fails to parse
            // throws, which RunSafe turns into the generic error.
            if (response.IsSuccessStatusCode)
                MessageList = JsonConvert.DeserializeObject<RootObjectList<MessageListViewModel>>(await response.Content.ReadAsStringAsync()).Data;
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
                await OnExpiredSession();
            else
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
        }

        async Task OpenMessage(MessageListViewModel message)
        {
            // Only the message Id goes to the detail page, under the key "data".
            await _navigationService.NavigateAsync(new Uri("MessageDetailPage", UriKind.Relative), new NavigationParameters { { "data", message.Id } });
        }
    }
}
