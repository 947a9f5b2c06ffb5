/*
 * Shows an update's description in a popup and lets the user dismiss it or accept the update, with
 * Cancel hidden when the update is mandatory. Accepting raises OnUpdateAccepted, closes the popup,
 * then starts the APK download and install through the registered update service.
 */
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatePopup : PopupPage
    {
        public event EventHandler OnUpdateAccepted;

        public UpdatePopup(VersionApkInfo versionApkInfo)
        {
            InitializeComponent();

            var isCancelVisible = !versionApkInfo.IsMandatory;

            // The XAML binds to these anonymous-object properties by name, so renaming one
            // silently breaks its binding.
            BindingContext = new
            {
                Description = versionApkInfo.Description,
                CancelCommand = new Command(async () =>
                {
                    await PopupNavigation.Instance.PopAsync();
                }),
                UpdateCommand = new Command(async () =>
                {
                    var updateService = DependencyService.Get<IUpdateService>();
                    OnUpdateAccepted?.Invoke(this, EventArgs.Empty);
                    await PopupNavigation.Instance.PopAsync();
                    // This call is not awaited. If no IUpdateService is registered, the popup
                    // still closes but nothing is downloaded.
                    updateService?.DownloadAndInstallApkAsync(versionApkInfo);
                }),
                IsCancelVisible = isCancelVisible
            };
        }
    }
}
