/*
 * Runs login, session, sign-up, password reset, bonus, ban, push and link journeys, each in its
 * own app host against the shared TestApp server. Results are checked on screen, in what the app
 * writes to the console, in secure storage and in the server store's user records. Helpers fill in
 * the login and sign-up forms, capture the console while commands run, and build unsigned tokens
 * with a chosen expiry. Because the store is shared between tests, tests that change a user's
 * bonus, inbox or bans save the old state and restore it under S.Gate in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Backend;
using DroidHost;
using Mobile.ViewModels;
using Xamarin.Essentials;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>Log in and out, session restore, sign-up, forgotten password, bonuses, bans, push popup, casino/club/social links.</summary>
    public class LoginTests
    {
        /// <summary>
        /// S looks up the shared server's store on each access; U throws if no user has that name.
        /// </summary>
        static Store S => TestApp.Server.Store();
        static User U(string name) => S.Users.First(u => u.UserName == name);

        static string Login(Host host, string user, string pass = "test1234")
        {
            host.Execute("menu Najavete se");
            host.Execute("type UserName " + user);
            host.Execute("type Password " + pass);
            // The tap's output (for example alerts) and the screen that follows are returned
            // together, so callers can check either.
            return host.Execute("tap NAJAVETE SE") + host.Execute("show");
        }

        /// <summary>What the app hands to the device's launcher/browser while the commands run.</summary>
        static string Opened(Host host, params string[] commands)
        {
            // Console.Out is swapped for a StringWriter and restored in finally, even if a command
            // throws; only what the app wrote to the console is returned, not the commands' own
            // output.
            var old = Console.Out;
            var sw = new StringWriter();
            Console.SetOut(sw);
            try { foreach (var c in commands) host.Execute(c); }
            finally { Console.SetOut(old); }
            return sw.ToString();
        }

        static string Jwt(DateTimeOffset exp)
        {
            // Base64url as JWT uses it: padding stripped, '+' becomes '-' and '/' becomes '_'.
            string B(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            // The header says "none" and the signature part is empty after the final dot; exp is
            // in Unix seconds, and the random id makes each token different.
            return B("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + B("{\"name\":\"test\",\"id\":\"" + Guid.NewGuid() + "\",\"exp\":" + exp.ToUnixTimeSeconds() + "}") + ".";
        }

        [Fact]
        public void J18_login_wrong_password_deactivated_then_success_shows_name_balance_and_registers_push_token()
        {
            using var host = TestApp.Start();
            // A wrong password is refused, then a deactivated account is refused.
            Assert.Contains("Neuspesna najava", Login(host, "test", "pogresna"));
            host.Execute("type UserName blokiran");
            host.Execute("type Password test1234");
            host.Execute("tap NAJAVETE SE");
            Assert.Contains("Vasata smetka e deaktivirana", host.Execute("show"));

            // Only the user name is retyped; the password typed above is still in the field.
            host.Execute("type UserName zabrana");
            host.Execute("tap NAJAVETE SE");
            var screen = host.Execute("show");
            Assert.Contains("HEADER  Label: \"zabrana\"", screen);
            // The balance is shown with a comma as the decimal separator.
            Assert.Contains("Label: \"300,00\"", screen);
            Assert.Contains("Odjavi se", screen);
            // The server stores the push token as a device|token pair.
            Assert.Contains("droidhost-device|droidhost-firebase-token", U("zabrana").PushTokens);
        }

        [Fact]
        public void J19_J20_session_is_restored_after_restart_and_logout_returns_to_guest()
        {
            string dir;
            using (var host = TestApp.Start())
            {
                Login(host, "zabrana");
                // The data directory of the first session is captured while its host is running.
                dir = FileSystem.AppDataDirectory;
            }
            // The restarted App, built directly by Host.Start, is pointed at that directory and
            // must restore the saved session.
            Environment.SetEnvironmentVariable("MOBILE_DATA_DIR", dir);
            using (var host = Host.Start(() => new App()))
            {
                var screen = host.Execute("show");
                Assert.Contains("HEADER  Label: \"zabrana\"", screen);
                Assert.Contains("Poraki", screen);

                host.Execute("menu Odjavi se");
                screen = host.Execute("show");
                Assert.Contains("Najavete se", screen);
                Assert.DoesNotContain("HEADER", screen);
                Assert.DoesNotContain("Vauceri", screen);
                // Logging out removes the stored token here and the push tokens on the server.
                Assert.Null(SecureStorage.GetAsync("oauth_token").Result);
                Assert.Empty(U("zabrana").PushTokens);
            }
        }

        [Fact]
        public void J19_expired_session_token_logs_the_user_out_at_start()
        {
            using var host = TestApp.Start();
            host.Dispose();
            // The token expired one minute before now and is written after the first host has been
            // disposed, so the new App must sign the user out at start.
            SecureStorage.SetAsync("oauth_token", Jwt(DateTimeOffset.UtcNow.AddMinutes(-1))).Wait();
            using var again = Host.Start(() => new App());
            Assert.Contains("Najavete se", again.Execute("show"));
            Assert.Null(SecureStorage.GetAsync("oauth_token").Result);
        }

        /// <summary>
        /// Defaults give a valid form; pass2 and email fall back to valid values when null, and an
        /// empty value is not typed at all, which leaves that field blank.
        /// </summary>
        static string SignUp(Host host, string user, string pass2 = null, string email = null, string born = "1990-01-01", string postal = "1000")
        {
            host.Execute("menu Najavete se");
            host.Execute("tap Registriraj se");
            foreach (var (f, v) in new[] { ("FirstName", "Nov"), ("Surname", "Korisnik"), ("Username", user), ("Email", email ?? user + "@primer.mk"),
                ("Password", "tajna123"), ("SubmitPassword", pass2 ?? "tajna123"), ("Phone", "070111222"), ("PersonalNumber", "0101990450001"),
                ("idcNumber", "A123"), ("Address", "Ulica 1"), ("City", "Skopje"), ("PostalCode", postal) })
                if (v != "") host.Execute($"type {f} {v}");
            // The country is chosen by picker index and the birth date as yyyy-MM-dd.
            host.Execute("pick countryPiker 4");
            host.Execute("pick dp " + born);
            return host.Execute("tap signUpButton") + host.Execute("show");
        }

        [Fact]
        public void J21_sign_up_adds_the_user_on_the_server_and_logs_in()
        {
            using var host = TestApp.Start();
            // Six random hex characters keep the user name unique, because the shared server keeps
            // the users of earlier runs.
            var user = "nov" + Guid.NewGuid().ToString("N").Substring(0, 6);
            var screen = SignUp(host, user);
            Assert.Contains("Uspesno kreiran korisnik   " + user, screen);
            Assert.Contains($"HEADER  Label: \"{user}\"", screen);
            // The City field ends up on the server under Details["Opstina"].
            Assert.Equal("Skopje", (string)U(user).Details["Opstina"]);
            host.Execute("menu Odjavi se"); // J20 after a session that began with sign-up
            Assert.Contains("Najavete se", host.Execute("show"));
        }

        [Theory]
        [InlineData("", "tajna123", "x@y.mk", "", "Polinjata se zadolzitelni")]
        [InlineData("", "drugaLozinka", "x@y.mk", "1000", "Lozinkite ne se identicni")]
        [InlineData("", "tajna123", "bezmajmunce", "1000", "Vnesete validna e-posta")]
        [InlineData("under18", "tajna123", "x@y.mk", "1000", "Polinjata se zadolzitelni")]
        public void Sign_up_checks_block_the_request(string age, string pass2, string email, string postal, string message)
        {
            using var host = TestApp.Start();
            // An unchanged SignUps count afterwards shows that the check blocked the request
            // before it reached the server.
            int before = S.SignUps.Count;
            // "under18" is born 18 years ago plus one day, one day short of 18; this case expects
            // the same message as an empty field.
            var born = age == "" ? "1990-01-01" : DateTime.Today.AddYears(-18).AddDays(1).ToString("yyyy-MM-dd");
            var screen = SignUp(host, "proba", pass2, email, born, postal);
            Assert.Contains($"Label ErrorText: \"{message}\"", screen);
            Assert.Equal(before, S.SignUps.Count);
        }

        [Fact]
        public void J22_forgotten_password_sends_the_request_and_shows_check_email()
        {
            using var host = TestApp.Start();
            host.Execute("menu Najavete se");
            host.Execute("tap Zaboravena lozinka?");
            host.Execute("type E-posta bez-majmunce");
            // An address without '@' keeps the reset button disabled.
            Assert.Contains("(disabled)", host.Execute("show"));
            host.Execute("type E-posta nekoj@primer.mk");
            host.Execute("tap resetButton");
            Assert.Contains("CheckEmailPage", host.Execute("show"));
            Assert.Contains(S.PasswordRequests, r => (string)r["email"] == "nekoj@primer.mk");
        }

        [Fact]
        public void J27_bonus_is_offered_chosen_and_kept_by_the_server()
        {
            int inbox;
            // The bonus is cleared and the inbox size saved, so that finally can drop only the
            // messages this test adds.
            lock (S.Gate) { U("test").ChosenBonus = null; inbox = U("test").Inbox.Count; }
            using var host = TestApp.Start();
            try
            {
                Assert.Contains("ALERT Aktivacija na bonus", Login(host, "test"));
                host.Execute("answer Da");
                host.Execute("answer Ne");
                Assert.Contains("Bonus dobredojde 100%", host.Execute("show"));
                host.Execute("row bonusList 0");
                Assert.Contains("Dobivate 100%", host.Execute("show"));
                host.Execute("tap Da");
                // The chosen bonus must be stored on the server with ConfigId 1.
                Assert.Equal(1, U("test").ChosenBonus?.ConfigId);
                // Once a bonus is chosen, opening another tab brings no further bonus prompt.
                Assert.DoesNotContain("ALERT Aktivacija", host.Execute("tab Oblozuvanje vo zivo"));
            }
            finally
            {
                // RemoveRange from the saved count removes exactly the entries appended during the
                // test.
                lock (S.Gate) { U("test").ChosenBonus = null; U("test").Inbox.RemoveRange(inbox, U("test").Inbox.Count - inbox); }
            }
        }

        [Fact]
        public void J28_live_ban_alerts_with_the_end_date_and_moves_to_results()
        {
            using var host = TestApp.Start();
            Login(host, "zabrana");
            var alert = host.Execute("tab Oblozuvanje vo zivo");
            Assert.Contains("Imate zabrana za oblozuvanje vo zivo do ", alert);
            // Only the year is checked against the 48-hour ban end.
            Assert.Contains(DateTime.Now.AddHours(48).Year.ToString(), alert);
            host.Execute("answer OK");
            Assert.Contains("LiveScoresAllByLeague", host.Execute("show"));
        }

        [Theory]
        [InlineData("BettingMasterPage", "BanBetting", true, "Imate zabrana za oblozuvanje do ")]
        [InlineData("BettingMasterPage", "BanBetting", false, "Imate zabrana za oblozuvanje")]
        [InlineData("BettingMasterPage", "BanLive", true, null)]
        public void Ban_message_follows_route_and_ban_kind(string route, string ban, bool temporary, string expected)
        {
            using var host = TestApp.Start();
            Login(host, "zabrana");
            var bans = U("zabrana").Bans;
            // The user's bans are copied before being replaced by one test ban, and the copy is
            // restored in finally.
            var keep = bans.ToDictionary(b => b.Key, b => b.Value);
            lock (S.Gate) { bans.Clear(); bans[ban] = new Ban { Temporary = temporary, ActiveForHours = 48 }; }
            try
            {
                // Cases: a temporary betting ban gives the message with its end date, a permanent
                // one gives the message without it, and a live ban gives no message on the betting
                // route.
                var msg = host.Run(() => new AppShellViewModel().GetUserBansSetAlertMessage(route)).Result;
                if (expected == null) Assert.Null(msg);
                else Assert.StartsWith(expected, msg);
                // The [activeTo] placeholder must never remain in the text.
                Assert.DoesNotContain("[activeTo]", msg ?? "");
            }
            finally { lock (S.Gate) { bans.Clear(); foreach (var b in keep) bans[b.Key] = b.Value; } }
        }

        [Fact]
        public void J30_push_message_opens_the_popup_whose_tap_opens_the_address()
        {
            using var host = TestApp.Start();
            Login(host, "test"); host.Execute("answer Ne"); host.Execute("answer Ne"); // the bonus question is asked at login only
            host.Execute("push Naslov|Tekst na porakata|http://example.org/promo");
            Assert.Contains("NotificationPopUp", host.Execute("show"));
            // Tapping the title sends the message's address to the launcher, which shows up as an
            // OPEN line on the console.
            Assert.Contains("OPEN http://example.org/promo", Opened(host, "tap Naslov"));
            Assert.DoesNotContain("ALERT", host.Execute("tap Zatvori"));
            Assert.DoesNotContain("NotificationPopUp", host.Execute("show"));
        }

        [Theory]
        [InlineData(true, "tab Slots|tap Slotovi", "/Account/OpenUrlWithToken.aspx?Token=")]
        [InlineData(true, "menu Beta Sports CLUB", "Url=http%3a%2f%2f127.0.0.1")]
        [InlineData(false, "menu Najavete se|tap white_facebook.png", "OPEN https://www.facebook.com/example.sport")]
        [InlineData(false, "tap white_twitter.png", "OPEN https://twitter.com/example_sport")]
        public void J31_J32_J33_casino_club_and_social_links_open_their_addresses(bool login, string commands, string expected)
        {
            using var host = TestApp.Start();
            if (login) Login(host, "zabrana");
            // Commands are separated by '|'; the slots and club links need a logged-in user, and
            // their addresses carry a token or an encoded server address.
            Assert.Contains(expected, Opened(host, commands.Split('|')));
        }
    }
}
