/*
 * Looks up a technician by the code typed into TechCode and, when one is found, opens the profile
 * page with the Technician object under "data". OnSearchCommand rejects a null or empty code with
 * an alert before calling OnSearch through RunSafe; a code made only of spaces passes this check.
 * OnSearch returns early while IsBusy is set, then acts on the response: success navigates, 404
 * reports that no technician was found, 401 ends the session, and anything else shows the server
 * error.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using SyvaNix.Annotations;
using SyvaNix.Helpers;
using SyvaNix.Model;
using SyvaNix.Resx;
using SyvaNix.Services;
using SyvaNix.ViewModels;

namespace SyvaNix.ViewModel
{
    public class ValidateTechnicianPageViewModel : BasePageViewModel
    {

        #region Propiedades

        DelegateCommand onSearchCommand;

        public DelegateCommand OnSearchCommand
        {
            get { return onSearchCommand; }
            set
            {
                if (Equals(onSearchCommand, value))
                {
                    return;
                }
                onSearchCommand = value;
                OnPropertyChanged("OnSearchCommand");
            }
        }
        
        bool _isListVisible = true;
        public bool IsListVisible
        {
            get { return _isListVisible; }
            set
            {
                if (_isListVisible == value)
                {
                    return;
                }
                _isListVisible = value;
                OnPropertyChanged();
            }
        }

        string techCode;
        public string TechCode
        {
            get { return techCode; }
            set
            {
                if (string.Equals(techCode, value, StringComparison.Ordinal))
                {
                    return;
                }
                techCode = value;
                OnPropertyChanged();
            }
        }
        
        #endregion

        public ValidateTechnicianPageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService) : base(apiManager)
        {
            _navigationService = navigationService;
            _pageDialogService = dialogService;
            NavPosition.Instance.CurrentPage = global::App.Models.AppPage.VerifyTechnicion;
            OnSearchCommand = new DelegateCommand(async () =>
            {
                if (string.IsNullOrEmpty(TechCode))
                {
                   await _pageDialogService.DisplayAlertAsync("",AppResources.EnterTechnicionTecnician , "Ok");
                }
                else
                {
                    await RunSafe(OnSearch(), true);
                }
            });
        }

        public async Task OnSearch()
        {
            if (IsBusy)
            {
                return;
            }
            // IsBusy stays set across the request and the navigation, so repeated searches return
            // early; it is cleared only after the chosen branch below has finished.
            IsBusy = true;
            var resp = await ApiManager.GetTechnicianById(TechCode);
            if (resp.IsSuccessStatusCode)
            {
                string contents = await resp.Content.ReadAsStringAsync();
                // The body is parsed off the UI thread, and only its Data value, a Technician, is
                // passed on; the profile page reads it back under the same "data" key.
                var obj = await Task.Run(() => JsonConvert.DeserializeObject<RootObject<Models.Technician>>(contents));
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("data",obj.Data);
                
                await _navigationService.NavigateAsync(new Uri("TechnicianPofilePage", UriKind.Relative), parameters,false,true);
            }
            else if (resp.StatusCode == HttpStatusCode.NotFound)
            {
                await _pageDialogService.DisplayAlertAsync("", AppResources.NotTechnicFound, "Ok");
            }
            else if (resp.StatusCode == HttpStatusCode.Unauthorized)
            {
                await OnExpiredSession();
            }
            else
            {
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
            }
            IsBusy = false;
        }
    }
}
