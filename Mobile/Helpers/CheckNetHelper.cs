/*
 * Keeps one page's enabled state and its noNetwork StackLayout in step with connectivity. Each Set
 * method stores the page and an optional refresh command in shared static properties, applies the
 * current state, and subscribes a handler that applies it again on every change. The V2 pair
 * listens to Xamarin.Essentials and also toggles the back button and broadcasts a DisableMenu
 * message, while the other pair listens to Plugin.Connectivity. Because both pairs write the same
 * static fields, only the page registered last is tracked.
 */
using Plugin.Connectivity;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Mobile.Helpers
{
    public class CheckNetHelper
    {
        /// <summary>
        /// Shared by both handler pairs; a later Set call replaces the command and page stored by
        /// an earlier one.
        /// </summary>
        private static ICommand RefreshCommand { get; set; }
        private static ContentPage PageContent { get; set; }

        private static void DiseableIfThereIsNoInternetV2(object sender, ConnectivityChangedEventArgs e)
        {
            // The page needs a StackLayout named noNetwork; without one the cast gives null and
            // the IsVisible assignment throws.
            StackLayout noNet = PageContent.FindByName("noNetwork") as StackLayout;

            if (App.IsOnline)
            {
                PageContent.IsEnabled = true;
                // The refresh runs only when connectivity returns, not during the initial setup.
                RefreshCommand?.Execute(null);
                noNet.IsVisible = false;
                
                NavigationPage.SetHasBackButton(PageContent, true);
            }
            else
            {
                PageContent.IsEnabled = false;
                noNet.IsVisible = true;
                NavigationPage.SetHasBackButton(PageContent, false);
            }
            // Sent on both transitions so that subscribers can enable or disable the menu to match
            // App.IsOnline.
            MessagingCenter.Send<object, bool>(Xamarin.Forms.Application.Current, "DisableMenu", App.IsOnline);
        }
        public static void SetPropertiesOnNetChangeV2(ICommand refreshCommand, ContentPage page)
        {
            // Removing the handler before adding it keeps a single subscription when a page calls
            // this more than once.
            Connectivity.ConnectivityChanged -= DiseableIfThereIsNoInternetV2;
            RefreshCommand = refreshCommand != null ? refreshCommand : null;
            PageContent = page;
            StackLayout noNet = PageContent.FindByName("noNetwork") as StackLayout;
            
            // The initial state comes from Plugin.Connectivity even in this variant, while later
            // changes are read from App.IsOnline.
            if (!CrossConnectivity.Current.IsConnected)
            {
                PageContent.IsEnabled = false;
                noNet.IsVisible = true;
            }
            else
            {
                PageContent.IsEnabled = true;
                noNet.IsVisible = false;
            }
            Connectivity.ConnectivityChanged += DiseableIfThereIsNoInternetV2;
        }

        private static void DiseableIfThereIsNoInternet(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            StackLayout noNet = PageContent.FindByName("noNetwork") as StackLayout;

            if (e.IsConnected)
            {
                PageContent.IsEnabled = true;
                RefreshCommand?.Execute(null);
                noNet.IsVisible = false;
            }
            else
            {
                PageContent.IsEnabled = false;
                noNet.IsVisible = true;
            }
        }

        public static void SetPropertiesOnNetChange(ICommand refreshCommand, ContentPage page)
        {
            // Same unsubscribe-then-subscribe order as the V2 method, applied to the plugin's
            // event.
            CrossConnectivity.Current.ConnectivityChanged -= DiseableIfThereIsNoInternet;
            RefreshCommand = refreshCommand != null ? refreshCommand : null;
            PageContent = page;
            StackLayout noNet = PageContent.FindByName("noNetwork") as StackLayout;
            if (!CrossConnectivity.Current.IsConnected)
            {
                PageContent.IsEnabled = false;
                noNet.IsVisible = true;
            }
            else
            {
                PageContent.IsEnabled = true;
                noNet.IsVisible = false;
            }

            CrossConnectivity.Current.ConnectivityChanged += DiseableIfThereIsNoInternet;
        }
    }

}
