/*
 * Drives the app through a text-command host against a local backend started from an edited seed,
 * and checks the live list, the live match details and the results screens. xUnit builds a new
 * LiveTests instance for each test, so every test gets its own server and app host from the
 * constructor, and Dispose tears them down. Tests send commands such as tab, tap, wait and show,
 * then read the rendered screen text; some read app statics on the app's thread through host.Run.
 * LiveRulesTests needs no server and checks the active-pair, odd-colour and status-text rules
 * directly.
 */
using System;
using System.IO;
using System.Linq;
using Backend;
using DroidHost;
using Microsoft.AspNetCore.Builder;
using Mobile.Helpers;
using Mobile.LiveModels;
using Mobile.Models;
using Mobile.Services;
using Mobile.ViewModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>J12 live list, J13 live match details, J14 results; on a seed whose live tick is 1 s (a game minute, a goal each minute).</summary>
    public class LiveTests : IDisposable
    {
        /// <summary>
        /// Its store is read and changed by the tests while the server runs, so changes are made
        /// under store.Gate.
        /// </summary>
        readonly WebApplication server;
        readonly Host host;

        public LiveTests()
        {
            // The seed is read from the test output directory and edited in memory; the file on
            // disk is not changed.
            var seed = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            // With these two values a 6-second wait covers about six ticks, enough for scores,
            // clocks and odds to change on screen.
            seed["liveTickSeconds"] = 1;
            seed["liveClockSpeed"] = 60;
            // The server reports the app's own three-part version, so the startup version check
            // finds nothing newer and no update popup covers the screens under test.
            seed["version"]["ApkVersion"] = typeof(App).Assembly.GetName().Version.ToString(3);
            // Range(24, 60) gives minutes 24 to 83, and m % 2 + 1 alternates the side: minute 24
            // goes to side 1, minute 25 to side 2, and so on.
            seed["live"][0]["Goals"] = new JArray(Enumerable.Range(24, 60).Select(m => new JArray(m, m % 2 + 1)));
            // The edited seed goes to a temp file because Server.Start takes a path.
            var path = Path.GetTempFileName();
            File.WriteAllText(path, seed.ToString());
            server = Server.Start(path);
            // The trailing slash is trimmed before the URL is handed to the app.
            host = TestApp.Start(server.BaseUrl().TrimEnd('/'));
        }

        /// <summary>
        /// The host is disposed first so the app stops polling before the server goes away.
        /// </summary>
        public void Dispose() { host.Dispose(); server.DisposeAsync().AsTask().Wait(); }

        /// <summary>
        /// Returns the first screen line that contains the text; First throws when no line matches,
        /// which fails the test.
        /// </summary>
        static string Row(string screen, string text) => screen.Split('\n').First(l => l.Contains(text));

        [Fact]
        public void Live_tab_lists_the_live_matches_moves_with_the_feed_and_an_odd_goes_to_the_betslip()
        {
            var store = server.Store(); // a match that ended 270 s (game minutes) before the server's start is listed until 5 minutes after its end
            // The added match takes the league of the first live match so that it is listed in the
            // same group; its PID is used later to keep only this match.
            lock (store.Gate) store.Live.Add(new LiveMatch { PID = 5003, Sifra = 503, ParNaziv = "Pelister : Struga", Liga = store.Live[0].Liga, StartedMinutesAgo = 90 + 270 });
            host.Execute("tab Oblozuvanje vo zivo");
            Assert.Contains("Pelister", host.Execute("show"));
            var first = Row(host.Execute("show"), "Shkupi");
            Assert.Contains("Prvo poluvreme", first);
            Assert.Contains("\"0\" \"1\"", first); // red cards of the seed's "0-1"

            // After six ticks the Shkupi row must differ from the one read before.
            host.Execute("wait 6");
            var screen = host.Execute("show");
            Assert.NotEqual(first, Row(screen, "Shkupi"));
            Assert.Contains("Kosarka", screen);
            Assert.Contains("GROUP \"Prva MFL\"", screen);

            // Indexes [0][0][0] take the first pair of the first group of the first sport; reading
            // it inside host.Run keeps access on the app's thread.
            var pair = host.Run(() => App.LiveService.DictionaryBySportPairsGrouped[0][0][0]);
            // A non-zero old odd shows that a later feed has replaced an earlier value.
            Assert.NotEqual(0, pair.CoefficientOneOld);
            // The bound text colour must equal the colour that the old/new comparison gives for
            // the same pair.
            Assert.Equal<Xamarin.Forms.Color>(SetColorForCoefficcient.SetColorOlderAndNew(pair.CoefficientOneOld, pair.CoefficientOneNew), pair.CoefficcientOneTextColor);

            // The odd moves every tick, so a tap can miss the text it was read as, or the odd can read as
            // another label (a score, the "2" column header); it is read again at the next feed then.
            var taps = "";
            // Up to ten attempts, stopping once the betslip holds a pair.
            for (int i = 0; i < 10 && TicketSelectedDataViewModel.TiketJsStatic.BrPar == 0; i++)
            {
                var odd = host.Run(() => App.LiveService.DictionaryBySportPairsGrouped[0][0][0]).CoefficientTwo;
                // Each attempt and its output are appended to taps, which serves as the failure
                // message at the assert below.
                taps += "tap " + odd + ": " + host.Execute("tap " + odd);
                // After a miss, the tab is reopened and one tick is awaited so that the next odd
                // comes from a fresh feed.
                if (TicketSelectedDataViewModel.TiketJsStatic.BrPar == 0) taps += host.Execute("tab Oblozuvanje vo zivo") + host.Execute("wait 1");
            }
            Assert.True(TicketSelectedDataViewModel.TiketJsStatic.BrPar == 1, taps);
            host.Execute("tab Tiket");
            Assert.Contains("Vardar : Shkupi", host.Execute("show"));

            // a new shell (log in, log out, the no-internet retry) lists the live matches again, though the cursor stands past the newest change
            host.Run(() => { App.SLID = int.MaxValue; Xamarin.Forms.Application.Current.MainPage = new Views.AppShell(); });
            host.Execute("tab Oblozuvanje vo zivo");
            Assert.Contains("Shkupi", host.Execute("show"));

            lock (store.Gate) store.Live.RemoveAll(m => m.PID != 5003); // no other match runs, so polls bring nothing but the finished one sent again
            // The finished match ended 270 s before start and is listed for 300 s after its end,
            // so it should be gone about 30 s after start. The wait runs to 40 s from start and is
            // never shorter than 1 s; for example, with 12.3 s elapsed the command is "wait 28".
            Assert.DoesNotContain("Pelister", host.Execute($"wait {Math.Max(1, 40 - (DateTime.UtcNow - store.StartedUtc).TotalSeconds):0}") + host.Execute("show"));
        }

        [Fact]
        public void Tapping_a_live_match_opens_its_details_which_refresh_and_report_a_feed_error()
        {
            host.Execute("tab Oblozuvanje vo zivo");
            // The tap's output names the page it navigated to.
            Assert.Contains("LiveMatchDetailsPage", host.Execute("tap Shkupi"));
            var first = host.Execute("show");
            Assert.Contains("Konecen ishod", first);
            Assert.Contains("Dvojna sansa", first);

            host.Execute("wait 6");
            // The "poluvreme" row carries the running clock, so it must change after six ticks.
            Assert.NotEqual(Row(first, "poluvreme"), Row(host.Execute("show"), "poluvreme"));

            // Pointing the details API at a missing endpoint makes the next refresh fail; the
            // alert must show within six seconds.
            host.Run(() => App.LiveDetailsMatchApi = server.BaseUrl() + "api/LiveOdds/Missing?SLID=");
            Assert.Contains("ALERT Error msg: ", host.Execute("wait 6"));
        }

        [Fact]
        public void Results_show_today_live_only_with_changes_and_another_date_without_them()
        {
            host.Execute("menu Rezultati");
            var today = host.Execute("show");
            Assert.Contains("Denes", today);
            Assert.Contains("Prva MFL", today);

            // MOMENTNI narrows the results to live matches with changes: the group heading shows
            // upper-cased, and Rabotnicki, which has no such changes, drops out.
            host.Execute("tap MOMENTNI");
            var live = host.Execute("show");
            Assert.Contains("GROUP \"PRVA MFL\"", live);
            Assert.DoesNotContain("Rabotnicki", live);
            Assert.Contains("\"Shkupi\" \"1\"", Row(live, "Shkupi")); // the visitor's red card of the seed's "0-1"
            // The live results row must change after six ticks, like the live list.
            host.Execute("wait 6");
            Assert.NotEqual(Row(live, "Shkupi"), Row(host.Execute("show"), "Shkupi"));

            // A finished match from another day; First throws if the seed has none.
            var played = server.Store().Matches.First(m => m.Finished && m.Datum.Date != DateTime.Today);
            host.Execute("back");
            Assert.Contains("DATE DIALOG", host.Execute("tap Calendar"));
            // The date is formatted with the invariant culture as MM/dd/yyyy, so the command does
            // not depend on the machine's culture.
            host.Execute("pick datePicker " + played.Datum.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture));
            // For a date other than today, the MOMENTNI choice is not offered.
            Assert.DoesNotContain("MOMENTNI", host.Execute("show"));
            host.Execute("tap SITE");
            host.Execute("wait 6");
            var other = host.Execute("show");
            // ParNaziv has the form "home : away"; the trimmed part before ':' is the home side,
            // which must be listed for that date.
            Assert.Contains(played.ParNaziv.Split(':')[0].Trim(), other);
            Assert.DoesNotContain("Shkupi", other);
        }
    }

    public class LiveRulesTests
    {
        [Theory]
        [InlineData(4, true, true)]
        [InlineData(6, true, false)]
        [InlineData(11, false, true)]
        [InlineData(13, false, false)]
        public void A_live_match_stays_listed_5_minutes_after_its_end_and_12_without_news(int minutesAgo, bool finished, bool active)
        {
            // Cases: finished 4 minutes ago is still active and finished 6 minutes ago is not;
            // unfinished with news 11 minutes ago is active and 13 minutes ago is not.
            var pair = new LivePair { TimeStampReceived = DateTime.Now.AddMinutes(-minutesAgo), IsFinished = finished };
            Assert.Equal(active, pair.IsActive);
        }

        [Theory]
        [InlineData(1.85, 2.10, "Green")]
        [InlineData(2.10, 1.85, "Red")]
        [InlineData(2.10, 2.10, "White")]
        [InlineData(0, 2.10, "White")]
        public void An_odd_that_rises_is_green_falls_red_else_white(decimal old, decimal now, string colour)
        {
            // An old odd of 0 counts as no earlier odd, so it gives White like an unchanged odd.
            Assert.Equal(colour, SetColorForCoefficcient.SetColorOlderAndNew(old, now).Name);
        }

        [Theory]
        [InlineData(0, 2, 0, "HT")]
        [InlineData(22, 8, 0, "IA")]
        [InlineData(0, 1, 20, "21'")]
        [InlineData(0, 1, 60, "IA")]
        [InlineData(0, 3, 10, "56'")]
        public void Results_status_text_follows_the_status_and_the_running_minute(int sport, int status, int minutesAgo, string text)
        {
            // P, P2 and PP2 get the same kick-off, so whichever one the status uses gives the same
            // elapsed time. Status 1 at 20 minutes shows "21'" (the minute counts from 1); status
            // 3 at 10 minutes shows "56'" (45 + 10 + 1); status 1 at 60 minutes and sport 22 with
            // status 8 show "IA".
            var kick = DateTime.Now.AddMinutes(-minutesAgo);
            var row = new LiveScore { SPID = sport, SID = status, P = kick, P2 = kick, PP2 = kick, KT1 = "1", KT2 = "0", T1K = 1.5, CNO = "1" };
            Assert.Equal(text, LivescoreDataStore.CreateLivescorePair(row).ActualStatisInfo);
        }
    }
}
