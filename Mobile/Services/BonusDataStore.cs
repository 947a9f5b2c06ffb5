/*
 * Calls the backend's bonus endpoints with one shared HttpClient. CheckForBonus, SetBonus and
 * GetBonusDescription read the JWT from Application.Current.Properties["jwt"] and stop early,
 * returning false or "", when the key is missing or empty. GetAvailableBonuses sets no header
 * itself, so it sends whatever Authorization header an earlier call on this instance left on the
 * client. Each method catches all exceptions and maps them to null, false or "".
 */
using Mobile.Helpers;
using Mobile.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mobile.Services
{
    public class BonusDataStore : IDataStoreBonuses
    {
        HttpClient client;

        public BonusDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.APIBackendUrl ?? ""}");
        }

        public async Task<List<BonusDTO>> GetAvailableBonuses(Guid usernameGuid)
        {
            try
            {
                // The user id sent comes from App.CurrentUser.
                var responseBonusApi = await client.GetAsync($"api/Bonus/GetAvailableBonuses?userId={App.CurrentUser.id}");

                // Only 200 yields a list. Any other status or an exception yields null, which
                // callers can tell apart from an empty list.
                if (responseBonusApi.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var bonusListResult = await responseBonusApi.Content.ReadAsStringAsync();

                    return JsonConvert.DeserializeObject<List<BonusDTO>>(bonusListResult);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<bool> CheckForBonus(Guid usernameGuid)
        {
            try
            {
                Guid myUserGuid = App.CurrentUser.id;

                var jwt = string.Empty;
                if (Application.Current.Properties.ContainsKey("jwt"))
                {
                    jwt = Convert.ToString(Application.Current.Properties["jwt"]);

                    if (jwt == string.Empty)
                    {
                        return false;
                    }

                    // The header is removed before being added, because Add on an existing header
                    // would append a second value.
                    client.DefaultRequestHeaders.Remove("Authorization");
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwt);

                    var responseApi = await client.GetAsync($"api/Bonus/CheckForBonuses?userId={usernameGuid}");

                    if (responseApi.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        var responseBody = await responseApi.Content.ReadAsStringAsync();

                        // This is an exact string match. A body of "True", a quoted "\"true\"" or
                        // one with surrounding whitespace all give false.
                        if (responseBody == "true")
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public async Task<bool> SetBonus(BonusDTO bdto)
        {
            try
            {
                Guid myUserGuid = App.CurrentUser.id;

                var jwt = string.Empty;
                if (Application.Current.Properties.ContainsKey("jwt"))
                {
                    jwt = Convert.ToString(Application.Current.Properties["jwt"]);

                    if (jwt == string.Empty)
                    {
                        return false;
                    }

                    client.DefaultRequestHeaders.Remove("Authorization");
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwt);

                    // Each translation is keyed by its property name via nameof. For example, the
                    // key "OBBonus" carries the current text of TranslationsStatic.OBBonus.
                    var myTransferObj = new SubmitBonusDto()
                    {
                        UserGuid = App.CurrentUser.id,
                        Dto = bdto,
                        Language = App.Language,
                        Prevodi = new Dictionary<string, string>()//prevodi им требаат на сервисот кога го испраќа мелот
                        {
                            { nameof(TranslationsStatic.BonusToUserMessageBody), TranslationsStatic.BonusToUserMessageBody },
                            { nameof(TranslationsStatic.OBBonus), TranslationsStatic.OBBonus },
                            { nameof(TranslationsStatic.AktivacijaBonus), TranslationsStatic.AktivacijaBonus },
                            { nameof(TranslationsStatic.BonusSelectedNone), TranslationsStatic.BonusSelectedNone }
                        }
                    };

                    var bodyContent = new StringContent(JsonConvert.SerializeObject(myTransferObj), Encoding.UTF8, "application/json");


                    var responseApi = await client.PostAsync($"api/Bonus/SetChosenBonus", bodyContent);

                    if (responseApi.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        var responseBody = await responseApi.Content.ReadAsStringAsync();
                        // The body must be a JSON boolean. Anything else throws during
                        // deserialization and ends as false in the catch.
                        bool finalResultApi = JsonConvert.DeserializeObject<bool>(responseBody);
                        if (finalResultApi == true)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// This method reads text from servers as a bonus description
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public async Task<string> GetBonusDescription(string key, string language)
        {
            try
            {
                Guid myUserGuid = App.CurrentUser.id;

                var jwt = string.Empty;
                if (Application.Current.Properties.ContainsKey("jwt"))
                {
                    jwt = Convert.ToString(Application.Current.Properties["jwt"]);

                    if (jwt == string.Empty)
                    {
                        // An empty stored JWT gives "" without sending a request.
                        return "";
                    }

                    client.DefaultRequestHeaders.Remove("Authorization");
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwt);


                    // The status code is not checked, so the body of any response, error responses
                    // included, is returned as the description.
                    var responseApi = await client.GetAsync($"api/Bonus/GetBonusDescription?key={key}&language={language}");
                    return await responseApi.Content.ReadAsStringAsync();
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a null App.CurrentUser, gives "".
                return "";
            }
        }
    }
}
