/*
 * Holds the single FAQ entry that the detail page shows, taken from the navigation parameters when
 * the page is reached. The list page puts the entry under the "data" key, and Data raises a change
 * notification so the bound view refreshes.
 */
using Prism.Navigation;
using Prism.Services;

using SyvaNix.Services;
using SyvaNix.ViewModels;
using SyvaNix.Helpers;
using SyvaNix.Model;
using ViewModels;

namespace SyvaNix.ViewModel
{
    public class FAQDetailPageViewModel : BasePageViewModel, INavigationAware
    {
        private FaqViewModel _data;
        public FaqViewModel Data
        {
            get
            {
                return _data;
            }

            set
            {
                if (Equals(_data, value))
                {
                    return;
                }

                _data = value;
                OnPropertyChanged(nameof(Data));
            }
        }

        public FAQDetailPageViewModel(
            IApiManager apiManager,
            INavigationService navigationService,
            IPageDialogService dialogService) : base(apiManager)
        {
                _navigationService = navigationService;
                _pageDialogService = dialogService;
                NavPosition.Instance.CurrentPage = global::App.Models.AppPage.FAQPage;

        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("data"))
            {
                // The as cast leaves Data null when the value isn't a FaqViewModel; without the
                // key, Data keeps its previous value.
                Data = parameters["data"] as FaqViewModel;
            }
        }
    }
}
