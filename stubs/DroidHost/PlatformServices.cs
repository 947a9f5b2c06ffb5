// Stands in for the Android head's platform services that the shared code asks DependencyService for
// (Mobile.Services.IAppVersionProvider, IUpdateService, INotificationInterface), registered before
// `new Mobile.App()` as the Android head does; and the head's push handler (Host.PushReceived -> NotificationPopUp) and token service (Host.AppCreated -> the app's database).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Mobile.Models;
using Mobile.Services;
using Xamarin.Forms;

namespace DroidHost
{
    public static class DroidServices
    {
        /// <summary>Registers the stand-ins with DependencyService (call before creating the app).</summary>
        public static void Register()
        {
            DependencyService.Register<IAppVersionProvider, AppVersionStandIn>();
            DependencyService.Register<IUpdateService, UpdateStandIn>();
            DependencyService.Register<INotificationInterface, NotificationStandIn>();
            Host.AppCreated = NotificationStandIn.TokenHandedOver;
            // The head's Firebase messaging service opens the app's message popup on the main thread.
            Host.PushReceived = (title, text, url) => Device.BeginInvokeOnMainThread(async () =>
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Mobile.ContentViews.NotificationPopUp(title, text, Mobile.App.CompanyName, null, url)));
        }
    }

    /// <summary>The installed app's version (Android's VersionName/VersionCode): the Mobile assembly's version.</summary>
    public sealed class AppVersionStandIn : IAppVersionProvider
    {
        static Version V => typeof(Mobile.App).Assembly.GetName().Version ?? new Version(1, 0);
        public string GetAppVersion() => V.ToString(3);
        public string GetAppBuildNumber() => Math.Max(V.Revision, 0).ToString();
    }

    /// <summary>Downloads the APK named by the server and prints where the package installer would take it from.</summary>
    public sealed class UpdateStandIn : IUpdateService
    {
        /// <summary>The app's own download folder (in the app's data folder, as Android's DownloadManager keeps it per app).</summary>
        public static string DownloadFolder => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Download");

        public async Task DownloadAndInstallApkAsync(VersionApkInfo info)
        {
            try
            {
                var url = new Uri(info.ApkUrl, UriKind.RelativeOrAbsolute);
                if (!url.IsAbsoluteUri) url = new Uri(new Uri(Mobile.App.APIBackendUrl), info.ApkUrl);
                Host.Say($"DOWNLOAD {url}");
                using var http = new HttpClient();
                using var response = (await http.GetAsync(url)).EnsureSuccessStatusCode();
                var bytes = await response.Content.ReadAsByteArrayAsync();
                Directory.CreateDirectory(DownloadFolder);
                var name = response.Content.Headers.ContentDisposition?.FileName?.Trim('"') ?? Path.GetFileName(url.LocalPath);
                var file = Path.Combine(DownloadFolder, string.IsNullOrEmpty(name) ? $"update-{info.ApkVersion}.apk" : name);
                File.WriteAllBytes(file, bytes);
                Host.Say($"INSTALL {file} ({bytes.Length} bytes, version {info.ApkVersion}) would open in the package installer");
            }
            catch (Exception e)
            {
                Host.Say($"DOWNLOAD FAILED {info?.ApkUrl}: {e.Message}");
            }
        }
    }

    /// <summary>Firebase registration: notifications are allowed, and the device id and token are in the app's database (saved at start, as the head's token service does when Firebase hands one over).</summary>
    public sealed class NotificationStandIn : INotificationInterface
    {
        public static string DeviceId = "droidhost-device", Token = "droidhost-firebase-token";

        /// <summary>The head's token service: Firebase hands the token over at the first start, whoever logs in, and it is saved in the app's database.</summary>
        public static void TokenHandedOver()
        {
            // Off the main thread, so sqlite's continuations do not wait for the loop this call blocks.
            if (Task.Run(() => Mobile.App.Database.SetDeviceIdAndToken(DeviceId, Token)).GetAwaiter().GetResult())
                Host.Say($"NOTIFICATIONS device {DeviceId} token {Token}");
        }

        public bool registeredForNotifications() => true;
    }
}
