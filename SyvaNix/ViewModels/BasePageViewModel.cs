using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using SyvaNix.Helpers;
using SyvaNix.Services;

namespace SyvaNix.ViewModels
{
    /// <summary>
    /// Base of every page view model: the API, the busy flag, safe command runs and the way back
    /// to the introduction page when the server ends the session.
    /// </summary>
    public class BasePageViewModel : BindableBase
    {
        protected INavigationService _navigationService;
        protected IPageDialogService _pageDialogService;

        public BasePageViewModel(IApiManager apiManager)
        {
            ApiManager = apiManager;
        }

        protected IApiManager ApiManager { get; }

        bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Awaits the task with the busy flag and the loading state on; an exception shows the
        /// generic error instead of reaching the caller.
        /// </summary>
        public async Task RunSafe(Task task, bool enableIsBusy = true, string loadingMessage = null)
        {
            if (enableIsBusy)
            {
                IsBusy = true;
                UserDialogs.Instance.ShowLoading(loadingMessage);
            }
            try
            {
                await task;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                await UserDialogs.Instance.AlertAsync(Config.ErrorUnknownMessage, Config.AppName, "Ok");
            }
            finally
            {
                if (enableIsBusy)
                {
                    IsBusy = false;
                    UserDialogs.Instance.HideLoading();
                }
            }
        }

        /// <summary>
        /// Forgets the token and starts over at the introduction page, which hands the
        /// notification uri on to the sign-in.
        /// </summary>
        public async Task OnExpiredSession(string uri = null)
        {
            Settings.Token = string.Empty;
            var parameters = new NavigationParameters
            {
                { "sessionExpired", true },
                { "uri", uri }
            };
            await _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/NavigationPage/IntroductionPage", UriKind.Absolute), parameters);
        }
    }
}
