/*
 * Collects an amount from the user, checks it, and turns a list of payment plans from the API into
 * per-plan amounts for a result page. NextCommand runs NextAsync, which rejects empty, unparsable
 * or too small amounts with an alert and otherwise executes CalculateFlexiPaymentCommand. That
 * command runs GetFlexiPlaymentList through RunSafe. It fills each plan's monthly figures from
 * Amount, drops plans below a monthly floor, and navigates to FlexiPaymentSimulatorResultPage with
 * the remaining plans under the "data" key.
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
using System.Net;
using Newtonsoft.Json;
using SyvaNix.Models;
using SyvaNix.Model;
using System.Collections.ObjectModel;
using Plugin.Settings.Abstractions;
using Plugin.Settings;

namespace SyvaNix.ViewModel
{
    public class FlexiPaymentSimulatorPageViewModel : BasePageViewModel
    {
        private DelegateCommand _nextCommand;
        private DelegateCommand _calculateFlexiPaymentCommand;
        /// <summary>
        /// Raw text as typed; it is parsed only when NextAsync or the calculation needs a number.
        /// </summary>
        private string _amount;

        public DelegateCommand NextCommand
        {
            get
            {
                return _nextCommand;
            }

            set
            {
                if (object.Equals(_nextCommand, value))
                {
                    return;
                }

                _nextCommand = value;
                OnPropertyChanged(nameof(NextCommand));
            }
        }

        public DelegateCommand CalculateFlexiPaymentCommand
        {
            get
            {
                return _calculateFlexiPaymentCommand;
            }

            set
            {
                if (object.Equals(_calculateFlexiPaymentCommand, value))
                {
                    return;
                }

                _calculateFlexiPaymentCommand = value;
                OnPropertyChanged(nameof(CalculateFlexiPaymentCommand));
            }
        }

        public string Amount
        {
            get
            {
                return _amount;
            }

            set
            {
                // With ordinal comparison, only a change in the exact characters raises a
                // notification.
                if (System.String.Equals(_amount, value, StringComparison.Ordinal))
                {
                    return;
                }

                _amount = value;
                OnPropertyChanged(nameof(Amount));
            }
        }

        public FlexiPaymentSimulatorPageViewModel(
            IApiManager apiManager,
            INavigationService navigationService,
            IPageDialogService dialogService) : base(apiManager)
        {
                _navigationService = navigationService;
                _pageDialogService = dialogService;
                NavPosition.Instance.CurrentPage = global::App.Models.AppPage.FlexiPaymentSimulatorPage;

                NextCommand = new DelegateCommand(NextAsync);
                CalculateFlexiPaymentCommand = new DelegateCommand(async () => await RunSafe(GetFlexiPlaymentList(), true));
        }

        public async Task GetFlexiPlaymentList()
        {
            IsBusy = true;

            var response = await ApiManager.GetFlexiPlaymentList();

            if (response.IsSuccessStatusCode)
            {
                var resp = await response.Content.ReadAsStringAsync();

                var dataToReview = await Task.Run(() => { return JsonConvert.DeserializeObject<RootObjectList<FlexiPayment>>(resp); });
                // Read in the current culture, as NextAsync checked it, so "1,500" is 1500 in English.
                var amountDou = Convert.ToDouble(Amount);

                foreach (var payment in dataToReview.Data)
                {
                    // The monthly client amount is the whole Amount split over the period, rounded
                    // to two places. With 600 and a period of 12 this gives 50, stored as the
                    // string "50" with no trailing zeros.
                    payment.ImportMensualClient = Math.Round((amountDou / payment.Period), 2).ToString();

                    var interest = payment.AnnualInterest / 100d;

                    // The commerce amount is Amount times the annual interest as a fraction, not
                    // divided by the period: 600 at an interest of 5 uses 0.05 and gives "30".
                    payment.ImportMensualCommerce = Convert.ToString(Math.Round(amountDou * interest, 2));
                }

                // The floor uses the unrounded monthly amount, so 600 over a period of 24 (25 a
                // month) is dropped. ToList copies the matches first, so Remove doesn't change
                // Data while the Where query is still reading it.
                var itemsToRemove = dataToReview.Data.Where(p => (amountDou / p.Period) < 30.05).ToList();

                foreach (var itemToRemove in itemsToRemove)
                    dataToReview.Data.Remove(itemToRemove);


                NavigationParameters parameters = new NavigationParameters
                {
                    { "data", new ObservableCollection<FlexiPayment>(dataToReview.Data) }
                };
                await _navigationService.NavigateAsync(new Uri("FlexiPaymentSimulatorResultPage", UriKind.Relative), parameters, false, true);

            }
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                await OnExpiredSession();
            }
            else
            {
                await _pageDialogService.DisplayAlertAsync("", Resx.AppResources.ServerMessageError, "Ok");
            }

            // This is reached after the navigation, the expired-session call or the alert, so the
            // busy flag clears for every status branch.
            IsBusy = false;
        }

        public async void NextAsync()
        {
            double number;

            // TryParse uses the current culture, as the calculation does.
            if (string.IsNullOrEmpty(Amount) || !double.TryParse(Amount, out number))
            {
                await _pageDialogService.DisplayAlertAsync("", Resx.AppResources.ValidAmount, "Ok");
            }
            else if (Convert.ToDouble(Amount) < 90.15)
            {
                // Amounts that parse but are below 90.15 get this alert and no calculation.
                await _pageDialogService.DisplayAlertAsync("", Resx.AppResources.FlexiPaymentAmountMinimunError, "Ok");
            }
            else
            {
                // The calculation runs only after both checks pass, and the command reads Amount
                // again rather than receiving the parsed value.
                CalculateFlexiPaymentCommand.Execute();
            }
        }
    }
}
