using Mobile.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Mobile.Services
{
    public class CasinoDataStore : IDataCasino
    {
        HttpClient client;

        public CasinoDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.APIBackendUrl ?? ""}");
        }

        /// <summary>
        /// Returns title and URL pairs for the casino menu, each read from an object with Key and
        /// Value. A non-200 status gives an empty list, while network and JSON errors reach the
        /// caller.
        /// </summary>
        public async Task<List<KeyValuePair<string, string>>> GetAllCasinoTitlesWithurlLinks(string language)
        {
            var responseBonusApi = await client.GetAsync($"api/Postavki/MobileCasinoMenuSet?language={language}");

            if (responseBonusApi.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var bonusListResult = await responseBonusApi.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<List<KeyValuePair<string, string>>>(bonusListResult);
            }
            else
            {
                return new List<KeyValuePair<string, string>>();
            }
        }
    }
}
