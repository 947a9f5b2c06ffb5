/*
 * Backs the no-connection page. It picks the page's two labels once, from App.LanguageID, and
 * offers a retry. The retry probes the sports endpoint, and only when that succeeds does it
 * restart the app's start-up path and replace the main page with a new AppShell.
 */
using MobileCommon;
using Mobile.Services;
using Mobile.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class NoInternetPageViewMOdel : BaseViewModel
    {
        public string NoInternet { get; set; }
        public string Refresh { get; set; }

        public NoInternetPageViewMOdel()
        {
            // Language ids "4" and "1" each get fixed label strings; any other id gets English.
            if (App.LanguageID == "4")
            {
                Refresh = "Osveži";
                NoInternet = "Nema internet veze";
            }
            else if (App.LanguageID == "1")
            {
                Refresh = "Освежи";
                NoInternet = "Нема интернет врска";
            }
            else
            {
                Refresh = "Refresh";
                NoInternet = "No Internet";
            }
        }

        /// <summary>
        /// Probes the sports endpoint; only on success does it run App's start-up step, reset startup
        /// state, rebuild the shell and check the version.
        /// </summary>
        public async System.Threading.Tasks.Task ExecuteTryConnect()
        {
            try
            {
                // When App.IsOnline is false nothing happens, not even the probe.
                if (App.IsOnline)
                {
                    var res = await App.Broker.client.GetAsync
                        ($"{App.ConnectivityProbeUrl}/api/OfferEx/GetAllSportovi?jazik={App.Language}");

                    // A non-success status throws here, so the start-up steps are skipped and the
                    // catch below swallows the error.
                    res.EnsureSuccessStatusCode();

                    await App.StartUp();
                    // LASTRVV is cleared and firstRunMaster is set before the new shell is built,
                    // so the shell starts from this reset state.
                    App.LASTRVV = null;
                    App.firstRunMaster = true;
                    // Waits three seconds after start-up before the main page is replaced.
                    await System.Threading.Tasks.Task.Delay(3000);

                    Application.Current.MainPage = new AppShell();
                    await App.CheckVersion();
                }
            }
            catch (System.Exception)
            { }
        }
    }
}
