/*
 * Loads casino titles paired with URL paths for App.Language into DataCasino, first from the
 * constructor on a background task and again on each RefreshCommand. ExecuteGoToWeb turns a
 * selected path into a tokenized address through RedirectToWebpageWithToken and opens it with the
 * system launcher.
 */
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class CasinoPageViewModel : BaseViewModel
    {
        public IDataCasino DataStoreCasinos => DependencyService.Get<IDataCasino>();

        private List<KeyValuePair<string, string>> _dataCasino;
        public List<KeyValuePair<string, string>> DataCasino
        {
            get => _dataCasino;
            // Replacing the whole list raises a single property change for bindings.
            set => SetProperty(ref _dataCasino, value);
        }

        public async Task ExecutegetAllCasinoTitlesAndLinks()
        {
            DataCasino = await DataStoreCasinos.GetAllCasinoTitlesWithurlLinks(App.Language);
        }

          public ICommand RefreshCommand =>
           new Command(async () =>
           {
               IsBusy = true;
               await ExecutegetAllCasinoTitlesAndLinks();
               IsBusy = false;
           });

        public ICommand ExecuteGoToWeb
        {
            get
            {
                // The command parameter is the path, which gets a leading slash before the token
                // is requested.
                return new Command<string>(async (weburl) =>
                {
                    var url = await RedirectToWebpageWithToken.GetToken("/" + weburl);

                    await Launcher.OpenAsync(url);
                });
            }
        }

        public CasinoPageViewModel()
        {
            // The load is not awaited, so DataCasino stays null until it completes.
            Task.Run(() => ExecutegetAllCasinoTitlesAndLinks());
        }
    }
}
