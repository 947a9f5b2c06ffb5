/*
 * Shows one content view at a time inside sl, replacing it each time a tab is tapped. The tap's
 * parameter string picks both the tab passed to vm and the view to show.
 */
using Mobile.ContentViews;
using Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyProfileMasterPage : ContentPage
    {
        public MyProfileMasterPage()
        {
            InitializeComponent();
            // The details view is shown at first, the same view used for unknown tab values.
            sl.Content = new UserDetailsContentView();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var tapArgs = e as TappedEventArgs;
            vm.SelectFirstTab(tapArgs.Parameter.ToString());
            // Content is cleared before the match, so for tab "4" the area stays empty while the
            // withdrawal redirect is awaited.
            sl.Content = null;
            if (tapArgs.Parameter.ToString() == "0")
            {
                sl.Content = new UserDetailsContentView();
            }
            else if (tapArgs.Parameter.ToString() == "1")
            {
                sl.Content = new BetsContentView();
            }
            else if (tapArgs.Parameter.ToString() == "2")
            {
                sl.Content = new VouchersContentView();
            }
            else if (tapArgs.Parameter.ToString() == "3")
            {
                sl.Content = new DepositContentView();
            }
            else if (tapArgs.Parameter.ToString() == "4")
            {
                await vm.ExecuteRedirectToWithDrawal();
            }
            else
            {
                // Any other parameter, for example "7", falls back to the details view.
                sl.Content = new UserDetailsContentView();
            }
        }
    }
}
