/*
 * Keeps an in-memory cache of betting offer data fetched from the backend over one HttpClient, and
 * serves it to the views as filtered, sorted model lists. Reference lists (sports, popular
 * leagues, IgraWeb entries, tips, tip groups, IgraWeb groups) are fetched by GetInitial only while
 * they are empty. The match list parovi is merged in batches by GetParoviDelta, using App.LASTRVV
 * as a cursor, and can be saved to and restored from the local SQLite store. Many methods guard
 * parovi with a ReaderWriterLockSlim. Name and order lookups resolve a tip id through tipovi to
 * its igriweb entry. Promoted and last-minute bets are built from ParMin records by
 * CreateParFromParMin.
 */
using MobileCommon.Helpers;
namespace Mobile.Services
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Mobile.Helpers;
    using Mobile.Models;
    using Xamarin.Forms;

    /// <summary>
    /// Each instance owns its cached lists and its HttpClient, while the static fields at the end
    /// of the class are shared by every instance.
    /// </summary>
    public class DataBroker
    {
        /// <summary>
        /// Every request in the class goes through this client. Its BaseAddress is set once in the
        /// constructor, so each call passes only a relative path. The Authorization header that
        /// GetVouchersAsync sets stays on the client and goes out with every later request from
        /// this instance.
        /// </summary>
        public HttpClient client;
        /// <summary>
        /// parovi starts as an empty list rather than null, so the delta merge and the read-side
        /// queries can run before any data has arrived. new Uri throws if App.APIBackendUrl is null
        /// or is not an absolute URI, so the broker cannot be built without a valid backend
        /// address.
        /// </summary>
        public DataBroker()
        {
            this.parovi = new List<MobileCommon.ParSync>();


            client = new HttpClient();


            client.BaseAddress = new Uri(App.APIBackendUrl);
        }

        /// <summary>
        /// Cached matches, kept one per ParID: the delta merge and GetdUpgradeDetailPar replace an
        /// existing entry in place instead of adding a second one. LoadParoviFromDbSqlLite and
        /// GetParoviIsAlredyStartedCount replace the whole list.
        /// </summary>
        private List<MobileCommon.ParSync> parovi;

        /// <summary>
        /// Resolves a tip id to its IgraWebId through the cached tipovi. It returns null when the
        /// tip is unknown, for example before GetTipovi or a local load has filled the list.
        /// </summary>
        public int? GetIgraWebId(int TipID)
        {
            var model = tipovi.FirstOrDefault(pp => pp.TipId == TipID);
            if (model == null)
            {
                return default(int?);
            }
            else
            {
                return model.IgraWebId;
            }
        }

        /// <summary>
        /// Looks up the odds of one tip in a single match's tip list. A missing tip gives null,
        /// which callers turn into 0 with GetValueOrDefault or into the "-" placeholder.
        /// </summary>
        private decimal? GetKvota(List<MobileCommon.ParTip> partipovi, int TipID)
        {
            var model = partipovi.FirstOrDefault(pp => pp.TipID == TipID);
            if (model == null)
            {
                return default(decimal?);
            }
            else
            {
                return model.Kvota;
            }
        }

        /// <summary>
        /// Same lookup as GetKvota but returns the tip's Granica, with null when the tip id is not
        /// in the list.
        /// </summary>
        public decimal? GetGranica(List<MobileCommon.ParTip> partipovi, int TipID)
        {
            var model = partipovi.FirstOrDefault(pp => pp.TipID == TipID);
            if (model == null)
            {
                return default(decimal?);
            }
            else
            {
                return model.Granica;
            }
        }

        /// <summary>
        /// Fetches the logged-in user's vouchers with the JWT kept in the Xamarin application
        /// properties and caches them in userVouchers. When the request or parsing fails,
        /// userVouchers keeps its earlier contents and only the returned value changes.
        /// </summary>
        public async Task<IEnumerable<Models.Voucher>> GetVouchersAsync()
        {
            try
            {
                string jwt = string.Empty;
                if (Xamarin.Forms.Application.Current.Properties.ContainsKey("jwt"))
                {
                    jwt = Convert.ToString(Xamarin.Forms.Application.Current.Properties["jwt"]);
                    if (jwt == string.Empty)
                    {
                        return null;
                    }
                    // The old header is removed before the new one is added, so each call carries
                    // only the token that is current at that moment.
                    client.DefaultRequestHeaders.Remove("Authorization");
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwt);
                }
                else
                {
                    return null;
                }

                // The vouchers are requested in the current App.Language. A non-success status
                // makes EnsureSuccessStatusCode throw, which lands in the catch below.
                var response = await client.GetAsync("api/Vouchers/WebVouchersGetByUserID?language=" + App.Language);
                response.EnsureSuccessStatusCode();
                var content = string.Empty;
                if (response != null)
                {
                    content = await response.Content.ReadAsStringAsync();

                    // Task.Run moves the JSON parsing off the calling thread before the result is
                    // awaited.
                    IEnumerable<Voucher> vouchers = await Task.Run(() => Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<Voucher>>(content));
                    // If the body is the JSON literal null, the deserializer gives null and ToList
                    // throws; the catch then turns that into an empty list.
                    userVouchers = vouchers.ToList();
                }

                return userVouchers;
            }
            catch (Exception)
            {
                return new List<Voucher>();
            }
        }

        //------------------------ sportove i tipovi refs 

        private List<Sportovi> AllSports = new List<Sportovi>();
        /// <summary>
        /// This list is cleared and refilled on every GetSportoviSoLigi call and returned by
        /// reference. A caller that keeps the list sees it change on the next call.
        /// </summary>
        private List<Sport> AllSportsCurrently = new List<Sport>();
        private List<TipoviGrupi> tipovigrupi = new List<TipoviGrupi>();
        private List<IgraWeb> igriweb = new List<IgraWeb>();
        /// <summary>
        /// Tip reference data; it is the starting point for most name and order-number lookups in
        /// this class.
        /// </summary>
        public List<Tip> tipovi = new List<Tip>();
        /// <summary>
        /// In each entry, IgriIds holds IgraWeb ids as a comma-separated string, which
        /// GetIgriWebGrupaId searches.
        /// </summary>
        public List<MobileCommon.IgriWebGrupiViewMOdel> igriWebGrupi = new List<MobileCommon.IgriWebGrupiViewMOdel>();
        public Dictionary<int, string> igriWebGrupiDictionary = new Dictionary<int, string>();

        /// <summary>
        /// Holds the last PromotedBets response; each call to GetPromotedBets overwrites it.
        /// </summary>
        PromotedBets promotedBets = new PromotedBets();

        /// <summary>
        /// Result of the last GetPromotedBets call; that method returns this same list object to
        /// its caller.
        /// </summary>
        public List<Mobile.Models.Pair> topBets = new List<Pair>();

        public List<Mobile.Models.Ligi> popularniLigi = new List<Ligi>();

        //-------------------VOUCHERS            -----------------------
        public List<Voucher> userVouchers = new List<Voucher>();

        //-------------------Sportovi i tipovi------------------------

        private async Task GetSportovi()
        {
            try
            {
                var response = await client.GetAsync("api/OfferEx/GetAllSportovi?jazik=" + App.Language);
                response.EnsureSuccessStatusCode();

                var content = await response.Content.ReadAsStringAsync();
                AllSports = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Sportovi>>(content);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same pattern as GetSportovi but with no language parameter. popularniLigi drives
        /// GetLigiPopularni and the SID -1 entry in GetSportoviSoLigi.
        /// </summary>
        public async Task GetPolpulArniLigi()
        {
            try
            {

                var response = await client.GetAsync("api/OfferEx/GetEPopularniLigi");

                response.EnsureSuccessStatusCode();

                var content = await response.Content.ReadAsStringAsync();

                popularniLigi = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Ligi>>(content);

                return;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads the tip groups. In this class, tipovigrupi is read only by the SQLite save and
        /// written by the SQLite load.
        /// </summary>
        private async Task GetTipoviGrupi()
        {
            try
            {
                var response = await client.GetAsync("api/OfferEx/GetAllTipoviGrupi");
                response.EnsureSuccessStatusCode();

                var content = await response.Content.ReadAsStringAsync();
                tipovigrupi = Newtonsoft.Json.JsonConvert.DeserializeObject<List<TipoviGrupi>>(content);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Loads the IgraWeb records in App.Language. They supply the names and order numbers that
        /// the tip lookups reach through each tip's IgraWebId.
        /// </summary>
        private async Task GetIgriWeb()
        {
            try
            {
                var response = await client.GetAsync("api/OfferEx/GetAllIgriWeb?jazik=" + App.Language);
                response.EnsureSuccessStatusCode();

                var content = await response.Content.ReadAsStringAsync();
                igriweb = Newtonsoft.Json.JsonConvert.DeserializeObject<List<IgraWeb>>(content);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Loads the IgraWeb groups used by GetIgriWebGrupaId. A failure leaves the earlier list in
        /// place.
        /// </summary>
        public async Task GetIgriWebGrupi()
        {
            try
            {
                var response = await client.GetAsync("api/OfferEx/GetAllIgriWebGrupi?jazik=" + App.Language);
                response.EnsureSuccessStatusCode();

                var content = await response.Content.ReadAsStringAsync();
                igriWebGrupi = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MobileCommon.IgriWebGrupiViewMOdel>>(content);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns the Id of the first group whose comma-separated IgriIds contains the id as a
        /// whole token. For example, IgriIds "3,14,15" matches 14 but not 1. Tokens are not
        /// trimmed, so "3, 14" does not match 14.
        /// </summary>
        public int? GetIgriWebGrupaId(int igraWebId)
        {
            return igriWebGrupi
                .Where(iwg => iwg.IgriIds.Split(new[] { ',' }).ToArray().Contains(igraWebId.ToString()))
                .Select(iwg => iwg.Id)
                .FirstOrDefault();
        }

        /// <summary>
        /// Loads every tip in App.Language into tipovi. It is public so callers can refresh tips
        /// without the other reference lists.
        /// </summary>
        public async Task GetTipovi()
        {
            try
            {
                var response = await client.GetAsync("api/OfferEx/GetAllTipovi?jazik=" + App.Language);
                response.EnsureSuccessStatusCode();

                var content = await response.Content.ReadAsStringAsync();
                tipovi = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Tip>>(content);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Precondition: sportID must be present in AllSports. For an unknown id FirstOrDefault
        /// yields null and reading Naziv throws NullReferenceException. The name is in whatever
        /// language AllSports was loaded in.
        /// </summary>
        public string GetSportNaziv(int sportID, string jazik)
        {
            var naziv = string.Empty;
            return AllSports.FirstOrDefault(x => x.SportId == sportID).Naziv;
        }

        /// <summary>
        /// Follows the tip to its IgraWeb entry through tipovi. Every IgraWeb entry except
        /// IgraWebId 1 has its name passed through
        /// HeaderFiltersMatchDetailAdjust.ChangeIgraNazivForAnySport with the sport id; entry 1
        /// keeps its stored name. An unknown tip gives an empty string, and a tip whose IgraWebId
        /// has no igriweb entry throws when igraWeb is read.
        /// </summary>
        public string GetIgraNazivDetail(int TipID, int sportId, string jazik)
        {
            var igranaziv = string.Empty;
            var tip = tipovi.FirstOrDefault(x => x.TipId == TipID);
            if (tip == null)
            {
                return string.Empty;
            }
            else
            {
                var igraWeb = igriweb.FirstOrDefault(x => x.IgraWebId == tip.IgraWebId);
                if (igraWeb.IgraWebId != 1)
                {
                    return HeaderFiltersMatchDetailAdjust.ChangeIgraNazivForAnySport(sportId, igraWeb.Naziv);
                }
                else
                {
                    return igraWeb.Naziv;
                }
            }
        }

        /// <summary>
        /// Same join as GetIgraNazivDetail, without the sport-specific name change. It returns an
        /// empty string for an unknown tip and throws when the tip's IgraWeb entry is not cached.
        /// </summary>
        public string GetIgraNaziv(int TipID, string jazik)
        {
            var igranaziv = string.Empty;
            var tip = tipovi.FirstOrDefault(x => x.TipId == TipID);
            if (tip == null)
            {
                return string.Empty;
            }
            else
            {
                return igriweb.FirstOrDefault(x => x.IgraWebId == tip.IgraWebId).Naziv;
            }
        }

        /// <summary>
        /// Returns the IgraWeb OrderNumber for a tip, or null when the tip is unknown. It throws
        /// when the tip exists but its IgraWeb entry is not cached.
        /// </summary>
        public int? GetIgraWebOrderNumber(int TipID)
        {
            var tip = tipovi.FirstOrDefault(x => x.TipId == TipID);
            if (tip == null)
            {
                return default(int?);
            }
            else
            {
                return igriweb.FirstOrDefault(x => x.IgraWebId == tip.IgraWebId).OrderNumber;
            }
        }

        /// <summary>
        /// Precondition: TipID must be in tipovi, otherwise reading Naziv throws. The name comes in
        /// whatever language tipovi was loaded in.
        /// </summary>
        public string GetTipNaziv(int TipID, string jazik)
        {
            var naziv = string.Empty;
            return tipovi.FirstOrDefault(x => x.TipId == TipID).Naziv;
        }

        /// <summary>
        /// Same precondition as GetTipNaziv: an unknown tip id throws instead of returning a
        /// default order.
        /// </summary>
        public int GetTipOrderNumber(int tipId)
        {
            return tipovi.FirstOrDefault(x => x.TipId == tipId).OrderNumber;
        }

        /// <summary>
        /// Counts one league's matches in the list it is given. GetLigiBySportId passes its already
        /// filtered results, so the count covers only the same time window.
        /// </summary>
        public int GetParoviZaliga(List<MobileCommon.ParSync> results, int LigaID)
        {

            return results.Count(x => x.LigaID == LigaID);
        }

        /// <summary>
        /// Guards parovi. The default ReaderWriterLockSlim does not allow recursion, so code that
        /// holds it must not enter it again on the same thread. The upgradeable read mode used by
        /// GetdUpgradeDetailPar lets that method step up to write mode.
        /// </summary>
        private System.Threading.ReaderWriterLockSlim paroviLock = new System.Threading.ReaderWriterLockSlim();
        /// <summary>
        /// Merges the next batch of changed matches into parovi. It returns the number of records
        /// in the batch, or 0 on any failure. App.LASTRVV is the cursor: a null cursor is set to
        /// "00", and "00" selects the GetMinParoviDelta endpoint, while any other value asks
        /// GetParoviDelta for the changes after that version. On success BrokerState is set to 2.
        /// </summary>
        public async Task<int> GetParoviDelta()
        {
            var updcnt = 0;
            try
            {
                if (App.LASTRVV == null)
                {
                    App.LASTRVV = "00";
                }
                var lastrvv = App.LASTRVV;

                var min = false;
                HttpResponseMessage response;
                if (App.LASTRVV == "00")
                {
                    response = await client.GetAsync("api/OfferEx/GetMinParoviDelta?rvv=" + App.LASTRVV);
                    min = true;
                }
                else
                {
                    response = await client.GetAsync("api/OfferEx/GetParoviDelta?rvv=" + App.LASTRVV);

                }
                // A non-success status throws here, before the lock is taken, so readers are never
                // blocked while the download runs.
                response.EnsureSuccessStatusCode();
                var content = await response.Content.ReadAsStringAsync();
                var results = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MobileCommon.ParSync>>(content);
                // The write lock is released in finally. That release is guarded by
                // IsWriteLockHeld because the exception may be thrown before the lock was entered.
                paroviLock.EnterWriteLock();
                {
                    foreach (var dr in results)
                    {
                        // The cursor moves to the greatest Uver in the batch by string comparison.
                        // For example, cursor "00" with records "05" and "0A" ends at "0A".
                        // Versions must therefore sort correctly as text.
                        if (string.Compare(App.LASTRVV, dr.Uver) < 0)
                        {
                            App.LASTRVV = dr.Uver;
                        }

                        // Each record is found by ParID with a linear scan, so a batch of m
                        // records makes m passes over parovi.
                        var found = parovi.FirstOrDefault(x => x.ParID == dr.ParID);
                        if (found == null)
                        {
                            // The item's not in the list, we'll add it
                            parovi.Add(dr);
                        }
                        else
                        {
                            // The item's already in the list! Let's update it.
                            int index = parovi.IndexOf(found);
                            // Replace the item at that position with the result item
                            parovi[index] = dr;
                        }
                    }
                }
                // Stores the refresh time as given by App.MkTIme in a static field, so every
                // instance shares it.
                ParoviDataDateTime = App.MkTIme();
                updcnt = results.Count;
                BrokerState = 2;
                // Runs inside the try, before finally releases the write lock, so parovi is pruned
                // while the lock is still held. Its returned count is discarded.
                if (min)
                {
                    GetParoviIsAlredyStartedCount();
                }

            }
            catch (Exception) { }
            finally
            {
                if (paroviLock.IsWriteLockHeld)
                {
                    paroviLock.ExitWriteLock();
                }

            }

            return updcnt;
        }

        /// <summary>
        /// Fetches in parallel, through Task.WhenAll, each reference list that is still empty, then
        /// sets App.IsVouchersMoreThenOne. A list that already holds data is not fetched again by
        /// this method. Each loader swallows its own exceptions, so WhenAll completes even when
        /// some of them fail, and a failed list stays empty for the next call.
        /// </summary>
        public async Task GetInitial()
        {
            List<Task> alltasks = new List<Task>();
            if (this.AllSports.Count == 0)
            {
                alltasks.Add(GetSportovi());
            }

            if (this.popularniLigi.Count == 0)
            {
                alltasks.Add(GetPolpulArniLigi());
            }
            if (this.igriweb.Count == 0)
            {
                alltasks.Add(GetIgriWeb());
            }
            if (this.tipovigrupi.Count == 0)
            {
                alltasks.Add(GetTipoviGrupi());
            }
            if (this.tipovi.Count == 0)
            {
                alltasks.Add(GetTipovi());
            }
            if (this.igriWebGrupi.Count == 0)
            {
                alltasks.Add(GetIgriWebGrupi());
            }

            if (alltasks.Count > 0)
            {
                await Task.WhenAll(alltasks);
            }

            // Vouchers are requested only for a logged-in user; for anyone else the flag is simply
            // cleared.
            if (App.IsLoggedUser)
            {
                // GetVouchersAsync returns null when there is no jwt or the jwt is empty, and
                // null counts as no vouchers here. It returns an empty list when the request fails.
                if ((await GetVouchersAsync())?.Count() > 0)
                {
                    App.IsVouchersMoreThenOne = true;
                }
                else
                {
                    App.IsVouchersMoreThenOne = false;
                }
            }
            else
            {
                App.IsVouchersMoreThenOne = false;
            }
            alltasks.Clear();

        }

        /// <summary>
        /// Builds the sport menu. A fixed SID -2 entry always comes first. A SID -1 entry follows
        /// only when at least one popular league has an upcoming match. Then come the cached sports
        /// that have a future match with at least one tip, ordered by TezinskiFaktor. Any exception
        /// inside the locked block is swallowed, so the caller gets whatever entries were added
        /// before it.
        /// </summary>
        public List<Sport> GetSportoviSoLigi(MobileCommon.FilterJazikModel model)
        {
            // Computed before the read lock is taken, because GetLigiPopularni reads parovi
            // without a lock of its own.
            var PopularniCount = GetLigiPopularni().Count();
            var lowerlimit = App.MkTIme();
            var upperlimit = App.MkTIme();

            paroviLock.EnterReadLock();
            try
            {
                // A sport counts only if it has a match that has not started yet and carries tips.
                // For example, a sport whose only cached match began a minute ago is left out.
                var sportoviIds = parovi.Where(x => x.DatumNaIgranje > App.MkTIme() && x.BrojNaTipovi > 0)
                    .Select(s => s.SportID)
                    .Distinct()
                    .ToList();

                AllSportsCurrently.Clear();
                AllSportsCurrently.Add(new Sport { SID = -2, SN = TranslationsStatic.Najigrani, SportIcon = App.Img_PopularTrending });
                if (PopularniCount > 0)
                {
                    AllSportsCurrently.Add(new Sport { SID = -1, SN = TranslationsStatic.PopularniLigi, SportIcon = "whiteicon.png" });
                }
                // Sports present in parovi but missing from AllSports are dropped by this join,
                // because the menu entries are built from AllSports.
                var customSortSportovi = AllSports.Where(x => sportoviIds.Contains(x.SportId)).OrderBy(s => s.TezinskiFaktor).ToList();

                var sports = customSortSportovi.Select(x => new Sport { SID = x.SportId, SN = x.Naziv }).ToList();
                AllSportsCurrently.AddRange(sports);


            }
            catch
            { }
            finally
            {
                paroviLock.ExitReadLock();
            }
            return AllSportsCurrently;
        }

        /// <summary>
        /// Returns the leagues of sport model.id that have matches inside a window chosen by
        /// model.filter. "#1" covers now to now+24h. "#n" for n&gt;1 covers a calendar day, from
        /// the start of day n-1 after today to the start of day n; for example, "#3" at 10:00 on
        /// the 5th gives 00:00 on the 7th to 00:00 on the 8th. Any other value is a number of hours
        /// from now, and "0" removes the upper limit.
        /// </summary>
        public List<Liga> GetLigiBySportId(MobileCommon.FilterJazikModel model)
        {
            var fod = App.MkTIme();
            var fdo = App.MkTIme();
            // The filter is parsed before the lock is taken. A non-numeric filter therefore throws
            // FormatException to the caller without leaving the lock held.
            if (model.filter.Contains('#'))
            {
                var filterday = Convert.ToInt32(model.filter.Substring(1));
                if (filterday == 1)
                {
                    fdo = fdo.AddDays(1);
                }
                else
                {
                    fod = fod.Date.AddDays(filterday - 1);
                    fdo = fdo.Date.AddDays(filterday);
                }
            }
            else
            {
                fdo = fdo.AddHours(Convert.ToInt32(model.filter));
            }

            paroviLock.EnterReadLock();
            try
            {


                // Sorting by the weight fields, then by start time and Sifra, decides the league
                // order, because DistinctBy below keeps each league's first match in this order.
                var results = parovi.Where(x => x.DatumNaIgranje > fod && (model.filter == "0" || x.DatumNaIgranje < fdo) && x.BrojNaTipovi > 0)
                                    .OrderBy(x => x.TezinskiFaktor)
                                    .ThenBy(x => x.TezMaster)
                                    .ThenBy(x => x.TezGrupa)
                                    .ThenBy(x => x.TezLiga)
                                    .ThenBy(x => x.DatumNaIgranje)
                                    .ThenBy(x => x.Sifra)
                                    .ToList();


                // Each league takes its fields from its first match in sorted order. PC counts
                // that league's matches in the window; for example, three matches of league 7
                // between now and now+6h give PC 3.
                var leagues = results.Where(l => l.SportID == model.id)
                        .DistinctBy(l => l.LigaID)
                        .Select(x =>
                        {
                            // SIDL joins the sport and league ids as "sport,league", for example
                            // "1,7".
                            var ligaNew = new Mobile.Models.Liga
                            {
                                LID = x.LigaID,
                                LN = x.LigaNaziv,
                                NW = x.LigaNazivWeb,
                                SportID = x.SportID,
                                SIDL = $"{x.SportID.ToString()},{x.LigaID.ToString()}",
                                NG = x.NazivGrupa,
                                TG = x.TezGrupa,
                                TM = x.TezMaster,
                                PC = GetParoviZaliga(results, x.LigaID)
                            };

                            return ligaNew;
                        });
                // ToList runs the deferred projection while the read lock is still held, so the
                // query never enumerates parovi after the lock is released.
                return leagues.ToList();
            }
            finally
            {
                paroviLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Returns the upcoming matches of league model.id that carry tips, and only when
        /// model.filter is "0"; any other filter gives an empty list. The read lock stays held
        /// across the await on PairHelper.AddListCoefficientsOnPairs.
        /// </summary>
        public async Task<IEnumerable<Mobile.Models.Pair>> GetParoviByLigaId(MobileCommon.FilterJazikModel model)
        {
            paroviLock.EnterReadLock();
            try
            {
                var ord = parovi.Where(x => x.LigaID == model.id && model.filter == "0" && x.BrojNaTipovi > 0 && x.DatumNaIgranje > App.MkTIme())
                            .OrderBy(x => x.TezinskiFaktor)
                            .ThenBy(x => x.TezMaster)
                            .ThenBy(x => x.TezGrupa)
                            .ThenBy(x => x.TezLiga)
                            .ThenBy(x => x.DatumNaIgranje)
                            .ThenBy(x => x.Sifra)
                            .ToList();

                // DI keeps the same ticks but marks the time as Local, so later formatting treats
                // it as local time without shifting it by an offset.
                var resultsout = ord
                            .Select(p => new Mobile.Models.Pair
                            {
                                PID = p.ParID,
                                PN = p.ParNaziv,
                                DI = new DateTime(p.DatumNaIgranje.Ticks, DateTimeKind.Local),
                                S = p.Sifra,
                                PK = p.ParKomentar,
                                LN = p.LigaNaziv,
                                BT = p.BrojNaTipovi,
                                SID = p.SportID,
                                SN = GetSportNaziv(p.SportID, model.jazik)
                            })
                            .OrderBy(x => x.Sifra)
                            .ToList();

                await PairHelper.AddListCoefficientsOnPairs(resultsout);
                return resultsout;
            }
            finally
            {
                paroviLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Builds the display model for one tip of a cached match, without taking paroviLock. When
        /// the match is cached but lacks the tip, a placeholder with K "-" is returned. When the
        /// match is not cached, reading par.SportID throws, and the catch turns any such exception
        /// into null.
        /// </summary>
        public async Task<Mobile.Models.Tipovi> GetTipoviByParTipID(int id, int tipID)
        {
            try
            {
                var par = parovi.FirstOrDefault(x => x.ParID == id);
                var parTip = new MobileCommon.ParTip();
                if (par != null)
                {
                    parTip = par.ParTipovi.FirstOrDefault(z => z.TipID == tipID);
                }
                if (parTip != null)
                {
                    var t = new Mobile.Models.Tipovi
                    {
                        TID = tipID,
                        TP = GetTipNaziv(tipID, App.Language),
                        PID = parTip.ParID,
                        IN = GetIgraNazivDetail(tipID, par.SportID, App.Language),
                        Granica = parTip.Granica.ToString(),
                        G = parTip.Granica,
                        TO = parTip.TipOrder
                    };
                    // The selected tips come from the local database, so a tip stays marked as
                    // selected across refreshes of parovi.
                    var selectedTips = await App.Database.GetAllSelectedTips();
                    if (selectedTips != null)
                    {
                        foreach (SelectedTipLocale item in selectedTips)
                        {
                            // A tip is marked only when match id, tip id and Granica all match, so
                            // the same tip with a different border is not marked.
                            if (item.ParId == t.PID && item.TipId == t.TID && item.Border == t.G)
                            {
                                t.IsSelected = true;
                            }
                        }
                    }
                    // Zero odds are shown as "-"; any other value is formatted by
                    // OddsFormatters.FormatQuote.
                    if (parTip.Kvota == 0)
                    {
                        t.K = "-";
                    }
                    else
                    {
                        t.K = OddsFormatters.FormatQuote(parTip.Kvota, "");
                    }
                    return t;
                }
                return new Mobile.Models.Tipovi
                {
                    K = "-",
                    TID = tipID,
                    PID = id,
                    IN = GetIgraNazivDetail(tipID, par.SportID, App.Language)
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// model.filter sets the window. "48" runs from the start of tomorrow to the start of the
        /// day after. "24" runs from now to the start of tomorrow, so at 22:00 it covers only the
        /// next two hours. "100" runs from now to 365 days ahead, and "3", "6", "9" or "12" add
        /// that many hours to now. Any other value leaves minDate equal to maxDate, so the strict
        /// comparisons let no match through.
        /// </summary>
        public async Task<IEnumerable<Mobile.Models.Pair>> GetAllPairsBySportId(MobileCommon.FilterJazikModel model)
        {
            paroviLock.EnterReadLock();
            var minDate = App.MkTIme();
            var maxDate = App.MkTIme();
            if (model.filter == "48")
            {
                minDate = App.MkTIme().AddDays(1).Date;
                maxDate = App.MkTIme().AddDays(2).Date;
            }
            else if (model.filter == "24")
            {
                maxDate = App.MkTIme().AddDays(1).Date;
            }
            else if (model.filter == "100")
            {
                maxDate = App.MkTIme().AddDays(365);
            }
            else if (model.filter == "3" || model.filter == "6" || model.filter == "9" || model.filter == "12")
            {
                maxDate = App.MkTIme().AddHours(Convert.ToInt32(model.filter));
            }
            try
            {
                // Id -1 is the popular-leagues entry that GetSportoviSoLigi adds. It lists matches
                // of any sport whose league is popular and whose start falls in the window,
                // without the BrojNaTipovi check.
                if (model.id == -1)
                {
                    var allPopular = this.GetLigiPopularni();
                    var result2 = parovi.Where(n => n.DatumNaIgranje > minDate && n.DatumNaIgranje < maxDate)
                        .Where(y => allPopular.Any(z => z.LID == y.LigaID))
                        .ToList()
                        .OrderBy(p => p.DatumNaIgranje);

                    // K0, K1 and K2 come from tips 1, 2 and 10 of each match. A missing tip
                    // becomes 0 through GetValueOrDefault before it is formatted.
                    var lastresult = result2
                           .Select(p => new Mobile.Models.Pair
                           {
                               PID = p.ParID,
                               PN = p.ParNaziv,
                               DI = new DateTime(p.DatumNaIgranje.Ticks, DateTimeKind.Local),
                               S = p.Sifra,
                               PK = p.ParKomentar,
                               LN = p.LigaNaziv,
                               BT = p.BrojNaTipovi,
                               K0 = OddsFormatters.FormatQuote(GetKvota(p.ParTipovi, 1).GetValueOrDefault(), ""),
                               K1 = OddsFormatters.FormatQuote(GetKvota(p.ParTipovi, 2).GetValueOrDefault(), ""),
                               K2 = OddsFormatters.FormatQuote(GetKvota(p.ParTipovi, 10).GetValueOrDefault(), ""),
                               SID = p.SportID,
                               SN = GetSportNaziv(p.SportID, model.jazik)
                           })
                           .OrderBy(x => x.Sifra)
                           .ToList();
                    return await PairHelper.AddListCoefficientsOnPairs(lastresult);
                }

                // For a real sport id, only matches with tips inside the window are kept. Pairs
                // whose ThreeTwoOneWayOrOverUnder is 3 are then left out of the result.
                var results = parovi.Where(x => x.BrojNaTipovi > 0 && x.SportID == model.id && x.DatumNaIgranje > minDate && x.DatumNaIgranje < maxDate)
                                    .OrderBy(x => x.TezinskiFaktor)
                                    .OrderBy(x => x.TezMaster)
                                    .ThenBy(x => x.TezGrupa)
                                    .ThenBy(x => x.TezLiga)
                                    .ThenBy(x => x.DatumNaIgranje)
                                    .ThenBy(x => x.Sifra)
                                    .ToList()
                                    .Select(p => new Mobile.Models.Pair
                                    {
                                        PID = p.ParID,
                                        PN = p.ParNaziv,
                                        DI = new DateTime(p.DatumNaIgranje.Ticks, DateTimeKind.Local),
                                        S = p.Sifra,
                                        PK = p.ParKomentar,
                                        LN = p.LigaNaziv,
                                        BT = p.BrojNaTipovi,
                                        SID = p.SportID,
                                        SN = GetSportNaziv(p.SportID, model.jazik)
                                    }).Where(x => x.ThreeTwoOneWayOrOverUnder != 3)
                                    .ToList();

                await PairHelper.AddListCoefficientsOnPairs(results);
                return results;
            }
            finally
            {
                paroviLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Fetches one match with full detail from the backend. On any failure it returns a freshly
        /// constructed ParSync instead of null, and GetdUpgradeDetailPar treats ParID 0 as that
        /// failure case.
        /// </summary>
        public async Task<MobileCommon.ParSync> GetParDetail(int ParId)
        {
            try
            {
                var response = await client.GetAsync("api/OfferEx/GetParDetail?ParId=" + ParId.ToString());
                response.EnsureSuccessStatusCode();

                var content = await response.Content.ReadAsStringAsync();
                return Newtonsoft.Json.JsonConvert.DeserializeObject<MobileCommon.ParSync>(content);
            }
            catch (Exception)
            {
                return new MobileCommon.ParSync();
            }
        }

        /// <summary>
        /// Uses the tip from the cached match when it is there, without taking paroviLock. A failed
        /// request gives a new, empty ParTip.
        /// </summary>
        public async Task<MobileCommon.ParTip> GetParTip(int ParId, int TipID)
        {
            try
            {
                var par = parovi.FirstOrDefault(x => x.ParID == ParId);
                var parTip = par.ParTipovi.FirstOrDefault(x => x.TipID == TipID);
                if (parTip != null)
                {
                    return parTip;
                }

                // Only a tip missing from a cached match is fetched from the backend. When the
                // match itself is not cached, par.ParTipovi throws and an empty ParTip is
                // returned.
                var response = await client.GetStringAsync("api/OfferEx/GetParTip?parId=" + ParId.ToString() + "&&tipId=" + TipID.ToString());
                                              
                return Newtonsoft.Json.JsonConvert.DeserializeObject<MobileCommon.ParTip>(response);
            }
            catch (Exception)
            {
                return new MobileCommon.ParTip();
            }
        }

        /// <summary>
        /// Builds the full detail object for the cached match with ParID model.id and isMin false,
        /// or returns null when there is no such match. IGTG holds one entry per IgraWeb id among
        /// the match's tips; DistinctBy keeps the first, and the entries are ordered by IgraWeb
        /// OrderNumber. Each entry lists its tips in NSF, ordered by TipOrder.
        /// </summary>
        public object CheckIsParMin(MobileCommon.FilterJazikModel model)
        {
            paroviLock.EnterReadLock();

            try
            {
                var p = this.parovi.FirstOrDefault(x => x.ParID == model.id && x.isMin == false);
                if (p != null)
                {
                    return new
                    {
                        PID = p.ParID,
                        PN = p.ParNaziv,
                        DI = new DateTime(p.DatumNaIgranje.Ticks, DateTimeKind.Local).ToString("O"),
                        S = p.Sifra,
                        PK = p.ParKomentar,
                        LN = p.LigaNaziv,
                        SID = p.SportID,
                        IsMinValue = p.ParID,
                        BT = p.BrojNaTipovi,
                        IGTG = p.ParTipovi.Select(x => new
                        {
                            IWID = x.IgraWebID,
                            W = this.GetIgriWebGrupaId(x.IgraWebID),
                            ON = igriweb.Where(iw => iw.IgraWebId == x.IgraWebID).First().OrderNumber,
                            N = GetIgraNazivDetail(x.TipID, p.SportID, model.jazik),
                            NS = p.ParTipovi.Where(a => a.IgraWebID != 1).Count(),
                            NSF = p.ParTipovi
                                .Where(z => x.IgraWebID == z.IgraWebID)
                                .Select(t => new
                                {
                                    TID = GetIgraNaziv(t.TipID, model.jazik),
                                    TNC = t.TipID,
                                    KV = GetKvota(p.ParTipovi, t.TipID) == null ? "-" : GetKvota(p.ParTipovi, t.TipID).Value.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                    G = GetGranica(p.ParTipovi, t.TipID),
                                    TNP = GetTipNaziv(t.TipID, model.jazik),
                                    IGTG = GetIgraWebId(t.TipID),
                                    TO = t.TipOrder
                                })
                                .OrderBy(t => t.TO)
                        })
                        .DistinctBy(gt => gt.IWID)
                        .OrderBy(on => on.ON)
                    };
                }
                return null;
            }
            finally
            {
                paroviLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Refreshes one match from the backend, stores it, then builds the same detail object as
        /// CheckIsParMin without the isMin condition. If the match is cached and the fetch worked,
        /// the cached entry is replaced. If it is cached and the fetch failed (ParID 0), the cached
        /// one is kept. If it is not cached and the fetch failed, a cached match with the same name
        /// and Sifra is looked up and fetched by its own id. Otherwise the fetched match is
        /// appended.
        /// </summary>
        public async Task<object> GetdUpgradeDetailPar(MobileCommon.FilterJazikModel model, int sifraId, string parName)
        {
            paroviLock.EnterUpgradeableReadLock();
            try
            {
                var found = this.parovi.FirstOrDefault(x => x.ParID == model.id);
                // A null model.id is sent as 0.
                var par = await this.GetParDetail(model.id == null ? 0 : model.id.Value);
                if (par != null)
                {

                    // Only the thread holding the upgradeable read lock may enter write mode from
                    // it. Errors in the write section are caught and dropped, so finally still
                    // releases the write lock.
                    paroviLock.EnterWriteLock();
                    try
                    {
                        if (found != null)
                        {
                            var index = parovi.IndexOf(found);
                            parovi[index] = par.ParID != 0 ? par : found;
                        }
                        else if (par.ParID == 0)
                        {
                            var alredindb = parovi.FirstOrDefault(x => x.ParNaziv == parName && x.Sifra == sifraId);
                            var parDetail = await this.GetParDetail(alredindb.ParID);
                            parovi.Add(parDetail);
                        }
                        else
                        {
                            parovi.Add(par);
                        }
                    }
                    catch (Exception ex)
                    {
                        var stackTrace = ex.StackTrace;
                    }
                    finally
                    {
                        paroviLock.ExitWriteLock();
                    }
                }

                // Looked up again after the write, so p is the refreshed entry when one was
                // stored.
                var p = parovi.FirstOrDefault(x => x.ParID == model.id);
                if (p != null)
                {
                    return new
                    {
                        PID = p.ParID,
                        PN = p.ParNaziv,
                        DI = new DateTime(p.DatumNaIgranje.Ticks, DateTimeKind.Local).ToString("O"),
                        S = p.Sifra,
                        PK = p.ParKomentar,
                        LN = p.LigaNaziv,
                        SID = p.SportID,
                        IsMinValue = p.ParID,
                        BT = p.BrojNaTipovi,
                        IGTG = p.ParTipovi.Select(x => new
                        {
                            IWID = x.IgraWebID,
                            W = GetIgriWebGrupaId(x.IgraWebID),
                            ON = igriweb.Where(iw => iw.IgraWebId == x.IgraWebID).First().OrderNumber,
                            N = GetIgraNazivDetail(x.TipID, p.SportID, model.jazik),
                            NS = p.ParTipovi.Where(a => a.IgraWebID != 1).Count(),
                            NSF = p.ParTipovi
                                .Where(z => x.IgraWebID == z.IgraWebID)
                                .Select(t => new
                                {
                                    TID = GetIgraNaziv(t.TipID, model.jazik),
                                    TNC = t.TipID,
                                    KV = GetKvota(p.ParTipovi, t.TipID) == null ? "-" : GetKvota(p.ParTipovi, t.TipID).Value.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                    G = GetGranica(p.ParTipovi, t.TipID),
                                    TNP = GetTipNaziv(t.TipID, model.jazik),
                                    IGTG = GetIgraWebId(t.TipID),
                                    TO = t.TipOrder
                                })
                                .OrderBy(t => t.TO)
                        })
                        .DistinctBy(gt => gt.IWID)
                        .OrderBy(on => on.ON)
                    };

                }
                return null;
            }
            finally
            {
                paroviLock.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// Restores parovi and every reference list from the first row that GetParoviLocaleParSync
        /// returns, where each list is stored as a JSON string. It returns true only when more than
        /// 100 matches were restored; exactly 100 gives false. Any exception gives false, for
        /// example an empty result making FirstOrDefault() null.
        /// </summary>
        public async Task<bool> LoadParoviFromDbSqlLite()
        {

            paroviLock.EnterUpgradeableReadLock();
            try
            {

                // parovi is emptied before the read, so after a failed load it stays empty while
                // the other lists keep their earlier contents.
                this.parovi = new List<MobileCommon.ParSync>();
                var result = await App.Database.GetParoviLocaleParSync();
                var localparovi = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MobileCommon.ParSync>>(result.FirstOrDefault().ParoviString);
                var localtipovi = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Tip>>(result.FirstOrDefault().TipoviString);
                var localtipovigrupi = Newtonsoft.Json.JsonConvert.DeserializeObject<List<TipoviGrupi>>(result.FirstOrDefault().TipoviGrupiString);
                var localigriweb = Newtonsoft.Json.JsonConvert.DeserializeObject<List<IgraWeb>>(result.FirstOrDefault().IgriWebString);
                var localsportovi = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Sportovi>>(result.FirstOrDefault().SportoviString);
                var popularni = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Ligi>>(result.FirstOrDefault().PopularniString);
                var igriwebgrupi = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MobileCommon.IgriWebGrupiViewMOdel>>(result.FirstOrDefault().IgriWebGrupiString);


                this.parovi = localparovi;

                igriweb = localigriweb;
                tipovi = localtipovi;
                AllSports = localsportovi;
                tipovigrupi = localtipovigrupi;
                popularniLigi = popularni;
                igriWebGrupi = igriwebgrupi;


                // The count threshold decides whether the restored cache is reported as usable.
                if (parovi.Count() > 100)
                {
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                paroviLock.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// Serializes parovi and the reference lists into one ParoviLocaleSync row, each list into
        /// the string field that LoadParoviFromDbSqlLite reads back. Failures are swallowed.
        /// </summary>
        public async Task SaveParoviToDbSqlLite()
        {


            try
            {
                // The read lock keeps the delta merge from changing parovi while it is being
                // serialized; it is held across the awaited database save.
                paroviLock.EnterReadLock();
                ParoviLocaleSync pl = new ParoviLocaleSync();
                pl.ParoviString = Newtonsoft.Json.JsonConvert.SerializeObject(this.parovi);
                pl.TipoviString = Newtonsoft.Json.JsonConvert.SerializeObject(this.tipovi);
                pl.IgriWebString = Newtonsoft.Json.JsonConvert.SerializeObject(this.igriweb);
                pl.TipoviGrupiString = Newtonsoft.Json.JsonConvert.SerializeObject(this.tipovigrupi);
                pl.PopularniString = Newtonsoft.Json.JsonConvert.SerializeObject(this.popularniLigi);
                pl.SportoviString = Newtonsoft.Json.JsonConvert.SerializeObject(this.AllSports);
                pl.IgriWebGrupiString = Newtonsoft.Json.JsonConvert.SerializeObject(this.igriWebGrupi);

                await App.database.SaveLocaleParSync(pl);
            }
            catch (Exception)
            {
            }
            finally
            {
                paroviLock.ExitReadLock();
            }
        }

        //------------------ promotedBets ----------------------------------
        public async Task<IEnumerable<Pair>> GetPromotedBets()
        {
            var pairsPromoted = new List<Pair>();
            var pairsTopBets = new List<Pair>();
            try
            {
                promotedBets = Newtonsoft.Json.JsonConvert.DeserializeObject<PromotedBets>(await client.GetStringAsync("api/OfferEx/PromotedBets?jazik=" + App.Language));


                if (promotedBets.LastMinute != null)
                {
                    foreach (MobileCommon.ParMin item in promotedBets.LastMinute)
                    {
                        var pairp = await this.CreateParFromParMin(item);
                        if (pairp.ThreeTwoOneWayOrOverUnder == 3)
                        {
                            pairsPromoted.Add(pairp);
                        }
                        else if (item.ParTipovi != null && item.ParTipovi.FirstOrDefault() != null)
                        {
                            pairsPromoted.Add(pairp);
                        }
                    }
                }

                if (promotedBets.Najigrani != null)
                {
                    foreach (MobileCommon.ParMin item in promotedBets.Najigrani)
                    {
                        var pairp = await this.CreateParFromParMin(item);
                        if (pairp.ThreeTwoOneWayOrOverUnder == 3)
                        {
                            // IsTopBet marks the Najigrani pairs, so they can be told apart from
                            // the LastMinute pairs appended after them.
                            pairp.IsTopBet = true;
                            pairsTopBets.Add(pairp);
                        }
                        else if (item.ParTipovi != null && item.ParTipovi.FirstOrDefault() != null)
                        {
                            pairp.IsTopBet = true;
                            pairsTopBets.Add(pairp);
                        }
                    }
                }

                pairsTopBets.AddRange(pairsPromoted);  //important for colection view
                topBets = pairsTopBets;

                // The loop runs over a copy made by ToList, because topBets.Remove below changes
                // the list during the loop.
                foreach (Pair item in topBets.ToList())
                {
                    // Only pairs with ThreeTwoOneWayOrOverUnder 3 that have a coefficient list are
                    // completed from the cache. Such a pair is removed when its match is not
                    // cached or its first coefficient is null.
                    if (item.ThreeTwoOneWayOrOverUnder == 3)
                    {
                        if (item.ListCoefficients != null)
                        {
                            MobileCommon.ParSync ParovBase = parovi.FirstOrDefault(x => x.ParID == item.PID);

                            if (ParovBase != null && item.ListCoefficients.FirstOrDefault() != null)
                            {
                                // The first two cached tips of the match give the "<" and ">"
                                // labels with their Granica, formatted in the current culture; for
                                // example, Granica 2.5 gives "< 2.5" and "> 2.5".
                                var K0T = "< " + parovi.FirstOrDefault(x => x.ParID == item.PID).ParTipovi.FirstOrDefault().Granica.ToString();
                                var K2T = "> " + parovi.FirstOrDefault(x => x.ParID == item.PID).ParTipovi.ElementAtOrDefault(1).Granica.ToString();

                                item.K0Tid = K0T;
                                item.K2Tid = K2T;

                                // These two entries are appended after the ones
                                // CreateParFromParMin already put in the list. K is formatted in
                                // the invariant culture.
                                item.ListCoefficients.Add(new Mobile.Models.Tipovi
                                {
                                    PID = item.PID,
                                    K = ParovBase.ParTipovi.FirstOrDefault().Kvota.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                    G = ParovBase.ParTipovi.FirstOrDefault().Granica,
                                    TID = ParovBase.ParTipovi.FirstOrDefault().TipID,
                                    TP = this.GetTipNaziv(ParovBase.ParTipovi.FirstOrDefault().TipID, App.Language)
                                });
                                item.ListCoefficients.Add(new Mobile.Models.Tipovi
                                {
                                    PID = item.PID,
                                    K = ParovBase.ParTipovi.ElementAtOrDefault(1).Kvota.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                    G = ParovBase.ParTipovi.ElementAtOrDefault(1).Granica,
                                    TID = ParovBase.ParTipovi.ElementAtOrDefault(1).TipID,
                                    TP = this.GetTipNaziv(ParovBase.ParTipovi.ElementAtOrDefault(1).TipID, App.Language)
                                });

                                // KOver and KUnder hold the same two odds as text in the current
                                // culture.
                                item.KOver = parovi.FirstOrDefault(x => x.ParID == item.PID).ParTipovi.FirstOrDefault().Kvota.ToString() ?? "-";

                                item.KUnder = parovi.FirstOrDefault(x => x.ParID == item.PID).ParTipovi.ElementAtOrDefault(1).Kvota.ToString() ?? "-";
                            }
                            else
                            {
                                topBets.Remove(item);
                            }
                        }
                    }
                }


            }
            catch (Exception)
            {
            }
            // Sends the ticket's BrPar count as a string under the ShellCounter message, whether
            // or not the load succeeded.
            Xamarin.Forms.MessagingCenter.Send<string>(ViewModels.TicketSelectedDataViewModel.TiketJsStatic.BrPar.ToString(), "ShellCounter");
            return topBets;
        }

        /// <summary>
        /// This method has no try/catch, so a failed request or bad JSON propagates to the caller.
        /// Every ParMin becomes a Pair, with no filtering on tips. Pairs with
        /// ThreeTwoOneWayOrOverUnder 3 whose match is cached get the same "&lt;"/"&gt;" labels and
        /// two extra coefficients as in GetPromotedBets, with K here formatted in the current
        /// culture.
        /// </summary>
        public async Task<IEnumerable<Pair>> GetLastMinute()
        {
            var pairsParMin = new List<MobileCommon.ParMin>();
            var pairsLastMinute = new List<Pair>();
            pairsParMin = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MobileCommon.ParMin>>(await client.GetStringAsync("api/OfferEx/GetLastMinute?jazik=" + App.Language));

            foreach (MobileCommon.ParMin paritem in pairsParMin)
            {
                pairsLastMinute.Add(await this.CreateParFromParMin(paritem));
            }

            foreach (Pair item in pairsLastMinute)
            {
                if (item.ThreeTwoOneWayOrOverUnder == 3)
                {

                    // The read lock is released in the finally block, so an exception while
                    // reading the cached tips does not leave it held.
                    paroviLock.EnterReadLock();
                    try
                    {
                        // Pairs whose match is not cached are still returned, only without the
                        // extra labels and coefficients.
                        MobileCommon.ParSync ParovBase = parovi.FirstOrDefault(x => x.ParID == item.PID);

                        if (ParovBase != null)
                        {
                            var K0T = "< " + parovi.FirstOrDefault(x => x.ParID == item.PID).ParTipovi.FirstOrDefault().Granica.ToString();
                            var K2T = "> " + parovi.FirstOrDefault(x => x.ParID == item.PID).ParTipovi.ElementAtOrDefault(1).Granica.ToString();

                            item.K0Tid = K0T;
                            item.K2Tid = K2T;


                            item.ListCoefficients.Add(new Mobile.Models.Tipovi
                            {
                                PID = item.PID,
                                K = ParovBase.ParTipovi.FirstOrDefault().Kvota.ToString(),
                                G = ParovBase.ParTipovi.FirstOrDefault().Granica,
                                TID = ParovBase.ParTipovi.FirstOrDefault().TipID,
                                TP = this.GetTipNaziv(ParovBase.ParTipovi.FirstOrDefault().TipID, App.Language)
                            });

                            item.ListCoefficients.Add(new Mobile.Models.Tipovi
                            {
                                PID = item.PID,
                                K = ParovBase.ParTipovi.ElementAtOrDefault(1).Kvota.ToString(),
                                G = ParovBase.ParTipovi.ElementAtOrDefault(1).Granica,
                                TID = ParovBase.ParTipovi.ElementAtOrDefault(1).TipID,
                                TP = this.GetTipNaziv(ParovBase.ParTipovi.ElementAtOrDefault(1).TipID, App.Language)
                            });


                            item.KOver = parovi.FirstOrDefault(x => x.ParID == item.PID).ParTipovi.FirstOrDefault().Kvota.ToString() ?? "-";
                            item.KUnder = parovi.FirstOrDefault(x => x.ParID == item.PID).ParTipovi.ElementAtOrDefault(1).Kvota.ToString() ?? "-";
                        }
                    }
                    finally
                    {
                        paroviLock.ExitReadLock();
                    }
                }
            }

            return pairsLastMinute;
        }

        /// <summary>
        /// Maps a ParMin onto a Pair and builds ListCoefficients from p.ThreeTwoOneWayOrOverUnder.
        /// A value of 0 gives three entries from tips 1, 2 and 10, and 1 gives two entries from
        /// tips 1 and 10. A value of 2 gives one entry from tip 1, while 3 takes tips 103 and 105
        /// from the cache, and any other value adds nothing. A missing tip becomes an entry with K
        /// "-", the match id and a fixed TipID, and the matching K0, K1 or K2 on the pair is "-".
        /// </summary>
        private async Task<Pair> CreateParFromParMin(MobileCommon.ParMin parMin)
        {
            var p = new Pair
            {
                PID = parMin.ParID,
                Sifra = parMin.Sifra,
                PN = parMin.ParNaziv,
                S = parMin.Sifra,
                LN = parMin.LigaNaziv,
                BT = parMin.BrojNaTipovi,
                DI = parMin.DatumNaIgranje,
                SID = parMin.SportID
            };

            // Precondition: parMin.ParTipovi must not be null, since these lookups run before any
            // null check.
            var k1 = parMin.ParTipovi.FirstOrDefault(x => x.TipID == 1);
            var kX = parMin.ParTipovi.FirstOrDefault(x => x.TipID == 2);
            var k2 = parMin.ParTipovi.FirstOrDefault(x => x.TipID == 10);

            var ov = parMin.ParTipovi.FirstOrDefault(x => x.TipID == 103);
            var un = parMin.ParTipovi.FirstOrDefault(x => x.TipID == 105);

            p.ListCoefficients = new ObservableCollection<Mobile.Models.Tipovi>();

            if (p.ThreeTwoOneWayOrOverUnder != 3)
            {
                if (p.ThreeTwoOneWayOrOverUnder == 0)
                {
                    var t0 = new Mobile.Models.Tipovi();
                    if (k1 != null)
                    {
                        t0.PID = k1.ParID;
                        // K keeps the raw odds in the invariant culture, so 2.10m gives "2.10",
                        // while K0 gets its display form from OddsFormatters.FormatQuote.
                        t0.K = k1.Kvota.ToString(provider: System.Globalization.CultureInfo.InvariantCulture);
                        t0.TID = k1.TipID;
                        t0.G = k1.Granica;
                        t0.IN = this.GetIgraNaziv(k1.TipID, App.Language);
                        t0.TP = this.GetTipNaziv(k1.TipID, App.Language);
                        p.K0 = OddsFormatters.FormatQuote(k1.Kvota, "");
                        t0.TO = k1.TipOrder;
                    }
                    else
                    {
                        t0.PID = parMin.ParID;
                        t0.K = "-";
                        p.K0 = "-";
                        t0.TID = 2;
                    }

                    var t1 = new Mobile.Models.Tipovi();
                    if (kX != null)
                    {
                        t1.PID = kX.ParID;
                        t1.K = kX.Kvota.ToString(provider: System.Globalization.CultureInfo.InvariantCulture);
                        t1.TID = kX.TipID;
                        t1.G = kX.Granica;
                        t1.IN = this.GetIgraNaziv(kX.TipID, App.Language);
                        t1.TP = this.GetTipNaziv(kX.TipID, App.Language);
                        p.K1 = OddsFormatters.FormatQuote(kX.Kvota, "");
                        t1.TO = kX.TipOrder;
                    }
                    else
                    {
                        t1.PID = parMin.ParID;
                        t1.K = "-";
                        t1.TID = 2;
                        p.K1 = "-";
                    }

                    var t2 = new Mobile.Models.Tipovi();
                    if (k2 != null)
                    {
                        t2.PID = k2.ParID;
                        t2.K = k2.Kvota.ToString(provider: System.Globalization.CultureInfo.InvariantCulture);
                        t2.TID = k2.TipID;
                        t2.G = k2.Granica;
                        t2.IN = this.GetIgraNaziv(k2.TipID, App.Language);
                        t2.TP = this.GetTipNaziv(k2.TipID, App.Language);
                        p.K2 = OddsFormatters.FormatQuote(k2.Kvota, "");
                        t2.TO = k2.TipOrder;
                    }
                    else
                    {
                        t2.PID = parMin.ParID;
                        t2.K = "-";
                        t2.TID = 10;
                        p.K2 = "-";
                    }

                    p.ListCoefficients.Add(t0);
                    p.ListCoefficients.Add(t1);
                    p.ListCoefficients.Add(t2);
                }

                if (p.ThreeTwoOneWayOrOverUnder == 1)
                {
                    var k12 = parMin.ParTipovi.FirstOrDefault(x => x.TipID == 1);
                    var t0 = new Mobile.Models.Tipovi();
                    if (k12 != null)
                    {
                        t0.PID = k12.ParID;
                        t0.K = k12.Kvota.ToString(provider: System.Globalization.CultureInfo.InvariantCulture);
                        t0.TID = k12.TipID;
                        t0.G = k12.Granica;
                        t0.IN = this.GetIgraNaziv(k12.TipID, App.Language);
                        t0.TP = this.GetTipNaziv(k12.TipID, App.Language);
                        t0.TO = k12.TipOrder;
                        p.K0 = OddsFormatters.FormatQuote(k1.Kvota, "");
                    }
                    else
                    {
                        t0.PID = parMin.ParID;
                        t0.K = "-";
                        t0.TID = 2;
                        p.K0 = "-";
                    }

                    var kX2 = parMin.ParTipovi.FirstOrDefault(x => x.TipID == 10);
                    var t1 = new Mobile.Models.Tipovi();
                    if (kX2 != null)
                    {
                        t1.PID = kX2.ParID;
                        t1.K = kX2.Kvota.ToString(provider: System.Globalization.CultureInfo.InvariantCulture);
                        t1.TID = kX2.TipID;
                        t1.G = kX2.Granica;
                        t1.IN = this.GetIgraNaziv(kX2.TipID, App.Language);
                        t1.TP = this.GetTipNaziv(kX2.TipID, App.Language);
                        t1.TO = kX2.TipOrder;
                        p.K2 = OddsFormatters.FormatQuote(k2.Kvota, "");
                    }
                    else
                    {
                        t1.PID = parMin.ParID;
                        t1.K = "-";
                        t1.TID = 10;
                        p.K2 = "-";
                    }
                    p.ListCoefficients.Add(t0);
                    p.ListCoefficients.Add(t1);
                }

                if (p.ThreeTwoOneWayOrOverUnder == 2)
                {
                    var t1 = new Mobile.Models.Tipovi();
                    if (k1 != null)
                    {
                        t1.PID = k1.ParID;
                        t1.K = k1.Kvota.ToString(provider: System.Globalization.CultureInfo.InvariantCulture);
                        t1.TID = k1.TipID;
                        t1.G = k1.Granica;
                        t1.IN = this.GetIgraNaziv(k1.TipID, App.Language);
                        t1.TP = this.GetTipNaziv(k1.TipID, App.Language);
                        t1.TO = k1.TipOrder;
                        p.K0 = OddsFormatters.FormatQuote(k1.Kvota, "");
                    }
                    else
                    {
                        t1.PID = parMin.ParID;
                        t1.K = "-";
                        t1.TID = 2;
                        p.K0 = "-";
                    }
                    p.ListCoefficients.Add(t1);
                }
            }
            else
            {
                // For this kind, both entries come from the cached match through
                // GetTipoviByParTipID. A null result, for a match that is not cached, is added as
                // is.
                Mobile.Models.Tipovi over = await GetTipoviByParTipID(p.PID, 103);
                Mobile.Models.Tipovi unvder = await GetTipoviByParTipID(p.PID, 105);
                p.ListCoefficients.Add(over);
                p.ListCoefficients.Add(unvder);
            }

            return p;
        }

        /// <summary>
        /// Lists each popular league that has at least one match starting after App.MkTIme(), with
        /// PC set to that count, ordered by sport id, then TM, then TG. It reads parovi without
        /// paroviLock. pomlist is a deferred query, so the filter runs once for the test and once
        /// more for PC.
        /// </summary>
        public IEnumerable<Mobile.Models.Liga> GetLigiPopularni()
        {
            var list = new List<Mobile.Models.Liga>();
            foreach (Ligi item in popularniLigi)
            {
                IEnumerable<MobileCommon.ParSync> pomlist = parovi.Where(x => x.LigaID == item.LigaId && x.DatumNaIgranje > App.MkTIme());

                if (pomlist.Count() > 0)
                {
                    Mobile.Models.Liga l = new Mobile.Models.Liga
                    {
                        LID = item.LigaId,
                        LN = item.Naziv,
                        PC = pomlist.Count(),
                        IsPopular = true,
                        SportID = item.SportId,
                        TM = item.TezMaster,
                        TG = item.TezGrupa
                    };

                    list.Add(l);

                }
            }
            return list.OrderBy(s => s.SportID).ThenBy(l => l.TM).ThenBy(m => m.TG);
        }

        /// <summary>
        /// Plain count of the cached matches, read without taking the lock.
        /// </summary>
        public int GetParoviSyncCount()
        {
            return this.parovi.Count();
        }

        /// <summary>
        /// Replaces parovi with only the matches whose start time is still ahead and returns how
        /// many remain; for example, 500 cached matches with 20 already started leave 480. It takes
        /// no lock itself, and GetParoviDelta calls it while holding the write lock.
        /// </summary>
        public int GetParoviIsAlredyStartedCount()
        {
            this.parovi = this.parovi.Where(x => x.DatumNaIgranje > App.MkTIme()).ToList();
            return this.parovi.Count();
        }

        /// <summary>
        /// Returns the cached match with that id, or null when it is not cached.
        /// </summary>
        public MobileCommon.ParSync GetSelectedPar(int parID)
        {
            try
            {
                return this.parovi.FirstOrDefault(x => x.ParID == parID);
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Static, so the last refresh time is shared by every DataBroker instance.
        /// </summary>
        private static DateTime ParoviDataDateTime = DateTime.MinValue;

        private static DateTime ParoviLocalDBWrite = DateTime.MinValue;

        /// <summary>
        /// Public and static. Within this class, only GetParoviDelta assigns it, setting it to 2
        /// after a successful merge.
        /// </summary>
        public static int BrokerState = 0; // 0-empty //1-From Local //2-Read from Delta
    }
}
