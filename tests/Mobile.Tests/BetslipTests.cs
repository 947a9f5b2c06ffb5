/*
 * Drives the app end to end through a Host that takes text commands (tab, menu, go, tap, type,
 * pick, check, answer, show, wait, back). It then checks the screen text, the static slip in
 * TicketSelectedDataViewModel.TiketJsStatic, the local database and the in-process server's store.
 * xUnit builds a new instance for each test, so the field initializer takes a snapshot of the
 * shared store before each test and Dispose rolls it back afterwards.
 */
using System;
using System.Linq;
using Backend;
using DroidHost;
using Mobile.Models;
using Mobile.Services;
using Mobile.ViewModels;
using Mobile.Views;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>The betslip (J7–J11), checking a ticket (J15) and temporary tickets (J16), run as a user runs them.</summary>
    public class BetslipTests : IDisposable
    {
        /// <summary>
        /// The shared server's user named "test". First throws if the store has no such user, and
        /// each read looks the user up again, so the snapshot and Dispose both work on the live
        /// object.
        /// </summary>
        static User Test => TestApp.Server.Store().Users.First(u => u.UserName == "test");

        // Each test puts the server's tickets and the user's money back, as other tests read them.
        readonly (int tickets, decimal balance, decimal freeBet, int transactions) kept =
            (TestApp.Server.Store().Tickets.Count, Test.Balance, Test.FreeBet, Test.Transactions.Count);

        /// <summary>
        /// Cuts the ticket and transaction lists back to their snapshot lengths, which undoes only
        /// entries appended at the end: with 12 tickets before and 13 after, the one at index 12 is
        /// removed. This runs under the store's Gate.
        /// </summary>
        public void Dispose()
        {
            var store = TestApp.Server.Store();
            lock (store.Gate)
            {
                store.Tickets.RemoveRange(kept.tickets, store.Tickets.Count - kept.tickets);
                Test.Transactions.RemoveRange(kept.transactions, Test.Transactions.Count - kept.transactions);
                (Test.Balance, Test.FreeBet) = (kept.balance, kept.freeBet);
            }
        }

        /// <summary>
        /// Runs the commands in order and drops the screen text each one returns; call host.Execute
        /// directly when that text is checked.
        /// </summary>
        static void Run(Host host, params string[] commands)
        {
            foreach (var c in commands) host.Execute(c);
        }

        /// <summary>Odds are picked on the match details page.</summary>
        static void Pick(Host host, int matchId, params string[] odds)
        {
            // Each pick starts again from the Oblozuvanje tab, opens the match by id and taps each
            // odd by its shown text. Tapping an odd that is already on the slip takes it off again
            // (see J7).
            Run(host, "tab Oblozuvanje", "answer Ne", "go MatchDetailsPage?matchId=" + matchId);
            foreach (var odd in odds) host.Execute("tap " + odd);
        }

        /// <summary>
        /// Signs in as test/test1234 from the side menu, and answers Ne to the two questions that
        /// follow before returning the host.
        /// </summary>
        static Host LoggedIn()
        {
            var host = TestApp.Start();
            Run(host, "menu Najavete se", "type UserName test", "type Password test1234", "tap NAJAVETE SE", "answer Ne", "answer Ne");
            return host;
        }

        /// <summary>
        /// Throws InvalidCastException unless the current page is the slip, so call it only after
        /// "tab Tiket".
        /// </summary>
        static BetslipModulVeiwModel Slip(Host host) => (BetslipModulVeiwModel)((BetslipModulPage)host.CurrentPage).BindingContext;

        // Read off the main loop: the database continues on the context it was called from.
        static int StoredTips(Host host) => App.database.GetAllSelectedTips().Result.Count();

        /// <summary>
        /// Of the four odds on 1001, only the first three are kept as K1 to K3. The store therefore
        /// holds 3 + 1 = 4 tips and the badge counts two matches. Picking 4.50 on 1002 again
        /// removes that match, leaving one match and 3 tips.
        /// </summary>
        [Fact]
        public void J7_picking_odds_toggles_them_on_the_slip_and_the_badge_with_three_tips_a_match()
        {
            using var host = TestApp.Start();
            Pick(host, 1001, "1.85", "3.60", "4.20", "1.14");
            Pick(host, 1002, "4.50");

            Assert.Contains("Tiket (2)", host.Execute("show"));
            var arsenal = TicketSelectedDataViewModel.TiketJsStatic.tiketParovi.First(p => p.PID == 1001);
            Assert.Equal(new[] { "1.85", "3.60", "4.20" }, new[] { arsenal.K1, arsenal.K2, arsenal.K3 });
            Assert.True(arsenal.IsUploadVisible);
            Assert.Equal(4, StoredTips(host));

            Pick(host, 1002, "4.50");
            Assert.Contains("Tiket (1)", host.Execute("show"));
            Assert.Equal(3, StoredTips(host));
        }

        /// <summary>
        /// With the starting stake of 30, 1.85 × 4.50 = 8.325 is shown as 8.32 and the maximum
        /// payout is 8.325 × 30 = 249.75. A stake of 100 gives 832.50, and the minimum button sets
        /// the stake back to 30.
        /// </summary>
        [Fact]
        public void J8_the_slip_tab_shows_the_servers_calculation_for_the_stake()
        {
            using var host = TestApp.Start();
            Pick(host, 1001, "1.85");
            Pick(host, 1002, "4.50");
            var screen = host.Execute("tab Tiket");
            screen = host.Execute("show");
            Assert.Contains("totalOddsLabel: \"8.32\"", screen);
            Assert.Contains("payoutMaxLabel: \"249.75\"", screen);

            Assert.Contains("payoutMaxLabel: \"832.50\"", host.Execute("type stakeEntry 100") + host.Execute("show"));
            Run(host, "tap minStakeButton");
            Assert.Contains("stakeEntry: \"30", host.Execute("show"));
        }

        /// <summary>
        /// After login, payment option 1 uploads an online ticket (BetType 2, where J16's shop
        /// ticket has 1). The 50 leaves the user's balance, and the shell shows the new balance in
        /// the store's format. The code is kept locally as a temporary ticket, and the stored picks
        /// are cleared.
        /// </summary>
        [Fact]
        public void J9_an_online_bet_shows_its_code_lowers_the_balance_and_is_kept_as_a_temporary_ticket()
        {
            using var host = LoggedIn();
            var before = Test.Balance;
            Pick(host, 1003, "2.10");
            Pick(host, 1004, "1.50");
            Run(host, "tab Tiket", "answer Ne", "pick dropDownPaymentOption 1", "type stakeEntry 50", "tap btnUpload");

            var code = Slip(host).TicketCode;
            Assert.Contains("ticketCodeLabel: \"" + code + "\"", host.Execute("show"));
            var ticket = TestApp.Server.Store().Tickets.Single(t => t.Code == code);
            Assert.Equal((2, 50m), (ticket.BetType, ticket.Stake));
            Assert.Equal(before - 50, Test.Balance);
            var shell = (AppShellViewModel)Xamarin.Forms.Shell.Current.BindingContext;
            Assert.Equal(TestApp.Server.Store().Fmt(Test.Balance), shell.Ballance);
            Assert.Contains(code, App.database.GetTikets().Result.Select(t => t.NameOrCode));
            Assert.Equal(0, StoredTips(host));
        }

        /// <summary>
        /// The 50.0 voucher is refused with a dialog, closed with OK. The 100.0 voucher becomes the
        /// stake, so the maximum payout is 8.325 × 100 = 832.50, and the slip records voucher id
        /// 11.
        /// </summary>
        [Fact]
        public void J10_a_used_voucher_is_refused_and_a_good_one_sets_the_stake()
        {
            using var host = LoggedIn();
            Pick(host, 1001, "1.85");
            Pick(host, 1002, "4.50");
            Run(host, "tab Tiket", "answer Ne", "pick dropDownPaymentOption 1", "tap vouchersButton");

            Assert.Contains("Vaucerot ne e validen", host.Execute("tap 50.0"));
            Run(host, "answer OK", "tap 100.0", "answer Ne");

            var screen = host.Execute("show");
            Assert.Contains("BetslipModulPage", screen);
            Assert.Contains("payoutMaxLabel: \"832.50\"", screen);
            Assert.Equal(11, TicketSelectedDataViewModel.TiketJsStatic.vaucherID);
        }

        /// <summary>
        /// Delete empties every place the picks live: the slip page (empty label, no badge count),
        /// the local database and the static pair list.
        /// </summary>
        [Fact]
        public void J11_clearing_the_slip_empties_it_the_stored_picks_and_the_badge()
        {
            using var host = TestApp.Start();
            Pick(host, 1001, "1.85");
            Pick(host, 1002, "4.50");
            Run(host, "tab Tiket", "tap deleteButton");

            var screen = host.Execute("show");
            Assert.Contains("emptyLabel", screen);
            Assert.DoesNotContain("Tiket (", screen);
            Assert.Equal(0, StoredTips(host));
            Assert.Empty(TicketSelectedDataViewModel.TiketJsStatic.tiketParovi);
        }

        /// <summary>
        /// Codes are typed one after another on the same page, and each dialog is closed with OK
        /// before the next. An empty code and an unknown code get different not-found messages;
        /// 40000011 reads as won and 40000012 as lost.
        /// </summary>
        [Fact]
        public void J15_a_ticket_code_is_checked_on_the_server()
        {
            using var host = TestApp.Start();
            Run(host, "menu Proveri tiket");
            foreach (var (code, said) in new[] { ("", "Tiket so toj kod ne postoi"), ("99999999", "Tiket so toj kod ne postoi, proverete go kodot"),
                                                 ("40000011", "40000011: Dobiten"), ("40000012", "40000012: Promasen") })
            {
                host.Execute("type entryCheckTicket " + code);
                Assert.Contains(said, host.Execute("tap PROVERI STATUS NA TIKET"));
                host.Execute("answer OK");
            }
        }

        /// <summary>
        /// Without login, the upload makes a shop ticket (BetType 1). From the temporary tickets
        /// list it is opened (odd 7.50 shows as 7.5) and copied back to the slip with Prepusti as
        /// two matches. It is then deleted, which removes it from the list and leaves it on the
        /// server with Status 6.
        /// </summary>
        [Fact]
        public void J16_a_shop_ticket_is_listed_opened_copied_back_and_deleted_under_temporary_tickets()
        {
            using var host = TestApp.Start();
            Pick(host, 1005, "7.50", "4.80");
            Pick(host, 1006, "2.30");
            Run(host, "tab Tiket", "tap btnUpload");
            var code = Slip(host).TicketCode;
            Assert.Equal(1, TestApp.Server.Store().Tickets.Single(t => t.Code == code).BetType);

            Assert.Contains(code, host.Execute("menu Privremeni tiketi") + host.Execute("show"));
            Run(host, "tap " + code);
            var detail = host.Execute("show");
            Assert.Contains("Barcelona : Valencia", detail);
            Assert.Contains("\"7.5\"", detail);

            Run(host, "tap Prepusti", "tab Tiket");
            Assert.Contains("Tiket (2)", host.Execute("show"));
            Assert.DoesNotContain("ne e vo ponudata", host.Execute("show")); // a match with two tips comes back without a third tip 0
            Assert.Equal(new[] { 1005, 1006 }, TicketSelectedDataViewModel.TiketJsStatic.tiketParovi.Select(p => p.PID).OrderBy(x => x));

            Run(host, "menu Privremeni tiketi", "back", "tap delete_32.png");
            Assert.DoesNotContain(code, host.Execute("show"));
            Assert.Equal(6, TestApp.Server.Store().Tickets.Single(t => t.Code == code).Status);
        }

        // ---------------------------------------------------------------- the slip's rules

        [Fact]
        public void A_system_is_built_from_checked_pairs_saved_reopened_with_its_option_and_cancelled()
        {
            using var host = TestApp.Start();
            Pick(host, 1001, "1.85");
            Pick(host, 1002, "4.50");
            Pick(host, 1003, "2.10");
            // All three pairs are marked and the second option is checked, which saves a 2/3
            // system: Sis "2/3#", Fiks 0 and 3 combinations (the ways to choose 2 of 3).
            Run(host, "tab Tiket", "tap createSystemButton", "tap pairSelection", "tap pairSelection#2", "tap pairSelection#3",
                "check sysChecbocSubmit#2", "tap saveSystemButton");

            Assert.Contains("Sistem 2/3", host.Execute("show"));
            Assert.Equal(("2/3#", 0), (TicketSelectedDataViewModel.TiketJsStatic.Sis, TicketSelectedDataViewModel.TiketJsStatic.Fiks));
            Assert.Equal(3, Slip(host).Kombinacii);

            // Reopening the editor selects the saved option again. Cancelling drops the system, so
            // all 3 pairs become fixed and the ticket is one combination.
            host.Execute("tap editSystemButton");
            Assert.Equal(new[] { false, true }, Slip(host).DropDownOptionsFields.Select(f => f.IsSelected));
            Run(host, "tap cancelSystemButton");
            Assert.Equal(("", 3), (TicketSelectedDataViewModel.TiketJsStatic.Sis, TicketSelectedDataViewModel.TiketJsStatic.Fiks));
            Assert.Equal(1, Slip(host).Kombinacii);

            // 2,3/4 raises the stake 30 to the 10 combinations' minimum 50: the payouts are those of 50.
            Pick(host, 1004, "1.50");
            // Options 2 and 3 over four pairs give 6 + 4 = 10 combinations. The 13.88 is 50 / 10 =
            // 5 per combination times 1.85 × 1.50 = 2.775, the lowest pair of odds.
            Run(host, "tab Tiket", "tap createSystemButton", "tap pairSelection", "tap pairSelection#2", "tap pairSelection#3", "tap pairSelection#4",
                "check sysChecbocSubmit#2", "check sysChecbocSubmit#3", "tap saveSystemButton");
            Assert.Contains("payoutMinLabel: \"13.88\"", host.Execute("show"));
        }

        /// <summary>
        /// The minimums are read from the settings' strings; the ticket minimum "20,0", written
        /// with a decimal comma, still acts as 20 in the second case.
        /// </summary>
        [Theory]
        [InlineData(1, 5, 10)]    // the single minimum
        [InlineData(2, 5, 20)]    // the ticket minimum
        [InlineData(2, 25, 25)]   // a stake above both stays
        public void The_stake_is_raised_to_the_minimum_for_the_number_of_pairs(int pairs, int stake, int kept)
        {
            using var host = TestApp.Start();
            App.postavki.PostavkaMinUplataSingle = "10";
            App.postavki.PostavkaMinUplataTiket = "20,0";
            App.postavki.PostavkaMinUplataKomb = "1";
            Pick(host, 1001, "1.85");
            if (pairs == 2) Pick(host, 1002, "4.50");
            Run(host, "tab Tiket", "type stakeEntry " + stake);

            Assert.Equal(kept, Slip(host).Uplata);
        }

        /// <summary>
        /// A live pair at 9.99 is put on the slip, and one tick moves its odd. With only
        /// PrifakjamPromenetiKvoti set, the upload stays. In the other cases it hides until
        /// acceptChangesButton sets K1Initial to the new K1 and btnUpload shows again.
        /// </summary>
        [Theory]
        [InlineData(false, false, false)]
        [InlineData(false, true, true)]
        [InlineData(true, false, false)]
        public void A_live_odd_that_moved_hides_the_upload_until_accepted_unless_all_changes_are_accepted(bool higher, bool changed, bool stillUploadable)
        {
            using var host = TestApp.Start();
            App.PrifakjamPogolemiKvoti = higher;
            App.PrifakjamPromenetiKvoti = changed;
            App.stopWatch.Stop(); // only the tick below polls the feed
            host.Run(() => TicketSelectedDataViewModel.AddOrRemoveFromTicketList(new TipMin
            {
                ParId = 5001, Sifra = 501, ParNaziv = "Vardar : Shkupi", TipId = 1, Granica = 0, Kvota = 9.99m, isTipSelected = true, isLive = "1"
            }));
            Run(host, "tab Tiket");
            host.Run(() => Xamarin.Forms.MessagingCenter.Send("tick", App.STOPWATCH_CALL));
            host.Execute("wait 1");

            var pair = TicketSelectedDataViewModel.TiketJsStatic.tiketParovi.Single();
            Assert.NotEqual("9.99", pair.K1);
            Assert.Equal(stillUploadable, Slip(host).IsUploadVisible);
            if (!stillUploadable)
            {
                Run(host, "tap acceptChangesButton");
                Assert.Contains("btnUpload", host.Execute("show"));
                Assert.Equal(pair.K1, pair.K1Initial);
            }
            // These flags are static on App, so they are switched off for the tests that follow.
            App.PrifakjamPogolemiKvoti = App.PrifakjamPromenetiKvoti = false;
        }

        /// <summary>
        /// Checking freeBetCheckBox takes the 30 stake from FreeBet, leaves Balance unchanged and
        /// marks the server ticket as FreeBet.
        /// </summary>
        [Fact]
        public void A_free_bet_is_paid_from_the_free_bet_balance()
        {
            using var host = LoggedIn();
            var (balance, freeBet) = (Test.Balance, Test.FreeBet);
            Pick(host, 1007, "1.70");
            Pick(host, 1008, "2.60");
            Run(host, "tab Tiket", "answer Ne", "pick dropDownPaymentOption 1", "check freeBetCheckBox", "tap btnUpload");

            Assert.True(TestApp.Server.Store().Tickets.Single(t => t.Code == Slip(host).TicketCode).FreeBet);
            Assert.Equal((balance, freeBet - 30), (Test.Balance, Test.FreeBet));
        }

        /// <summary>
        /// The checks run in this order: an unsaved system is refused even at a valid stake of 30,
        /// then a stake below 30, then one above 50000, then 5000 with the not-enough message. None
        /// of the cases adds a ticket on the server.
        /// </summary>
        [Theory]
        [InlineData("system", 30, "Zacuvajte go sistemot")]
        [InlineData("", 10, "Minimalnata uplata e 30")]
        [InlineData("", 60000, "Maksimalnata uplata e 50000")]
        [InlineData("", 5000, "nemate dovolno")]
        public void An_upload_is_refused_in_the_order_of_its_checks(string system, decimal stake, string said)
        {
            using var host = LoggedIn();
            Pick(host, 1001, "1.85");
            Pick(host, 1002, "4.50");
            Run(host, "tab Tiket", "answer Ne", "pick dropDownPaymentOption 1");
            // Giving the first pair a SystemNumber marks a system that was never saved.
            if (system != "") TicketSelectedDataViewModel.TiketJsStatic.tiketParovi[0].SystemNumber = 1;
            var tickets = TestApp.Server.Store().Tickets.Count;
            Slip(host).Uplata = stake;
            Run(host, "tap btnUpload");

            Assert.Contains(said, host.Execute("show"), StringComparison.OrdinalIgnoreCase);
            Assert.Equal(tickets, TestApp.Server.Store().Tickets.Count);
        }
    }
}
