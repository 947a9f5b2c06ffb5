/*
 * Loads app-wide startup data from the backend into static App fields. This covers translations
 * (kept in a local database file and fetched as changes since the last stored row version), the
 * betting settings object (stored in Application.Current.Properties after the first fetch),
 * currency formatting cultures, the signed-in user's vouchers and the unread message count. All
 * methods share one HttpClient; GetVouchersAsync sets an Authorization header on it that stays for
 * later requests. Most methods swallow errors and return a fallback value, but GetBetO2Formater
 * rethrows.
 */
using Mobile.Data;
using Mobile.Models;
using Mobile.Services;

using MobileCommon;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace Mobile.Services
{
    public class InitialSettingsDataStore : IDataTranslationsStore, IDataStoreSetVouchers
    {
        HttpClient client;
        /// <summary>
        /// Starts as an empty list and keeps the last successfully parsed vouchers.
        /// </summary>
        IEnumerable<Voucher> listVouchers;
        public InitialSettingsDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri(App.APIBackendUrl ?? "");
            listVouchers = new List<Voucher>();
        }

        /// <summary>
        /// Creates the database in the local application data folder if needed, then sends the last
        /// stored row version so the server returns only newer translations. An empty reply means
        /// nothing changed and the stored set is used. Otherwise the changes are inserted and the
        /// new row version is stored. Returns true on success and false on any exception.
        /// </summary>
        public async Task<bool> GetTranslations()
        {
            try
            {
                if (App.database == null)
                {
                    App.database = new MobileDataBase(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MobileLocaleDb.db3"));
                }

                string lastRV = await App.database.GetLastRV();
                string content = await client.GetStringAsync("api/Postavki/GetTranslations?LanguageID=" + App.LanguageID + "&&LastRV=" + lastRV);

                if (!string.IsNullOrEmpty(content))
                {
                    App.TransResult = JsonConvert.DeserializeObject<TranslationsResult>(content);
                    if (App.Trans != null)
                    {
                        // Empties the old list object before App.Trans is pointed at the new one,
                        // so any other code still holding that old object also sees it empty.
                        App.Trans.Clear();
                    }

                    App.Trans = App.TransResult.Translations;
                    await App.database.InsertAllTranslations(App.Trans);
                    await App.database.SetLastRV(App.TransResult.LastRV);
                    // Reloads from the database so App.Trans ends up as the full merged set rather
                    // than only the changes that just arrived.
                    App.Trans = await App.database.GetAllTranslations();
                }
                else
                {
                    App.Trans = await App.database.GetAllTranslations();
                }

                return true;
            }
            catch (Exception)
            {

                return false;
            }

        }

        /// <summary>
        /// Runs only when App.isSuccessStartup is true. It registers each culture from the response
        /// with App.bo2Formater, converting the pattern and digit fields to int. Unlike the other
        /// methods, exceptions (including failed conversions) reach the caller.
        /// </summary>
        public async Task GetBetO2Formater()
        {
            try
            {
                if (App.isSuccessStartup)
                {
                    var result = await client.GetAsync("api/Postavki/BetO2CurrencyFormaterGet");

                    CurrencyFormaterViewModel res = JsonConvert.DeserializeObject<CurrencyFormaterViewModel>(await result.Content.ReadAsStringAsync());

                    foreach (var item in res.numberFormatConfigs)
                    {
                        App.bo2Formater.AddCulture(
                            item.Name,
                            item.CurrencySymbol,
                            Convert.ToInt32(item.PositivePattern),
                            Convert.ToInt32(item.NegativePattern),
                            item.GroupSeparator,
                            item.DecimalSeparator,
                            Convert.ToInt32(item.CurrencyDecimalDigits),
                            (item.Name == res.Valuta));
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// On first run it fetches the settings, stores the raw JSON under "Postavki" and saves the
        /// properties. Later runs parse the stored string without going to the network, so server
        /// changes are not picked up while that key exists. On failure App.postavki is left as it
        /// was.
        /// </summary>
        public async Task SetInitialSettings()
        {
            try
            {
                if (!Application.Current.Properties.ContainsKey("Postavki"))
                {
                    var result = await client.GetAsync("api/Postavki/PreapreBettingObjects");
                    result.EnsureSuccessStatusCode();
                    string content = await result.Content.ReadAsStringAsync();
                    App.postavki = JsonConvert.DeserializeObject<Postavki>(content);
                    Application.Current.Properties["Postavki"] = content;
                    await Application.Current.SavePropertiesAsync();
                    return;
                }

                App.postavki = JsonConvert.DeserializeObject<Postavki>(Application.Current.Properties["Postavki"] as string);

            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Returns null when there is no "jwt" property or it is empty, meaning no signed-in user,
        /// and an empty list when the request or parsing fails. The header is removed before it is
        /// added so the client never carries two Authorization values.
        /// </summary>
        public async Task<IEnumerable<Voucher>> GetVouchersAsync()
        {
            try
            {
                var jwtTokenVal = string.Empty;
                if (Application.Current.Properties.ContainsKey("jwt"))
                {
                    jwtTokenVal = Convert.ToString(Application.Current.Properties["jwt"]);
                    if (jwtTokenVal == string.Empty)
                    {
                        return null;
                    }
                    client.DefaultRequestHeaders.Remove("Authorization");
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtTokenVal);
                }
                else
                {
                    return null;
                }

                HttpResponseMessage response = await client.GetAsync("api/Vouchers/WebVouchersGetByUserID?language=" + App.Language);
                response.EnsureSuccessStatusCode();
                string content = string.Empty;
                if (response != null)
                {
                    content = await response.Content.ReadAsStringAsync();

                    // Parsing runs on a thread-pool thread through Task.Run instead of on the
                    // calling thread.
                    listVouchers = await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<IEnumerable<Voucher>>(content);
                    });
                }

                return listVouchers;
            }
            catch (Exception)
            {

                return new List<Voucher>();
            }
        }

        /// <summary>
        /// Asks only for a user with a non-empty id. A non-success status leaves
        /// App.unreadMessegaes unchanged, and any exception, such as one from a null
        /// App.CurrentUser, is swallowed.
        /// </summary>
        public async Task CountUserMessagesAsync()
        {
            try
            {
                if (App.CurrentUser.id != null && App.CurrentUser.id != Guid.Empty)
                {
                    var result = await client.GetAsync("api/User/GetMessagesByUserIdMobile?userid=" + App.CurrentUser.id);

                    if (result.IsSuccessStatusCode)
                    {
                        App.unreadMessegaes = JsonConvert.DeserializeObject<ReceivedMessagesDTO>(await result.Content.ReadAsStringAsync()).NotReadMessages;
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
        }
    }
}
