/*
 * Shows scores for one sport, driven by a "leagueIdAndSport" query value that the page unescapes
 * when navigation sets it. When the page appears, it splits that value into a sport id and a
 * live-only flag and asks the view model to load league pairs. If loading fails, it swaps the list
 * for an empty-text label. If today's date is selected, stopwatch messages trigger odds refreshes
 * while the page is visible.
 */
using System;
using Mobile.Helpers;
using Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(LeagueIdAndSport), "leagueIdAndSport")]
    public partial class LiveScoreAllScoresForSelectedSport : ContentPage
    {
        public string LeagueIdAndSport
        {
            get => leagueIdAndSport;
            set
            {
                // Percent-encoded input such as "3%2C1" becomes "3,1", which the comma split in
                // OnAppearing relies on.
                leagueIdAndSport = Uri.UnescapeDataString(value);
            }
        }

        string leagueIdAndSport; 
        LiveScoresAllByLeagueViewModel viewModel;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Expects "sportId,onlyLive"; for example "3,1" yields sportId 3 and onlyLive 1.
            var array = LeagueIdAndSport.Split(',');
            int sportId = Convert.ToInt32(array[0]);
            int onlyLive = Convert.ToInt32(array[1]);

            var exec = viewModel.ExecuteAllLeaguesPairs(sportId, onlyLive);

            if (!exec)
            {
                listViewPairs.IsVisible = false;
                EmptyTextLabel.IsVisible = true;
                EmptyTextLabel.Text = TranslationsStatic.NemaPodatoci;
            }
            //ako je selektiran danezen datum
            if (viewModel.SelectedDateIsToday == true)
            {
                // Each stopwatch message pulls odds changes. OnDisappearing removes this
                // subscription.
                MessagingCenter.Subscribe<string>(this, App.STOPWATCH_CALL, async (obj) =>
                {
                    await viewModel.DataStore.PullOddsChanges();
                });
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<string>(this, App.STOPWATCH_CALL);
        }

        public LiveScoreAllScoresForSelectedSport()
        {
            InitializeComponent();
            // The view model must exist before OnAppearing calls it.
            BindingContext = viewModel = new LiveScoresAllByLeagueViewModel();
        }
    }
}
