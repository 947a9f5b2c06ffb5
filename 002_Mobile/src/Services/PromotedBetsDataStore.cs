using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.Models;

namespace Mobile.Services
{
    /// <summary>
    /// The promoted bets (most played and last minute) as the server sends them.
    /// </summary>
    public class PromotedBetsDataStore : BackendDataStore, IDataGetAll<PromotedBets>
    {
        public async Task<IEnumerable<PromotedBets>> GetAllItems()
        {
            return new List<PromotedBets> { await GetItem() };
        }

        public Task<PromotedBets> GetItem()
        {
            return GetAsync<PromotedBets>("api/OfferEx/PromotedBets?jazik=" + App.Language);
        }
    }
}
