/*
 * Shows a technician profile that arrives ready-made through navigation; nothing is fetched here.
 * The constructor marks the shared NavPosition with the technician verification page, which is the
 * same value the search page sets.
 */
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using SyvaNix.Annotations;
using SyvaNix.Helpers;
using SyvaNix.Resx;
using SyvaNix.Services;
using SyvaNix.ViewModels;

namespace SyvaNix.ViewModel
{
    public class TechnicianPofilePageViewModel : BasePageViewModel, INavigationAware
    {
        #region Propiedades

        private Models.Technician _data;

        public Models.Technician Data
        {
            get { return _data; }
            set
            {
                if (Equals(_data, value))
                {
                    return;
                }
                _data = value;
                OnPropertyChanged();
            }
        }

        #endregion
        public TechnicianPofilePageViewModel(IApiManager apiManager,INavigationService navigationService, IPageDialogService dialogService) : base(apiManager)
        {
            _navigationService = navigationService;
            NavPosition.Instance.CurrentPage = global::App.Models.AppPage.VerifyTechnicion;
            _pageDialogService = dialogService;

        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("data"))
            {
                // The "as" cast sets Data to null if "data" holds another type; when the key is
                // absent, the previous Data stays.
                Data = parameters["data"] as Models.Technician;
            }
        }
    }
}
