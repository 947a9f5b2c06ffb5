/*
 * Loads the user's bet tickets when a BookingConfirmPage or UserProfileViewModel sends a "profile"
 * message carrying "bets", then shows them in a modal bet list page. LoadBetsAsync fetches the
 * tickets and, one at a time, refreshes the stored state of each pending ticket through
 * LoadBetStatus. It then hands the fetched list to TrySetupBetsPage. The allowWaiting flag is
 * shared state: only the view model's message sets it, and any Shell navigation clears it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Collections.Generic;
using MobileCommon.Models;
using MobileCommon.Services;
using Mobile.ViewModels;
using Mobile.Services;
using System.Net.Http;
using Microsoft.IdentityModel.Tokens;
using Xamarin.Essentials;
using MvvmHelpers;
using MobileCommon.Helpers;
using Mobile.Views.Popups;
using Mobile.Helpers;


using Rg.Plugins.Popup.Popups;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfilePage : ContentPage
    {

        /// <summary>
        /// Set to true only by the view model's message, and reset to false whenever Shell starts
        /// navigating.
        /// </summary>
        bool allowWaiting = false;

        public UserProfilePage()
        {
            InitializeComponent();

            MessagingCenter.Subscribe<BookingConfirmPage, string>(this, "profile", (s, page) => {
                if (page == "bets")
                {
                    LoadBetsAsync();
                }
                
            });

            MessagingCenter.Subscribe<UserProfileViewModel, string>(this, "profile", (s, page) => {
                allowWaiting = true;
                if (page == "bets")
                {
                    LoadBetsAsync();
                }
            });

            


            // Closes the top modal page while the profile page is being built, and clears
            // allowWaiting on every later Shell navigation.
            if (Shell.Current.Navigation != null)
            {  
                Shell.Current.Navigation.PopModalAsync();
                Shell.Current.Navigating += (o, args) =>
                {
                    allowWaiting = false;
                };
            }



        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        void PassToMyBets(object sender, EventArgs e)
        {
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await Task.Run(() =>
                    Shell.Current.Navigating += (o, x) => allowWaiting = false
                );
        }

        public async void LoadBetsAsync()
        {
            var Tests = new DataOperations();

            var listTickets = await Tests.LoadTickets();

            foreach (var ticket in listTickets)
            {
                // Only tickets with status 0 have their state fetched, and each lookup is awaited
                // before the next, so the bet page opens only after all of them finish.
                if (ticket.status == 0)
                {
                    await LoadBetStatus(ticket.operationId);
                }
            }

            TrySetupBetsPage(listTickets);
        }

        public async Task LoadBetStatus(string operationId)
        {
            var Tests = new DataOperations();
            

            var state = await Tests.LoadBetStatus(operationId);

            // Nothing is written when the lookup returns null or a status of 0.
            if (state != null && state.Status > 0)
            {
                // Status 1 is stored as 2, and any higher status, such as 4, is stored as 3.
                byte statusID = state.Status == 1 ? (byte)2 : (byte)3;

                await Tests.UpdateTicket(state.OperationId, statusID, state.Amount);

            }

        }

        public void TrySetupBetsPage(List<ApplicationTicket> listTickets)
        {
            var betListPage = new BetListPage();

            // An empty list makes the bet list page load its own bets instead.
            if(listTickets.Count > 0)
            {
                betListPage.OnAllTickets(listTickets);

            } 
            else
                    betListPage.LoadBetsAsync();

            Shell.Current.Navigation.PushModalAsync(betListPage);
        }

        public void SetupSessionData(BetListPage page)
        {
        }

        public void PassToSuggestions(object sender, EventArgs e)
        {
            Shell.Current.GoToAsync("///EventsPage");

        }

        public void PassToLive()
        {

        }


    }
}
