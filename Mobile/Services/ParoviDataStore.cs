/*
 * Reads matches and odds from App.Broker rather than over HTTP, sending App.Language with each
 * filter. The three list reads give an empty list when the broker throws. The single odds lookup
 * lets its errors through.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.Models;
using MobileCommon;

namespace Mobile.Services
{
    /// <summary>
    /// Matches of a sport in a time window, of a league, and the promoted bets, from the broker's
    /// synced offer.
    /// </summary>
    public class ParoviDataStore : IDataStoreGetListByIDSport<Pair>, IDataStoreGetListByID<Pair>, IDataGetAllPromoted<Pair>
    {
        public async Task<IEnumerable<Pair>> GetAllSportsPairsAsync(int sportId, int hours)
        {
            try
            {
                // hours travels as the filter string, so 24 becomes "24".
                return await App.Broker.GetAllPairsBySportId(new FilterJazikModel() { filter = hours.ToString(), id = sportId, jazik = App.Language });
            }
            catch (Exception)
            {
                return new List<Pair>();
            }
        }

        public async Task<IEnumerable<Pair>> GetItemsAsync(int id, bool forceRefresh)
        {
            try
            {
                // Sends filter "0" with the league id; forceRefresh is not passed on.
                return await App.Broker.GetParoviByLigaId(new FilterJazikModel() { filter = "0", id = id, jazik = App.Language });
            }
            catch (Exception)
            {
                return new List<Pair>();
            }
        }

        public Task<Tipovi> GetItemsTipoviByTipID(int parId, int tipId)
        {
            return App.Broker.GetTipoviByParTipID(parId, tipId);
        }

        public async Task<IEnumerable<Pair>> GetAllPromotedItems()
        {
            try
            {
                return await App.Broker.GetPromotedBets();
            }
            catch (Exception)
            {
                return new List<Pair>();
            }
        }
    }
}
