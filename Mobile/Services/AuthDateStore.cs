/*
 * Keeps the login state against the backend. Login posts the credentials, stores the returned
 * token in SecureStorage and passes it to SaveUserAndBalance. IsLogedUser later reads that stored
 * token, checks its "exp" claim, and then either fetches the balance or logs the user out.
 * Authenticated calls take a JWT from Application.Current.Properties under "jwt", not the
 * SecureStorage token, and set it as a bearer header on the one shared HttpClient. UriTokenGet,
 * RemoveNotificationFirebaseToken and IsTokenExpired let exceptions escape. The other network
 * methods turn failures into ServerError, false or null.
 */
using Microsoft.IdentityModel.Tokens;
using Mobile.Enums;
using Mobile.Helpers;
using Mobile.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Authentication;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Mobile.Services
{
    public class AuthDateStore : IDataStoreLogin
    {
        /// <summary>
        /// A single client serves every call on this instance. Once UriTokenGet or GetBallance sets
        /// the Authorization header, it remains on all later requests from this instance, including
        /// Login.
        /// </summary>
        HttpClient client;

        const string _authorization = "Authorization";
        const string _oauth_token = "oauth_token";
        const string _jwt = "jwt";
        /// <summary>
        /// The trailing space makes the concatenation produce "Bearer &lt;jwt&gt;".
        /// </summary>
        const string _Bearer = "Bearer ";

        public AuthDateStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.APIBackendUrl ?? ""}");
        }

        public async Task<AuthResult> Login(string username, string password)
        {
            try
            {
                var preperiRequest = new
                {
                    user = username,
                    pass = password,
                };
                var userPostApi = new StringContent(JsonConvert.SerializeObject(preperiRequest), Encoding.UTF8, "application/json");

                var responseLoginApi = await client.PostAsync($"api/Auth/Login", userPostApi);

                // Only 403 maps to Forbidden and only 200 is parsed. Every other status, including
                // 400, 401 and 500, ends as ServerError.
                switch (responseLoginApi.StatusCode)
                {
                    case HttpStatusCode.BadRequest:
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.InternalServerError:
                        return AuthResult.ServerError;
                    case HttpStatusCode.Forbidden:
                        return AuthResult.Forbidden;
                    case HttpStatusCode.OK:
                        {
                            var userCredentialsToken = await responseLoginApi.Content.ReadAsStringAsync();
                            // Token is returned
                            Dictionary<string, string> objectAsDic = JsonConvert.DeserializeObject<Dictionary<string, string>>(userCredentialsToken);

                            // The body must be a flat JSON object with string values. The token is
                            // written to SecureStorage before SaveUser, so IsLogedUser can find it
                            // on a later start. A body without "token" counts as ServerError.
                            if (objectAsDic.TryGetValue("token", out string tokenRef))
                            {
                                await SecureStorage.SetAsync(_oauth_token, tokenRef);
                                SaveUserAndBalance.SaveUser(tokenRef);
                                return AuthResult.Success;
                            }
                            else
                            {
                                return AuthResult.ServerError;
                            }

                        }
                    default:
                        return AuthResult.ServerError;
                }
            }
            catch (HttpRequestException ex)
            {
                return AuthResult.ServerError;
            }
            catch (Exception ex)
            {
                return AuthResult.ServerError;
            }
        }

        public async Task<bool> SetNotificationsToken()
        {
            try
            {
                // This needs App.CurrentUser to be set. A null user, a missing local device entry
                // or any request failure all end as false through the catch.
                Guid user = App.CurrentUser.id;
                UserFirebase userFirebase = await App.Database.GetDeviceIdAndToken();

                var responseTokenizationApi = await client.GetAsync($"api/Postavki/SetTokenForNotifications?" +
                    $"UserId={user}" +
                    $"&&deviceId={userFirebase.DeviceID}" +
                    $"&&token={userFirebase.Token}");

                if (responseTokenizationApi.IsSuccessStatusCode)
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<string> UriTokenGet()
        {
            var jwt = string.Empty;
            // With no "jwt" key, the request goes out with whatever Authorization header the
            // client already has. With an empty value, it returns null without sending a request.
            if (Application.Current.Properties.ContainsKey(_jwt))
            {
                jwt = Convert.ToString(Application.Current.Properties[_jwt]);

                if (jwt == string.Empty)
                {
                    return null;
                }

                client.DefaultRequestHeaders.Remove(_authorization);
                client.DefaultRequestHeaders.Add(_authorization, _Bearer + jwt);
            }

            var responseTokenizationApi = await client.GetAsync($"api/Auth/UrlTokenGet");

            // Only 400 and 500 give an empty string. Any other status, 401 included, returns the
            // raw response body as the token.
            if (responseTokenizationApi.StatusCode == HttpStatusCode.BadRequest)
            {
                return "";
            }
            else if (responseTokenizationApi.StatusCode == HttpStatusCode.InternalServerError)
            {
                return "";
            }
            else
            {
                return await responseTokenizationApi.Content.ReadAsStringAsync();
            }
        }

        public async Task<bool> IsLogedUser()
        {
            try 
            {
                var userCredentialsToken = await SecureStorage.GetAsync(_oauth_token);

                if (userCredentialsToken.IsNullOrEmpty())
                {
                    App.IsLoggedUser = false;
                    return false;
                }
                else
                {
                    // The user is saved from the token before the expiry check, so an expired
                    // token is still loaded and then cleared by LogoutUser below.
                    SaveUserAndBalance.SaveUser(userCredentialsToken);

                    if (!IsTokenExpired(userCredentialsToken))
                    {
                        // An unexpired token returns true even when the balance fetch fails.
                        // App.IsLoggedUser becomes true, and the balance JSON is broadcast under
                        // the "Ballance" message, only when a balance string comes back.
                        string responseBalance = await GetBallance();
                        if (!responseBalance.IsNullOrEmpty())
                        {
                            MessagingCenter.Send(responseBalance, "Ballance");
                            App.IsLoggedUser = true;
                        }

                        return true;
                    }
                    else
                    {
                        LogoutUser();
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions return false without touching App.IsLoggedUser. That covers a
                // malformed token or a missing "exp" claim thrown out of IsTokenExpired.
                return false;
            }
        }

        public bool IsTokenExpired(string token)
        {
            // ReadToken throws for strings that are not in JWT compact form. Any result that is
            // not a JwtSecurityToken is rejected with ArgumentException.
            var jwtToken = new JwtSecurityTokenHandler().ReadToken(token) as JwtSecurityToken;

            if (jwtToken == null)
            {
                throw new ArgumentException("Invalid token");
            }

            // The "exp" claim is required: First throws if it is absent, and long.Parse throws on
            // a non-numeric value. The value counts seconds since the Unix epoch, so exp = 0 is
            // long expired.
            long exp = long.Parse(jwtToken.Claims.First(x => x.Type == "exp").Value);

            var expirationDate = DateTimeOffset.FromUnixTimeSeconds(exp).DateTime;

            // The comparison uses <=, so a token whose exp equals the current UTC second already
            // counts as expired.
            return expirationDate <= DateTime.UtcNow;
        }

        public async Task<string> GetBallance()
        {
            try
            {
                // A missing or empty "jwt" returns null before any header is changed or any
                // request is sent.
                var jwt = Application.Current.Properties.ContainsKey(_jwt) ? Convert.ToString(Application.Current.Properties[_jwt]) : null;
                if (string.IsNullOrEmpty(jwt))
                {
                    return null;
                }
                client.DefaultRequestHeaders.Remove(_authorization);
                client.DefaultRequestHeaders.Add(_authorization, _Bearer + jwt);
                var responseBalApi = await client.GetAsync($"api/User/GetBalance");

                if (responseBalApi.StatusCode == HttpStatusCode.OK)
                {
                    var resultItems = responseBalApi.Content.ReadAsStringAsync().Result;
                    // The body is stored untyped in App.CurrentUser.balance, and the same raw
                    // string is returned to the caller.
                    var obj = JsonConvert.DeserializeObject(resultItems);

                    App.CurrentUser.balance = obj;
                    return resultItems;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void LogoutUser()
        {
            // Logout clears both Properties entries and the SecureStorage token, then replaces
            // App.CurrentUser with a fresh Bo2User. After that, IsLogedUser finds no token.
            Application.Current.Properties.Remove(_jwt);
            Application.Current.Properties.Remove("CurrentUser");
            SecureStorage.Remove(_oauth_token);
            App.CurrentUser = new Bo2User();
            App.IsLoggedUser = false;
        }

        public async Task RemoveNotificationFirebaseToken()
        {
            string firebaseToken =
                (await App.Database.GetDeviceIdAndToken()).Token;//вади го од localDB

            // The body is a JSON string literal built by hand, with the token placed between
            // quotes.
            var content = new StringContent("\"" + firebaseToken + "\"", Encoding.UTF8, "application/json");

            // The response is ignored. Failures in the local database read or in the post
            // propagate to the caller.
            await client.PostAsync($"api/User/RemoveTokenForLogoutUser", content);
        }

        /// <summary>Asks the server to send the password-reset mail; false when it refuses or can't be reached.</summary>
        public async Task<bool> ForgotPassword(string email)
        {
            try
            {
                // The anonymous object serializes as {"email": "<value>"}.
                var content = new StringContent(JsonConvert.SerializeObject(new { email }), Encoding.UTF8, "application/json");
                var response = await client.PostAsync($"api/Auth/ForgotPassword", content);
                return response.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
