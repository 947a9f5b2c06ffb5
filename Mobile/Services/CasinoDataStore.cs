/*
 * Loads the casino menu for a given language as a list of title and URL pairs from the backend. A
 * non-OK status gives an empty list. Exceptions propagate, because nothing here catches them.
 */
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

        public async Task<List<KeyValuePair<string, string>>> GetAllCasinoTitlesWithurlLinks(string language)
        {
            var responseCasinoApi = await client.GetAsync($"api/Postavki/MobileCasinoMenuSet?language={language}");

            if (responseCasinoApi.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var casinoMenuJson = await responseCasinoApi.Content.ReadAsStringAsync();
                // Newtonsoft maps each JSON object with "Key" and "Value" properties to one
                // KeyValuePair.
                return JsonConvert.DeserializeObject<List<KeyValuePair<string, string>>>(casinoMenuJson);
            }
            else
            {
                return new List<KeyValuePair<string, string>>();
            }
        }
    }
}
