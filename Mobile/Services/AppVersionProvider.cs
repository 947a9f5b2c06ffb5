/*
 * Works out whether the backend offers a newer APK than the installed app. IsNewReleaseAvailable
 * reads the local version string through a platform implementation that Xamarin.Forms
 * DependencyService supplies, then asks the server, then compares the two as System.Version
 * values. A failed server call never throws here. It becomes an empty VersionApkInfo, so the
 * comparison reports no new release.
 */
using Mobile.Models;
using Mobile.Services;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mobile.Services
{
    public class AppVersionProvider
    {
        readonly HttpClient client;

        public AppVersionProvider()
        {
            client = new HttpClient();
            // BaseAddress is read from App.APIBackendUrl once, at construction, and the relative
            // request path below resolves against it.
            client.BaseAddress = new Uri(App.APIBackendUrl);
        }

        /// <summary>
        ///  провери дали има нова верзија од апликацијата за рачен инсталран апк
        /// </summary>
        /// <returns></returns>
        public async Task<VersionCheckResult> IsNewReleaseAvailable()
        {
            string currentVersion = GetAppVersionLocal();
            VersionApkInfo availableVersionOnServer = await CheckAppVersionServer();
            // If either string fails to parse, the result is "no new release" with empty version
            // info. That includes an unset ApkVersion coming from the fallback in
            // CheckAppVersionServer.
            if (Version.TryParse(currentVersion, out Version current) &&
                Version.TryParse(availableVersionOnServer.ApkVersion, out Version newer))
            {
                // Version compares component by component. Local "1.2.9" against server "1.10.0"
                // gives a negative result because 2 < 10, so the server info is returned. An equal
                // or higher local version returns false.
                if (current.CompareTo(newer) < 0)
                {
                    return new VersionCheckResult() { IsNewRelease = true, VersionInfo = availableVersionOnServer };
                }
                else
                {
                    return new VersionCheckResult() { IsNewRelease = false, VersionInfo = new VersionApkInfo() };
                }
            }
            else
            {
                return new VersionCheckResult() { IsNewRelease = false, VersionInfo = new VersionApkInfo() };
            }
        }

        private string GetAppVersionLocal()
        {
            return DependencyService.Get<IAppVersionProvider>().GetAppVersion();
        }

        private string GetAppBuildNumberLocal()
        {
            return DependencyService.Get<IAppVersionProvider>().GetAppBuildNumber();
        }

        private async Task<VersionApkInfo> CheckAppVersionServer()
        {
            try
            {
                var responseApi = await client.GetAsync($"api/VersionApk/CheckApkVersion");
                if (responseApi.IsSuccessStatusCode)
                {
                    string zaKonverzija = await responseApi.Content.ReadAsStringAsync();
                    if (!string.IsNullOrEmpty(zaKonverzija))
                    {
                        var result = JsonConvert.DeserializeObject<VersionApkInfo>(zaKonverzija);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached on a non-success status, an empty body, a null deserialization result, or
            // any exception caught above.
            return new VersionApkInfo();
        }

    }
}
