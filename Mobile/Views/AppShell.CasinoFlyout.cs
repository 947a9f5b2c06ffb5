/*
 * Each time the shell appears, sets multipleFlyout's visibility to match App.IsCasinoEnabled, so
 * the flag is re-read on every appearance.
 */
using Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    public partial class AppShell : Shell
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // When multipleFlyout is null, nothing changes and its visibility is left as it was.
            if (multipleFlyout != null)
            {
                if (App.IsCasinoEnabled)
                {
                    multipleFlyout.IsVisible = true;
                }
                else
                {
                    multipleFlyout.IsVisible = false;
                }
            }
        }
    }
}
