/*
 * Shows live matches by sport. Loading fills the view model and the LiveSelectedSport element,
 * then string messages on App.STOPWATCH_CALL pull live changes or reselect a sport. Taps store the
 * sport ID in App.SelectedSportLiveMatch and load it.
 */
using System;
using System.Linq;
using Mobile.Helpers;
using Mobile.LiveModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiveAllMatchesBySport : ContentPage
    {
        public LiveAllMatchesBySport()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await vm.ExecuteLoadItemsCommand(LiveSelectedSport);

            // Subscribed only after loading completes and removed in OnDisappearing.
            MessagingCenter.Subscribe<string>(this, App.STOPWATCH_CALL, async (obj) => {
                if (obj == "asd")
                {
                    await App.LiveService.PullChanges();
                }
                else if (obj == "0")
                {
                    vm.SelectedSport = vm.SportList.FirstOrDefault(x => x.SID == App.SelectedSportLiveMatch);
                }
                // The literals differ, so at most one branch runs per message. Any() stops
                // FirstOrDefault() from returning null before .SID is read.
                if (obj == "1" && vm.SportList.Any())
                {
                    App.SelectedSportLiveMatch = vm.SportList.FirstOrDefault().SID;
                    vm.SelectedSport = vm.SportList.FirstOrDefault();
                    LiveSelectedSport.Content = new Mobile.ContentViews.LiveSelectedSportView(App.SelectedSportLiveMatch);
                }
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<string>(this, App.STOPWATCH_CALL);
            GC.Collect(2, GCCollectionMode.Forced);
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The ID is stored even when the busy check below skips the load.
            App.SelectedSportLiveMatch = Convert.ToInt32((e as TappedEventArgs).Parameter);

            if (!vm.IsBusy && LiveSelectedSport != null)
            {
                await vm.ExecuteLoadSelectedSportLive(App.SelectedSportLiveMatch, LiveSelectedSport);
            }
        }
    }
}
