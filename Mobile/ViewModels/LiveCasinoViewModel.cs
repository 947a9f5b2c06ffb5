/*
 * Titles the live casino page and gives it one command that opens a fixed web address through
 * Device.OpenUri.
 */
namespace Mobile.ViewModels
{
    using System;
    using System.Windows.Input;
    using Xamarin.Forms;

    public class LiveCasinoViewModel : BaseViewModel
    {
        public ICommand OpenWebCommand { get; }

        public LiveCasinoViewModel()
        {
            Title = "LIVE CASINO";
            OpenWebCommand = new Command(() =>
            {
                Device.OpenUri(new Uri("https://xamarin.com/platform"));
            });
        }
    }
}
