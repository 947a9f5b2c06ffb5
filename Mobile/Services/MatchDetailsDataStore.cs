/*
 * Loads one match as a Par from the broker, trying CheckIsParMin first and GetdUpgradeDetailPar
 * only when that returns null. It then marks the tips already stored in the local database as
 * selected. Any failure yields an empty Par instead of an exception.
 */
using System;
using System.Threading.Tasks;
using Mobile.Models;
using System.Net.Http;
using Newtonsoft.Json;
using Mobile.ViewModels;
using MobileCommon;

namespace Mobile.Services
{
    public class MatchDetailsDataStore : IDataStoreMatchdetails<Par>
    {
        HttpClient client;
        Par item;
        public MatchDetailsDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.APIBackendUrl}");
        }

        public async Task<Par> GetItemMatchDetailsAsync(int id,int sifraID,string parName)
        {
            try
            {
                object item = App.Broker.CheckIsParMin(new FilterJazikModel { id = id, filter = "0", jazik = App.Language });
                if (item == null)
                {
                    // The fallback gets an identical FilterJazikModel plus sifraID and parName.
                    item = await App.Broker.GetdUpgradeDetailPar(new FilterJazikModel { id = id, filter = "0", jazik = App.Language },sifraID,parName);
                }
                // The broker result is typed as object, so a JSON round trip turns it into a Par;
                // properties absent from the JSON keep Par's defaults.
                var itemJson = JsonConvert.SerializeObject(item);
                this.item = JsonConvert.DeserializeObject<Par>(itemJson);
                var mItem = this.item;
                var result = await App.Database.GetAllSelectedTips();

                // When BrPar on the static ticket is 0, the stored tips are wiped and re-read
                // before matching.
                if (TicketSelectedDataViewModel.TiketJsStatic.BrPar == 0)
                {
                    await App.Database.RemoveAllSelectedTips();
                    result = await App.Database.GetAllSelectedTips();
                }
                if (result != null)
                {
                    foreach (var itemG in mItem.TGroups)
                    {
                        foreach (var itemT in itemG.T)
                        {
                            foreach (var itemLocaleTips in result)
                            {
                                // A tip is marked only when ParId, TipId and Border equal the
                                // match's PID, the tip's TID and its G.
                                if (itemLocaleTips.ParId == mItem.PID && itemLocaleTips.TipId == itemT.TID)
                                {
                                    if (itemLocaleTips.Border == itemT.G)
                                    {
                                        itemT.IsSelected = true;
                                    }
                                }
                            }
                        }
                    }
                }

                return mItem;
            }
            catch (Exception)
            {

                // Exceptions from the broker, the JSON conversion or the database all end here, so
                // callers get a default Par rather than null.
                return new Par();
            }
        }
    }
}
