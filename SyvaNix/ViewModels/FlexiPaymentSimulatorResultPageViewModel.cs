/*
 * Displays the flexible-payment simulation rows passed in by navigation and lets the user share
 * them as text. OnNavigatedTo takes the list from the "data" parameter and fills each row's
 * TpvCodeString for display. OnShareResults later walks the same list, builds one line per row and
 * passes the text to the platform share service resolved through DependencyService. Sharing
 * therefore relies on OnNavigatedTo having supplied the list first.
 */
namespace SyvaNix.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using DorleDex.ModelsPCL.Models;
    using Prism.Commands;
    using Prism.Navigation;
    using Prism.Services;
    using Resx;
    using Services;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using SyvaNix.Helpers;

    /// <summary>
    /// Flexi payment simulator result page view model.
    /// </summary>
    public class FlexiPaymentSimulatorResultPageViewModel : BasePageViewModel, INavigationAware
    {
        private DelegateCommand onShareResultsCommand;
        private ObservableCollection<Models.FlexiPayment> flexiPaymentList;

        /// <summary>
        /// Gets or sets the flexi payment list.
        /// </summary>
        /// <value>The flexi payment list.</value>
        public ObservableCollection<Models.FlexiPayment> FlexiPaymentList
        {
            get => flexiPaymentList;
            set
            {
                if (Equals(FlexiPaymentList, value))
                {
                    return;
                }

                flexiPaymentList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the on share results command.
        /// </summary>
        /// <value>The on share results command.</value>
        public DelegateCommand OnShareResultsCommand
        {
            get => onShareResultsCommand;
            set
            {
                if (Equals(onShareResultsCommand, value))
                {
                    return;
                }

                onShareResultsCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:SyvaNix.ViewModels.FlexiPaymentSimulatorResultPageViewModel"/> class.
        /// </summary>
        /// <param name="apiManager">Api manager.</param>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="dialogService">Dialog service.</param>
        public FlexiPaymentSimulatorResultPageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService) 
        :base(apiManager)
        {
            _navigationService = navigationService;
            _pageDialogService = dialogService;

            // Records this page as the current one in the shared NavPosition singleton.
            NavPosition.Instance.CurrentPage = global::App.Models.AppPage.FlexiPaymentsSimulatorResult;

            // Wrapped in RunSafe, which runs the sharing task.
            OnShareResultsCommand = new DelegateCommand(async () => { await RunSafe(OnShareResults()); });
        }

        /// <summary>
        /// Ons the share results.
        /// </summary>
        /// <returns>The share results.</returns>
        public async Task OnShareResults()
        {
            // Sets IsBusy while the text is built, but never checks it first, so a repeated tap
            // builds and shares the text again.
            IsBusy = true;

            var shareable = DependencyService.Get<IShareable>();
            // Starts with the localized header and a line break. Each row then adds its period,
            // TPV code, annual interest with a percent sign, monthly client fee and merchant total
            // interest.
            var textShare = $"{AppResources.FlexiPaymentSimulation}: \n";

            foreach (var flexiPayment in FlexiPaymentList)
            {
                // Each pass rebuilds textShare from the previous text plus one new line ending in
                // "\n". The amounts are strings, so any "$" is removed and "€" is put in front:
                // "$12.50" becomes "€12.50".
                textShare = string.Format("{0} {1} - {2}:{3} - {4}% - {5}:: {6} - {7}: {8} \n",
                    textShare ,
                    flexiPayment.PeriodText,
                    AppResources.CodeOnTPV,
                    flexiPayment.TpvCode,
                    flexiPayment.AnnualInterest,
                    AppResources.MonthlyFee,
                    string.Format("€{0:N}", flexiPayment.ImportMensualClient.Replace("$","")),
                    AppResources.TotalInterestTrade,
                    string.Format("€{0:N}", flexiPayment.ImportMensualCommerce.Replace("$", "")));

            }

            // Hands the finished text to the platform implementation of IShareable.
            shareable.OpenShareIntent(textShare);


            IsBusy = false;
        }

        /// <summary>
        /// Ons the navigated from.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Ons the navigated to.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Without a "data" parameter the list stays unset and no labels are built.
            if (parameters.ContainsKey("data"))
            {
                FlexiPaymentList = parameters["data"] as ObservableCollection<Models.FlexiPayment>;

                // Builds a display label for each row: a TpvCode of 7 yields the TpvCode resource
                // text, a space and 7.
                FlexiPaymentList.ForEach(x =>
                {
                    x.TpvCodeString = $"{AppResources.TpvCode} {x.TpvCode.ToString()}";
                });
            }
        }
    }
}
