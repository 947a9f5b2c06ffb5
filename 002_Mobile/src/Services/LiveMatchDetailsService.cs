using Mobile.Helpers;
using Mobile.LiveModels;
using Mobile.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mobile.Services
{
    public partial class LiveMatchDetailsService
    {
        private HttpClient client;
        private int SLID;
        public bool AllowApiCall;
        public LivePairMatchDetails LivePar;
        private static LiveOddMatchDetails oddTemp;
        private int ParId;
        public static string StatusNameTemp;

        public LiveMatchDetailsService()
        {
            LivePar = new();
            LivePar.Odds = new();
            client = new();
        }

        public async Task<bool> PullOddsChanges(int parIds)
        {
            // Without a connection no request is made and the call reports false, the same as a
            // failed request.
            if (!inet.IsConnected)
                return false;

            var prevLanguageLID = App.LocaleUser.LanguageLID;
            if (!App.IsUserLogged)
                await App.GetLocaleID();

            // The language ID is read before GetLocaleID may change it. When it differs, odds
            // already loaded carry names in the old language, so they are cleared and rebuilt from
            // this response.
            if (prevLanguageLID != App.LocaleUser.LanguageLID) // language changed, the previously loaded odds have to be cleared
            {
                LivePar.Odds.Clear();
            }

            ParId = parIds;
            try
            {
                List<SelectedTipLocale> listSelectedTipLocale;
                // The selected tips are sent only when the selected match has at least one odd. A
                // null or empty list sends no tips.
                if (App.SelectedLocaleMatchOdds.Odds != null && App.SelectedLocaleMatchOdds.Odds.Any())
                {
                    listSelectedTipLocale = (from o in App.SelectedLocaleMatchOdds.Odds
                                             select new SelectedTipLocale()
                                             {
                                                 IgraTipID = o.MatchOddID,
                                                 IgraOrder = int.Parse(o.MatchOddWebOrder),
                                                 IgraID = int.Parse(o.MatchOddWebId),
                                                 IgraOdd = o.MatchOddValue,
                                                 isSelected = o.IsSelected,
                                                 Granica = o.GranicaID,
                                                 GranicaTKOM = o.GranicaTKOM,
                                                 GranicaTKOP = o.GranicaTKOP,
                                                 IgraTipoviOrder = Convert.ToInt32(o.MatchOddOrder)
                                             }).ToList();
                }
                else
                {
                    listSelectedTipLocale = new List<SelectedTipLocale>();
                }

                List<SelectedPairLocale> selectedPairLocale;
                // A pair entry is sent whenever the odds list exists, even if it is empty. Only a
                // null list sends no pair.
                if (App.SelectedLocaleMatchOdds.Odds != null)
                {
                    selectedPairLocale = new List<SelectedPairLocale>() {
                                    new SelectedPairLocale()
                                    {
                                        ParID = App.SelectedLocaleMatchOdds.MatchId,
                                        SpID= App.SelectedLocaleMatchOdds.SportId,
                                        KategorijaID =App.SelectedLocaleMatchOdds.MatchCategoryId ,
                                        SelectedTipoviLocales=listSelectedTipLocale}
                                };
                }
                else
                {
                    selectedPairLocale = new List<SelectedPairLocale>();
                }

                // Every selected sport gets the same pair list, so the one selected match is
                // repeated under each sport ID.
                var web = from c in App.SelectedSportIDs
                          select new SelectedSportLocale
                          {
                              SportID = c,
                              SelectedParLocales = selectedPairLocale
                          };

                var selectedLocale = new SelectedLocaleForSport
                {
                    LanguageLID = App.LocaleUser.LanguageLID,
                    ContentLID = App.LocaleUser.ContentLID,
                    SelectedSportLocales = web
                };

                var info = new PairInfo
                {
                    GameID = ParId.ToString(),
                    CasinoID = App.CasinoID.ToString(),
                    SelectedLocaleForSports = selectedLocale,
                };

                AppDebugLogger.LogToFile($"{App.BettingContext}-live LiveMatchDetailsService URL: {App.APIEndpoint}/mlivematchdetails");
                var myContent = JsonConvert.SerializeObject(info, Formatting.None, jsonSerializerSettings);
                var baseURL = App.APIEndpoint + "/mlivematchdetails";
                var req = new HttpRequestMessage(HttpMethod.Post, baseURL);
                req.Headers.Add("Games", "Games1.0");
                if (App.IsMobileApp)
                    req.Headers.Add("Origin", App.BaseAPIUrl); // APIOrigin

                req.Content = new StringContent(myContent, System.Text.Encoding.UTF8, "application/json");
                req.Headers.Referrer = new Uri(App.BaseAPIUrl);


                var result2 = await client.SendAsync(req);

                if (result2.IsSuccessStatusCode)
                {
                    var contentResult = await result2.Content.ReadAsStringAsync();
                    // Deserialization runs on a worker thread. The result is boxed as object and
                    // cast back inside CreateLivePair.
                    var result = await Task.Run(() => (object)JsonConvert.DeserializeObject<LivePairMatchDetails>(contentResult, jsonSerializerSettings));

                    // Result blocks until CreateLivePair has finished, so AddOrUpdate always sees
                    // the completed snapshot. If CreateLivePair returns null, the error is caught
                    // inside AddOrUpdate and this method still returns true.
                    var job = CreateLivePair(result);
                    AddOrUpdate(job.Result);
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                var info = new Models.ApplicationLoggerInfo
                {
                    Message = e.Message,
                    StackTrace = e.StackTrace,
                    Timestamp = DateTime.Now,
                    APIEndpoint = App.APIEndpoint,
                    BettingContext = App.BettingContext,
                    FunctionName = "LiveMatchDetailsService.PullOddsChanges",
                    CompanyPath = App.CompanyPath,
                    CasinoID = App.CasinoID
                };
                // The error is sent to the remote logger first and then written to the local log.
                // Either way the caller gets false.
                await ApplicationLoggerService.SendError(info);

                AppDebugLogger.LogError(e, "LiveMatchDetailsService.PullOddsChanges", "3", "Mobile", "Live", "LiveMatchDetailsService.cs");

                return false;
            }
        }
        /// <summary>
        /// Builds a fresh snapshot from the server response: copies the match fields, merges the
        /// odds, zeroes odds that are gone and drops closed groups. Any exception is logged and
        /// yields null.
        /// </summary>
        private async Task<LivePairMatchDetails> CreateLivePair(object rootLivePair)
        {
            try
            {
                var tipoviIds = LiveMatches.LiveSportId == 1 ? string.Join(",", (await LiveMatches.GetSportMatchTipEvry(new LiveSport { ID = LiveMatches.LiveSportId })).Where(x => x.Count > 0).Select(x => x.TipId)) : string.Join(",", LiveMatches.GetTopTips());

                LivePairMatchDetails LiveParTemp = new()
                {
                    ParNaziv = ((LivePairMatchDetails)rootLivePair).ParNaziv,
                    LocalizedParNaziv = ((LivePairMatchDetails)rootLivePair).LocalizedParNaziv,
                    ActualMinuteOfPlay = ((LivePairMatchDetails)rootLivePair).ActualMinuteOfPlay,
                    Corners = ((LivePairMatchDetails)rootLivePair).Corners,
                    ResultsByPeriod = ((LivePairMatchDetails)rootLivePair).ResultsByPeriod,
                    AllPeriodsResult = ((LivePairMatchDetails)rootLivePair).AllPeriodsResult,
                    FirstHalfResult = ((LivePairMatchDetails)rootLivePair).FirstHalfResult,
                    CentralReferee = ((LivePairMatchDetails)rootLivePair).CentralReferee,
                    RedCards = ((LivePairMatchDetails)rootLivePair).RedCards,
                    YellowCards = ((LivePairMatchDetails)rootLivePair).YellowCards,
                    SetResult = ((LivePairMatchDetails)rootLivePair).SetResult,
                    PointResult = ((LivePairMatchDetails)rootLivePair).PointResult,
                    ResultGameOrGoal = ((LivePairMatchDetails)rootLivePair).ResultGameOrGoal,
                    SportShort = ((LivePairMatchDetails)rootLivePair).SportShort,
                    IsBettingStatusOpen = ((LivePairMatchDetails)rootLivePair).IsBettingStatusOpen,
                    StatusName = ((LivePairMatchDetails)rootLivePair).StatusName,
                    LocalizedStatusName = ((LivePairMatchDetails)rootLivePair).LocalizedStatusName,
                    HostServe = ((LivePairMatchDetails)rootLivePair).HostServe,
                    VisitorServe = ((LivePairMatchDetails)rootLivePair).VisitorServe,

                    ParID = ((LivePairMatchDetails)rootLivePair).ParID,
                };
                StatusNameTemp = ((LivePairMatchDetails)rootLivePair).StatusName;

                // With no start time but some score present, the match is treated as started one
                // second ago, so a start time is still set.
                if (((LivePairMatchDetails)rootLivePair).DatumNaPocetok == null && (LiveParTemp.AllPeriodsResult != null || LiveParTemp.ResultsByPeriod != null))
                {
                    LiveParTemp.DatumNaPocetok = DateTime.Now.AddSeconds(-1);
                }
                else
                {
                    LiveParTemp.DatumNaPocetok = ((LivePairMatchDetails)rootLivePair).DatumNaPocetok;
                }

                bool IsUpdated = false;

                foreach (var item in ((LivePairMatchDetails)rootLivePair).Odds)
                {
                    if (!string.IsNullOrEmpty(item.LocalizedTipNaziv))
                        item.TipNaziv = item.LocalizedTipNaziv;

                    // An odd is identified by TipId together with Granica, so the same tip with
                    // different limits counts as separate odds.
                    oddTemp = LiveParTemp.Odds.FirstOrDefault(t => t.TipId == item.TipId && t.Granica == item.Granica);

                    if (oddTemp != null)
                    {
                        // Update current object
                        oddTemp.TipOrderNumber = item.TipOrderNumber;

                        // An unchanged Kvota keeps its earlier LastChange. A changed one is
                        // stamped now and coloured by comparing the old and new values.
                        if (oddTemp.Kvota == item.Kvota)
                            item.LastChange = oddTemp.LastChange;
                        else
                        {
                            item.LastChange = DateTime.Now;
                            oddTemp.TaxtColorCoefficcient = (Color)SetColorForCoefficcient.SetColorOlderAndNew(oddTemp.Kvota, item.Kvota);
                        }

                        // SLID and Tip don't change by definition..
                        oddTemp.IsSelected = item.IsSelected;
                        oddTemp.Kvota = item.Kvota;
                        oddTemp.TipId = item.TipId;
                        oddTemp.IgraWebOrderNumber = item.IgraWebOrderNumber;
                        oddTemp.OddStatus = item.OddStatus;
                        oddTemp.LastChange = item.LastChange;
                    }
                    else
                    {
                        // Add new one
                        item.LastChange = DateTime.Now;
                        LiveParTemp.Odds.Add(item);
                        IsUpdated = true;
                    }
                }

                // Keys take the form "TipId,Granica", for example "12,2.5". Missing odds are found
                // by comparing these strings.
                List<string> newTipIds = LiveParTemp.Odds.Select(t => t.TipId.ToString() + "," + t.Granica.ToString()).ToList();

                var odds2 = LiveParTemp.Odds.Select((f, index) => new { TipIDGranica = f.TipId.ToString() + "," + f.Granica.ToString(), Index = index })
                           .Where(r => !newTipIds.Contains(r.TipIDGranica))
                           .Select(r => new
                           {
                               r.TipIDGranica,
                               r.Index
                           }).ToList();

                if (odds2.Count() != 0)
                {
                    foreach (var item in odds2)
                    {
                        // LastChange is stamped only when an odd first drops to 0. Later passes
                        // leave it alone, so the removal delay counts from the moment it closed.
                        if (LiveParTemp.Odds[item.Index].Kvota != 0.00M)
                            LiveParTemp.Odds[item.Index].LastChange = DateTime.Now;

                        LiveParTemp.Odds[item.Index].Kvota = 0.00M;
                        // A closed odd can no longer stay chosen, so the clicked index is reset
                        // and the odd is taken out of SelectedOdds.
                        indexClickedOdd = -1;
                        var i = SelectedOdds.IndexOf(LiveParTemp.Odds[item.Index]);
                        if (i != -1)
                            SelectedOdds.RemoveAt(i);
                    }
                    IsUpdated = true;
                }

                // Odds are grouped by IgraWebId and Granica. A group is removed only when every
                // odd in it has Kvota 0.
                var kk = LiveParTemp.Odds.Select(m => new
                {
                    m.IgraWebId,
                    m.Granica
                }).Distinct().ToList();

                foreach (var item in kk.ToList())
                {
                    var matches = LiveParTemp.Odds.Where(x => x.IgraWebId == item.IgraWebId && x.Granica == item.Granica);
                    var testBoolean = matches.Count() == matches.Where(x => x.Kvota == 0.00M).Count();

                    // delay of remove
                    var testDuplicated = LiveParTemp.Odds.Where(x => x.IgraWebId == item.IgraWebId && x.Kvota != 0.00M).Select(x => x.IgraWebId.ToString() + "," + x.Granica.ToString()).Distinct().Count() > 0;
                    if (testBoolean && testDuplicated)
                    {
                        var lastDateTime = matches.Max(x => x.LastChange);
                        var timeMinus1half = DateTime.Now.AddMinutes(-1.5);

                        // A fully closed group is removed once its newest LastChange is more than
                        // 1.5 minutes old. For example, a group closed at 10:00:00 goes after
                        // 10:01:30, or at once if another line of the same IgraWebId is still
                        // open.
                        if (lastDateTime < timeMinus1half || testDuplicated)
                        {
                            // The lazy query is copied to a list first, because removing items
                            // while enumerating the live query would change the sequence being
                            // read.
                            var temp3 = matches.ToList();
                            foreach (var t in temp3)
                            {
                                var index2 = LiveParTemp.Odds.IndexOf(t);
                                LiveParTemp.Odds.RemoveAt(index2);
                            }
                        }
                        IsUpdated = true;
                    }
                }

                if (IsUpdated)
                {
                    // Screens listen for "LiveMatchChanges". It is sent only when odds were added,
                    // closed or removed, not when a Kvota merely changes.
                    MessagingCenter.Send(this, "LiveMatchChanges");
                }

                return LiveParTemp;
            }
            catch (Exception e)
            {
                AppDebugLogger.LogToFile(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Merges the snapshot into the long-lived LivePar. Existing odd objects are updated in
        /// place rather than replaced, so anything holding them sees the new values. Exceptions are
        /// swallowed.
        /// </summary>
        private void AddOrUpdate(LivePairMatchDetails livePair)
        {
            bool IsUpdated = false;
            try
            {
                LivePar.ParNaziv = livePair.ParNaziv;
                LivePar.ActualMinuteOfPlay = livePair.ActualMinuteOfPlay;
                LivePar.Corners = livePair.Corners;
                LivePar.ResultsByPeriod = livePair.ResultsByPeriod;
                LivePar.AllPeriodsResult = livePair.AllPeriodsResult;
                LivePar.FirstHalfResult = livePair.FirstHalfResult;
                LivePar.RedCards = livePair.RedCards;
                LivePar.YellowCards = livePair.YellowCards;
                LivePar.SetResult = livePair.SetResult;
                LivePar.PointResult = livePair.PointResult;
                LivePar.ResultGameOrGoal = livePair.ResultGameOrGoal;
                LivePar.SportShort = livePair.SportShort;
                LivePar.IsBettingStatusOpen = livePair.IsBettingStatusOpen;
                LivePar.StatusName = livePair.StatusName;
                LivePar.HostServe = livePair.HostServe;
                LivePar.VisitorServe = livePair.VisitorServe;
                LivePar.ActualMinuteOfPlay = livePair.ActualMinuteOfPlay;
                StatusNameTemp = livePair.StatusName;
                LivePar.DatumNaPocetok = livePair.DatumNaPocetok;

                foreach (var item in livePair.Odds)
                {
                    // Uses the same TipId plus Granica key as the snapshot merge.
                    oddTemp = LivePar.Odds.FirstOrDefault(t => t.TipId == item.TipId && t.Granica == item.Granica);

                    if (oddTemp != null)
                    {
                        // Update current object
                        oddTemp.TipOrderNumber = item.TipOrderNumber;

                        // The colour and the LastChange rule match CreateLivePair, applied here
                        // against the values already shown.
                        if (oddTemp.Kvota == item.Kvota)
                            item.LastChange = oddTemp.LastChange;
                        else
                        {
                            item.LastChange = DateTime.Now;
                            oddTemp.TaxtColorCoefficcient = (Color)SetColorForCoefficcient.SetColorOlderAndNew(oddTemp.Kvota, item.Kvota);
                        }

                        oddTemp.IsSelected = item.IsSelected;
                        oddTemp.Kvota = item.Kvota;
                        oddTemp.IgraWebOrderNumber = item.IgraWebOrderNumber;
                        oddTemp.OddStatus = item.OddStatus;
                        oddTemp.LastChange = item.LastChange;
                    }
                    else
                    {
                        // Add new one
                        item.LastChange = DateTime.Now;
                        LivePar.Odds.Add(item);
                        IsUpdated = true;
                    }
                }

                // Keys come from the incoming snapshot. Any shown odd whose key is absent from it
                // is closed below.
                List<string> newTipIds = livePair.Odds.Select(t => t.TipId.ToString() + "," + t.Granica.ToString()).ToList();

                // Indices are taken before anything is removed. The loop below only writes Kvota
                // and LastChange, so the indices stay valid.
                var missingOdds = LivePar.Odds.Select((f, index) => new { TipIDGranica = f.TipId.ToString() + "," + f.Granica.ToString(), Index = index })
                           .Where(r => !newTipIds.Contains(r.TipIDGranica))
                           .ToList();

                if (missingOdds.Count() != 0)
                {
                    foreach (var item in missingOdds)
                    {
                        // As in the snapshot, only the first drop to 0 stamps LastChange, which
                        // starts the removal delay.
                        if (LivePar.Odds[item.Index].Kvota != 0.00M)
                            LivePar.Odds[item.Index].LastChange = DateTime.Now;

                        LivePar.Odds[item.Index].Kvota = 0.00M;
                    }
                    IsUpdated = true;
                }

                foreach (var item in LivePar.Odds.Select(m => new
                {
                    m.IgraWebId,
                    m.Granica
                }).Distinct().ToList())
                {
                    var matches = LivePar.Odds.Where(x => x.IgraWebId == item.IgraWebId && x.Granica == item.Granica);
                    var allClosed = matches.Count() == matches.Where(x => x.Kvota == 0.00M).Count();

                    // delay of remove
                    var hasOpenSibling = LivePar.Odds.Where(x => x.IgraWebId == item.IgraWebId && x.Kvota != 0.00M).Select(x => x.IgraWebId.ToString() + "," + x.Granica.ToString()).Distinct().Count() > 0;
                    if (allClosed)
                    {
                        var lastDateTime = matches.Max(x => x.LastChange);
                        var timeMinus1half = DateTime.Now.AddMinutes(-1.5);

                        // A closed group goes after 1.5 minutes without change, or at once when a
                        // sibling is open. Until then it stays visible at 0.
                        if (lastDateTime < timeMinus1half | hasOpenSibling)
                        {
                            // The matches are copied to a list first, because each RemoveAt
                            // changes the collection the query reads.
                            foreach (var t in matches.ToList())
                            {
                                var index = LivePar.Odds.IndexOf(t);
                                LivePar.Odds.RemoveAt(index);
                            }
                        }
                        // A fully closed group counts as an update even while its removal is still
                        // delayed, so screens refresh on every pass.
                        IsUpdated = true;
                    }
                }

                if (IsUpdated)
                {
                    MessagingCenter.Send(this, "LiveMatchChanges");
                }
            }
            catch (Exception e)
            {
                _ = e.Message;
            }
        }

    }

}
