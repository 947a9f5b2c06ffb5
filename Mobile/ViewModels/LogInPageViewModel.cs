/*
 * Holds the entered username and password and signs in through IDataStoreLogin. On success it
 * switches the app to a new AppShell and closes the top popup. Failures set an error message and
 * show a toast for five seconds. The three social commands fetch the link list on every tap and
 * open one entry, chosen by position, through Launcher.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Essentials;
using Mobile.Services;
using Mobile.Views;
using Mobile.Models;
using Mobile.Enums;
using Mobile.Helpers;
using Rg.Plugins.Popup.Services;

namespace Mobile.ViewModels
{
    public class LogInPageViewModel : BaseViewModel
    {
        public string LoginTrans => TranslationsStatic.LoginTrans;

        /// <summary>
        /// Each service property resolves through DependencyService on every access.
        /// </summary>
        public IDataStoreLogin DataStore => DependencyService.Get<IDataStoreLogin>();


        public IDataStoreBonuses DataStoreBonuses => DependencyService.Get<IDataStoreBonuses>();


        public INotificationInterface DataStoreIsNotificationEnable => DependencyService.Get<INotificationInterface>();


        public IDataSocialNetwork DataSocialNetwork => DependencyService.Get<IDataSocialNetwork>();

        public ICommand OpenFaceBookCommand { get; }
        public ICommand OpenTwitterCommand { get; }
        public ICommand OpenInstagramCommand { get; }

        public string Token { get; set; }

        private string usernameLogIn;
        public string UsernameLogIn
        {
            get => usernameLogIn;
            // ChangeCanExecute runs only when SetProperty reports a real change, so setting the
            // same text again raises no CanExecuteChanged.
            set { if (SetProperty(ref usernameLogIn, value)) { ((Command)LogInCommand).ChangeCanExecute(); } }

        }
        private string passwordLogIn;
        public string PasswordLogIn
        {
            get => passwordLogIn;
            set { if (SetProperty(ref passwordLogIn, value)) { ((Command)LogInCommand).ChangeCanExecute(); } }
        }

        private bool showToast;
        public bool ShowToast
        {
            get => showToast;
            set => SetProperty(ref showToast, value);
        }
        bool entryError;
        public bool EntryError
        {
            get => entryError;
            set => SetProperty(ref entryError, value);
        }
        private bool _isValid;
        public bool isValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }
        private string _errorMessage;
        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }
        public ICommand NavigateToForgotPasswordCommand { get; }
        public ICommand LogInCommand { get; }

        public LogInPageViewModel()
        {
            isValid = true;
            // The backing fields are written directly because the setters would call
            // ChangeCanExecute on LogInCommand, which is still null until the next statement.
            passwordLogIn = "";
            usernameLogIn = "";
            Title = TranslationsStatic.LoginTrans.ToUpper();
            LogInCommand = new Command(
                async () => await ExecuteLoginCommand());

            NavigateToForgotPasswordCommand = new Command(
                () => { });


            // The link list is read by position: index 0 is opened for Facebook, 1 for Instagram
            // and 2 for Twitter, so the commands depend on the service returning the links in that
            // order.
            OpenFaceBookCommand = new Command(async () =>
            {
                var links = await DataSocialNetwork.GetSocialNetworkLinks();
                await Launcher.OpenAsync(new Uri(links[0]));
            });


            OpenTwitterCommand = new Command(async () =>
            {
                var links = await DataSocialNetwork.GetSocialNetworkLinks();
                await Launcher.OpenAsync(new Uri(links[2]));
            });
            OpenInstagramCommand = new Command(async () =>
            {
                var links = await DataSocialNetwork.GetSocialNetworkLinks();
                await Launcher.OpenAsync(new Uri(links[1]));
            });
        }

        /// <summary>
        /// The IsBusy check drops taps that arrive while a login is still running. The finally
        /// block clears both flags whether the login succeeded, failed or threw.
        /// </summary>
        public async Task ExecuteLoginCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            VisibleLoad = true;
            LoadingMessage = TranslationsStatic.LoadingTrans;
            try
            {
                var loginResult = await this.DataStore.Login(UsernameLogIn, PasswordLogIn);
                if (loginResult == AuthResult.Success)
                {
                    await HandleSuccessfulLogin();
                }
                else
                {
                    await HandleFailedLogin(loginResult);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                VisibleLoad = false;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Sets the App flags and saves pairs to SQLite before MainPage is replaced. The
        /// notification token is sent only when the device reports it is registered for
        /// notifications.
        /// </summary>
        private async Task HandleSuccessfulLogin()
        {
            // Handle successful login
            App.IsLoggedUser = true;
            App.firstRunStartPage = true;
            await App.Broker.SaveParoviToDbSqlLite();
            Application.Current.MainPage = new AppShell();
            await PopupNavigation.Instance.PopAsync(true);
            if (this.DataStoreIsNotificationEnable.registeredForNotifications())
            {
                await this.DataStore.SetNotificationsToken();
            }
        }

        /// <summary>
        /// Forbidden gets the deactivated-account message, and every other non-success result gets
        /// the general failure message. The timer callback returns false, so it fires once and
        /// hides the toast after five seconds.
        /// </summary>
        private Task HandleFailedLogin(AuthResult loginResult)
        {
            // Handle failed login
            if (loginResult == AuthResult.Forbidden)
            {
                ErrorMessage = TranslationsStatic.DeactivatedAccount;
            }
            else
            {
                ErrorMessage = TranslationsStatic.LoginFailed;
            }
            ShowToast = true;

            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                ShowToast = false;
                return false;
            });

            return Task.CompletedTask;
        }

    }
}
