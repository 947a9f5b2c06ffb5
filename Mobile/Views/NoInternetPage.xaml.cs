using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    /// <summary>
    /// Shown when the app is offline or its start-up failed; the button retries the connection.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(FromPage), "page")]
    public partial class NoInternetPage : ContentPage
    {
        /// <summary>
        /// The route the user came from, as callers pass it in "NoInternetPage?page=". A retry
        /// rebuilds the whole shell, so it is only kept.
        /// </summary>
        public string FromPage { get; set; }

        public NoInternetPage()
        {
            InitializeComponent();
        }

        private async void Refresh_Clicked(object sender, EventArgs e)
        {
            // Disabled while the probe runs, so repeated taps do not start several retries.
            refreshButton.IsEnabled = false;
            await vm.ExecuteTryConnect();
            refreshButton.IsEnabled = true;
        }
    }
}
