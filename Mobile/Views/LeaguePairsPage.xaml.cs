using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    /// <summary>
    /// The matches of one league ("LeaguePairsPage?leagueId="). The row templates chosen by the
    /// view model bind their match taps and odd buttons to its NavigateCommand and
    /// ButtonTipClicked.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(LeagueId), "leagueId")]
    public partial class LeaguePairsPage : ContentPage
    {
        public string LeagueId { get; set; }

        bool firstRun = true;

        public LeaguePairsPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            App.firstRunStartPage = false;

            // Shell sets the query property after the constructor, so the load waits for the
            // first appearance; later appearances only re-mark the selected tips.
            if (firstRun)
            {
                firstRun = false;
                await vm.ExecuteLoadParoviItemsCommand(Convert.ToInt32(LeagueId));
            }
            else
            {
                await vm.ExecuteSelectetdTips();
            }
        }
    }
}
