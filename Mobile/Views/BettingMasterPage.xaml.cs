using Mobile.Models;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    /// <summary>
    /// The prematch tab: the sport strip of BettingMasterPageViewModel and, below it, the leagues
    /// of the selected sport.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BettingMasterPage : ContentPage
    {
        private int? shownSportId;

        public BettingMasterPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await vm.ExecuteAppearing();
            // Re-selects the remembered sport; when it is already selected nothing changes.
            if (vm.SportList.Any())
                vm.ExecuteLoadSelectedSport(App.SelectedSportMaster);
        }

        private void SportCW_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only sports of the list count (the view model starts with a placeholder Sport). It
            // may set SelectedSport off the main thread (its first load runs in a continuation),
            // so the content is swapped on the main thread.
            if (e.CurrentSelection.FirstOrDefault() is Sport sport && vm.SportList.Contains(sport))
                Device.BeginInvokeOnMainThread(() => ShowSport(sport.SID));
        }

        private void ShowSport(int sportId)
        {
            if (SelectedSportContent.Content != null && shownSportId == sportId)
                return;
            shownSportId = sportId;
            App.SelectedSportMaster = sportId;
            vm.SelectedSportID = sportId;
            // Sport id -2 (most played) shows the promoted bets; -1 (popular leagues) loads the top leagues.
            SelectedSportContent.Content = sportId == -2 ? new BettingHomeView() : (View)new AllLeaguesForSelectedSport(sportId);
        }
    }
}
