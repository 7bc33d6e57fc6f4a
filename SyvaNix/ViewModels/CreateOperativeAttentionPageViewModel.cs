/*
 * Backs a page where the user either files a new operative attention request or, when opened with
 * type "moreInfo", adds a description to an existing ticket. OnNavigatedTo picks the mode. In
 * create mode it loads the terminal, reason and ticket-type picker lists from the API; in
 * add-more-info mode it copies ids from the navigation parameter. Picker choices, a photo and a
 * recorded audio clip are written into the shared Incidence object as the user works. NextAsync
 * then sends either the whole Incidence or only its description and ticket id, and after a success
 * alert opens the ticket detail page or goes back.
 */
namespace SyvaNix.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using DorleDex.ModelsPCL.Models;
    using Newtonsoft.Json;
    using Plugin.Media;
    using Plugin.Media.Abstractions;
    using Prism.Commands;
    using Prism.Navigation;
    using Prism.Services;
    using Resx;
    using Services;
    using global::ViewModels;
    using Xamarin.Forms;
    using SyvaNix.Helpers;
    using SyvaNix.Model;
    using SyvaNix.Models;

    /// <summary>
    /// Create operative attention page view model.
    /// </summary>
    public class CreateOperativeAttentionPageViewModel : BasePageViewModel, INavigationAware
    {
        /// <summary>
        /// The player and recorder are given the same file name for each recording in RecordAudio,
        /// so playback uses the clip the recorder just wrote; their events are subscribed in the
        /// constructor.
        /// </summary>
        private IAudioPlayer _audioPlayerService;
        private IAudioRecorder _audioRecorderService;
        /// <summary>
        /// Used only for the incomplete-data alert in NextCommand; every other alert goes through
        /// _pageDialogService, which the constructor sets from its last parameter.
        /// </summary>
        private IPageDialogService _dialogService;

        /// <summary>
        /// Each command is created once in the constructor; the setters below raise PropertyChanged
        /// only when a different instance is assigned.
        /// </summary>
        private DelegateCommand loadPickersDataCommand;
        private DelegateCommand nextCommand;
        private DelegateCommand takePictureCommand;
        private DelegateCommand playAudioCommand;
        private DelegateCommand recordAudioCommand;
        private DelegateCommand showRecordAudioCommand;
        private DelegateCommand onRemoveImageCommand;
        private DelegateCommand removeAudioCommand;

        /// <summary>
        /// Picker sources that LoadPickersData replaces as whole new collections, so bindings learn
        /// of the change through PropertyChanged rather than collection events.
        /// </summary>
        private ObservableCollection<TechnicalAttentionReasonViewModel> reasonList;
        private ObservableCollection<Terminal> tpvModelList;
        private ObservableCollection<TipoTicket> listTicket;

        /// <summary>
        /// Elapsed recording seconds as text. It is reset to "0" when a recording starts and stops,
        /// and raised by one each second by the timer started in the recorder's start event.
        /// </summary>
        private string timer;
        private bool isPlaying;
        private bool isRecording;
        private bool audioRecordVisible;
        /// <summary>
        /// Shows or hides the recording panel; ShowRecordAudioCommand flips it and stopping a
        /// recording sets it back to false.
        /// </summary>
        private bool showRecordAudio;
        /// <summary>
        /// Set only by OnNavigatedTo for a "moreInfo" type. It changes the check in NextCommand,
        /// the API call in NextAsync and the success message shown.
        /// </summary>
        private bool isInAddMoreInfoMode;
        private ImageSource imageSelected;

        private TechnicalAttentionReasonViewModel reasonListSelected;
        private Terminal _tpvModelListSelected;
        private TipoTicket _listTicketSelected;
        private bool isAudioVisible;
        /// <summary>
        /// Collects everything NextAsync sends: ReasonId, ModelId and TicketId through the
        /// selection setters, ImageFile from TakePicture and AudioFile from RecordAudio.
        /// Description is read here but never set by this class.
        /// </summary>
        private TechnicalAttention incidence = new TechnicalAttention();

        /// <summary>
        /// Gets or sets the load pickers data command.
        /// </summary>
        /// <value>The load pickers data command.</value>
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
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the next command.
        /// </summary>
        /// <value>The next command.</value>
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
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the take picture command.
        /// </summary>
        /// <value>The take picture command.</value>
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
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the play audio command.
        /// </summary>
        /// <value>The play audio command.</value>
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
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the record audio command.
        /// </summary>
        /// <value>The record audio command.</value>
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
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the show record audio command.
        /// </summary>
        /// <value>The show record audio command.</value>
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
                OnPropertyChanged();
            }
        }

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
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the remove audio command.
        /// </summary>
        /// <value>The remove audio command.</value>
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
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the reason list.
        /// </summary>
        /// <value>The reason list.</value>
        public ObservableCollection<TechnicalAttentionReasonViewModel> ReasonList
        {
            get => reasonList;
            set
            {
                if (Equals(ReasonList, value))
                {
                    return;
                }

                reasonList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the tpv model list.
        /// </summary>
        /// <value>The tpv model list.</value>
        public ObservableCollection<Terminal> TpvModelList
        {
            get => tpvModelList;
            set
            {
                if (Equals(TpvModelList, value))
                {
                    return;
                }

                tpvModelList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the list ticket.
        /// </summary>
        /// <value>The list ticket.</value>
        public ObservableCollection<TipoTicket> ListTicket
        {
            get => listTicket;
            set
            {
                if (Equals(ListTicket, value))
                {
                    return;
                }

                listTicket = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the timer.
        /// </summary>
        /// <value>The timer.</value>
        public string Timer
        {
            get => timer;
            set
            {
                if (string.Equals(timer, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                timer = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is playing.
        /// </summary>
        /// <value><c>true</c> if this instance is playing; otherwise, <c>false</c>.</value>
        public bool IsPlaying
        {
            get => this.isPlaying;
            set
            {
                if (this.isPlaying == value)
                {
                    return;
                }

                this.isPlaying = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is recording.
        /// </summary>
        /// <value><c>true</c> if this instance is recording; otherwise, <c>false</c>.</value>
        public bool IsRecording
        {
            get => this.isRecording;
            set
            {
                if (this.isRecording == value)
                {
                    return;
                }

                this.isRecording = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is audio record visible.
        /// </summary>
        /// <value><c>true</c> if this instance is audio record visible; otherwise, <c>false</c>.</value>
        public bool AudioRecordVisible
        {
            get => audioRecordVisible;
            set
            {
                if (audioRecordVisible == value)
                {
                    return;
                }

                audioRecordVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is show record audio.
        /// </summary>
        /// <value><c>true</c> if this instance is show record audio; otherwise, <c>false</c>.</value>
        public bool ShowRecordAudio
        {
            get => showRecordAudio;
            set
            {
                if (showRecordAudio == value)
                {
                    return;
                }

                showRecordAudio = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is in add more info mode.
        /// </summary>
        /// <value><c>true</c> if this instance is in add more info mode; otherwise, <c>false</c>.</value>
        public bool IsInAddMoreInfoMode
        {
            get => isInAddMoreInfoMode;
            set
            {
                if (isInAddMoreInfoMode == value)
                {
                    return;
                }

                isInAddMoreInfoMode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the image selected.
        /// </summary>
        /// <value>The image selected.</value>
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
                // IsImageVisible is derived from ImageSelected and has no setter, so its change is
                // raised here to refresh bindings whenever a photo is set or cleared.
                OnPropertyChanged(nameof(IsImageVisible));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is image visible.
        /// </summary>
        /// <value><c>true</c> if this instance is image visible; otherwise, <c>false</c>.</value>
        public bool IsImageVisible => ImageSelected != null;

        /// <summary>
        /// Gets a value indicating whether this instance is audio visible.
        /// </summary>
        /// <value><c>true</c> if this instance is audio visible; otherwise, <c>false</c>.</value>
        public bool IsAudioVisible
        {
            get => isAudioVisible;
            set
            {
                if (isAudioVisible == value)
                {
                    return;
                }

                isAudioVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the incidence.
        /// </summary>
        /// <value>The incidence.</value>
        public TechnicalAttention Incidence
        {
            get => incidence;
            set
            {
                if (Equals(incidence, value))
                {
                    return;
                }

                incidence = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the reason list selected.
        /// </summary>
        /// <value>The reason list selected.</value>
        public TechnicalAttentionReasonViewModel ReasonListSelected
        {
            get => reasonListSelected;
            set
            {
                if (Equals(reasonListSelected, value))
                {
                    return;
                }

                reasonListSelected = value;
                OnPropertyChanged();
                // Keeps Incidence.ReasonId in step with the reason picker; it is written only
                // after the change notification has been raised.
                Incidence.ReasonId = reasonListSelected.Id;
            }
        }

        /// <summary>
        /// Gets or sets the tpv model list selected.
        /// </summary>
        /// <value>The tpv model list selected.</value>
        public Terminal TpvModelListSelected
        {
            get => _tpvModelListSelected;
            set
            {
                if (Equals(_tpvModelListSelected, value))
                {
                    return;
                }

                _tpvModelListSelected = value;
                OnPropertyChanged();
                // Keeps Incidence.ModelId in step with the terminal picker, so the create request
                // carries the chosen terminal's id.
                Incidence.ModelId = _tpvModelListSelected.Id;
            }
        }

        /// <summary>
        /// Gets or sets the ticketl list selected.
        /// </summary>
        /// <value>The ticketl list selected.</value>
        public TipoTicket TicketlListSelected
        {
            get => _listTicketSelected;
            set
            {
                if (Equals(_listTicketSelected, value))
                {
                    return;
                }

                _listTicketSelected = value;
                OnPropertyChanged();
                // Keeps Incidence.TicketId in step with the ticket-type picker; in add-more-info
                // mode OnNavigatedTo sets the same field from the navigation parameter instead.
                Incidence.TicketId = _listTicketSelected.Id;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:SyvaNix.ViewModels.CreateOperativeAttentionPageViewModel"/> class.
        /// </summary>
        /// <param name="apiManager">Api manager.</param>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="dialogService">Dialog service.</param>
        /// <param name="audioPlayerService">Audio player service.</param>
        /// <param name="audioRecorderService">Audio recorder service.</param>
        /// <param name="pageDialogService">Page dialog service.</param>
        public CreateOperativeAttentionPageViewModel(IApiManager apiManager, INavigationService navigationService, IPageDialogService dialogService, IAudioPlayer audioPlayerService, IAudioRecorder audioRecorderService, IPageDialogService pageDialogService)
        :base(apiManager)
        {
            // These navigation and dialog fields are not declared in this class and are only
            // assigned here; RunSafe, IsBusy and OnExpiredSession come from outside this class as
            // well.
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;

            _audioPlayerService = audioPlayerService;
            _audioRecorderService = audioRecorderService;

            _dialogService = dialogService;

            // Records this page as the current one in the shared NavPosition singleton as soon as
            // the view model is built.
            NavPosition.Instance.CurrentPage = global::App.Models.AppPage.CreateOperativeAttention;

            NextCommand = new DelegateCommand(async () =>
            {
                // Sends the request when any one of these holds: add-more-info mode with a
                // non-empty description, create mode with a terminal chosen, or, in either mode, a
                // reason, a ticket type or a non-empty description. For example, create mode with
                // only a reason chosen passes; nothing chosen with an empty description shows the
                // incomplete-data alert instead.
                if ((IsInAddMoreInfoMode && !string.IsNullOrEmpty(Incidence.Description)) ||
                    (!IsInAddMoreInfoMode && TpvModelListSelected != null) || ReasonListSelected != null ||
                     TicketlListSelected != null || !string.IsNullOrEmpty(Incidence.Description))
                {
                    await RunSafe(NextAsync());
                }
                else
                {
                    await _dialogService.DisplayAlertAsync(string.Empty,
                        AppResources.DataIncompleteMesssage, "Ok");
                }
            });

            TakePictureCommand = new DelegateCommand(async () =>
            {
                await TakePicture();
            });

            // Wrapped in RunSafe; OnNavigatedTo executes this command whenever the page is not
            // opened in add-more-info mode.
            LoadPickersDataCommand = new DelegateCommand(async () => { await RunSafe(LoadPickersData()); });

            // RecordAudio and PlayAudio each toggle on every invocation, so a single button starts
            // and stops recording or playback.
            RecordAudioCommand = new DelegateCommand(RecordAudio);
            PlayAudioCommand = new DelegateCommand(PlayAudio);
            ShowRecordAudioCommand = new DelegateCommand(() => { ShowRecordAudio = !ShowRecordAudio; });

            OnRemoveImageCommand = new DelegateCommand(RemoveImage);
            RemoveAudioCommand = new DelegateCommand(RemoveAudio);

            // When a clip finishes on its own, stops the player and clears IsPlaying, so the next
            // PlayAudio press starts playback again rather than stopping it.
            audioPlayerService.OnPlayCompleted += (object sender, bool e) =>
            {
                _audioPlayerService.StopAudio();
                IsPlaying = false;
            };

            // Each recording start resets the counter and starts a one-second Xamarin timer. Its
            // callback adds one to Timer, and returning IsRecording keeps it running until
            // RecordAudio clears that flag. For example, after three ticks Timer reads "3".
            audioRecorderService.OnStartRecordingEvent += (object sender, bool e) =>
            {
                // Local to each start event and captured by the timer callback, so every recording
                // counts from zero in its own variable.
                int seconds = 0;
                Timer = "0";
                IsRecording = true;
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    seconds = seconds + 1;
                    Timer = seconds.ToString();
                    return IsRecording;
                });
            };
        }

        /// <summary>
        /// Loads the pickers data.
        /// </summary>
        /// <returns>The pickers data.</returns>
        public async Task LoadPickersData()
        {
            // Skips loading while another operation holds IsBusy; this method neither sets nor
            // clears IsBusy itself.
            if (IsBusy)
            {
                return;
            }

            // ConfigureAwait(true) resumes on the captured context, so the bound collections below
            // are replaced there and not on a pool thread.
            var response = await ApiManager.GetTechnicalAttentionFormlist().ConfigureAwait(true);

            if (response.IsSuccessStatusCode)
            {
                var resp = await response.Content.ReadAsStringAsync();
                // Parses on a thread-pool thread to keep JSON work off the calling context; the
                // three lists come from the Data member of the RootObject wrapper.
                var result = await Task.Run(() => JsonConvert.DeserializeObject<RootObject<TechnicalAttentionFormViewModel>>(resp)).ConfigureAwait(true);
                TpvModelList = new ObservableCollection<Terminal>(result.Data.ListModelTpvVm);
                ReasonList = new ObservableCollection<TechnicalAttentionReasonViewModel>(result.Data.ListReasonVm);
                ListTicket = new ObservableCollection<TipoTicket>(result.Data.ListTypeTicket);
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
        /// Hides the player and drops the clip from Incidence so it is not sent; the IsBusy check
        /// makes it a no-op while NextAsync or another busy operation runs.
        /// </summary>
        public void RemoveAudio()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            IsAudioVisible = false;
            Incidence.AudioFile = null;

            IsBusy = false;
        }

        /// <summary>
        /// Clearing ImageSelected also raises IsImageVisible, and clearing Incidence.ImageFile
        /// keeps the photo out of the next request; it does nothing while busy.
        /// </summary>
        public void RemoveImage()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            ImageSelected = null;
            Incidence.ImageFile = null;

            IsBusy = false;
        }

        /// <summary>
        /// Nexts the asynchronous.
        /// </summary>
        /// <returns>The asynchronous.</returns>
        public async Task NextAsync()
        {
            // Returns at once if already busy, so a second tap while a request is in flight sends
            // nothing; IsBusy is set before the first await.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            HttpResponseMessage result;

            // Add-more-info mode sends only the description and the ticket id copied from the
            // navigation parameter; no other part of Incidence is sent.
            if (IsInAddMoreInfoMode)
            {
                var moreInfo = new UpdateTechnicalAttentionViewModel
                {
                    Description = Incidence.Description,
                    TicketId = Incidence.TicketId
                };

                result = await ApiManager.UpdateOperativeAttention(moreInfo);
            }
            else
            {
                // Create mode posts the whole Incidence, including any ImageFile and AudioFile
                // bytes and the picker ids.
                result = await ApiManager.CreateOparativeAttention(Incidence);
            }

            if (result.IsSuccessStatusCode)
            {
                var resp = await result.Content.ReadAsStringAsync();
                // Both modes read the response as a CreateTechnicalAttentionResponse. Its TicketId
                // is added after the NumberTicket resource text, so id 123 gives that text, a
                // space and 123.
                var operativeAttentionResponse = await Task.Run(() => JsonConvert.DeserializeObject<RootObject<global::ViewModels.CreateTechnicalAttentionResponse>>(resp));
                var ticket = $"{AppResources.NumberTicket} {operativeAttentionResponse.Data.TicketId.ToString()}";
                // The two modes differ here only in which localized success message comes before
                // the ticket text.
                if (IsInAddMoreInfoMode)
                {
                    await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.UpdateTechnicalAttentionSucess + ' ' + ticket, "Ok");
                }
                else
                {
                    await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.CreateTechnicalAttentionSucess + ' ' + ticket, "Ok");
                }

                // When the server answered the ticket automatically, navigates by absolute URI to
                // the detail page and passes the ticket id under "data". An absolute URI makes
                // Prism rebuild the navigation stack from the root; otherwise the page simply goes
                // back.
                if (operativeAttentionResponse.Data.IsAutomaticResponse)
                {
                    NavigationParameters navigationParams = new NavigationParameters();
                    navigationParams.Add("data", operativeAttentionResponse.Data.TicketId);
                    await _navigationService.NavigateAsync(new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/OperativeAttentionPage/OperativeAttentionDetailPage", UriKind.Absolute), navigationParams, false, true);
                }
                else
                {
                    await _navigationService.GoBackAsync();
                }
            }
            else if (result.StatusCode == HttpStatusCode.Unauthorized)
            {
                await OnExpiredSession();
            }
            else
            {
                await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
            }

            // Reached after each outcome branch, including the 401 handling and the error alert,
            // so later taps are accepted again.
            IsBusy = false;
        }

        private async Task TakePicture()
        {
            try
            {
                // Asks for camera or gallery. A dismissed sheet returns null and ends the method;
                // any other button, such as OK, leaves file null and ends at the null check below.
                var source = await Application.Current.MainPage.DisplayActionSheet(AppResources.SelectImages, "OK", null, AppResources.Camera, AppResources.Gallery);

                MediaFile file = null;

                if (source == null)
                {
                    return;
                }

                if (source == AppResources.Camera)
                {
                    // The media plugin is initialized before camera availability and photo support
                    // are queried.
                    await CrossMedia.Current.Initialize();

                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.AccessCameraError, "Ok");
                        return;
                    }

                    // Both sources use the same settings, quality 50 and PhotoSize.Small, which
                    // keeps the bytes attached to Incidence small.
                    var pOptions = new StoreCameraMediaOptions();
                    pOptions.CompressionQuality = 50;
                    pOptions.PhotoSize = PhotoSize.Small;
                    pOptions.CustomPhotoSize = 20;

                    file = await CrossMedia.Current.TakePhotoAsync(pOptions);
                }
                else if (source == AppResources.Gallery)
                {
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.AccessGalleryError, "Ok");
                        return;
                    }

                    var pOptions = new PickMediaOptions();
                    pOptions.CompressionQuality = 50;
                    pOptions.PhotoSize = PhotoSize.Small;
                    pOptions.CustomPhotoSize = 20;

                    file = await CrossMedia.Current.PickPhotoAsync(pOptions);
                }

                if (file == null)
                {
                    return;
                }

                // The preview opens its own stream lazily through this factory when the image is
                // displayed. The bytes for upload are read separately below by opening a second
                // stream on the same file.
                ImageSelected = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();
                    file.Dispose();
                    return stream;
                });

                using (var memoryStream = new MemoryStream())
                using (var photo = file.GetStream())
                {
                    // Copies the whole photo into memory, so Incidence holds a plain byte array
                    // rather than a stream tied to the media file.
                    photo.CopyTo(memoryStream);
                    Incidence.ImageFile = memoryStream.ToArray();
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                // Any exception from the action sheet, the media plugin or the copy is turned into
                // an alert instead of propagating to the command.
                await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.AccessGalleryError, "Ok");
            }
        }

        private void RecordAudio()
        {
            // Starting: a new GUID name goes to both recorder and player. IsRecording is not set
            // here; the recorder's start event sets it and starts the timer.
            if (!IsRecording)
            {
                var fileName = Guid.NewGuid().ToString();
                _audioRecorderService.AudioFileName = fileName;
                _audioPlayerService.AudioFileName = fileName;
                _audioRecorderService.StartRecord();
                return;
            }

            // Stopping resets the timer text and hides the panel. Clearing IsRecording ends the
            // one-second timer on its next tick; then the player is shown and the clip bytes, read
            // through the player service, are stored in Incidence.AudioFile.
            _audioRecorderService.StopRecord();
            Timer = "0";
            ShowRecordAudio = IsRecording = false;
            IsAudioVisible = true;
            Incidence.AudioFile = _audioPlayerService.GetAudioData();
        }

        private void PlayAudio()
        {
            // Starts or stops playback according to the current flag, then inverts the flag. The
            // play-completed event clears it when a clip ends by itself.
            if (!IsPlaying)
            {
                _audioPlayerService.PlayAudio();
            }
            else
            {
                _audioPlayerService.StopAudio();
            }

            IsPlaying = !IsPlaying;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Ons the navigated to.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Only a "type" parameter equal to "moreInfo" selects add-more-info mode; a missing or
            // different type loads the picker lists for a new request.
            if (parameters.ContainsKey("type") &&
                parameters["type"].ToString() == "moreInfo"
            )
            {
                IsInAddMoreInfoMode = true;
                // The "data" parameter supplies the ticket id that NextAsync sends, and its Id is
                // copied into ModelId. If it is missing or not a TechnicalAttention, both fields
                // keep their current values.
                var technacalAttention = parameters["data"] as TechnicalAttention;

                if (technacalAttention != null)
                {
                    Incidence.TicketId = technacalAttention.TicketId;
                    Incidence.ModelId = technacalAttention.Id;
                }
            }
            else
            {
                LoadPickersDataCommand.Execute();
            }
        }
    }
}
