/*
 * Builds a registration-site Uri, sending logged-in users through a token hand-off page first.
 */
using Mobile.Services;

namespace Mobile.Helpers
{
    using System;
    using System.Threading.Tasks;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    public static class RedirectToWebpageWithToken
    {
        public static IDataStoreLogin AuthDataStore => DependencyService.Get<IDataStoreLogin>(DependencyFetchTarget.GlobalInstance);
        public static async Task<Uri> GetToken(string url)
        {
            if (App.IsLoggedUser)
            {
                string urlToken = await AuthDataStore.UriTokenGet();

                string redirectUrl = App.RegistrationApi + url;

                // Token and target are URL-encoded so an '&' or '=' inside either can't break the
                // query; the Url parameter carries the full RegistrationApi + url address.
                return new Uri(App.RegistrationApi + "/Account/OpenUrlWithToken.aspx?Token=" + System.Web.HttpUtility.UrlEncode(urlToken) + "&Url=" + System.Web.HttpUtility.UrlEncode(redirectUrl));
            }
            else
            {
                return new Uri(App.RegistrationApi + url);
            }
        }
    }
}
