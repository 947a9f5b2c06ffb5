using System;
using System.Collections.Generic;
using Mobile.Models;
using MobileCommon;

namespace Mobile.Services
{
    /// <summary>
    /// The sports of the offer that have matches, from the broker's synced offer.
    /// </summary>
    public class SportoviDataStore : IDataSportovi<Sport>
    {
        IEnumerable<Sport> sportovi;

        public IEnumerable<Sport> GetItems(bool forceRefresh)
        {
            try
            {
                if (forceRefresh || sportovi == null)
                {
                    sportovi = App.Broker.GetSportoviSoLigi(new FilterJazikModel() { filter = "0", jazik = App.Language });
                }
                return sportovi;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
