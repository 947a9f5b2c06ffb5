/*
 * Reads the user's tickets, a ticket's details and live scores, and the cash-out value, and
 * submits a cash-out, all through the shared client that attaches the stored session token on each
 * call. The list reads, the cash-out value and the cash-out submit turn thrown errors into empty
 * or zero results. The two detail reads and the live scores read let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.Models;

namespace Mobile.Services
{
    /// <summary>
    /// The user's placed tickets, a ticket's details with the live scores of its matches, and cash-out.
    /// </summary>
    public class MyBetsDataStore : BackendDataStore, IDataStoreMyBets<MyBet>, IDataStoreTicketDetails
    {
        public Task<IEnumerable<MyBet>> GetItemsOnlineBetsAsync(bool forceRefresh) => GetTickets("api/Tiket/MyTickets");

        public Task<IEnumerable<MyBet>> GetItemsKartickaAsync(bool forceRefresh) => GetTickets("api/Tiket/MyTickets?card=true");

        async Task<IEnumerable<MyBet>> GetTickets(string path)
        {
            try
            {
                // A failed status makes GetAsync return null, so both null and a thrown error
                // become an empty list.
                return await GetAsync<List<MyBet>>(path) ?? new List<MyBet>();
            }
            catch (Exception)
            {
                return new List<MyBet>();
            }
        }

        public Task<TicketOnlineDetail> GetTiketOnlineItemAsync(int id) => GetAsync<TicketOnlineDetail>("api/Tiket/TicketDetail?id=" + id);

        /// <summary>
        /// Uses the same endpoint as the online detail, read into the card model instead.
        /// </summary>
        public Task<BetTicketDetailsKarticka> GetTiketItemDetailsKartickaAsync(int id) => GetAsync<BetTicketDetailsKarticka>("api/Tiket/TicketDetail?id=" + id);

        /// <summary>Scores of the matches on tickets; with a change number, only what changed since.</summary>
        public async Task<IEnumerable<LivescoreShortModel>> GetMomentalniLivescoreDetailTicket(int cmt = 0)
        {
            // For example, cmt 57 requests api/Tiket/TicketLivescore?cno=57, while 0 or less sends
            // no cno.
            return await GetAsync<List<LivescoreShortModel>>("api/Tiket/TicketLivescore" + (cmt > 0 ? "?cno=" + cmt : "")) ?? new List<LivescoreShortModel>();
        }

        public async Task<decimal> CashoutAsync(int id)
        {
            try
            {
                return await GetAsync<decimal>("api/Tiket/CashoutValue?id=" + id);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public async Task<CashoutProcess> CashoutSubmitAsync(int id, decimal value, string language)
        {
            try
            {
                return await PostAsync<CashoutProcess>("api/Tiket/Cashout", new { id, value, language });
            }
            catch (Exception)
            {
                // An empty CashoutProcess covers only thrown errors; a failed status makes
                // PostAsync<T> return null instead.
                return new CashoutProcess();
            }
        }
    }
}
