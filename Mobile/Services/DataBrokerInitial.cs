/*
 * Keeps the betting-offer reference lists (types, type groups, games, popular leagues, sports) and
 * the pair list in memory. It fills four of them from the backend API and saves all six to, or
 * restores them from, one local database record as JSON strings. GetAllOnInitalStart fetches the
 * four API lists at the same time. Each fetch runs only while its list is empty, and any failure
 * keeps the old list without raising an error. Load and save share paroviLock, so a save never
 * serializes the lists while a load is swapping them.
 */
using MobileCommon;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Mobile.Services
{
    public class DataBrokerInitial
    {
        /// <summary>
        /// BaseAddress is set once in the constructor, so every relative path used below resolves
        /// against App.APIBackendUrl.
        /// </summary>
        public HttpClient client;
        public Task Initialization { get; private set; }

        /// <summary>
        /// Loading assigns a new list here instead of changing the old one, so the reference
        /// returned by GetParoviSync stays the list that was current at the time of the call.
        /// </summary>
        private List<ParSync> parovi;
        public List<Models.Tip> tipovi = new List<Models.Tip>();
        List<Models.IgraWeb> igriweb = new List<Models.IgraWeb>();
        public List<Models.Ligi> popularniLigi = new List<Models.Ligi>();
        List<Models.TipoviGrupi> tipovigrupi = new List<Models.TipoviGrupi>();
        List<Models.Sportovi> AllSports = new List<Models.Sportovi>();
        /// <summary>
        /// Guards only the list swaps in LoadParoviFromDbSqlLite and the serialization in
        /// SaveParoviToDbSqlLite; the API fetch methods assign their lists without taking it.
        /// </summary>
        private readonly ReaderWriterLockSlim paroviLock = new ReaderWriterLockSlim();

        public DataBrokerInitial()
        {
            parovi = new List<ParSync>();
            client = new HttpClient();
            client.BaseAddress = new System.Uri(App.APIBackendUrl);
        }

        public async Task GetAllOnInitalStart()
        {
            // Each fetch catches its own exceptions, so this task completes normally even when
            // some requests fail; the lists from failed requests keep whatever they held before.
            await Task.WhenAll(GetIgriWeb(), GetTipoviGrupi(), GetTipovi(), GetPolpulArniLigi());
        }

        public System.Collections.Generic.IEnumerable<ParSync> GetParoviSync()
        {
            return parovi;
        }

        public async Task GetPolpulArniLigi()
        {
            // An empty list means "not loaded yet". A non-empty list, including one restored from
            // the local database, skips the request, and a server reply of an empty array makes
            // the next call request again.
            if (popularniLigi.Count == 0)
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync("api/OfferEx/GetEPopularniLigi");
                    // A non-2xx status throws here and is caught below, so popularniLigi keeps its
                    // previous contents.
                    response.EnsureSuccessStatusCode();
                    string content = await response.Content.ReadAsStringAsync();
                    popularniLigi = JsonConvert.DeserializeObject<List<Models.Ligi>>(content);
                }
                catch (System.Exception)
                {
                }
            }
        }

        async Task GetIgriWeb()
        {
            if (igriweb.Count == 0)
            {
                try
                {
                    // The language is part of the request, but the list is fetched again only when
                    // it is empty, so a later change of App.Language does not refresh a list that
                    // is already filled.
                    HttpResponseMessage response = await client.GetAsync("api/OfferEx/GetAllIgriWeb?jazik=" + App.Language);
                    response.EnsureSuccessStatusCode();
                    string content = await response.Content.ReadAsStringAsync();
                    igriweb = JsonConvert.DeserializeObject<List<Models.IgraWeb>>(content);
                }
                catch (System.Exception)
                {
                }
            }
        }

        public async Task GetTipovi()
        {
            if (tipovi.Count == 0)
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync("api/OfferEx/GetAllTipovi?jazik=" + App.Language);
                    response.EnsureSuccessStatusCode();
                    string content = await response.Content.ReadAsStringAsync();
                    tipovi = JsonConvert.DeserializeObject<List<Models.Tip>>(content);
                }
                catch (System.Exception)
                {
                }
            }
        }

        async Task GetTipoviGrupi()
        {
            if (tipovigrupi.Count == 0)
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync("api/OfferEx/GetAllTipoviGrupi");
                    response.EnsureSuccessStatusCode();
                    string content = await response.Content.ReadAsStringAsync();
                    tipovigrupi = JsonConvert.DeserializeObject<List<Models.TipoviGrupi>>(content);
                }
                catch (System.Exception)
                {
                }
            }
        }


        /// <summary>
        /// Empties parovi under the write lock first, then reads and deserializes all six lists
        /// with no lock held, and takes the lock again only to swap the references. If reading or
        /// parsing fails, for example because no record is stored and FirstOrDefault yields null,
        /// the exception is swallowed: parovi stays empty and the other five lists keep their
        /// earlier values.
        /// </summary>
        public async Task LoadParoviFromDbSqlLite()
        {
            paroviLock.EnterWriteLock();
            parovi = new List<ParSync>();
            paroviLock.ExitWriteLock();
            try
            {
                var list = await App.Database.GetParoviLocaleParSync();
                // All six lists come from the first stored record, and a failure in any one
                // deserialization skips the whole assignment below, so the lists are never partly
                // replaced from the record.
                var parovi1 = JsonConvert.DeserializeObject<List<ParSync>>(list.FirstOrDefault().ParoviString);
                var Tipovi = JsonConvert.DeserializeObject<List<Models.Tip>>(list.FirstOrDefault().TipoviString);
                var tipovigrupi = JsonConvert.DeserializeObject<List<Models.TipoviGrupi>>(list.FirstOrDefault().TipoviGrupiString);
                var IgrWeb = JsonConvert.DeserializeObject<List<Models.IgraWeb>>(list.FirstOrDefault().IgriWebString);
                var Sportovi = JsonConvert.DeserializeObject<List<Models.Sportovi>>(list.FirstOrDefault().SportoviString);
                var popularni = JsonConvert.DeserializeObject<List<Models.Ligi>>(list.FirstOrDefault().PopularniString);

                paroviLock.EnterWriteLock();
                // Every reference is swapped inside one write-lock section, so a concurrent save
                // serializes either the old set or the new one and never a mix of the two.
                parovi = parovi1; igriweb = IgrWeb; tipovi = Tipovi; AllSports = Sportovi; this.tipovigrupi = tipovigrupi; popularniLigi = popularni;
                paroviLock.ExitWriteLock();
            }
            catch (System.Exception)
            {
            }
        }

        public async Task SaveParoviToDbSqlLite()
        {
            // Only a read lock is needed because the lists are serialized, not modified; it still
            // blocks a concurrent load from swapping them mid-serialization.
            try
            {
                var par = new Models.ParoviLocaleSync();
                paroviLock.EnterReadLock();
                try
                {
                    par.ParoviString = JsonConvert.SerializeObject(parovi);
                    par.TipoviString = JsonConvert.SerializeObject(tipovi);
                    par.IgriWebString = JsonConvert.SerializeObject(igriweb);
                    par.TipoviGrupiString = JsonConvert.SerializeObject(tipovigrupi);
                    par.PopularniString = JsonConvert.SerializeObject(popularniLigi);
                    par.SportoviString = JsonConvert.SerializeObject(AllSports);
                }
                finally
                {
                    paroviLock.ExitReadLock();
                }

                // The database write happens after the read lock is released, so a load is not
                // held up while the record is saved; any failure is swallowed.
                await App.database.SaveLocaleParSync(par);
            }
            catch (System.Exception)
            {
            }
        }




    }
}
