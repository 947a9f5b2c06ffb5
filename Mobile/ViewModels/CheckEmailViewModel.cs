/*
 * Supplies translated texts for the check-email page, looked up by key each time a property is
 * read, and sets the title from the upper-cased forgot-password title; OpenWebCommand opens a
 * fixed external address.
 */
using Mobile.Helpers;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class CheckEmailViewModel : BaseViewModel
    {
        public string ForgotPasswordTitleTrans => TranslationsStatic.CheckGetTranslation("Mobile.ForgotPasswordTitle");
        public string CheckEmailHeaderMessageTrans => TranslationsStatic.CheckGetTranslation("Mobile.CheckEmailHeaderMessage");
        public string CheckEmailNotificatioTrans => TranslationsStatic.CheckGetTranslation("Mobile.CheckEmailNotification");
        public string CheckEmailInfoMessageTrans => TranslationsStatic.CheckGetTranslation("Mobile.CheckEmailInfoMessage");

        public CheckEmailViewModel()
        {
            Title = ForgotPasswordTitleTrans.ToUpper();

            OpenWebCommand = new Command(() => Device.OpenUri(new Uri("https://xamarin.com/platform")));
        }

        public ICommand OpenWebCommand { get; }
    }
}
