/*
 * Sets up the app's main Shell by loading the flyout header and footer templates, registering
 * routes, and starting a background location check. When shell items appear, offline or
 * failed-startup states send the user to the no-internet item. Otherwise, for logged-in users with
 * online betting enabled, a ban message can move them off the betting routes, and a bonus prompt
 * can open a bonus-choice popup. The location check keeps its CancellationTokenSource in a field
 * so OnDisappearing can cancel a lookup that is still pending.
 */
using Mobile.Data;
using Mobile.Helpers;
using Mobile.Models;
using Mobile.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Shell
    {
        /// <summary>
        /// Created anew by each GetCurrentLocation call and read by OnDisappearing; it stays null
        /// until the first lookup starts.
        /// </summary>
        CancellationTokenSource cts;

        public AppShell()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so these templates replace any header or footer
            // template the XAML set.
            FlyoutHeaderTemplate = LoadDataTemplate();
            FlyoutFooterTemplate = CreateSocialLinksTemplate();

            //Register routes for Shell
            Routing.RegisterRoute("LogInPage", typeof(LogInPage));
            // Registered routes let these pages be reached by name through Shell navigation even
            // though they are not items in the Shell hierarchy.
            Routing.RegisterRoute("ChooseBonusPopUpPage", typeof(ChooseBonusPopUpPage));
            Routing.RegisterRoute("NoInternetPage", typeof(NoInternetPage));
            Routing.RegisterRoute("LiveMatchDetailsPage", typeof(LiveMatchDetailsPage));
            Routing.RegisterRoute("LeaguePairsPage", typeof(LeaguePairsPage));
            Routing.RegisterRoute("AllPairsForSelectedSport", typeof(AllPairsForSelectedSport));
            Routing.RegisterRoute("LiveScoreAllScoresForSelectedSport", typeof(LiveScoreAllScoresForSelectedSport));
            Routing.RegisterRoute("LiveScoreAllScoresForSelectedLeague", typeof(LiveScoreAllScoresForSelectedLeague));
            Routing.RegisterRoute("ForgotPasswordPage", typeof(ForgotPasswordPage));
            Routing.RegisterRoute("SignUpPage", typeof(SignUpPage));
            Routing.RegisterRoute("CheckEmailPage", typeof(CheckEmailPage));
            Routing.RegisterRoute("UserProfilePage", typeof(UserProfilePage));
            Routing.RegisterRoute("WithdrawalsPage", typeof(WithdrawalsPage));
            Routing.RegisterRoute("TabbedMessegaesPage", typeof(TabbedMessegaesPage));
            Routing.RegisterRoute("SearchPage", typeof(SearchPage));
            Routing.RegisterRoute("MatchDetailsPage", typeof(MatchDetailsPage));
            Routing.RegisterRoute("MainPage2", typeof(MainPage2));
            Routing.RegisterRoute("BetslipsPreviewPage", typeof(BetslipsPreviewPage));
            Routing.RegisterRoute("LiveCasinoPage", typeof(LiveCasinoPage));
            Routing.RegisterRoute("AnnouncementPage", typeof(AnnouncementPage));
            Routing.RegisterRoute("MessagesPage", typeof(MessagesPage));
            Routing.RegisterRoute("TransactionsPage", typeof(TransactionsPage));
            Routing.RegisterRoute("BetslipCheckStatusPopup", typeof(BetslipCheckStatusPopup));
            Routing.RegisterRoute("ProgressBarPopup", typeof(ContentViews.ProgressBarPopup));
            // Sends the current BrPar value, converted to text, as the sender of a "ShellCounter"
            // message, so only subscribers registered with a string sender type receive it.
            MessagingCenter.Send(TicketSelectedDataViewModel.TiketJsStatic.BrPar.ToString(), "ShellCounter");
            // The new shell's live page pulls the live feed from its start, so it gets every live sport and match.
            App.SLID = 0;
            // The returned task is discarded, so the constructor does not wait for the location.
            // GetCurrentLocation catches every exception itself, so the discarded task does not
            // fault.
            _ = GetCurrentLocation();

        }
        private async Task GetCurrentLocation()
        {
            // Every exception is caught and ignored, including unsupported, disabled or denied
            // location. When that happens, or no fix or placemark is found, the country check
            // below never runs and the app keeps running.
            try
            {
                // Medium accuracy with a 10 second timeout; the token also lets OnDisappearing end
                // the wait sooner.
                var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
                cts = new CancellationTokenSource();
                var location = await Geolocation.GetLocationAsync(request, cts.Token);

                // GetLocationAsync can return null when no fix is available, and then nothing more
                // is done.
                if (location != null)
                {

                    Console.WriteLine($"Latitude: {location.Latitude}, Longitude: {location.Longitude}, Altitude: {location.Altitude}");

                    var placemarks = await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);

                    // Only the first placemark is used; the null-conditional also covers a null
                    // result from reverse geocoding.
                    var placemark = placemarks?.FirstOrDefault();
                    if (placemark != null)
                    {
                        // This text is built only for console output.
                        var geocodeAddress =
                            $"AdminArea:       {placemark.AdminArea}\n" +
                            $"CountryCode:     {placemark.CountryCode}\n" +
                            $"CountryName:     {placemark.CountryName}\n" +
                            $"FeatureName:     {placemark.FeatureName}\n" +
                            $"Locality:        {placemark.Locality}\n" +
                            $"PostalCode:      {placemark.PostalCode}\n" +
                            $"SubAdminArea:    {placemark.SubAdminArea}\n" +
                            $"SubLocality:     {placemark.SubLocality}\n" +
                            $"SubThoroughfare: {placemark.SubThoroughfare}\n" +
                            $"Thoroughfare:    {placemark.Thoroughfare}\n";


                        // Any country code other than "MK", including null or empty, ends the
                        // app's process at once, so the console line below is not reached in that
                        // case.
                        if (placemark.CountryCode != "MK")
                        {
                            Process.GetCurrentProcess().Kill();
                        }

                        Console.WriteLine(geocodeAddress);
                    }
                }

            }
            catch (FeatureNotSupportedException)
            {
            }
            catch (FeatureNotEnabledException)
            {
            }
            catch (PermissionException)
            {
            }
            catch (Exception)
            {
            }
        }
        protected override void OnDisappearing()
        {
            // The IsCancellationRequested check keeps an already cancelled source from being
            // cancelled again.
            if (cts != null && !cts.IsCancellationRequested)
                cts.Cancel();
            base.OnDisappearing();
        }

        /// <summary>
        /// The handler is async void, so exceptions from the awaited calls are not caught here.
        /// </summary>
        private async void ShellContent_Appearing(object sender, EventArgs e)
        {
            // When offline or after a failed startup, it stops the shared stopwatch, makes
            // noInternetItem visible and selects it. The betting checks below are then skipped.
            if (!App.IsOnline || !App.isSuccessStartup)
            {
                App.stopWatch.Stop();
                noInternetItem.IsVisible = true;
                CurrentItem = noInternetItem;

            }
            else
            {
                if (App.IsOnlineBettingEnabled)
                {
                    if (App.IsLoggedUser)
                    {
                        // The ban check runs only when the sender is a Tab whose current content
                        // is set, but the bonus check further down runs for any sender.
                        if (sender is Tab tab)
                        {
                            ShellContent selectedShellContent = tab.CurrentItem;
                            {
                                if (selectedShellContent != null)
                                {
                                    if (App.IsUserBanEnabled)
                                    {


                                        // Only these two routes are checked. A non-null message is
                                        // shown and the user is moved to livescoreItem, while a
                                        // null message leaves the selection unchanged.
                                        if (selectedShellContent.Route == "BettingMasterPage" || selectedShellContent.Route == "BettingLivePage")
                                        {
                                            string message = await vm.GetUserBansSetAlertMessage(selectedShellContent.Route);
                                            if (message != null)
                                            {
                                                await DisplayAlert(TranslationsStatic.Poraka, message, "OK");
                                                CurrentItem = livescoreItem;

                                            }
                                        }
                                    }
                                }
                            }

                        }
                        // This check runs each time the handler fires for a logged-in user, after
                        // any ban redirect. Declining does nothing, and accepting fetches the
                        // available bonuses and pushes the choice popup with animation.
                        if (await vm.DataStoreBonuses.CheckForBonus(App.CurrentUser.id))
                        {
                            bool answer = await Application.Current.MainPage.DisplayAlert(TranslationsStatic.AktivacijaBonus, TranslationsStatic.ProverkaBonus, TranslationsStatic.Yes, TranslationsStatic.No);
                            if (answer)
                            {
                                List<BonusDTO> allBonuses = await vm.DataStoreBonuses.GetAvailableBonuses(App.CurrentUser.id);
                                await PopupNavigation.Instance.PushAsync(new ChooseBonusPopUpPage(allBonuses), true);
                            }
                        }
                    }

                }
            }
            
        }

        /// <summary>
        /// Repeats the offline redirect at shell level but, unlike ShellContent_Appearing, does not
        /// set noInternetItem visible.
        /// </summary>
        private void ShellAppearing(object sender, EventArgs e)
        {
            if (!App.IsOnline || !App.isSuccessStartup)
            {
                App.stopWatch.Stop();
                CurrentItem = noInternetItem;

            }
           
        }

        /// <summary>
        /// Only stops the stopwatch when offline; no redirect happens here.
        /// </summary>
        private void livescore_Appearing(object sender, EventArgs e)
        {
            
            if (!App.IsOnline)
            {
                App.stopWatch.Stop();
            }
        }
        private async void loginItem_Clicked(object sender, EventArgs e)
        {
            // The same item acts as a toggle. It opens the login popup when vm.IsLoggedUser is
            // false and logs out otherwise.
            if (!vm.IsLoggedUser)
            {

                await PopupNavigation.Instance.PushAsync(new LogInPage());
               
            }
            else
            {

                await vm.ExecuteLogout();
                // After logout, templTicketsItem is refreshed only if it is the current item, by
                // executing mbvm.RefreshCommand with true.
                if (CurrentItem == templTicketsItem)
                {
                    mbvm.RefreshCommand.Execute(true);
                }

            }
        }

       
    }
}
