/*
 * Checks the prematch betting tab by driving a Host with text commands and, where a rule needs it,
 * by calling view models and App.Broker through host.Run on the host's main thread. Most tests use
 * the default seed. The last offer test uses a second server started once from seed-offer2.json
 * and shared by every test that reads SecondSeed. Slip state sits in static members of
 * TicketSelectedDataViewModel, which the slip tests read and fill directly. Tests that alter
 * shared state put it back, such as the store odd in J4 or the default thread culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Backend;
using DroidHost;
using Mobile.Models;
using Mobile.ViewModels;
using MobileCommon;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>The prematch offer of the betting tab (J1–J6, J34) and the rules it rests on.</summary>
    public class PrematchOfferTests
    {
        /// <summary>
        /// Lazy starts the second server on first use only; the trailing slash is trimmed before
        /// the base URL goes to TestApp.Start.
        /// </summary>
        static readonly Lazy<string> SecondSeed = new Lazy<string>(() =>
            Server.Start(Path.Combine(AppContext.BaseDirectory, "seed-offer2.json")).BaseUrl().TrimEnd('/'));

        /// <summary>
        /// Runs the commands in order and joins their outputs, so an assertion can match text from
        /// any of them, usually the final show.
        /// </summary>
        static string Do(Host host, params string[] lines) => string.Concat(lines.Select(host.Execute));

        /// <summary>
        /// Reads the binding context on the host's thread; the cast throws if the current page
        /// binds another type.
        /// </summary>
        static T Vm<T>(Host host) => host.Run(() => (T)host.CurrentPage.BindingContext);

        [Fact]
        public void J1_the_tab_opens_on_most_played_with_the_promoted_bets_and_a_sport_shows_its_leagues()
        {
            using var host = TestApp.Start();
            var screen = host.Execute("show");
            // [^$]* spans any text without a dollar sign, so the pattern checks that these labels
            // appear in this order across lines.
            Assert.Matches("\"Najigrani\"[^$]*\"Popularni ligi\"[^$]*\"Fudbal\"[^$]*ListView lstview\\s+GROUP \"NAJIGRANI\"[^$]*\"Arsenal : Chelsea\"[^$]*GROUP \"Pet do dvanaeset\"", screen);

            // Row index 2 of the sport list opens that sport's leagues with their match counts,
            // and the grouped list is gone.
            screen = Do(host, "row sportCW 2", "show");
            Assert.Contains("[2] \"Prva MFL\" \"3\"", screen);
            Assert.DoesNotContain("lstview", screen);
        }

        [Fact]
        public void J2_a_time_chip_opens_the_sports_matches_of_that_window()
        {
            using var host = TestApp.Start();
            var screen = Do(host, "row sportCW 2", "tap 3 Casa", "show");
            Assert.Contains("NAV //BettingMasterPage/AllPairsForSelectedSport", screen);
            Assert.Contains("\"Arsenal\" \"Chelsea\"", screen);
            Assert.DoesNotContain("Tottenham", screen);
            // The chip's window reaches the view model as a number of hours: "3 Casa" gives 3.
            Assert.Equal(3, Vm<AllPairsSelectedSportViewModel>(host).Hours);
        }

        [Fact]
        public void J3_an_odd_of_a_sports_match_goes_on_the_slip_and_the_match_opens_its_details()
        {
            using var host = TestApp.Start();
            var screen = Do(host, "row sportCW 4", "tap Site", "tap 2.05", "show");
            Assert.Matches("\"Djokovic N\\.\" \"Alcaraz C\\.\" \"(Denes|Utre), ", screen); // an hour and a half on can be past midnight
            Assert.Contains("Tiket (1)", screen);
            // The tapped odd is the first coefficient of the first match, and it is marked
            // selected.
            Assert.True(Vm<AllPairsSelectedSportViewModel>(host).DataPairs[0].ListCoefficients[0].IsSelected);
            Assert.Contains("/AllPairsForSelectedSport/MatchDetailsPage", host.Execute("tap Djokovic N."));
        }

        [Fact]
        public void J4_a_league_shows_the_picked_market_and_its_odds_go_on_the_slip()
        {
            // Totals: Poveke made to differ from Pomalku for this run, so each button's odd tells its tip.
            var poveke = TestApp.Server.Store().Matches.First(m => m.ParID == 2001).Odds.First(o => o[0] == 105);
            // Set before the host starts, so the app loads the changed odd. It is put back only
            // after the totals screen below has been captured.
            poveke[1] = 2.10m;
            using var host = TestApp.Start();
            var screen = Do(host, "row sportCW 2", "tap Premier Liga", "pick betGamePicker Dvojna sansa", "tap 1.80", "show");
            Assert.Contains("Label: \"1X\"", screen);
            Assert.Matches("\\[0] \"Arsenal\" \"Chelsea\" \"(Denes|Utre), ", screen); // two and a half hours on can be past midnight
            Assert.Contains("\"1.14\" \"1.80\"", screen);
            Assert.Contains("Tiket (1)", screen);
            var tip = Vm<LeaguePairsViewModel>(host).Items[0].ListCoefficients[1];
            // The tapped button is the second coefficient: tip 85, coloured as selected.
            Assert.Equal((85, App.OddButtonSelected), (tip.TID, tip.ButtonColor));

            // An unknown league id leaves the list empty and shows the empty label.
            screen = Do(host, "go LeaguePairsPage?leagueId=999", "show");
            Assert.Contains("labelEmptyView: \"Nema podatoci\"", screen);

            screen = Do(host, "go LeaguePairsPage?leagueId=20", "pick betGamePicker Vkupno poeni", "show");
            poveke[1] = 1.87m;
            // Totals columns read under, line, over: 1.87, 218.5 and 2.10.
            Assert.Contains("\"1.87\" \"218.5\" \"2.10\"", screen);
        }

        [Fact]
        public void A_league_reloads_its_odds_on_refresh_on_the_main_thread_in_the_order_picked_and_past_a_started_match()
        {
            using var host = TestApp.Start();
            // Refresh of a league with one bet type, which is already shown, reloads it and ends the loading.
            Do(host, "go LeaguePairsPage?leagueId=30");
            var tennis = Vm<LeaguePairsViewModel>(host);
            // League 30 has one bet type, already shown; a refresh must still end with no busy
            // marker.
            host.Run(() => tennis.RefreshCommand.Execute(null));
            Assert.DoesNotContain("(busy)", host.Execute("show"));

            Do(host, "go LeaguePairsPage?leagueId=10");
            var vm = Vm<LeaguePairsViewModel>(host);

            // A pick while the last one still loads: the list is written on the main thread, and the last pick's odds stay.
            var offMain = 0;
            // Counts every ItemTemplate change raised off the main thread; the test expects none.
            vm.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(vm.ItemTemplate) && !host.Loop.IsMainThread) offMain++; };
            Do(host, "pick betGamePicker Dvojna sansa");
            // The second pick is queued behind the first, so it lands while the first may still be
            // loading, and its odds must be the ones left.
            host.Run(() => { vm.SelectedTemplate = "Konecen ishod"; Xamarin.Forms.Device.BeginInvokeOnMainThread(() => vm.SelectedTemplate = "Dvata tima davaat gol"); });
            var screen = host.Execute("show");
            Assert.Equal(0, offMain);
            Assert.Contains("\"1.70\" \"2.05\"", screen);
            Assert.Contains("\"1.60\" \"2.20\"", screen);

            // Arsenal : Chelsea starts and leaves the synced offer; the matches after it still get the picked odds.
            host.Run(() => { App.Broker.GetSelectedPar(1001).DatumNaIgranje = App.MkTIme().AddMinutes(-1); App.Broker.GetParoviIsAlredyStartedCount(); });
            screen = Do(host, "pick betGamePicker Dvojna sansa", "show");
            Assert.Contains("\"Arsenal\" \"Chelsea\"", screen);
            Assert.Contains("\"1.02\" \"2.47\"", screen);
            Assert.Contains("\"1.22\" \"1.58\"", screen);
        }

        [Fact]
        public void J5_a_promoted_odd_goes_on_the_slip_and_the_match_opens_its_details()
        {
            using var host = TestApp.Start();
            // The promoted 1.85 goes on the slip straight from the tab's first screen.
            Assert.Contains("Tiket (1)", Do(host, "tap 1.85", "show"));
            Assert.Contains("NAV //BettingMasterPage/MatchDetailsPage", host.Execute("tap Real Madrid : Sevilla"));
            Assert.Contains("Label: \"Sevilla\"", host.Execute("show"));
        }

        [Fact]
        public void J6_match_details_show_every_market_a_group_tab_filters_them_and_an_odd_goes_on_the_slip()
        {
            using var host = TestApp.Start();
            var screen = Do(host, "go MatchDetailsPage?matchId=1001", "show");
            Assert.Contains("Label: \"Arsenal\"", screen);
            Assert.Contains("[0] \"1\" Odd=\"1.85\" \"X\" Odd=\"3.60\" \"2\" Odd=\"4.20\"", screen);
            Assert.Contains("[3] \"GG\" Odd=\"1.70\"", screen);

            // The group tab filters the markets to the totals group, and 1.95 is its first odd.
            screen = Do(host, "tap GOLOVI I POENI", "tap 1.95", "show");
            Assert.Contains("[0] \"Pomalku\" Odd=\"1.95\"", screen);
            Assert.DoesNotContain("\"1X\"", screen);
            Assert.Contains("Tiket (1)", screen);
            // The slip tab names the market of the taken odd.
            Assert.Contains("Label: \"Pomalku/Poveke\"", Do(host, "tab Tiket", "show"));
        }

        [Fact]
        public void J34_search_filters_the_team_list_as_typed()
        {
            using var host = TestApp.Start();
            // The search page first lists every team; typing narrows it.
            Assert.Contains("Barcelona", Do(host, "go SearchPage", "show"));
            var screen = Do(host, "type searchBar real", "show");
            Assert.Contains("[0] \"Real Madrid\"", screen);
            Assert.DoesNotContain("Barcelona", screen);
        }

        [Theory]
        [InlineData("3")]
        [InlineData("24")]
        [InlineData("48")]
        [InlineData("100")]
        public void A_time_window_holds_the_matches_starting_in_it_by_Macedonian_time(string filter)
        {
            // MkTIme is the app's clock; windows are built from it so they line up with the app's
            // filter.
            using var host = TestApp.Start();
            var now = App.MkTIme();
            // "24" runs from now to the next midnight, "48" covers the whole next day, and "100"
            // covers a year. Any other value is a count of hours, so "3" at 10:00 gives
            // 10:00–13:00.
            var (from, to) = filter switch
            {
                "24" => (now, now.AddDays(1).Date),
                "48" => (now.AddDays(1).Date, now.AddDays(2).Date),
                "100" => (now, now.AddDays(365)),
                _ => (now, now.AddHours(int.Parse(filter))),
            };
            // Both bounds are exclusive, and only sport 0 is counted; ids are sorted on both sides
            // so order does not matter.
            var expected = TestApp.Server.Store().Matches.Where(m => m.Liga.SportId == 0 && m.Datum > from && m.Datum < to).Select(m => m.ParID).OrderBy(x => x);
            var pairs = host.Run(() => App.Broker.GetAllPairsBySportId(new FilterJazikModel { filter = filter, id = 0, jazik = App.Language })).Result;
            Assert.Equal(expected, pairs.Select(p => p.PID).OrderBy(x => x));
        }

        [Fact]
        public void On_another_offer_sports_and_leagues_follow_their_weights_and_each_sport_its_columns()
        {
            // On this seed the sport order follows the weights, not the order in the first seed.
            using var host = TestApp.Start(SecondSeed.Value);
            Assert.Matches("\"Kosarka\"[^$]*\"Formula 1\"[^$]*\"Tenis\"[^$]*\"Fudbal\"", host.Execute("show"));
            var screen = Do(host, "row sportCW 2", "show");
            Assert.Matches("\\[0\\] \"ABA Liga\" \"2\"\\s+\\[1\\] \"NBA Player Points\" \"1\"", screen);

            screen = Do(host, "tap NBA Player Points", "show");
            // Player-points leagues head their columns "-", "" and "+".
            Assert.Matches("Label: \"-\"\\s+Label: \"\"\\s+Label: \"\\+\"", screen);
            Assert.Matches("\"Jokic N\\.\" \"Poeni\" \"(Denes|Utre), ", screen); // five hours on can be past midnight
            Assert.Contains("\"1.80\" \"27.5\" \"1.95\"", screen);

            Do(host, "go AllPairsForSelectedSport?sportId=25,100");
            var vm = Vm<AllPairsSelectedSportViewModel>(host);
            // Checks the column setup the view model derives for this sport.
            Assert.Equal((2, null, null, "1"), (vm.ThreeTwoOneWayOrOverUnder, vm.PositionOneTip, vm.PositionTwoTip, vm.PositionThreeTip));
            Assert.Contains("\"Poveke 161.5\" Odd=\"1.85\"", Do(host, "go MatchDetailsPage?matchId=6001", "show"));
        }

        [Fact]
        public void A_slip_takes_at_most_50_matches_but_a_picked_odd_can_always_be_taken_off()
        {
            using var host = TestApp.Start();
            host.Run(() =>
            {
                // Forty-nine made-up matches, 90001 to 90049, leave room for exactly one more
                // pick.
                for (int i = 1; i <= 49; i++)
                    TicketSelectedDataViewModel.AddOrRemoveFromTicketList(new TipMin { ParId = 90000 + i, TipId = 1, Granica = 0, Kvota = 1.5m, isTipSelected = true, isLive = "0" });
            });
            Assert.Contains("Tiket (50)", Do(host, "row sportCW 4", "tap Site", "tap 2.05", "show"));
            Assert.Contains("Tiket (50)", Do(host, "tap 1.55", "show"));
            // The 1.55 on a second match is refused at 50, so it stays unselected and the count
            // holds.
            Assert.False(Vm<AllPairsSelectedSportViewModel>(host).DataPairs[1].ListCoefficients[0].IsSelected);
            // Tapping the already picked 2.05 removes it even though the slip is full.
            Assert.Contains("Tiket (49)", Do(host, "tap 2.05", "show"));
        }

        [Fact]
        public void A_match_takes_three_odds_and_a_picked_limit_odd_comes_off_in_a_comma_culture()
        {
            // A culture with a comma decimal is set as the default thread culture before the host
            // starts, and restored in finally.
            var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            var before = CultureInfo.DefaultThreadCurrentCulture;
            CultureInfo.DefaultThreadCurrentCulture = comma;
            try
            {
                using var host = TestApp.Start();
                // Four odds on match 1001: the first three go on, and 2.05 is refused as a fourth.
                Do(host, "go MatchDetailsPage?matchId=1001", "tap 1.85", "tap 3.60", "tap 1.95", "tap 2.05");
                var tips = TicketSelectedDataViewModel.TiketJsStatic.tiketParovi.Single().tipoviTemp;
                // The keys hold the limit and odd with a decimal point even under the comma
                // culture, for example "103:2.5:1.95".
                Assert.Equal(new[] { "1:0.0:1.85", "2:0.0:3.6", "103:2.5:1.95" }, tips.Select(t => $"{t.TID}:{t.G}:{t.K}"));

                // A third odd with a limit, already on the slip, can still be picked to come off.
                Assert.True(host.Run(() => TicketSelectedDataViewModel.IsOddSelectable(1001, 103, 2.5m, 1.95m)));
                Do(host, "tap 1.95");
                Assert.Equal(new[] { "1", "2" }, tips.Select(t => t.TID));

                // An odd already on the slip, picked again, comes off: its key holds the limit as "2.5".
                var over = new TipMin { ParId = 1001, TipId = 105, Granica = 2.5m, Kvota = 1.8m, isTipSelected = true, isLive = "0" };
                // The same tip is added twice, on then off, so the slip ends as it was.
                host.Run(() => { TicketSelectedDataViewModel.AddOrRemoveFromTicketList(over); TicketSelectedDataViewModel.AddOrRemoveFromTicketList(over); });
                Assert.Equal(new[] { "1", "2" }, tips.Select(t => t.TID));
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = before;
            }
        }
    }
}
