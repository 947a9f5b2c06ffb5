/*
 * Checks app startup against a test server: the static state after a successful start, the update
 * popup that depends on the server's version, the install flow, an offline start that recovers
 * through retry once a server appears, and the tab set under the casino flag. Each test starts its
 * own host and reads App statics directly. The offline test finds a free local port, starts the
 * app against it with nothing listening, then starts a backend on that same port.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Mobile.ViewModels;
using Mobile.Views;
using Xamarin.Forms;
using Xunit;

namespace Mobile.Tests
{
    public class StartupTests
    {
        [Fact]
        public void Start_loads_translations_settings_and_money_format_then_shows_the_betting_tab()
        {
            using var host = TestApp.Start();

            // These statics are filled during a successful start: translations, settings, currency
            // format, an empty betslip and a running stopwatch.
            Assert.True(App.isSuccessStartup);
            Assert.NotEmpty(App.Trans);
            Assert.NotNull(App.postavki.PostavkaMinUplataTiket);
            Assert.NotEmpty(App.bo2Formater.CurrencySymbol());
            Assert.Equal(0, TicketSelectedDataViewModel.TiketJsStatic.BrPar);
            Assert.True(App.stopWatch.IsRunning);

            var screen = host.Execute("show");
            Assert.Contains("BettingMasterPage", screen);
            Assert.Contains("Najigrani", screen);
            Assert.Contains("Fudbal", screen);
            Assert.Contains("MENU Oblozuvanje | Oblozuvanje vo zivo | Tiket | Slots | Privremeni tiketi", screen);
            Assert.DoesNotContain("No internet", screen);

            string tick = null;
            var subscriber = new object();
            // A subscriber listens for STOPWATCH_CALL during the 5.5-second wait and records the
            // last payload, which must be "asd"; it is unsubscribed before the assert.
            MessagingCenter.Subscribe<string>(subscriber, App.STOPWATCH_CALL, s => tick = s);
            host.Execute("wait 5.5");
            MessagingCenter.Unsubscribe<string>(subscriber, App.STOPWATCH_CALL);
            Assert.Equal("asd", tick);
        }

        [Theory]
        [InlineData("1.0.10", true)]
        [InlineData("1.0.0", false)]
        [InlineData("", false)]
        public void A_newer_version_on_the_server_opens_the_update_popup(string serverVersion, bool popup)
        {
            using var host = TestApp.Start(apkVersion: serverVersion);

            var screen = host.Execute("show");
            // Only the "1.0.10" case opens the popup; "1.0.0" and an empty version do not.
            Assert.Equal(popup, screen.Contains("UpdatePopup (modal)"));
            if (!popup)
                return;
            Assert.Contains("Novi mozhnosti i popravki", screen);
            // PODOCNA dismisses the popup and returns to the betting page.
            Assert.Contains("BettingMasterPage", host.Execute("tap PODOCNA") + host.Execute("show"));
        }

        [Fact]
        public void Install_now_downloads_the_newer_version_from_the_server()
        {
            using var host = TestApp.Start(apkVersion: "1.1.0");

            var output = host.Execute("tap INSTALIRAJ SEGA");

            // The download must come from the test server's VersionApk endpoint, followed by an
            // install of that version.
            Assert.Contains($"DOWNLOAD {TestApp.Url}/api/VersionApk/Download", output);
            Assert.Contains("INSTALL ", output);
            Assert.Contains("version 1.1.0", output);
            Assert.Contains("BettingMasterPage", host.Execute("show"));
        }

        [Fact]
        public void With_the_server_down_the_no_internet_page_shows_and_its_retry_gets_in_once_the_server_is_back()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // Port 0 gets a free port from the OS; the listener is stopped at once, so nothing
            // listens there when the app starts.
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            App.postavki = null; // as a fresh process has it
            using var host = TestApp.Start($"http://127.0.0.1:{port}");

            Assert.False(App.isSuccessStartup);
            var offline = host.Execute("show");
            Assert.Contains("NoInternetPage", offline);
            Assert.DoesNotContain("UNHANDLED", offline);
            host.Execute("tap refreshButton");
            // After a retry with the server still down, the no-internet page stays.
            host.Execute("wait 3.5");
            Assert.Contains("NoInternetPage", host.Execute("show"));

            // A backend now listens on the same port with a null seed path, so the next retry
            // succeeds.
            using var server = Backend.Server.Start(null, port);
            host.Execute("tap refreshButton");
            host.Execute("wait 3.5");

            Assert.Contains("UpdatePopup (modal)", host.Execute("show")); // the seed offers a newer version
            host.Execute("tap PODOCNA");
            var screen = host.Execute("show");
            Assert.Contains("BettingMasterPage", screen);
            Assert.Contains("Oblozuvanje", screen);
            Assert.True(App.isSuccessStartup);
            Assert.NotNull(App.postavki.PostavkaMinUplataTiket);
            Assert.True(App.stopWatch.IsRunning);
        }

        [Theory]
        [InlineData("true", " | Slots")]
        [InlineData("false", "")]
        public void The_betting_route_leads_to_the_visible_item_with_or_without_the_casino_tab(string casino, string casinoTab)
        {
            // The casino flag comes from this environment variable and is cleared in finally so
            // that later tests start without it.
            Environment.SetEnvironmentVariable("IsCasinoEnabled", casino);
            try
            {
                using var host = TestApp.Start();
                var shell = (AppShell)Shell.Current;

                host.Execute("menu Rezultati");
                var output = host.Execute("go //BettingMasterPage") + host.Execute("show");

                Assert.DoesNotContain("ERROR", output);
                Assert.Contains("NAV //BettingMasterPage", output);
                // '\r' is removed so the check for the end of the TABS line works with either line
                // ending; Slots is listed only when the casino flag is true.
                Assert.Contains($"TABS *Oblozuvanje | Oblozuvanje vo zivo | Tiket{casinoTab}\n", output.Replace("\r", ""));
                Assert.True(shell.CurrentItem.IsVisible);
                host.Execute("tab Tiket");
                Assert.Contains("BetslipModulPage", host.Execute("show"));
                // Back from a root tab leaves the app instead of navigating.
                Assert.Contains("BACK leaves the app", host.Execute("back"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("IsCasinoEnabled", null);
            }
        }
    }
}
