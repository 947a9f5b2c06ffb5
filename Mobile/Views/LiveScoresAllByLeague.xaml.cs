/*
 * Code-behind for a page whose data and state live in viewModel. On the first appearance it
 * selects today and runs the start-up load. While today is selected, each stopwatch message pulls
 * odds changes; the subscription is dropped when the page disappears or another date is picked.
 * Tap and button handlers change the selected sport or navigate through Shell routes with
 * comma-separated query values.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiveScoresAllByLeague : ContentPage
    {
        /// <summary>
        /// Keeps the start-up load to the first OnAppearing, so returning to the page does not
        /// reload items.
        /// </summary>
        private bool isFirstime = true;


        public LiveScoresAllByLeague()
        {
            InitializeComponent();
        }




        protected async override void OnAppearing()
        {
            base.OnAppearing();




            if (isFirstime)
            {
                viewModel.SelectedDateIsToday = true;
                await viewModel.ExecuteLoadItemsCommandOnStart();
                isFirstime = false;
            }

            // pokreni periodu radi dohvacanja novih promjena
            if (viewModel.SelectedDateIsToday)
            {
                // Each appearance registers the handler anew, and OnDisappearing removes it, so
                // odds pulls stop while the page is hidden.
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

        private async void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            var tapped = e as TappedEventArgs;
            // The tap parameter's string form is passed unchanged as the leagueNameAndSportId
            // query value.
            await Shell.Current.GoToAsync("LiveScoreAllScoresForSelectedLeague?leagueNameAndSportId=" + tapped.Parameter.ToString());
        }

        private async void AllForSportButton_Clicked(object sender, EventArgs e)
        {
            var sid = Convert.ToInt32(viewModel.SelectedSportId);
            // Builds "sportId,0"; for example, sport 3 gives "3,0", while OnlyLiveButton_Clicked
            // sends "3,1" to the same route.
            var parameters = sid.ToString() + ",0";
            await Shell.Current.GoToAsync("LiveScoreAllScoresForSelectedSport?leagueIdAndSport=" + parameters);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var myDate = datePicker.Date;
            // Focusing the picker opens its date dialog; the choice arrives in
            // datePicker_DateSelected.
            datePicker.Focus();
        }

        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            var tapped = e as TappedEventArgs;
            // The tap parameter carries the sport id, which becomes the selected sport before
            // league names are reloaded for it.
            var sid = Convert.ToInt32(tapped.Parameter);
            viewModel.SelectedSportId = sid;
            viewModel.ExecuteLeaguesName(sid);
        }

        private async void datePicker_DateSelected(object sender, DateChangedEventArgs e)
        {

            var dateSelected = datePicker.Date;
            var date = DateTime.Today;
            // Only today resumes periodic odds pulls; any other date is loaded once and stops
            // them.
            if (dateSelected == date)
            {
                viewModel.SelectedDateIsToday = true;
                await viewModel.ExecuteLoadItemsCommandOnStart();
                MessagingCenter.Subscribe<string>(this, App.STOPWATCH_CALL, async (obj) =>
                {
                    await viewModel.DataStore.PullOddsChanges();
                });
            }
            else
            {
                // A false result from ExecuteSelectedDate shows the empty label, and a true result
                // shows the list label instead.
                viewModel.VisibleEmptyLabel = !(await viewModel.ExecuteSelectedDate(dateSelected));
                viewModel.VisibleAllLabel = !viewModel.VisibleEmptyLabel;
                viewModel.SelectedDateIsToday = false;
                MessagingCenter.Unsubscribe<string>(this, App.STOPWATCH_CALL);
            }
        }

        private async void OnlyLiveButton_Clicked(object sender, EventArgs e)
        {
            var parameters = viewModel.SelectedSportId.ToString() + ",1";
            await Shell.Current.GoToAsync("LiveScoreAllScoresForSelectedSport?leagueIdAndSport=" + parameters);
        }

        private void TapGestureRecognizer_TappedGrid(object sender, EventArgs e)
        {
            var tapped = e as TappedEventArgs;
            var sid = Convert.ToInt32(tapped.Parameter);
            // Unlike TapGestureRecognizer_Tapped_2, this reloads league names without changing
            // SelectedSportId.
            viewModel.ExecuteLeaguesName(sid);
        }
    }
}
