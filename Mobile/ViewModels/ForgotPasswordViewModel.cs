/*
 * Backs the forgot-password page. It holds the entered email, enables ShowCheckEmailCommand only
 * while that email passes a regex check, and sends the reset request through the login data store.
 * It also exposes translated texts, looked up on every read, and a pair count taken from
 * App.Broker.
 */
using Mobile.Helpers;
using Mobile.Services;
using System;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class ForgotPasswordViewModel : BaseViewModel
    {
        private string email;

        private int _count;
        public int Count
        {
            get => _count;
            // OnPropertyChanged fires on every set, even when the value is unchanged.
            set { OnPropertyChanged("Count"); SetProperty(ref _count, value); }
        }

        private int _countLive;
        public int CountLive
        {
            get => _countLive;
            set { OnPropertyChanged("CountLive"); SetProperty(ref _countLive, value); }
        }
        public string ForgotPasswordTrans => TranslationsStatic.CheckGetTranslation("Mobile.ForgotPasswordTitle");
        public string ForgotPasswordQuestionTrans => TranslationsStatic.CheckGetTranslation("Mobile.ForgotPasswordQuestion");
        public string ForgotPasswordInstructionTrans => TranslationsStatic.CheckGetTranslation("Mobile.ForgotPasswordInstruction");
        public string EmailTrans => TranslationsStatic.CheckGetTranslation("Mobile.Email");
        public string ResetTrans => TranslationsStatic.CheckGetTranslation("Mobile.Reset");
        public string BackToLoginTrans => TranslationsStatic.CheckGetTranslation("Mobile.BackToLogin");


        /// <summary>
        /// CanExecute is re-queried only when the value really changes, so the reset button follows
        /// the email's validity as it is typed.
        /// </summary>
        public string Email { get => email; set {
                if(SetProperty(ref email, value))
                    ((Command)ShowCheckEmailCommand).ChangeCanExecute();
            } }
        public ICommand ShowCheckEmailCommand { get; }

        public ForgotPasswordViewModel()
        {
            // Starts as empty rather than null; IsValidEmail rejects it, so the command starts
            // disabled.
            email = "";
            Title = ForgotPasswordTrans.ToUpper();

            // Sends the reset request; the page's Clicked handler goes on to CheckEmailPage.
            ShowCheckEmailCommand = new Command(async () => await DependencyService.Get<IDataStoreLogin>().ForgotPassword(email),
            () => IsValidEmail(email));

            OpenWebCommand = new Command(() => Device.OpenUri(new Uri("https://xamarin.com/platform")));
        }

        public void GetParoviCount()
        {
            // Copies the broker's synced pair count into Count, which raises change notifications.
            Count = App.Broker.GetParoviSyncCount();
        }

        public ICommand OpenWebCommand { get; }

        private bool IsValidEmail(string strIn)
        {
            // Return true if strIn is in valid e-mail format.
            if (String.IsNullOrEmpty(strIn))
                return false;

            try
            {
                // Matched case-insensitively with a 250 ms limit. The local part may be quoted, or
                // dotted with no two dots in a row, and the domain may be a bracketed four-number
                // address or dotted labels.
                return Regex.IsMatch(strIn,
                      @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                      @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
                      RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            }
            catch (RegexMatchTimeoutException)
            {
                // A match that runs past the time limit counts as invalid, which keeps the command
                // disabled.
                return false;
            }
        }


    }
}
