/*
 * Reports, as a bool, whether the card payment gateway returns a success status for a deposit
 * check.
 */
using System;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

using Mobile.Models;
using Mobile.Services;

using MobileCommon;

using Newtonsoft.Json;

namespace Mobile.Services
{
    public class DepositDataStore : IDataStoreDeposit<bool>
    {
        private HttpClient client;
        public DepositDataStore()
        {
            client = new HttpClient();
        }

        /// <summary>
        /// Builds a JSON deposit form, then sends a GET to App.CardGatewayUrl. This client has no
        /// base address, so that URL must be absolute, because a relative one throws and is
        /// reported as false.
        /// </summary>
        public async Task<bool> CheckDepositCrediCard()
        {
            var data = new StringContent(JsonConvert.SerializeObject(new DepositForm()
            {
                clientid = "YOUR_CLIENT_ID",
                oid = "44526",
                okurl = "https://www.shop.example:443/Account/DepositIntesaResponse.aspx",
                failUrl = "https://www.shop.example:443/Account/DepositIntesaResponse.aspx",
                shopurl = "https://www.shop.example:443/Account/WalletDeposits",
                TranType = "Auth",
                Instalment = "",
                currency = "941",
                refreshtime = "300",
                rnd = DateTime.Now.ToString(),
                hash = "YOUR_HASH",
                storetype = "3D_PAY_HOSTING",
                lang = "sr",
                hashAlgorithm = "ver2",
                isHPPCall = "YES",

            }), Encoding.UTF8, "application/json");
            try
            {
                HttpResponseMessage responseMessage = await client.GetAsync(App.CardGatewayUrl);

                // The result depends only on the status code: any 2xx gives true, and the body
                // that is read is not examined.
                if (responseMessage.IsSuccessStatusCode)
                {
                    var result = await responseMessage.Content.ReadAsStringAsync();
                    return true;
                }
                else
                {
                    return false;
                }
            }

            catch (Exception)
            {
                // Network errors, timeouts and bad URLs all come back as false, the same value as
                // an error status, so a caller cannot tell them apart.
                return false;
            }
        }

    }

}
