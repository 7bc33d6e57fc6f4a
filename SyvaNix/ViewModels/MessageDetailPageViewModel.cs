/*
 * Loads and holds one message for the detail page. Navigating here with a data parameter runs
 * OpenMessageCommand, which calls GetMessage with that id, and the result replaces Message. A uri
 * parameter, when given, is kept and handed to OnExpiredSession if the server answers 401.
 */
using App.Models;
using Prism.Navigation;
using System.Threading.Tasks;
using Xamarin.Forms;
using SyvaNix.Helpers;
using SyvaNix.Models;
using SyvaNix.Services;
using System;
using SyvaNix.Resx;
using Prism.Services;
using System.Net;
using SyvaNix.Model;
using Newtonsoft.Json;
using System.Net.Http;
using Plugin.Settings;

namespace SyvaNix.ViewModels
{
    public class MessageDetailPageViewModel : BasePageViewModel, INavigationAware, INavigatedAware
    {
        Xamarin.Forms.Command<int> _openMessageCommand;
        public Xamarin.Forms.Command<int> OpenMessageCommand
        {
            get => _openMessageCommand;
            set => SetProperty(ref _openMessageCommand, value);
        }

        Message _message;
        public Message Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }
        string _uriNotification;
        public string UriNotification
        {
            get => _uriNotification;
            set => SetProperty(ref _uriNotification, value);
        }

        public MessageDetailPageViewModel(IApiManager apiManager, INavigationService navigationService,IPageDialogService dialogService) : base(apiManager)
        {
            _navigationService = navigationService;
            NavPosition.Instance.CurrentPage = AppPage.Messages;
            _pageDialogService = dialogService;

            OpenMessageCommand = new Xamarin.Forms.Command<int>( async (value) =>
            {
                await RunSafe(GetMessage(value));
            });

        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Read before the data key so UriNotification is already set if GetMessage meets a
            // 401. Unlike the login page, it is not cleared when the key is absent.
            if (parameters.ContainsKey("uri"))
            { UriNotification = (string)parameters["uri"]; }

            if (parameters.ContainsKey("data"))
            {
                // Convert.ToInt32 accepts an int or a numeric string, so "42" becomes 42. Other
                // text throws FormatException here, before any request.
                OpenMessageCommand.Execute(Convert.ToInt32(parameters["data"]));
            }
        }

        public async Task GetMessage(int id)
        {
            // A call made while IsBusy is set returns at once, so opening another message during a
            // pending request is dropped.
            if (IsBusy) return;
            IsBusy = true;

            var response = await ApiManager.GetMessageByID(id);
            if (response.IsSuccessStatusCode)
            {
                string resp = await response.Content.ReadAsStringAsync();

                RootObject<Message> data = await Task.Run(() => JsonConvert.DeserializeObject<RootObject<Message>>(resp));

                Message = data.Data;
            }
            else
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                await OnExpiredSession( UriNotification);
            else
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");

            // Reached after success or a handled error status. Resetting IsBusy lets the next id
            // load.
            IsBusy = false;
        }
    }
}
