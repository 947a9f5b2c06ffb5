using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Mobile.Services
{
    /// <summary>
    /// What the data stores of the betslip, tickets and account share: a client on App.APIBackendUrl
    /// that carries the session token from Application.Current.Properties["jwt"] when there is one.
    /// </summary>
    public abstract class BackendDataStore
    {
        protected readonly HttpClient client;

        protected BackendDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri(App.APIBackendUrl ?? "");
        }

        /// <summary>Sets the Authorization header from the stored session; false without one.</summary>
        protected bool Authorize()
        {
            client.DefaultRequestHeaders.Remove("Authorization");
            if (!Application.Current.Properties.TryGetValue("jwt", out object jwt) || string.IsNullOrEmpty(jwt as string))
                return false;
            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwt);
            return true;
        }

        /// <summary>The body read as T; default when the call fails.</summary>
        protected async Task<T> GetAsync<T>(string path)
        {
            Authorize();
            var response = await client.GetAsync(path);
            if (!response.IsSuccessStatusCode)
                return default;
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>Posts the body as JSON and returns the answer's text; null when the call fails.</summary>
        protected async Task<string> PostAsync(string path, object body, CancellationToken ct = default)
        {
            Authorize();
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content, ct);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : null;
        }

        protected async Task<T> PostAsync<T>(string path, object body, CancellationToken ct = default)
        {
            var text = await PostAsync(path, body, ct);
            return text == null ? default : JsonConvert.DeserializeObject<T>(text);
        }
    }
}
