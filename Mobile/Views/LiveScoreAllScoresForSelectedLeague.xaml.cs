/*
 * Page that shows live scores for one league: the route's query value becomes
 * LeagueNameAndSportId, and each appearance parses it, asks the view model to load that league,
 * then pulls odds changes on every stopwatch message until the page disappears.
 */
using Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [QueryProperty(nameof(LeagueNameAndSportId), "leagueNameAndSportId")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiveScoreAllScoresForSelectedLeague : ContentPage
    {

        string leagueNameAndSportId;
        public string LeagueNameAndSportId
        {
            get
            {
                return leagueNameAndSportId;
            }
            set
            {
                // Query values arrive URL-escaped, so unescaping here lets OnAppearing split on a
                // literal comma.
                leagueNameAndSportId = Uri.UnescapeDataString(value);
              
            }
        }


        LiveScoresAllByLeagueViewModel viewModel;
        public LiveScoreAllScoresForSelectedLeague()
        {
            InitializeComponent();
            BindingContext = viewModel = new LiveScoresAllByLeagueViewModel();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Expects "<sportId>,<leagueName>". A missing comma throws on index 1 and a
            // non-numeric first part throws in Convert.ToInt32.
            var leagueNameIdValues = LeagueNameAndSportId.Split(',');
            var sportId = Convert.ToInt32(leagueNameIdValues[0]);
            var leagueName = leagueNameIdValues[1];

            viewModel.ExecuteLeaguesPairs(leagueName, sportId);

            // The Unsubscribe in OnDisappearing balances this subscription, so repeated visits
            // don't stack duplicate pull handlers.
            MessagingCenter.Subscribe<string>(this, App.STOPWATCH_CALL, async (obj) =>
            {
                await viewModel.DataStore.PullOddsChanges();
            });
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<string>(this, App.STOPWATCH_CALL);
        }


    }
}
