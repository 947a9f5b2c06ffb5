/*
 * Code-behind for a page that shows one live match, identified by a match id passed in the
 * navigation query. On appearing, it converts that id to an int, subscribes to messages from
 * LiveMatchDetailsService and to stopwatch ticks, then loads the view model. Those handlers
 * refresh or regroup the view model's data, and the subscriptions are removed again on
 * disappearing. Tapping a filter regroups the odds. Tapping an odd toggles it in the local
 * database and the ticket list, mirrors the change in the live list, and broadcasts the ticket's
 * pair count.
 */
using System;
using System.Linq;
using Mobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(MatchId), "matchId")]

    public partial class LiveMatchDetailsPage : ContentPage
    {
        string matchId;

        public string MatchId
        {
            get => matchId;
            // Query values arrive URL-encoded, so they are unescaped before storing, leaving plain
            // text for OnAppearing to convert to an int.
            set => matchId = Uri.UnescapeDataString(value);
        }

        public LiveMatchDetailsPage()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            // A null MatchId converts to 0, while non-numeric text throws. The id is captured by
            // the stopwatch handler below.
            int id = Convert.ToInt32(MatchId);
            base.OnAppearing();

            // Subscriptions are made on every appearance, and OnDisappearing removes them, so
            // handlers don't pile up across visits.
            MessagingCenter.Subscribe<LiveMatchDetailsService, string>(this, "CallAlert", async (sender, arg) =>
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error msg: ", arg, "OK");
            });

            // Every stopwatch message refetches the details for the id captured at appearing.
            MessagingCenter.Subscribe<string>(this, App.STOPWATCH_CALL, async (obj) =>
            {
                await App.LivePairMatchDetailsService.ExecuteAsync(id);
            });

            MessagingCenter.Subscribe<LiveMatchDetailsService>(this, "LiveMatchChanges", (s) =>
            {
                viewModel.BuildGroupedCollection();
            });

            // The status name is always copied from the service's static field, but Data is
            // replaced and regrouped only when the status is "Open".
            MessagingCenter.Subscribe<LiveMatchDetailsService>(this, "LiveMatchChangesStatus", (s) =>
            {
                viewModel.StatusName = LiveMatchDetailsService.StatusNameTemp;
                if (viewModel.StatusName == "Open")
                {

                    viewModel.Data = App.LivePairMatchDetailsService.LivePar;
                    viewModel.BuildGroupedCollection();
                }
            });

            // Loading runs after the subscriptions are registered, so messages raised during the
            // load reach this page.
            await viewModel.ExecuteLoadItemsCommand(id, 0, filter, matchDetailStatistics);

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<string>(this, "LiveMatchDetails");
            MessagingCenter.Unsubscribe<LiveMatchDetailsService, string>(this, "CallAlert");
            MessagingCenter.Unsubscribe<LiveMatchDetailsService>(this, "LiveMatchChanges");
            MessagingCenter.Unsubscribe<LiveMatchDetailsService>(this, "LiveMatchChangesStatus");
            MessagingCenter.Unsubscribe<string>(this, App.STOPWATCH_CALL);
        }

        /// <summary>
        /// The tap parameter is the filter id. Both SelectedIdFilter and Filter are set before
        /// regrouping, so the grouped collection reflects the new filter.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var tapArgs = e as TappedEventArgs;
            int Id = Convert.ToInt32(tapArgs.Parameter);
            viewModel.SelectedIdFilter = Id;
            viewModel.Filter = Id;
            viewModel.BuildGroupedCollection();
        }

        private async void kvotaTapped(object sender, EventArgs e)
        {
            var tapArgs = (e as TappedEventArgs);
            // The parameter is the odd's TipIgraGranica, split on commas into tip id, game and
            // border, so it needs at least three parts. For example, "5,1,0" gives tip 5, game 1
            // and border 0. The border is parsed with the invariant culture.
            string[] tipIgraGranica = Convert.ToString(tapArgs.Parameter).Split(',');
            int selectedTipId = Convert.ToInt32(tipIgraGranica[0]);
            int selectedIgra = Convert.ToInt32(tipIgraGranica[1]);
            decimal selectedGranica = Convert.ToDecimal(Convert.ToDouble(tipIgraGranica[2], System.Globalization.CultureInfo.InvariantCulture));

            LiveModels.LivePairMatchDetails livePair = viewModel.Data;
            int parId = viewModel.Data.ParId;
            int sportId = Helpers.FromShortSportToIntSportID.ConvertSportShortToInt(viewModel.Data.SportShort);
            // Finds the odd by an exact string comparison of its TipIgraGranica with the whole raw
            // parameter.
            LiveModels.LiveOddMatchDetails liveOdd = livePair.Odds.FirstOrDefault(t => t.TipIgraGranica == (Convert.ToString(tapArgs.Parameter)));



            bool toggled = false;
            // When the odd isn't selectable, nothing is toggled, yet the ShellCounter message
            // below is still sent.
            if (ViewModels.TicketSelectedDataViewModel.IsOddSelectable(parId, selectedTipId, selectedGranica, liveOdd.Kvota))
            {
                // Built with the odd's current IsSelected, which is updated after a successful
                // database toggle.
                Models.TipMin tipMin = new Models.TipMin()
                {
                    Sifra = livePair.Sifra,
                    ParId = livePair.ParId,
                    ParNaziv = livePair.ParNaziv,
                    Granica = liveOdd.Granica,
                    IgraNaziv = liveOdd.IgraWebNaziv,
                    Kvota = liveOdd.Kvota,
                    TezOrder = liveOdd.TipOrderNumber,
                    TipPecati = liveOdd.TPGDisplay,
                    isTipSelected = liveOdd.IsSelected,
                    TipId = liveOdd.TipId,
                    BegginingTime = livePair.DatumNaPocetok,
                    LeagueName = livePair.LigaNaziv,
                    isLive = "1"
                };

                Models.SelectedTipLocale locale = new Models.SelectedTipLocale
                {
                    ParId = livePair.ParId,
                    TipId = selectedTipId,
                    Border = selectedGranica,
                    IsLive = true
                };


                // Only when the database toggle reports success are the odd's selection flipped
                // and toggled set. AddOrRemoveFromTicketList runs either way, with tipMin carrying
                // the resulting state.
                if (await App.database.SelectAndDeselct(locale))
                {
                    liveOdd.IsSelected = !liveOdd.IsSelected;
                    tipMin.isTipSelected = liveOdd.IsSelected;
                    toggled = true;
                }
                ViewModels.TicketSelectedDataViewModel.AddOrRemoveFromTicketList(tipMin);

            }

            // Flips the tip's IsSelected on this pair in every group of the match's sport in the
            // live list, when the database toggle succeeded.
            if (toggled && App.LiveService.DictionaryBySportPairsGrouped.Count() > 0)
            {
                // If the sport isn't in the dictionary, FirstOrDefault yields a default pair whose
                // Value is null, hence the check.
                var szOdds = App.LiveService.DictionaryBySportPairsGrouped.FirstOrDefault(x => x.Key == sportId);
                if (szOdds.Value != null)
                foreach (var item in szOdds.Value)
                {
                    var pair = item.FirstOrDefault(x => x.ParId == livePair.ParId);
                    if (pair != null && pair.Tipovi != null)
                    {
                        // The tip is matched by TID alone, and the border isn't compared.
                        var tip = pair.Tipovi.FirstOrDefault(x => x.TID == selectedTipId);
                        if (tip != null)
                        {
                            tip.IsSelected = !tip.IsSelected;
                        }

                    }
                }
            }

            // After every odd tap, the ticket's BrPar is sent as a string on "ShellCounter".
            MessagingCenter.Send<string>(ViewModels.TicketSelectedDataViewModel.TiketJsStatic.BrPar.ToString(), "ShellCounter");
        }


    }


}
