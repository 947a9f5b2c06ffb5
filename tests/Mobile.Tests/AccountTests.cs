/*
 * Drives the mobile app through a scripted Host with text commands and checks each screen against
 * the seed user "test" in the shared backend Store. The commands used are menu, type, tap, answer,
 * show, go, row, pick, wait and back. LoggedIn and Open give every test the same start: a
 * logged-in host with a flyout page opened. Some tests change the store, such as ticket status,
 * balance, read flags, sent messages and transactions. They make those changes under Server.Gate
 * and undo them in finally, so later tests sharing the same store see the seed again.
 */
using System;
using System.Linq;
using Backend;
using DroidHost;
using Mobile.ViewModels;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>The account of the seed user "test": tickets, cash-out, profile, wallet, vouchers, messages, transactions.</summary>
    public class AccountTests
    {
        /// <summary>
        /// Evaluated on every access; tests read the store's collections and write to them
        /// directly.
        /// </summary>
        static Store Server => TestApp.Server.Store();
        /// <summary>
        /// First throws if the seed holds no user named "test", so every test here depends on that
        /// seed row.
        /// </summary>
        static User Test => Server.Users.First(u => u.UserName == "test");

        /// <summary>
        /// Each test starts its own host and runs these commands in order; the caller owns the host
        /// and disposes it with using.
        /// </summary>
        static Host LoggedIn()
        {
            var host = TestApp.Start();
            foreach (var c in new[] { "menu Najavete se", "type UserName test", "type Password test1234", "tap NAJAVETE SE", "answer Ne", "answer Ne" })
                host.Execute(c);
            return host;
        }

        /// <summary>
        /// The menu label is passed verbatim, spacing and unread count included. The two "answer
        /// Ne" commands dismiss two prompts before the screen text is returned.
        /// </summary>
        static string Open(Host host, string menu)
        {
            host.Execute("menu " + menu);
            host.Execute("answer Ne");
            host.Execute("answer Ne");
            return host.Execute("show");
        }

        [Fact]
        public void My_tickets_show_status_stake_and_winnings_and_the_open_one_cashes_out_into_the_balance()
        {
            // Cleanup finds this ticket's transactions by this code, since their titles end with
            // it.
            var ticket = Server.Tickets.First(t => t.Code == "40000013");
            using var host = LoggedIn();
            var list = Open(host, "Moi tiketi");
            // Read before the cash-out so the expected balance can be computed and the original
            // put back in finally.
            decimal balance = Test.Balance;
            try
            {
                Assert.Contains("\"Dobiten\"", list);
                Assert.Contains("\"Uplata: 100.0\" \"Dobivka: 259.00\"", list);
                Assert.Contains("\"Promasen\"", list);

                // Rows are tapped by their stake label, and 200.0 is the stake of the ticket that
                // offers Cashout.
                host.Execute("tap Uplata: 200.0");
                var detail = host.Execute("show");
                Assert.Contains("\"Arsenal : Chelsea\"", detail);
                Assert.Contains("\"GG\" \"Dvata tima davaat gol\"", detail);
                Assert.Contains("Cashout", detail);
                lock (Server.Gate) Server.Live[0].StartedMinutesAgo += 30; // into the second half: the polled results bring the half-time score
                // The outputs of wait and show are joined, so the half-time score passes whichever
                // of the two prints it.
                Assert.Contains("\"(1:1) ", host.Execute("wait 21") + host.Execute("show"));

                host.Execute("tap Cashout");
                // The test expects status 4 after the tap; finally puts back status 1, clears
                // Isplata and clears Paid.
                Assert.Equal(4, ticket.Status);
                Assert.Contains("Uspesno: " + Server.Fmt(ticket.Isplata.Value), host.Execute("show"));
                // Isplata is nullable, so the sum is nullable too. It equals the new balance only
                // if the cash-out credited exactly the paid amount.
                Assert.Equal(balance + ticket.Isplata, Test.Balance);
            }
            finally
            {
                // Reverses every change made above: the live clock shift, the ticket fields, the
                // balance and the added transactions.
                lock (Server.Gate) { Server.Live[0].StartedMinutesAgo -= 30; ticket.Status = 1; ticket.Isplata = null; ticket.Paid = false; Test.Balance = balance; Test.Transactions.RemoveAll(t => t.WalletTransactionTitle.EndsWith("40000013")); }
            }
        }

        [Fact]
        public void Profile_shows_the_servers_details_and_its_page_opens_by_route()
        {
            using var host = LoggedIn();
            var screen = Open(host, "Detali za korisnikot");
            Assert.Contains("\"Petrovski\"", screen);
            Assert.Contains("\"1204990450011\"", screen);
            Assert.Contains("\"petar@example.com\"", screen);

            host.Execute("go UserProfilePage");
            Assert.Contains("UserProfilePage", host.Execute("show"));
        }

        [Fact]
        public void Deposit_tab_shows_the_balance_and_both_wallet_pages_open_with_a_session_token()
        {
            using var host = LoggedIn();
            Open(host, "Detali za korisnikot");
            host.Execute("tap Uplata");
            // The deposit tab prints the balance with the server's own Fmt, so both sides use the
            // same number format.
            Assert.Contains("\"" + Server.Fmt(Test.Balance) + "\"", host.Execute("show"));

            // Console output is captured only around the two taps and restored in finally, even if
            // a tap throws.
            var opened = new System.IO.StringWriter();
            var console = Console.Out;
            Console.SetOut(opened); // the launcher stand-in prints the address it would open
            try { host.Execute("tap Uplati#2"); host.Execute("tap Isplata"); }
            finally { Console.SetOut(console); }
            // Two OPEN lines must appear in this order, deposit then withdrawal, and each carries
            // a 32-hex-digit token.
            Assert.Matches("OPEN .*OpenUrlWithToken.aspx\\?Token=[0-9a-f]{32}&Url=.*WalletDeposits\\s+OPEN .*Token=[0-9a-f]{32}&Url=.*WalletWithdrawalsMain", opened.ToString());
        }

        [Fact]
        public void Vouchers_page_lists_the_servers_vouchers_with_amount_issue_date_and_validity()
        {
            using var host = LoggedIn();
            var screen = Open(host, "Vauceri");
            // Each voucher is keyed by column name; the casts throw if a column holds another
            // type.
            foreach (var v in Test.Vouchers)
                Assert.Contains($"\"Iznos: {(decimal)v["IznosVaucer"]:0.00}\" \"Datum: {(DateTime)v["CreatedDate"]:dd.MM.yyyy}\"", screen);
        }

        [Fact]
        public void Messages_show_the_unread_count_mark_one_read_on_open_and_send_to_support_with_its_topic()
        {
            // First throws if every message is already read, so the seed needs at least one unread
            // message.
            var unread = Test.Inbox.First(m => !m.Procitana);
            using var host = LoggedIn();
            try
            {
                // The flyout label itself carries the count 1, so the seed holds exactly one
                // unread message at the start.
                Assert.Contains("Poraki             1", Open(host, "Poraki             1"));
                // The row index is taken from the Inbox, so the screen list is expected to keep
                // the Inbox order.
                host.Execute("row cwRecieve " + Test.Inbox.IndexOf(unread));
                Assert.Contains("MessegeDetailsPage", host.Execute("show"));
                Assert.True(unread.Procitana);

                host.Execute("back");
                host.Execute("type entryText Ne moze da uplatam");
                // Picker index 1 gives the topic "Problem prilikom uplate", checked against the
                // first sent message below.
                host.Execute("pick picker 1");
                Assert.Contains("ALERT Poraka: Isprateno", host.Execute("tap buttonSend"));
                Assert.Equal(("Problem prilikom uplate", "Ne moze da uplatam"), (Test.Sent[0].Naslov, Test.Sent[0].Poraka));
            }
            finally
            {
                // Restores the read flag and drops the sent messages so other message tests start
                // from the seed.
                lock (Server.Gate) { unread.Procitana = false; Test.Sent.Clear(); }
            }
        }

        [Fact]
        public void Transactions_page_opened_by_route_lists_the_balance_changes_a_page_at_a_time()
        {
            // Twenty extra rows with Total 1 to 20 and Game "Bet placed" make the list run to
            // three pages together with the seed rows.
            var extra = Enumerable.Range(1, 20).Select(i => new MobileCommon.Transaction { WalletTransactionTitle = "Uplata " + i, Date = new DateTime(2024, 1, i), Game = "Bet placed", Total = i }).ToList();
            // Added before login, so the page's first load already sees them.
            lock (Server.Gate) Test.Transactions.AddRange(extra);
            using var host = LoggedIn();
            try
            {
                host.Execute("go TransactionsPage");
                var first = host.Execute("show");
                Assert.Contains("\"Uplata na smetka\"", first);
                // Page one starts with the seed's own entry and cannot go back.
                Assert.Contains("BtnPrev: \"Prev\" (disabled)", first);

                host.Execute("tap Next");
                var second = host.Execute("show");
                Assert.Contains("\"Uplata 1\"", second);
                Assert.DoesNotContain("Uplata na smetka", second);

                host.Execute("tap Next");
                // Two Next taps reach the last page, where Next is disabled; one Prev enables it
                // again.
                Assert.Contains("BtnNext: \"Next\" (disabled)", host.Execute("show"));
                host.Execute("tap Prev");
                Assert.DoesNotContain("BtnNext: \"Next\" (disabled)", host.Execute("show"));

                // A tap while a page loads is ignored, and a named filter follows the pages.
                var vm = host.Run(() => (TransactionsViewModel)host.CurrentPage.BindingContext);
                // Both commands run in one main-thread call, so Prev arrives while Next's page is
                // still loading.
                host.Run(() => { vm.NextButtonCommand.Execute(null); vm.PrevButtonCommand.Execute(null); });
                Assert.Equal(2, vm.CurrentPage);
                Assert.Contains("\"Uplata 1\"", host.Execute("show"));
                // The filter is set in upper case while the rows hold "Bet placed", so the match
                // does not depend on letter case.
                host.Run(() => vm.OptionSelected = "BET PLACED");
                host.Execute("tap Prev");
                var filtered = host.Execute("show");
                // With the filter on, page one holds "Uplata 2" and no longer holds the seed's
                // "Uplata na smetka" row.
                Assert.Contains("\"Uplata 2\"", filtered);
                Assert.DoesNotContain("Uplata na smetka", filtered);
            }
            finally
            {
                // Removes exactly the items in extra, the rows this test added, and leaves the
                // seed rows.
                lock (Server.Gate) Test.Transactions.RemoveAll(extra.Contains);
            }
        }

        // ---- rules the jobs rest on ----

        [Theory]
        [InlineData("Uplata: 100.0", "Fiks", "(1:0) 3:1", false, true)]
        [InlineData("Uplata: 50.0", "Fiks", "(0:0) 0:1", false, false)]
        [InlineData("Uplata: 150.0", "Sistem 2/3", ", ", false, false)]
        public void Ticket_detail_heads_pairs_by_fixed_or_system_shows_a_result_per_pair_and_offers_cashout_only_on_an_open_ticket(
            string row, string header, string firstResult, bool cashout, bool payout)
        {
            // Each row is picked by its stake label; none of the three tickets is expected to
            // offer cashout, and only the first expects a payout text.
            using var host = LoggedIn();
            Open(host, "Moi tiketi");
            host.Execute("tap " + row);
            var vm = (BetsTicketDetailViewModel)host.CurrentPage.BindingContext;
            var pairs = vm.Data.TiketParovi;
            Assert.Equal(header, pairs[0].SystemHeader);
            // Only the first pair shows the group header; later pairs hide it.
            Assert.All(pairs.Skip(1), p => Assert.False(p.SystemHeaderShown));
            Assert.Contains(firstResult, pairs[0].Rezultat);
            // Every pair that is not live must carry a result string.
            Assert.DoesNotContain(pairs, p => !p.isLive && string.IsNullOrEmpty(p.Rezultat));
            Assert.Equal((cashout, payout), (vm.IsCashoutEnabled, vm.IsPayOutTextEnabled));
        }

        [Theory]
        [InlineData("", null)]
        [InlineData("Zdravo", "Problem prilikom registrcije")]
        public void A_message_is_sent_only_with_text_and_under_the_picked_topic_or_the_first(string text, string sentTopic)
        {
            // Empty text sends nothing, and text sent without a picked topic goes under the first
            // topic.
            using var host = LoggedIn();
            try
            {
                Open(host, "Poraki             1");
                host.Execute("type entryText " + text);
                host.Execute("tap buttonSend");
                // With nothing sent, FirstOrDefault gives null and so does the ?. access, which
                // the first row expects.
                Assert.Equal(sentTopic, Test.Sent.FirstOrDefault()?.Naslov);
            }
            finally
            {
                lock (Server.Gate) Test.Sent.Clear();
            }
        }

        [Fact]
        public void Flyout_title_carries_the_unread_count()
        {
            // Snapshots each flag by index so finally can restore them in the same order.
            var read = Test.Inbox.Select(m => m.Procitana).ToList();
            // Marked read before the host starts, so the flyout title is built with no unread
            // message.
            lock (Server.Gate) foreach (var m in Test.Inbox) m.Procitana = true;
            try
            {
                // Created inside try, so the flags are restored even if the start or the assertion
                // fails.
                using var host = LoggedIn();
                Assert.Contains("| Poraki |", host.Execute("show")); // no unread message: no count
            }
            finally
            {
                lock (Server.Gate) for (int i = 0; i < read.Count; i++) Test.Inbox[i].Procitana = read[i];
            }
        }
    }
}
