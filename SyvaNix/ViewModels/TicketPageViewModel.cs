/*
 * Loads the shop's ticket requests and, when one is selected, fetches that ticket in full before
 * opening the form. Both steps run under RunSafe with the loading overlay, so the user waits while
 * the ticket is fetched. Each request handles its answer the same three ways: success, 401 through
 * OnExpiredSession, and other codes with the server error alert.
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
using SyvaNix.Models;
using SyvaNix.Resx;
using SyvaNix.Services;
using ViewModels;

namespace SyvaNix.ViewModels
{
    /// <summary>
    /// The shop's ticket requests; a tap fetches the ticket and opens it in TicketFormPage.
    /// </summary>
    public class TicketPageViewModel : BasePageViewModel
    {
        ObservableCollection<TicketRequestViewModel> _ticketList;
        TicketRequestViewModel _selectedTicket;

        public TicketPageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService) : base(apiManager)
        {
            _navigationService = navigationService;
            _pageDialogService = dialogService;
            NavPosition.Instance.CurrentPage = AppPage.Tickets;

            GetDataCommand = new DelegateCommand(async () => await RunSafe(DoRetrieveData()));
            // Unlike the message list, the overlay stays on here because a server request comes
            // before the navigation.
            OpenTicketCommand = new DelegateCommand<TicketRequestViewModel>(async ticket => await RunSafe(OpenTicket(ticket)));
        }

        public DelegateCommand GetDataCommand { get; }
        public DelegateCommand<TicketRequestViewModel> OpenTicketCommand { get; }

        public ObservableCollection<TicketRequestViewModel> TicketList
        {
            get => _ticketList;
            set => SetProperty(ref _ticketList, value);
        }

        public TicketRequestViewModel SelectedTicket
        {
            get => _selectedTicket;
            set
            {
                // Fires only when a different, non-null ticket is set; choosing the same row again
                // does not fetch it again.
                if (SetProperty(ref _selectedTicket, value) && value != null)
                    OpenTicketCommand.Execute(value);
            }
        }

        public async Task DoRetrieveData()
        {
            var response = await ApiManager.GetTicketList();

            if (response.IsSuccessStatusCode)
                TicketList = JsonConvert.DeserializeObject<RootObjectList<TicketRequestViewModel>>(await response.Content.ReadAsStringAsync()).Data;
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
                await OnExpiredSession();
            else
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
        }

        async Task OpenTicket(TicketRequestViewModel item)
        {
            // The list row is not passed on. Instead, the ticket is asked for again by its id,
            // converted to text, so the form gets the Observations and Photos that the list rows
            // lack.
            var response = await ApiManager.GetTicket(item.TicketId.ToString());

            if (response.IsSuccessStatusCode)
            {
                var ticket = JsonConvert.DeserializeObject<RootObject<Ticket>>(await response.Content.ReadAsStringAsync()).Data;
                // The whole Ticket object goes to the form under "data", not just its id as on the
                // message page.
                await _navigationService.NavigateAsync(new Uri("TicketFormPage", UriKind.Relative), new NavigationParameters { { "data", ticket } });
            }
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
                await OnExpiredSession();
            else
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
        }
    }
}
