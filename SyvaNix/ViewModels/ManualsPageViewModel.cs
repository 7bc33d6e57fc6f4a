/*
 * Shows tutorial manuals fetched from the API and filters them by model. DoRetrieveData, run by
 * GetTrainingListCommand, fills two copies of the list: TrainingOriginalList stays whole and is
 * the source each filter is taken from, while TrainingList is what the page shows. The picker
 * offers All first, then each distinct ModelTpvName, and choosing an entry rebuilds TrainingList
 * from the original. Selecting a manual in the list opens its Url outside the app.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using SyvaNix.Services;
using App.Models;
using Newtonsoft.Json;
using SyvaNix.Models;
using System.Collections.ObjectModel;
using System.Linq;
using SyvaNix.Model;
using SyvaNix.Helpers;
using SyvaNix.Resx;
using Plugin.Settings;
using System.Net;
using ViewModels;

namespace SyvaNix.ViewModels
{
    public class ManualsPageViewModel : BasePageViewModel
    {
        #region Properties
        DelegateCommand _getTrainingListCommand;
        public DelegateCommand GetTrainingListCommand
        {
            get => _getTrainingListCommand;
            set => SetProperty(ref _getTrainingListCommand, value);
        }

        private ObservableCollection<TutorialViewModel> _trainingList;
        public ObservableCollection<TutorialViewModel> TrainingList
        {
            get => _trainingList;
            set => SetProperty(ref _trainingList, value);
        }

        private ObservableCollection<TutorialViewModel> _trainingOriginalList;
        public ObservableCollection<TutorialViewModel> TrainingOriginalList
        {
            get => _trainingOriginalList;
            set => SetProperty(ref _trainingOriginalList, value);
        }

        /// <summary>
        /// Built as All followed by each distinct model name; for example, manuals with models A, B
        /// and A give All, A and B.
        /// </summary>
        private ObservableCollection<string> _modelTypePickerList;
        public ObservableCollection<string> ModelTypePickerList
        {
            get => _modelTypePickerList;
            set => SetProperty(ref _modelTypePickerList, value);
        }

        private String _modelTypePickerSelected;
        public string ModelTypePickerSelected
        {
            get => _modelTypePickerSelected;
            set
            {
                if (string.Equals(_modelTypePickerSelected, value, StringComparison.Ordinal)) return;
                // Null and "-1" are refused. The else branch re-assigns the current value, which
                // the equality check turns into a no-op, so the selection and the list stay as
                // they were.
                if (value != null && value != "-1")
                {

                    _modelTypePickerSelected = value;
                    OnPropertyChanged();

                    // This needs TrainingOriginalList to be filled. Before DoRetrieveData it is
                    // null, and building the collection from it throws.
                    if (value == AppResources.All)
                    {
                        TrainingList = new ObservableCollection<TutorialViewModel>(TrainingOriginalList);
                    }
                    else
                    {
                        // The match on ModelTpvName is exact and case-sensitive.
                        TrainingList = new ObservableCollection<TutorialViewModel>(TrainingOriginalList.Where(p => p.ModelTpvName == value));
                    }
                }
                else
                {
                    ModelTypePickerSelected = _modelTypePickerSelected;

                }
            }
        }

        private bool _trainigListViewVisible;
        public bool TrainingListViewVisible
        {
            get { return _trainigListViewVisible; }
            set
            {

                if (_trainigListViewVisible == value)
                    return;

                _trainigListViewVisible = value; OnPropertyChanged();
            }
        }


        private TutorialViewModel trainingSelectedFromTrainingList;
        public TutorialViewModel TrainingSelectedFromTrainingList
        {
            get => trainingSelectedFromTrainingList;
            set
            {
                if (object.Equals(trainingSelectedFromTrainingList, value)) { return; }
                // Tapping a manual opens its Url outside the app. Null is stored without effect, so
                // the list can clear its selection and the same manual be tapped again.
                trainingSelectedFromTrainingList = value;
                OnPropertyChanged();
                if (value != null)
                {
                    showTrainingDetails(value);
                }
            }
        }


        #endregion


        public ManualsPageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService)
            : base(apiManager)
        {
            _navigationService = navigationService;
            _pageDialogService = dialogService;

            NavPosition.Instance.CurrentPage = AppPage.Training;

            GetTrainingListCommand = new DelegateCommand(async () =>
            {
                // enableIsBusy is false. DoRetrieveData clears IsBusy itself once a response has
                // been handled.
                await RunSafe(DoRetrieveData(), enableIsBusy: false);
            });
        }


        /// <summary>
        /// Replaces both lists and the picker on each successful call. A 401 goes to
        /// OnExpiredSession, and any other failure status shows the server error without touching
        /// the current data.
        /// </summary>
        public async Task DoRetrieveData()
        {
            try
            {
                var response = await ApiManager.GetTutorialList();

                if (response.IsSuccessStatusCode)
                {
                    string resp = await response.Content.ReadAsStringAsync();

                    RootObjectList<TutorialViewModel> data = await Task.Run(() => JsonConvert.DeserializeObject<RootObjectList<TutorialViewModel>>(resp));

                    TrainingList = new ObservableCollection<TutorialViewModel>(data.Data);
                    TrainingOriginalList = new ObservableCollection<TutorialViewModel>(data.Data);

                    ModelTypePickerList = new ObservableCollection<string>(TrainingList.Select(p => p.ModelTpvName).Distinct());
                    ModelTypePickerList.Insert(0, AppResources.All);

                    // Setting an empty string first makes the next assignment differ from the old
                    // value. Selecting All then rebuilds TrainingList from the new data even when
                    // All was already selected; for that moment the empty string filters to
                    // manuals with an empty model name.
                    ModelTypePickerSelected = string.Empty;
                    ModelTypePickerSelected = ModelTypePickerList.First();

                    // This is computed after All has been applied, so it reflects the full list.
                    TrainingListViewVisible = TrainingList != null && TrainingList.Count > 0;
                }
                else
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    await OnExpiredSession();
                else
                    await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");

                IsBusy = false;
            }
            catch (Exception)
            {
                // Rethrows unchanged, so failures reach the task handed to RunSafe and IsBusy is
                // not cleared here.
                throw;
            }

        }

        void showTrainingDetails(TutorialViewModel data)
        {
            try
            {
                // A null or malformed Url throws in the Uri constructor and is caught below, so
                // the tap does nothing.
                Device.OpenUri(new Uri(data.Url));
            }
            catch (Exception exce)
            {
            }

        }
    }
}
