/*
 * Shows the account balance for the deposit view and opens the web wallet deposit page. The
 * constructor starts a background balance fetch, and ExecuteWebPay builds a tokenized address for
 * the deposits path and launches it.
 */
using Mobile.Helpers;
using Mobile.Services;
using System;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Mobile.ViewModels;
using System.Web;

namespace Mobile.ViewModels
{
    public class DepositContentViewViewModel : BaseViewModel
    {
        private string ballance;

        public IDataStoreLogin AuthDataStore => DependencyService.Get<IDataStoreLogin>();

        public string Ballance { get => ballance; set => SetProperty(ref ballance, value); }
        public IDataStoreDeposit<bool> Data => DependencyService.Get<IDataStoreDeposit<bool>>();
        public IDataStoreLogin DataStore => DependencyService.Get<IDataStoreLogin>();

        public DepositContentViewViewModel()
        {
            Task.Run(async () => { await GetBallance(); });
        }

        internal async Task ExecuteWebPay()
        {
            var url = await RedirectToWebpageWithToken.GetToken("/Account/WalletDeposits");

            await Launcher.OpenAsync(url);
        }

        private async Task GetBallance()
        {
            // The response is parsed as untyped JSON and its item1 field becomes Ballance, which
            // stays null until this finishes.
            dynamic jo = JsonConvert.DeserializeObject(await AuthDataStore.GetBallance());

            Ballance = jo.item1;
        }
    }
}
