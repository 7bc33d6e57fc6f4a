/*
 * Drives a form for completing an existing ticket. Navigation hands in a Ticket, whose fields are
 * copied into bindable properties, and the user attaches a photo from the camera or gallery before
 * submitting. Each attached photo is held twice: as a displayable TicketPhoto in TicketPhotos, and
 * as raw bytes in Ticket.Photos. The two lists are kept in the same order, so an index in one
 * matches the other. OnNavigatedTo must run first, because taking a picture, removing it and
 * submitting all use Ticket. NextAsync sends the ticket through the API manager and, depending on
 * the response status, returns to the ticket list, hands off to expired-session handling, or shows
 * an error.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using App.Models;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using SyvaNix.Helpers;
using SyvaNix.Models;
using SyvaNix.Resx;
using SyvaNix.Services;

namespace SyvaNix.ViewModels
{
    /// <summary>
    /// The bindable properties below raise PropertyChanged only when the assigned value differs, so
    /// reassigning the same instance produces no notification.
    /// </summary>
    public class TicketFormPageViewModel : BasePageViewModel, INavigationAware
    {
        private Ticket _ticket;

        public Ticket Ticket
        {
            get => _ticket;
            set
            {
                if (Equals(_ticket, value)) return;
                _ticket = value;
                RaisePropertyChanged();
            }
        }

        private DelegateCommand _getDataCommand;

        public DelegateCommand GetDataCommand
        {
            get => _getDataCommand;
            set
            {
                if (Equals(_getDataCommand, value)) return;
                _getDataCommand = value;
                RaisePropertyChanged();
            }
        }

        private DelegateCommand _takePictureCommand;

        public DelegateCommand TakePictureCommand
        {
            get => _takePictureCommand;
            set
            {
                if (Equals(_takePictureCommand, value)) return;
                _takePictureCommand = value;
                RaisePropertyChanged();
            }
        }

        private DelegateCommand _onRemoveImageCommand;

        public DelegateCommand OnRemoveImageCommand
        {
            get => _onRemoveImageCommand;
            set
            {
                if (Equals(_onRemoveImageCommand, value)) return;
                _onRemoveImageCommand = value;
                RaisePropertyChanged();
            }
        }

        private DelegateCommand _nextCommand;

        public DelegateCommand NextCommand
        {
            get => _nextCommand;
            set
            {
                if (Equals(_nextCommand, value)) return;
                _nextCommand = value;
                RaisePropertyChanged();
            }
        }

        private Command<string> _openTicketCommand;

        public Command<string> OpenTicketCommand
        {
            get => _openTicketCommand;
            set
            {
                if (Equals(OpenTicketCommand, value)) return;
                _openTicketCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Captured from the "uri" navigation parameter and passed to OnExpiredSession when the
        /// server answers 401.
        /// </summary>
        private string _uriNotification;

        public string UriNotification
        {
            get => _uriNotification;
            set
            {
                if (string.Equals(_uriNotification, value, StringComparison.Ordinal)) return;
                _uriNotification = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Wraps the API manager passed to the constructor; submission itself goes through the
        /// inherited ApiManager member instead.
        /// </summary>
        private IApiManager _apiManagerService;

        private IApiManager _apiManager
        {
            get => _apiManagerService;
            set
            {
                if (Equals(_apiManagerService, value)) return;
                _apiManagerService = value;
                RaisePropertyChanged();
            }
        }

        private IPageDialogService _dialogService;
        private IUserDialogs _userDialogs;
        /// <summary>
        /// Becomes true once a photo is attached and false when no photo remains after a removal.
        /// </summary>
        private bool _isSendButtonVisible;

        public bool IsSendButtonVisible
        {
            get => _isSendButtonVisible;
            set
            {
                if (_isSendButtonVisible == value) return;
                _isSendButtonVisible = value;
                RaisePropertyChanged();
            }
            
        }
        
        private ImageSource _imageSelected;

        public ImageSource ImageSelected
        {
            get => _imageSelected;
            set
            {
                if (Equals(_imageSelected, value)) return;
                _imageSelected = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Backing list that photos are actually added to; TicketPhotos is null until the first
        /// photo is taken and then points at this same instance.
        /// </summary>
        private readonly ObservableCollection<TicketPhoto> _ticketPhotos = new ObservableCollection<TicketPhoto>();

        private ObservableCollection<TicketPhoto> _ticketPhotoItems;

        public ObservableCollection<TicketPhoto> TicketPhotos
        {
            get => _ticketPhotoItems;
            set
            {
                if (Equals(TicketPhotos, value)) return;
                _ticketPhotoItems = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The photo RemoveImage deletes; the view is expected to set it before the remove command
        /// runs.
        /// </summary>
        private TicketPhoto _lastTappedImage;

        public TicketPhoto LastTappedImage
        {
            get => _lastTappedImage;
            set
            {
                if (Equals(_lastTappedImage, value)) return;
                _lastTappedImage = value;
                RaisePropertyChanged();
            }
        }

        
        #region Properties

        private string _incidenceNumber;

        public string IncidenceNumber
        {
            get => _incidenceNumber;
            set
            {
                if (string.Equals(_incidenceNumber, value, StringComparison.Ordinal)) return;
                _incidenceNumber = value;
                RaisePropertyChanged();
            }
        }

        private string _microfilmReference;

        public string MicrofilmReference
        {
            get => _microfilmReference;
            set
            {
                if (string.Equals(_microfilmReference, value, StringComparison.Ordinal)) return;
                _microfilmReference = value;
                RaisePropertyChanged();
            }
        }

        private string _cardNumber;

        public string CardNumber
        {
            get => _cardNumber;
            set
            {
                if (string.Equals(_cardNumber, value, StringComparison.Ordinal)) return;
                _cardNumber = value;
                RaisePropertyChanged();
            }
        }

        private string _authorizationNumber;

        public string AuthorizationNumber
        {
            get => _authorizationNumber;
            set
            {
                if (string.Equals(_authorizationNumber, value, StringComparison.Ordinal)) return;
                _authorizationNumber = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Compared with == on doubles, so only an exactly equal amount skips the change
        /// notification.
        /// </summary>
        private double _value;

        public double Value
        {
            get => _value ;
            set
            {
                if (_value == value) return; 
                _value = value;
                RaisePropertyChanged();
            }
        }

        private DateTime _requestDate;

        public DateTime RequestDate
        {
            get => _requestDate;
            set
            {
                if (DateTime.Equals(_requestDate, value)) return;
                _requestDate = value;
                RaisePropertyChanged();
            }
        }

        private DateTime? _operationDate;

        public DateTime? OperationDate
        {
            get => _operationDate;
            set
            {
                if (Nullable.Equals(OperationDate, value)) return;
                _operationDate = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// _navigationService and _pageDialogService are not declared in this class and so come
        /// from the base. The same dialog service is stored in both _pageDialogService and
        /// _dialogService, and the methods below use the two interchangeably.
        /// </summary>
        public TicketFormPageViewModel(IApiManager apiManager, INavigationService navigationService,
            IUserDialogs userDialogs, IPageDialogService dialogService) : base(apiManager)
        {
            NavPosition.Instance.CurrentPage = AppPage.TicketFormPage;
            _navigationService = navigationService;
            _pageDialogService = dialogService;
            _userDialogs = userDialogs;
            _dialogService = dialogService;
            _apiManager = apiManager;
            // The command delegates start their async work without the command invoker awaiting
            // it; only the submit path is wrapped in RunSafe.
            TakePictureCommand = new DelegateCommand(async () => { await TakePicture(); });
            OnRemoveImageCommand = new DelegateCommand(async () => { await RemoveImage(); });
            NextCommand = new DelegateCommand(async () => { await RunSafe(NextAsync()); });
        }

        /// <summary>
        /// Remove image button clicked
        /// </summary>
        /// <returns></returns>
        public async Task RemoveImage()
        {
            // Only a confirmed delete touches the lists; a cancelled dialog still falls through to
            // the empty check below.
            if (await _userDialogs.ConfirmAsync(string.Format(AppResources.DeleteTicketPhoto),
                AppResources.ConfirmationDelete,
                "Ok", AppResources.Cancel))
            {
                // The index is read before Remove because Ticket.Photos is trimmed by position.
                // For example, with photos at indexes 0 and 1 and the second one tapped, position
                // is 1 and both lists drop their element 1.
                var position = TicketPhotos.IndexOf(LastTappedImage);
                TicketPhotos.Remove(LastTappedImage);
                Ticket.Photos.RemoveAt(position);
            }
            // Hides the send button once no photo remains, whether or not anything was deleted in
            // this call.
            if (TicketPhotos.Count == 0)
            {
                IsSendButtonVisible = false;
            }
        }

        /// <summary>
        /// Exe next action
        /// </summary>
        public async Task NextAsync()
        {
            // IsBusy keeps a second tap from starting a duplicate submission while the first is
            // still awaiting the server.
            if (IsBusy) return;
            IsBusy = true;

            // At least one photo is required; without it the user only sees the incomplete-data
            // alert and nothing is sent.
            if (Ticket.Photos == null ||
                Ticket.Photos.Count == 0)
            {
                await _dialogService.DisplayAlertAsync("", AppResources.DataIncompleteMesssage, "Ok");
            }
            else
            {
                JsonConvert.SerializeObject(Ticket);
                // Ticket at this point carries the values it arrived with plus the photo bytes
                // collected in TakePicture.
                var resp = await ApiManager.UpdateRequest(Ticket);

                if (resp.IsSuccessStatusCode)
                {
                    await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.RequestCompleted,
                        "Ok");
                    // The URI is absolute, so Prism rebuilds the navigation stack from the root
                    // down to the ticket list instead of pushing on top of this form.
                    await _navigationService.NavigateAsync(
                        new Uri("Renlevex://ZonaComercios/RootMasterDetailPage/NavigationPage/TicketPage"), null, false);
                }
                else if (resp.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    
                    // A 401 is treated as an expired session; the notification URI stored during
                    // navigation is passed along, and it is null if none was given.
                    await OnExpiredSession(UriNotification);
                }
                else
                {
                    await _dialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
                }
            }

            // Reached after every branch that completes normally, so the form is usable again
            // after an alert or navigation.
            IsBusy = false;
        }

        /// <summary>
        /// Take or pick a ticket photo
        /// </summary>
        private async Task TakePicture()
        {
            try
            {
                // Before the first photo, TicketPhotos is null, null?.Count == 1 is false, and
                // picking proceeds. Once one photo exists the method returns, so a ticket holds at
                // most one photo.
                if (TicketPhotos?.Count == 1) return;
                // The action sheet returns the tapped button's text. "OK" is the cancel button and
                // matches neither branch, leaving file null.
                var action = await App.Current.MainPage.DisplayActionSheet(
                    AppResources.SelectImages,
                    "OK", null, AppResources.Camera,
                    AppResources.Gallery);

                MediaFile file = null;
                // A sheet dismissed without a choice returns null, ending the method without any
                // change.
                if (action == null) return;

                if (action == AppResources.Camera)
                {
                    // The media plugin is initialized before its camera capability flags are read.
                    await CrossMedia.Current.Initialize();

                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.AccessCameraError, "Ok");
                        return;
                    }

                    // Uses the same compression and size settings as the gallery branch, so
                    // captured and picked images come out alike.
                    var mediaOption = new StoreCameraMediaOptions
                    {
                        CompressionQuality = 50,
                        PhotoSize = PhotoSize.Small,
                        CustomPhotoSize = 20,
                    };
                    file = await CrossMedia.Current.TakePhotoAsync(mediaOption);
                }
                else if (action == AppResources.Gallery)
                {
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.AccessGalleryError, "Ok");
                        return;
                    }
                    var mediaOption = new PickMediaOptions
                    {
                        CompressionQuality = 50,
                        PhotoSize = PhotoSize.Small,
                        CustomPhotoSize = 20,
                    };
                    file = await CrossMedia.Current.PickPhotoAsync(mediaOption, CancellationToken.None);
                }

                // Null when the user backs out of the camera or the picker.
                if (file == null) return;

                // The image source takes a factory, so each time the view loads the image it opens
                // a new stream from the file rather than sharing the one copied below.
                _ticketPhotos.Add(new TicketPhoto
                {
                    PhotoId = 1,
                    Data = ImageSource.FromStream(() => file.GetStream())
                });

                // This assignment raises PropertyChanged only for the first photo. Afterwards the
                // same instance is reassigned, and the collection's own change events update the
                // view.
                TicketPhotos = _ticketPhotos;

                // The bytes are read from a separate stream into memory, so Ticket.Photos holds a
                // self-contained array. It is appended at the same index as the TicketPhoto just
                // added.
                using (var memoryStream = new MemoryStream())
                using (var photo = file.GetStream())
                {
                    photo.CopyTo(memoryStream);
                    Ticket.Photos.Add(memoryStream.ToArray());
                }

                IsSendButtonVisible = true;
                IsBusy = false;
            }
            catch (Exception)
            {
                // Any failure, including one from the camera path, is reported with the gallery
                // error message.
                await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.AccessGalleryError, "Ok");
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            
        }

        /// <summary>
        /// "uri" optionally supplies the session-expiry URI and "data" the Ticket to edit. Without
        /// "data", Ticket keeps its previous value, which is null on a fresh instance.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {

            if (parameters.ContainsKey("uri"))
            {
                UriNotification = (string) parameters["uri"];
            }

            if (parameters.ContainsKey("data"))
            {
                Ticket = (Ticket) parameters["data"];
                // Photos on the incoming ticket are discarded, so Ticket.Photos starts empty and
                // matches the index order of photos added on this page.
                Ticket.Photos = new System.Collections.Generic.List<byte[]>();

                // Copies the ticket's fields into bindable properties for display; this class
                // never writes changes to these properties back to Ticket.
                OperationDate = Ticket.OperationDate;
                RequestDate = Ticket.RequestDate;
                MicrofilmReference = Ticket.MicrofilmReference;
                IncidenceNumber = Ticket.IncidenceNumber;
                AuthorizationNumber = Ticket.AuthorizationNumber;
                CardNumber = Ticket.CardNumber;
                Value = Ticket.Value;
            }
        }
    }
}
