/*
 * Supplies league lists from App.Broker and keeps the last result in one field shared by both
 * methods.
 */
using Mobile.Models;

using MobileCommon;

using System.Net.Http;

using Xamarin.Forms;

using System;
using System.Collections.Generic;




using Newtonsoft.Json;
namespace Mobile.Services
{
    public class LeagueDataStore : IDataStoreGetListByIDLigi<Models.Liga>
    {
        IEnumerable<Liga> liga;
        /// <summary>
        /// Without forceRefresh it returns whatever liga holds, which may come from another sport
        /// id or from GetItemsTopLeagues, or be null before the first load; it also returns null on
        /// an exception.
        /// </summary>
        public IEnumerable<Liga> GetItems(int id, bool forceRefresh = false)
        {
            try
            {
                if (forceRefresh)
                {
                    liga = App.Broker.GetLigiBySportId(new FilterJazikModel() { filter = "0", id = id, jazik = App.Language });
                }

                return liga;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public IEnumerable<Liga> GetItemsTopLeagues()
        {
            try
            {
                liga = App.Broker.GetLigiPopularni();
                return liga;
            }
            catch (Exception)
            {

                return null;
            }
        }
    }
}
