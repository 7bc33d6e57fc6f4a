/*
 * Manages the user list. DoRetrieveData loads users into UserList, and tapping a user opens an
 * action sheet whose choice runs the status toggle, password resend or delete command. AddUser
 * asks for a phone number, asks for confirmation and sends an invitation. Each successful change
 * shows an alert. Delete, status and invite then execute GetDataCommand, so the list is reloaded
 * from the server instead of being edited in place. A 401 is treated as an expired session. Other
 * failures show a generic alert, except invitations, which try to show the server's own message.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using Prism.Services;
using SyvaNix.Annotations;
using SyvaNix.Helpers;
using SyvaNix.Model;
using SyvaNix.Resx;
using SyvaNix.Services;
using SyvaNix.ViewModels;
using ViewModels;

namespace SyvaNix.ViewModel
{
    public class UsersPageViewModel : BasePageViewModel
    {
        #region Private prop

        /// <summary>
        /// Used for the phone prompt, the confirmation and the loading overlay in AddUser; plain
        /// alerts and the action sheet go through the page dialog service.
        /// </summary>
        private Acr.UserDialogs.IUserDialogs _userDialogs;
        #endregion

        #region Public prop
        DelegateCommand addUserCommand;
        public DelegateCommand AddUserCommand
        {
            get { return addUserCommand; }
            set
            {
                if (Equals(addUserCommand, value))
                {
                    return;
                }
                addUserCommand = value;
                OnPropertyChanged("AddUserCommand");
            }
        }

        DelegateCommand getDataCommand;
        public DelegateCommand GetDataCommand
        {
            get { return getDataCommand; }
            set
            {
                if (Equals(getDataCommand, value))
                {
                    return;
                }
                getDataCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts as an empty collection so the page has something to bind before the first load;
        /// each load replaces it instead of filling it.
        /// </summary>
        ObservableCollection<UserListViewModel> userList = new ObservableCollection<UserListViewModel>();
        public ObservableCollection<UserListViewModel> UserList
        {
            get { return userList; }
            set
            {
                if (Equals(UserList, value))
                {
                    return;
                }
                userList = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand<UserListViewModel> userSelectedCommand;
        public DelegateCommand<UserListViewModel> UserSelectedCommand
        {
            get { return userSelectedCommand; }
            set
            {
                if (Equals(userSelectedCommand, value))
                {
                    return;
                }
                userSelectedCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand<UserListViewModel> updateUserStatusCommand;
        public DelegateCommand<UserListViewModel> UpdateUserStatusCommand
        {
            get { return updateUserStatusCommand; }
            set
            {
                if (Equals(updateUserStatusCommand, value))
                {
                    return;
                }
                updateUserStatusCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand<UserListViewModel> resendPasswordCommand;
        public DelegateCommand<UserListViewModel> ResendPasswordCommand
        {
            get { return resendPasswordCommand; }
            set
            {
                if (Equals(resendPasswordCommand, value))
                {
                    return;
                }
                resendPasswordCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand<UserListViewModel> deleteUserCommand;
        public DelegateCommand<UserListViewModel> DeleteUserCommand
        {
            get { return deleteUserCommand; }
            set
            {
                if (Equals(deleteUserCommand, value))
                {
                    return;
                }
                deleteUserCommand = value;
                OnPropertyChanged();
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

        /// <summary>
        /// Set only by DoRetrieveData, and true only while GetUserList is being awaited.
        /// </summary>
        bool _isRefreshing;
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                if (_isRefreshing == value)
                {
                    return;
                }
                _isRefreshing = value;
                OnPropertyChanged();
            }
        }

        private UserListViewModel _userSelected;

        public UserListViewModel UserSelected
        {
            get { return _userSelected; }
            set
            {
                if (Equals(_userSelected, value))
                {
                    return;
                }
                _userSelected = value;
                OnPropertyChanged();
                // A non-null selection opens the action sheet through UserSelectedCommand. Because
                // of the equality guard, picking the same user again does nothing until the
                // selection changes.
                if (_userSelected != null)
                {
                    UserSelectedCommand.Execute(UserSelected);
                }
            }
        }

        #endregion

        public UsersPageViewModel(IApiManager apiManager, INavigationService navigationService, IUserDialogs userDialogs, IPageDialogService dialogService) : base(apiManager)
        {
            _navigationService = navigationService;
            _pageDialogService = dialogService;
            NavPosition.Instance.CurrentPage = global::App.Models.AppPage.Users;
            _userDialogs = userDialogs;
            AddUserCommand = new DelegateCommand(async () => { await RunSafe(AddUser(), false); });

            GetDataCommand = new DelegateCommand(async () => { await RunSafe(DoRetrieveData()); });
            // UserSelectedCommand calls ElementSelected without RunSafe; the actions it then
            // triggers run through their own commands, each wrapped in RunSafe.
            UserSelectedCommand = new DelegateCommand<UserListViewModel>(async (param) => { await ElementSelected(param); });
            UpdateUserStatusCommand = new DelegateCommand<UserListViewModel>(async (param) => { await RunSafe(UpdateUserStatus(param),true); });
            ResendPasswordCommand = new DelegateCommand<UserListViewModel>(async (param) => { await RunSafe(ResendPassword(param),true); });
            DeleteUserCommand = new DelegateCommand<UserListViewModel>(async (param) => { await RunSafe(DeleteUser(param)); });
        }

        /// <summary>
        /// Deleting calls DisableUser, so the user is disabled on the server. Nothing is sent
        /// unless the main page's confirmation returns true, which happens when Accept is pressed.
        /// IsBusy is only checked here, not set.
        /// </summary>
        public async Task DeleteUser(UserListViewModel user)
        {
            if (IsBusy)
            {
                return;
            }
            if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.DeleteUserPrompt, null, AppResources.Accept, AppResources.Cancel))
            {
                var resp = await ApiManager.DisableUser(user.Id);
                if (resp.IsSuccessStatusCode)
                {
                    await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.DisabledUser, "Ok");
                    // Execute starts the reload without awaiting it, so DeleteUser returns while
                    // the list may still be loading.
                    GetDataCommand.Execute();
                }
                else
                {
                    if (resp.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        await OnExpiredSession();
                    }
                    else
                    {
                        await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
                    }
                }
            }
        }

        public async Task ResendPassword(UserListViewModel user)
        {
            if (IsBusy)
            {
                return;
            }
            // Only the user id is sent. On success the method shows a confirmation and does not
            // reload the list.
            var resp = await ApiManager.ResendPassoword(user.Id);
            if (resp.IsSuccessStatusCode)
            {
                await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.PasswordResent, "Ok");
            }
            else
            {
                if (resp.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await OnExpiredSession();
                }
                else
                {
                    await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
                }
            }
        }

        public async Task UpdateUserStatus(UserListViewModel user)
        {
            if (IsBusy)
            {
                return;
            }
          // The request carries the opposite of the user's current state: an active user (true) is
          // sent as false, and an inactive one as true. The local item is not changed; the reload
          // after success brings in the new state.
          var obj = new UserChangeStatusViewModel
            {
                IsActivated = !user.IsActivated,
                UserId = user.Id
            };
        var resp = await ApiManager.UpdateUserStatus(obj);
            if (resp.IsSuccessStatusCode)
            {
                await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.UserUpdatedSuccesfully, "Ok");
                GetDataCommand.Execute();
            }
            else
            {
                if (resp.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await OnExpiredSession();
                }
                else
                {
                    await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
                }
            }
        }

        public async Task DoRetrieveData()
        {
            // IsRefreshing covers only the request: it drops to false as soon as the response
            // arrives, before the body is read.
            IsRefreshing = true;
            var resp = await ApiManager.GetUserList();
            IsRefreshing = false;
            if (resp.IsSuccessStatusCode)
            {
                var contents = await resp.Content.ReadAsStringAsync();
                var obj = await Task.Run(() => JsonConvert.DeserializeObject<RootObjectList<UserListViewModel>>(contents));
                UserList = new ObservableCollection<UserListViewModel>(obj.Data);
                // The list is hidden when the server returns no users; for example, an empty Data
                // array gives Count 0 and IsListVisible false.
                IsListVisible = (UserList != null && UserList.Count > 0);
            }
            else
            {
                if (resp.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await OnExpiredSession();
                }
                else
                {
                    await _pageDialogService.DisplayAlertAsync("", AppResources.ServerMessageError, "Ok");
                }
                
            }
            // Repeats the reset after either branch; the setter's equality guard makes this a
            // no-op when the flag is already false.
            IsRefreshing = false;
        }

        public async Task ElementSelected(UserListViewModel user)
        {
            // The first option's label follows the user's state, and the choice is matched against
            // that same text below. For example, an active user sees DesactiveUser, and choosing
            // it runs UpdateUserStatus, which sends false.
            var updateUserText = user.IsActivated ? AppResources.DesactiveUser : AppResources.ActiveUser; 
            var action = await _pageDialogService.DisplayActionSheetAsync("", AppResources.Cancel, null, new[]
            {
                updateUserText,
                AppResources.ResentPassword,
                AppResources.DeleteUser
            });

            // Cancel, or any text that is not one of the three options, matches no branch and does
            // nothing.
            if (action == updateUserText)
            {
                UpdateUserStatusCommand.Execute(user);
            }
            else if (action == AppResources.ResentPassword)
            {
                ResendPasswordCommand.Execute(user);
            }
            else if (action== AppResources.DeleteUser)
            {
                DeleteUserCommand.Execute(user);
            }
        }

        public async Task AddUser()
        {
            IsBusy = false;
            var msg = string.Format(AppResources.InsertPhoneNumber);
          // The prompt uses numeric input with an empty starting value; response.Text is sent to
          // the server as typed.
          var response =  await _userDialogs.PromptAsync(msg, AppResources.NewUser, "Ok", AppResources.Cancel, "",InputType.Number);
          if (response.Ok)
          {
              // The typed number is shown back as the confirmation message, so the user can check
              // it before the invitation is sent.
              var isConfirmed = await _userDialogs.ConfirmAsync(response.Text, AppResources.PhoneConfirmation, "Ok", AppResources.Cancel);
              if (isConfirmed)
              {
                  _userDialogs.ShowLoading(AppResources.LoadingMessage);
                  // The loading overlay is hidden before any result alert so it does not cover the
                  // dialog, and also when the request fails.
                  HttpResponseMessage resp;
                  try
                  {
                      resp = await ApiManager.SendUserInvitation(response.Text);
                  }
                  finally
                  {
                      _userDialogs.HideLoading();
                  }
                  if (resp.IsSuccessStatusCode)
                  {
                      await _pageDialogService.DisplayAlertAsync("Brivetro Zona Comercios", AppResources.SendinvitationSuccess, "Ok");
                      // Reloads the list so the invited user appears.
                      GetDataCommand.Execute();
                  }
                  else 
                  {
                      if (resp.StatusCode == HttpStatusCode.Unauthorized)
                      {
                          await OnExpiredSession();
                      }
                      else
                      {
                          // For errors other than 401, the body is parsed as an ErrorModel and its
                          // message shown to the user; a body of a different shape shows the
                          // server error.
                          var contents = await resp.Content.ReadAsStringAsync();
                          var erroModel = await Task.Run(() => JsonConvert.DeserializeObject<Models.ErrorModel>(contents));
                          await _pageDialogService.DisplayAlertAsync("Error", erroModel?.Error?.Message ?? AppResources.ServerMessageError, "Ok");
                      }
                  }
              }
         }
            
        }
    }
}
