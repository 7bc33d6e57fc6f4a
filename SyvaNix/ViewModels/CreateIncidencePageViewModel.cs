/*
 * View model for a page that either creates a new incidence or adds information to an existing
 * one. The constructor wires the commands and audio events, then loads the pickers right away:
 * incident types first, then TPV models once the types have loaded. Picker selections, the chosen
 * picture and the recorded audio are all written into one shared Incidence object. NextCommand
 * checks that object and posts it through ApiManager. OnNavigatedTo can switch the page into
 * add-more-info mode, which changes the title and sends the data to a different endpoint.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using SyvaNix.Helpers;
using SyvaNix.Model;
using SyvaNix.Models;
using SyvaNix.Resx;
using SyvaNix.Services;
using App.Models;
using Xamarin.Forms;


using Plugin.Media;
using Plugin.Media.Abstractions;
using DorleDex.ModelsPCL.Models;


namespace SyvaNix.ViewModels
{
    /// <summary>
    /// Extends BasePageViewModel, which provides the members used but not declared here:
    /// ApiManager, IsBusy, RunSafe, OnExpiredSession and the navigation and page dialog fields.
    /// INavigationAware lets Prism call OnNavigatedTo and OnNavigatedFrom when the page is shown or
    /// left.
    /// </summary>
    public class CreateIncidencePageViewModel : BasePageViewModel, INavigationAware
    {
        /// <summary>
        /// The player and the recorder get the same file name before each recording, so the player
        /// plays back the last recording and reads its bytes.
        /// </summary>
        private readonly IAudioPlayer _audioPlayerService;
        private readonly IAudioRecorder _audioRecorderService;
        private readonly IPageDialogService _dialogService;

        /// <summary>
        /// Each command and value property below follows one pattern: the setter returns early when
        /// the new value equals the current one, so bindings get PropertyChanged only on a real
        /// change.
        /// </summary>
        private DelegateCommand loadPickersDataCommand;
        public DelegateCommand LoadPickersDataCommand
        {
            get => loadPickersDataCommand;
            set
            {
                if (Equals(loadPickersDataCommand, value))
                {
                    return;
                }

                loadPickersDataCommand = value;
                RaisePropertyChanged(nameof(LoadPickersDataCommand));
            }
        }

        private DelegateCommand nextCommand;
        public DelegateCommand NextCommand
        {
            get => nextCommand;
            set
            {
                if (Equals(nextCommand, value))
                {
                    return;
                }

                nextCommand = value;
                RaisePropertyChanged(nameof(NextCommand));
            }
        }

        private DelegateCommand takePictureCommand;
        public DelegateCommand TakePictureCommand
        {
            get => takePictureCommand;
            set
            {
                if (Equals(takePictureCommand, value))
                {
                    return;
                }

                takePictureCommand = value;
                RaisePropertyChanged(nameof(TakePictureCommand));
            }
        }

        private DelegateCommand playAudioCommand;
        public DelegateCommand PlayAudioCommand
        {
            get => playAudioCommand;
            set
            {
                if (Equals(playAudioCommand, value))
                {
                    return;
                }

                playAudioCommand = value;
                RaisePropertyChanged(nameof(PlayAudioCommand));
            }
        }

        private DelegateCommand recordAudioCommand;
        public DelegateCommand RecordAudioCommand
        {
            get => recordAudioCommand;
            set
            {
                if (Equals(recordAudioCommand, value))
                {
                    return;
                }

                recordAudioCommand = value;
                RaisePropertyChanged(nameof(RecordAudioCommand));
            }
        }

        private DelegateCommand showRecordAudioCommand;
        public DelegateCommand ShowRecordAudioCommand
        {
            get => showRecordAudioCommand;
            set
            {
                if (Equals(showRecordAudioCommand, value))
                {
                    return;
                }

                showRecordAudioCommand = value;
                RaisePropertyChanged(nameof(ShowRecordAudioCommand));
            }
        }

        private DelegateCommand onRemoveImageCommand;
        public DelegateCommand OnRemoveImageCommand
        {
            get => onRemoveImageCommand;
            set
            {
                if (Equals(onRemoveImageCommand, value))
                {
                    return;
                }

                onRemoveImageCommand = value;
                RaisePropertyChanged(nameof(OnRemoveImageCommand));
            }
        }

        private DelegateCommand removeAudioCommand;
        public DelegateCommand RemoveAudioCommand
        {
            get => removeAudioCommand;
            set
            {
                if (Equals(removeAudioCommand, value))
                {
                    return;
                }

                removeAudioCommand = value;
                RaisePropertyChanged(nameof(RemoveAudioCommand));
            }
        }

        /// <summary>
        /// Filled from the incident-type endpoint by LoadPickersData. Each load assigns a new
        /// collection, so the picker is rebound rather than updated item by item.
        /// </summary>
        private ObservableCollection<IncidenceOrderType> incidenceOrderTypeList;
        public ObservableCollection<IncidenceOrderType> IncidenceOrderTypeList
        {
            get => incidenceOrderTypeList;
            set
            {
                if (Equals(this.IncidenceOrderTypeList, value))
                {
                    return;
                }

                this.incidenceOrderTypeList = value;
                this.RaisePropertyChanged(nameof(this.IncidenceOrderTypeList));
            }
        }

        /// <summary>
        /// Filled by LoadPModelTpvData, which runs only after the incident-type list has loaded
        /// successfully.
        /// </summary>
        private ObservableCollection<TpvModel> tpvModelList;
        public ObservableCollection<TpvModel> TpvModelList
        {
            get => tpvModelList;
            set
            {
                if (Equals(this.TpvModelList, value))
                {
                    return;
                }

                this.tpvModelList = value;
                this.RaisePropertyChanged(nameof(this.TpvModelList));
            }
        }

        /// <summary>
        /// Seconds elapsed in the current recording, as text. It is set to "0" on start and on
        /// stop, and rewritten on every tick of the one-second timer.
        /// </summary>
        private string timer;
        public string Timer
        {
            get => timer;
            set
            {
                if (string.Equals(timer, value, StringComparison.Ordinal))
                {
                    return;
                }

                timer = value;
                this.RaisePropertyChanged(nameof(this.Timer));
            }
        }

        private bool isPlaying;
        public bool IsPlaying
        {
            get => this.isPlaying;
            set
            {
                if (this.isPlaying == value) return;
                this.isPlaying = value;
                this.RaisePropertyChanged(nameof(this.IsPlaying));
            }
        }

        /// <summary>
        /// Set to true by the recorder's start event, not by RecordAudio itself. The one-second
        /// timer keeps running only while this stays true.
        /// </summary>
        private bool isRecording;
        public bool IsRecording
        {
            get => this.isRecording;
            set
            {
                if (this.isRecording == value) return;
                this.isRecording = value;
                this.RaisePropertyChanged(nameof(this.IsRecording));
            }
        }

        private bool audioRecordVisible;
        public bool AudioRecordVisible
        {
            get => audioRecordVisible;
            set
            {
                if (audioRecordVisible == value) return;
                audioRecordVisible = value;
                RaisePropertyChanged(nameof(AudioRecordVisible));
            }
        }

        /// <summary>
        /// Toggled by ShowRecordAudioCommand and cleared when a recording is stopped.
        /// </summary>
        private bool showRecordAudio;
        public bool ShowRecordAudio
        {
            get => showRecordAudio;
            set
            {
                if (showRecordAudio == value) return;
                showRecordAudio = value;
                RaisePropertyChanged(nameof(ShowRecordAudio));
            }
        }

        /// <summary>
        /// Also raises IsImageVisible, because that property is derived from this one and has no
        /// setter of its own.
        /// </summary>
        private ImageSource imageSelected;
        public ImageSource ImageSelected
        {
            get => imageSelected;
            set
            {
                if (Equals(imageSelected, value))
                {
                    return;
                }

                imageSelected = value;
                this.RaisePropertyChanged(nameof(this.IsImageVisible));
                this.RaisePropertyChanged(nameof(this.ImageSelected));
            }
        }

        public bool IsImageVisible => ImageSelected != null;

        /// <summary>
        /// Set once a recording has been stopped and its bytes stored, and cleared by RemoveAudio.
        /// </summary>
        private bool isAudioVisible;
        public bool IsAudioVisible
        {
            get => this.isAudioVisible;
            set
            {
                if (this.isAudioVisible == value) return;
                this.isAudioVisible = value;
                this.RaisePropertyChanged(nameof(this.IsAudioVisible));
            }
        }

        /// <summary>
        /// Re-evaluated when IsInAddMoreInfoMode changes, because that setter raises PageTitle.
        /// </summary>
        public string PageTitle => IsInAddMoreInfoMode ? AppResources.AddInfo : AppResources.CreateIncidence;

        /// <summary>
        /// Shared payload. The pickers, picture capture, audio recording and OnNavigatedTo all
        /// write into this one instance, which NextAsync or AddMoreInfoAsync then sends as it is.
        /// </summary>
        private Incidence incidence = new Incidence();

        public Incidence Incidence
        {
            get => incidence;
            set
            {
                if (Equals(incidence, value))
                {
                    return;
                }

                this.incidence = value;
                this.RaisePropertyChanged(nameof(this.Incidence));
            }
        }

        private bool isInAddMoreInfoMode;
        public bool IsInAddMoreInfoMode
        {
            get => isInAddMoreInfoMode;
            set
            {
                if (this.isInAddMoreInfoMode == value) return;
                this.isInAddMoreInfoMode = value;
                this.RaisePropertyChanged(nameof(this.PageTitle));
                this.RaisePropertyChanged(nameof(this.IsInAddMoreInfoMode));
            }
        }
        private IncidenceOrderType indicenceSelected;
        public IncidenceOrderType IndicenceSelected
        {
            get => indicenceSelected;
            set
            {
                if (Equals(indicenceSelected, value))
                {
                    return;
                }

                indicenceSelected = value;
                this.RaisePropertyChanged(nameof(this.IndicenceSelected));

                // The selected type's Id goes into both Incidencia and IncidenceType, so both
                // payload fields carry the same value.
                this.Incidence.Incidencia = indicenceSelected.Id;
                this.Incidence.IncidenceType = indicenceSelected.Id;
            }
        }

        private TpvModel _tpvModelListSelected;
        public TpvModel TpvModelListSelected
        {
            get => _tpvModelListSelected;
            set
            {
                if (Equals(_tpvModelListSelected, value))
                {
                    return;
                }

                _tpvModelListSelected = value;
                this.RaisePropertyChanged(nameof(this.TpvModelListSelected));
                // Only the Id of the chosen TPV model is stored in the payload.
                Incidence.ModelTpv = _tpvModelListSelected.Id;
            }
        }

        /// <summary>
        /// Takes two IPageDialogService parameters: dialogService is kept in _dialogService and
        /// pageDialogService in _pageDialogService.
        /// </summary>
        public CreateIncidencePageViewModel(IApiManager apiManager,
            INavigationService navigationService,
            IPageDialogService dialogService,
            IAudioPlayer audioPlayerService,
            IAudioRecorder audioRecorderService
            , IPageDialogService pageDialogService)
            : base(apiManager)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _audioPlayerService = audioPlayerService;
            _audioRecorderService = audioRecorderService;
            _dialogService = dialogService;
            // Marks MyIncidences as the current page on the shared NavPosition.Instance.
            NavPosition.Instance.CurrentPage = AppPage.MyIncidences;
            this.NextCommand = new DelegateCommand(async () =>
            {
                // In add-more-info mode the incidence already exists, so the completeness check is
                // skipped and only the extra info is sent.
                if (this.IsInAddMoreInfoMode)
                {
                    await RunSafe(AddMoreInfoAsync());
                    return;
                }
                // A new incidence needs a TPV model, an incidence type and a non-empty
                // description, while the picture and audio are optional. For example, with both
                // pickers set but an empty description, the incomplete-data alert is still shown.
                if(this.TpvModelListSelected == null || this.IndicenceSelected == null || string.IsNullOrEmpty(this.Incidence.Description))
                {
                    await _dialogService.DisplayAlertAsync("", AppResources.DataIncompleteMesssage, "Ok");
                    return;
                }
               await RunSafe(NextAsync());
            });

            // TakePicture catches its own exceptions, so it is awaited directly rather than
            // through RunSafe.
            this.TakePictureCommand = new DelegateCommand(async () =>
            {
                await TakePicture();
            });

            this.LoadPickersDataCommand = new DelegateCommand(async () =>
            {
               await RunSafe(LoadPickersData());
            });

            RecordAudioCommand = new DelegateCommand(RecordAudio);
            PlayAudioCommand = new DelegateCommand(PlayAudio);
            ShowRecordAudioCommand = new DelegateCommand(() =>
            {
                ShowRecordAudio = !ShowRecordAudio;
            });

            OnRemoveImageCommand = new DelegateCommand(RemoveImage);
            RemoveAudioCommand = new DelegateCommand(RemoveAudio);

            // When playback ends on its own, IsPlaying is reset, so the next PlayAudio call starts
            // playback instead of stopping it.
            audioPlayerService.OnPlayCompleted += (sender, e) =>
            {
                _audioPlayerService.StopAudio();
                IsPlaying = false;
            };

            // Each recording start gets its own seconds counter, starting at zero. The timer ticks
            // once a second, so after three ticks Timer reads "3". The callback returns
            // IsRecording, so once RecordAudio sets it to false the next tick ends the timer.
            audioRecorderService.OnStartRecordingEvent += (sender, e) =>
            {
                int seconds = 0;
                Timer = "0";
                IsRecording = true;
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    seconds++;
                    Timer = seconds.ToString();
                    return this.IsRecording;
                });
            };

            // Picker data starts loading as soon as the view model is built, before OnNavigatedTo
            // has run.
            LoadPickersDataCommand.Execute();
        }

        /// <summary>
        /// Loads the incident types, then the TPV models. A 401 response calls OnExpiredSession,
        /// and any other failure shows the server error alert. It returns at once while IsBusy is
        /// set, but does not set IsBusy itself.
        /// </summary>
        public async Task LoadPickersData()
        {
            if (IsBusy)
                return;
            var response = await ApiManager.GetIncidentListType();
            
            if (response.IsSuccessStatusCode)
            {
                var strJson = await response.Content.ReadAsStringAsync();
                // Deserialization runs on a worker thread through Task.Run. Only the Data list of
                // the wrapper becomes the picker collection.
                RootObjectList<IncidenceOrderType> json = await Task.Run(() => JsonConvert.DeserializeObject<RootObjectList<IncidenceOrderType>>(strJson));
                this.IncidenceOrderTypeList = new ObservableCollection<IncidenceOrderType>(json.Data);
                // The TPV request is made only on this success branch, so a failed type request
                // leaves TpvModelList unloaded.
                await this.LoadPModelTpvData();
            }
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                await OnExpiredSession();
            }
            else
            {
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
            }
            
        }

        /// <summary>
        /// Uses the same request, decode and error handling as LoadPickersData, this time for the
        /// TPV model list. It has no IsBusy check of its own.
        /// </summary>
        public async Task LoadPModelTpvData()
        {
            var response = await ApiManager.GetTPVList();

            if (response.IsSuccessStatusCode)
            {
                var strJson = await response.Content.ReadAsStringAsync();
                RootObjectList<TpvModel> json = await Task.Run(() => JsonConvert.DeserializeObject<RootObjectList<TpvModel>>(strJson));
                this.TpvModelList = new ObservableCollection<TpvModel>(json.Data);
            }
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                await OnExpiredSession();
            }
            else
            {
                await _dialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
            }
        }

        /// <summary>
        /// Hides the audio player and clears the audio bytes, so a removed recording is not sent
        /// with the incidence.
        /// </summary>
        public void RemoveAudio()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            IsAudioVisible = false;
            Incidence.Audio = null;
           
            IsBusy = false;
        }

        /// <summary>
        /// Clearing ImageSelected also hides the image through IsImageVisible. Incidence.Image is
        /// cleared so the picture is not sent.
        /// </summary>
        public void RemoveImage()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            ImageSelected = null;
            Incidence.Image = null;
            IsBusy = false;
        }


        /// <summary>
        /// Sends the incidence whose PID was set in OnNavigatedTo. On success it shows a
        /// confirmation and navigates back; on 401 it calls OnExpiredSession; otherwise it shows
        /// the server error. IsBusy is held for the whole request, so a second tap during the call
        /// returns at once.
        /// </summary>
        public async Task AddMoreInfoAsync()
        {
            if (IsBusy)
                return;
            IsBusy = true;
           

            var response = await ApiManager.AddIncidenceMoreInfoAsync(Incidence);

            if (response.IsSuccessStatusCode)
            {
                // The alert uses a fixed title string together with the localized update
                // confirmation.
                await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.CorrectIncidenceUpdate, "Ok");
                await _navigationService.GoBackAsync();
            }
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                await OnExpiredSession();
            }
            else
            {
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
            }
            IsBusy = false;
        }


        /// <summary>
        /// Creates the incidence from the current payload. On success it decodes the response and
        /// shows the PID of the new incidence in the confirmation before going back.
        /// </summary>
        public async Task NextAsync()
        {
            if (IsBusy)
                return;
            IsBusy = true;


            var response = await ApiManager.CreateIncidence(Incidence);

            if (response.IsSuccessStatusCode)
            {
                var strJson = await response.Content.ReadAsStringAsync();
                RootObject<CreateIncidenceResponse> json = await Task.Run(() => JsonConvert.DeserializeObject<RootObject<CreateIncidenceResponse>>(strJson));
                // The message is the localized created text, a space, then the PID; for PID 123 it
                // ends in " 123".
                await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.CorrectIncidenceCreated + " " + json.Data.Incidence.PID, "Ok");
                await _navigationService.GoBackAsync();
            }
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                await OnExpiredSession();
            }
            else
            {
                await _dialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
            }
            IsBusy = false;
        }
        /// <summary>
        /// Asks the user to choose camera or gallery, gets a small photo at compression quality 50,
        /// then shows it and stores its bytes in Incidence.Image. Any exception ends in the
        /// gallery-access alert, whichever source was chosen.
        /// </summary>
        private async Task TakePicture()
        {
            string action;
            try
            {
                action = await Application.Current.MainPage.DisplayActionSheet(AppResources.SelectImages, "OK", null,
                        AppResources.Camera, AppResources.Gallery);

                MediaFile file = null;
                // A null action means the sheet was dismissed without a choice.
                if (action == null)
                {
                    //No option selected, finish task
                    return;
                }
                if (action == AppResources.Camera)
                {

                    // The camera path initializes the media plugin before checking camera
                    // availability and take-photo support.
                    await CrossMedia.Current.Initialize();
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.AccessCameraError, "Ok");
                        return;
                    }



                    file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
                    {
                        CompressionQuality = 50,
                        PhotoSize = PhotoSize.Small,
                        CustomPhotoSize = 20
                    });
                }
                else if (action == AppResources.Gallery)
                {
                    // The gallery path checks only whether picking a photo is supported.
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.AccessGalleryError, "Ok");
                        return;
                    }
                    file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                    {
                        CompressionQuality = 50,
                        PhotoSize = PhotoSize.Small,
                        CustomPhotoSize = 20
                    });
                }

                // Reached with no file when the camera or picker was cancelled, or when the sheet
                // returned its "OK" cancel button, which matches neither option.
                if (file == null)
                    return;
                // The image source opens the file stream lazily, when the view asks for the image.
                this.ImageSelected = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();
                    file.Dispose();
                    return stream;
                });
                // The photo bytes are copied through a MemoryStream into an array, so the payload
                // holds its own copy of the image data.
                using (var memStream = new MemoryStream())
                using (var photo = file.GetStream())
                {
                    photo.CopyTo(memStream);
                    Incidence.Image = memStream.ToArray();
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.AccessGalleryError, "Ok");
            }

        }


        /// <summary>
        /// Works as a start/stop toggle. Starting picks a fresh GUID file name and gives it to both
        /// the recorder and the player, so each recording goes to a new file that the player then
        /// reads. Stopping resets Timer, hides the record panel, clears IsRecording (which ends the
        /// tick timer), shows the player and stores the recorded bytes in Incidence.Audio.
        /// </summary>
        private void RecordAudio()
        {
            if (IsRecording)
            {
                _audioRecorderService.StopRecord();
                Timer = "0";
                // The chained assignment sets IsRecording to false first, then sets
                // ShowRecordAudio to the same false.
                this.ShowRecordAudio = this.IsRecording = false;
                IsAudioVisible = true;
                Incidence.Audio = _audioPlayerService.GetAudioData();
                return;
            }

            var audioFileName = Guid.NewGuid().ToString();
            _audioRecorderService.AudioFileName = audioFileName;
            _audioPlayerService.AudioFileName = audioFileName;
            _audioRecorderService.StartRecord();
        }

        /// <summary>
        /// Toggle: plays when idle, stops when playing, then flips IsPlaying. OnPlayCompleted sets
        /// it back to false when playback ends by itself.
        /// </summary>
        private void PlayAudio()
        {
            if (!IsPlaying)
            {
                _audioPlayerService.PlayAudio();
            }
            else
            {
                _audioPlayerService.StopAudio();
            }

            this.IsPlaying = !this.IsPlaying;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
           
        }

        /// <summary>
        /// Prism passes the navigation parameters here. With type "moreInfo", the page switches to
        /// add-more-info mode, which changes the title and the path NextCommand takes, and it takes
        /// the PID from the IncidenceOrder passed under "data". Any other type, or none, keeps
        /// create mode.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if(parameters.ContainsKey("type") && parameters["type"].ToString() == "moreInfo")
            {
                this.IsInAddMoreInfoMode = true;
                this.Incidence.PID = (parameters["data"] as IncidenceOrder).Pid;
            }
        }
    }
}
