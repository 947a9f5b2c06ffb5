/*
 * Fetches the user's vouchers from the backend and caches them in memory. GetItemsAsync calls the
 * API only when forceRefresh is true. It then reads the jwt from Application.Current.Properties,
 * sets a Bearer Authorization header, requests the vouchers for App.Language and deserializes the
 * JSON. Otherwise it returns the last cached list, which is empty at start. A missing or empty jwt
 * yields null, and any exception yields a new empty list.
 */
using Mobile.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mobile.Services
{
    public class VauceriDateStore : IDataStoreSetPostavki<Voucher>
    {
        /// <summary>
        /// One HttpClient per store instance, whose default headers are rewritten on each refresh.
        /// </summary>
        HttpClient client;
        IEnumerable<Voucher> items;

        public VauceriDateStore()
        {
            client = new HttpClient();
            // If App.APIBackendUrl is null, the empty string makes new Uri throw
            // UriFormatException here in the constructor.
            client.BaseAddress = new Uri(App.APIBackendUrl ?? "");
            items = new List<Voucher>();
        }

        public async Task<IEnumerable<Voucher>> GetItemsAsync(bool forceRefresh = false)
        {
            try
            {
                if (forceRefresh)
                {
                    //Preuzmi JWT
                    string jwt = string.Empty;
                    if (Application.Current.Properties.ContainsKey("jwt"))
                    {
                        jwt = Convert.ToString(Application.Current.Properties["jwt"]);

                        if (jwt == string.Empty)
                            return null;
                        else
                        {
                            // Removing first replaces any token left by an earlier refresh on this
                            // shared client.
                            client.DefaultRequestHeaders.Remove("Authorization");
                            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwt);
                        }
                    }
                    else
                        return null;
                    
                    var response = await client.GetAsync($"api/Vouchers/WebVouchersGetByUserID?language="+ App.Language + "");
                    // A non-success status throws HttpRequestException, which the catch turns into
                    // an empty list while the cached items stay unchanged.
                    response.EnsureSuccessStatusCode();
                    string content = string.Empty;
                    if (response != null)
                    {
                        content = await response.Content.ReadAsStringAsync();
                        // Deserialization runs on a pool thread; a JSON body of null sets items to
                        // null, and that null is returned.
                        items = await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<Voucher>>(content));
                    }

                }

                return items;
            }
            catch (Exception ex)
            {
                // Any failure, including network or JSON errors, returns a fresh empty list and
                // leaves the cached items untouched.
                return new List<Voucher>();
            }
        }

        /// <summary>
        /// Always returns null whatever the id, since no lookup is performed.
        /// </summary>
        public async Task<Voucher> GetItemAsync(int id)
        {
            return null;
        }
    }
}
