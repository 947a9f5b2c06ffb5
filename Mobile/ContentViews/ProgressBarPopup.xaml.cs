/*
 * Popup page with a progress bar and percentage label; UpdateProgress can be called from any
 * thread and applies the value on the main thread.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

using Xamarin.Forms;

namespace Mobile.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgressBarPopup : PopupPage
    {
        public ProgressBarPopup()
        {
            InitializeComponent();
        }
        public void UpdateProgress(double progress)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                DownloadProgress.Progress = progress;
                // The value is a fraction; the int cast truncates, so 0.999 shows 99%.
                PercentageLabel.Text = $"{(int)(progress * 100)}%";
            });
        }
    }
}
