/*
 * Turns one match of the live feed into LivePairMatchDetails and keeps its odds in step across
 * updates. CreateLivePair deserializes the JSON as a Root, maps it with CreateFromRoot and copies
 * the result into a fresh object, while AddOrUpdate merges such an object into the long-lived
 * LivePar. In both, odds are matched by TipId and Granica and are either updated in place or
 * appended; a group of odds with the same IgraWebId and Granica whose odds are all zero is removed
 * once the same game has an open odd at another border. AddOrUpdate also zeroes stored odds that
 * are absent from the update, and drops a closed group 1.5 minutes after its last change. When
 * odds are added or zeroed, or a closed group is found, a "LiveMatchChanges" message is sent
 * through MessagingCenter.
 */
using Mobile.Helpers;
using Mobile.LiveModels;
using Mobile.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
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
        /// <summary>
        /// The details object that AddOrUpdate merges into. Its odds keep their object identity
        /// across updates, since existing odds are changed in place and only new ones are appended.
        /// </summary>
        public LivePairMatchDetails LivePar;
        /// <summary>
        /// Scratch slot for the odd found by the TipId and Granica lookup. Being static, it is
        /// shared by every instance of the service.
        /// </summary>
        private static LiveOddMatchDetails oddTemp;
        private int ParId;
        /// <summary>
        /// Written by both CreateLivePair and AddOrUpdate with the latest status name: "Open",
        /// "Locked" or "Closed" when it comes from CreateFromRoot. It is static, so the last writer
        /// of any instance wins.
        /// </summary>
        public static string StatusNameTemp;

        /// <summary>
        /// Odds is created here so that AddOrUpdate can search and append to LivePar.Odds on its
        /// first call.
        /// </summary>
        public LiveMatchDetailsService()
        {
            LivePar = new();
            LivePar.Odds = new();
            client = new();
        }

        /// <summary>
        /// Builds a fresh details object from one feed message; rootLivePair must be a value whose
        /// ToString gives the Root JSON. Any failure while parsing or mapping is written to the
        /// debug output and yields null, so callers must handle a null result.
        /// </summary>
        private async Task<LivePairMatchDetails> CreateLivePair(object rootLivePair)
        {
            try
            {
                // The feed sends the match as a Root (H, P, R, S, M), read with the LiveModels
                // classes as the live list reads it, then turned into match details.
                rootLivePair = CreateFromRoot(JsonConvert.DeserializeObject<Root>(rootLivePair.ToString()));

                // Copies the mapped fields into a new object whose Odds start empty and are filled
                // by the loop below.
                LivePairMatchDetails LiveParTemp = new()
                {
                    ParNaziv = ((LivePairMatchDetails)rootLivePair).ParNaziv,
                    ActualMinuteOfPlay = ((LivePairMatchDetails)rootLivePair).ActualMinuteOfPlay,
                    Corners = ((LivePairMatchDetails)rootLivePair).Corners,
                    ResultsByPeriod = ((LivePairMatchDetails)rootLivePair).ResultsByPeriod,
                    AllPeriodsResult = ((LivePairMatchDetails)rootLivePair).AllPeriodsResult,
                    FirstHalfResult = ((LivePairMatchDetails)rootLivePair).FirstHalfResult,
                    RedCards = ((LivePairMatchDetails)rootLivePair).RedCards,
                    YellowCards = ((LivePairMatchDetails)rootLivePair).YellowCards,
                    SetResult = ((LivePairMatchDetails)rootLivePair).SetResult,
                    PointResult = ((LivePairMatchDetails)rootLivePair).PointResult,
                    ResultGameOrGoal = ((LivePairMatchDetails)rootLivePair).ResultGameOrGoal,
                    SportShort = ((LivePairMatchDetails)rootLivePair).SportShort,
                    IsBettingStatusOpen = ((LivePairMatchDetails)rootLivePair).IsBettingStatusOpen,
                    StatusName = ((LivePairMatchDetails)rootLivePair).StatusName,
                    HostServe = ((LivePairMatchDetails)rootLivePair).HostServe,
                    VisitorServe = ((LivePairMatchDetails)rootLivePair).VisitorServe,

                    ParId = ((LivePairMatchDetails)rootLivePair).ParId,
                    LigaNaziv = ((LivePairMatchDetails)rootLivePair).LigaNaziv,
                    Sifra = ((LivePairMatchDetails)rootLivePair).Sifra,
                    ActualPeriod = ((LivePairMatchDetails)rootLivePair).ActualPeriod,
                    Odds = new(),
                };
                StatusNameTemp = ((LivePairMatchDetails)rootLivePair).StatusName;

                // A match with no start time but with results already present gets a start time
                // one second in the past, so DatumNaPocetok is not left null for a running match.
                if (((LivePairMatchDetails)rootLivePair).DatumNaPocetok == null && (LiveParTemp.AllPeriodsResult != null || LiveParTemp.ResultsByPeriod != null))
                {
                    LiveParTemp.DatumNaPocetok = DateTime.Now.AddSeconds(-1);
                }
                else
                {
                    LiveParTemp.DatumNaPocetok = ((LivePairMatchDetails)rootLivePair).DatumNaPocetok;
                }

                bool IsUpdated = false;

                // The first odd for each TipId and Granica pair is appended. A later odd in the
                // same message with the same pair updates that appended odd instead of adding a
                // duplicate.
                foreach (var item in ((LivePairMatchDetails)rootLivePair).Odds)
                {

                    oddTemp = LiveParTemp.Odds.FirstOrDefault(t => t.TipId == item.TipId && t.Granica == item.Granica);

                    if (oddTemp != null)
                    {
                        // Update current object
                        oddTemp.TipOrderNumber = item.TipOrderNumber;

                        // An unchanged Kvota keeps the earlier LastChange. A changed one stamps
                        // the current time, and SetColorOlderAndNew picks the text color from the
                        // old and new values before Kvota is overwritten.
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
                        // New odds get the current time as LastChange, which starts their clock
                        // for the group-removal step below.
                        LiveParTemp.Odds.Add(item);
                        IsUpdated = true;
                    }
                }

                // Keys are TipId and Granica joined by a comma; for example, TipId 5 with no
                // border gives "5,0". An odd of LiveParTemp.Odds whose key is not in this list is
                // zeroed below.
                List<string> newTipIds = LiveParTemp.Odds.Select(t => t.TipId.ToString() + "," + t.Granica.ToString()).ToList();

                var missingOdds = LiveParTemp.Odds.Select((f, index) => new { TipIDGranica = f.TipId.ToString() + "," + f.Granica.ToString(), Index = index })
                           .Where(r => !newTipIds.Contains(r.TipIDGranica))
                           .Select(r => new
                           {
                               r.TipIDGranica,
                               r.Index
                           }).ToList();

                if (missingOdds.Count() != 0)
                {
                    foreach (var item in missingOdds)
                    {
                        // Only an odd that was still open gets a new LastChange, so an odd already
                        // at zero keeps the time it first closed.
                        if (LiveParTemp.Odds[item.Index].Kvota != 0.00M)
                            LiveParTemp.Odds[item.Index].LastChange = DateTime.Now;

                        LiveParTemp.Odds[item.Index].Kvota = 0.00M;
                    }
                    IsUpdated = true;
                }

                // Groups are the distinct IgraWebId and Granica pairs. This list is a snapshot of
                // values, so removing odds from Odds inside the loop does not disturb it.
                var groupKeys = LiveParTemp.Odds.Select(m => new
                {
                    m.IgraWebId,
                    m.Granica
                }).Distinct().ToList();

                foreach (var item in groupKeys.ToList())
                {
                    // matches is a lazy query, so each Count, Max and ToList below re-reads Odds
                    // as it stands at that moment.
                    var matches = LiveParTemp.Odds.Where(x => x.IgraWebId == item.IgraWebId && x.Granica == item.Granica);
                    var allClosed = matches.Count() == matches.Where(x => x.Kvota == 0.00M).Count();

                    // delay of remove
                    var hasOpenSibling = LiveParTemp.Odds.Where(x => x.IgraWebId == item.IgraWebId && x.Kvota != 0.00M).Select(x => x.IgraWebId.ToString() + "," + x.Granica.ToString()).Distinct().Count() > 0;
                    // allClosed holds when every odd of the group has Kvota 0. hasOpenSibling
                    // holds when the same IgraWebId has any nonzero odd, which for an all-zero
                    // group can only sit at another Granica. For example, IgraWebId 7 with Granica
                    // 2.5 all zero and Granica 3.5 open removes the 2.5 group.
                    if (allClosed && hasOpenSibling)
                    {
                        var lastDateTime = matches.Max(x => x.LastChange);
                        var timeMinus1half = DateTime.Now.AddMinutes(-1.5);

                        if (lastDateTime < timeMinus1half || hasOpenSibling)
                        {
                            // The ToList copy is taken before removing, because removing while
                            // enumerating the lazy query would change the collection it reads.
                            var toRemove = matches.ToList();
                            foreach (var t in toRemove)
                            {
                                var index = LiveParTemp.Odds.IndexOf(t);
                                LiveParTemp.Odds.RemoveAt(index);
                            }
                        }
                        // Set for every closed group that has an open sibling, which is also every
                        // group removed here.
                        IsUpdated = true;
                    }
                }

                if (IsUpdated)
                {
                    // Sent only when something was added or zeroed, or a group removed; a changed
                    // Kvota on an existing odd sends nothing on its own.
                    MessagingCenter.Send(this, "LiveMatchChanges");
                }

                return LiveParTemp;
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Merges livePair into LivePar in place: scalar fields are overwritten, odds are merged by
        /// TipId and Granica, and stored odds missing from livePair are zeroed and later dropped by
        /// the group step. Exceptions are swallowed, so a failure can leave LivePar partly merged
        /// with no message sent.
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
                LivePar.ActualPeriod = livePair.ActualPeriod;
                StatusNameTemp = livePair.StatusName;
                LivePar.DatumNaPocetok = livePair.DatumNaPocetok;

                // Existing odds are changed in place rather than replaced, so references to them
                // held elsewhere stay valid. An incoming odd whose Kvota is unchanged takes the
                // stored LastChange, so the group's delay is not restarted.
                foreach (var item in livePair.Odds)
                {
                    oddTemp = LivePar.Odds.FirstOrDefault(t => t.TipId == item.TipId && t.Granica == item.Granica);

                    if (oddTemp != null)
                    {
                        // Update current object
                        oddTemp.TipOrderNumber = item.TipOrderNumber;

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

                // Keys of the incoming update. Any stored odd whose TipId and Granica pair is
                // absent here is set to Kvota 0 below.
                List<string> newTipIds = livePair.Odds.Select(t => t.TipId.ToString() + "," + t.Granica.ToString()).ToList();

                // Indexes are taken before any removal, and the loop below changes only Kvota and
                // LastChange, so each index still points at its odd.
                var missingOdds = LivePar.Odds.Select((f, index) => new { TipIDGranica = f.TipId.ToString() + "," + f.Granica.ToString(), Index = index })
                           .Where(r => !newTipIds.Contains(r.TipIDGranica))
                           .ToList();

                if (missingOdds.Count() != 0)
                {
                    foreach (var item in missingOdds)
                    {
                        // Only an odd that was still open gets a new LastChange. One already at
                        // zero keeps the time it first closed, so the 1.5-minute window below runs
                        // from the first close, not from each update.
                        if (LivePar.Odds[item.Index].Kvota != 0.00M)
                            LivePar.Odds[item.Index].LastChange = DateTime.Now;

                        LivePar.Odds[item.Index].Kvota = 0.00M;
                    }
                    IsUpdated = true;
                }

                // One pass per distinct IgraWebId and Granica pair, over a list snapshot so that
                // Odds can shrink during the loop.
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
                    // Unlike in CreateLivePair, a closed group enters here whether or not the game
                    // has an open sibling, and the delay below decides whether it is removed.
                    if (allClosed)
                    {
                        var lastDateTime = matches.Max(x => x.LastChange);
                        var timeMinus1half = DateTime.Now.AddMinutes(-1.5);

                        // A closed group goes at once when the same game is open at another
                        // Granica; otherwise it goes only once its newest LastChange is more than
                        // 1.5 minutes old. For example, a group whose last odd closed at 10:00:00
                        // stays through an update at 10:01:20 and is removed at the first update
                        // after 10:01:30. The non-short-circuit | gives the same result as ||
                        // here.
                        if (lastDateTime < timeMinus1half | hasOpenSibling)
                        {
                            foreach (var t in matches.ToList())
                            {
                                var index = LivePar.Odds.IndexOf(t);
                                LivePar.Odds.RemoveAt(index);
                            }
                        }
                        // Set for every closed group, even one kept for the delay, so a message
                        // goes out on each update while such a group lingers.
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
                // The exception is discarded without logging, and the merge stops at the step
                // where it was thrown.
                _ = e.Message;
            }
        }

        /// <summary>
        /// Reads one match of the live feed (H header, P period and clock, R score, S score by
        /// period, M markets) into match details. Only open markets give odds; names and orders of
        /// games and tips come from the broker's offer data, as in the prematch details.
        /// </summary>
        private static LivePairMatchDetails CreateFromRoot(Root item)
        {
            // The header gives the identity of the match, and Es alone decides both the status
            // name and whether betting is open.
            LivePairMatchDetails details = new()
            {
                SportShort = item.H.S,
                ParId = item.H.Pid,
                Sifra = item.H.Sifra,
                ParNaziv = item.H.ParNaziv,
                LigaNaziv = item.H.LigaNaziv,
                // ES "O" is open; "S" and "US" are suspended while the match runs; anything else is closed.
                StatusName = item.H.Es == "O" ? "Open" : (item.H.Es == "S" || item.H.Es == "US") ? "Locked" : "Closed",
                IsBettingStatusOpen = item.H.Es == "O",
                Odds = new()
            };
            // A null start leaves DatumNaPocetok unset, which CreateLivePair may then fill when
            // results are present.
            if (item.H.Pocetok != null)
                details.DatumNaPocetok = Convert.ToDateTime(item.H.Pocetok);

            if (item.P != null)
            {
                // Period "F" is shown with the translated end-of-game text; other period codes
                // pass through unchanged.
                details.ActualPeriod = item.P.N == "F" ? TranslationsStatic.EndGameTrans : item.P.N;
                details.HostServe = item.P.S == "A";
                details.VisitorServe = item.P.S == "H";

                // The running clock, formatted per sport as the live list does.
                if (item.P.N != null && item.P.T != null && item.P.T.M != null && item.P.T.S != null)
                {
                    int minutes = Convert.ToInt32(item.P.T.M);
                    int seconds = Convert.ToInt32(item.P.T.S);
                    // Under 60 minutes the clock is padded as mm:ss; for example, 12 minutes and 5
                    // seconds gives "12:05". From 60 minutes on, the numbers are joined unpadded,
                    // so 75 and 5 gives "75:5".
                    string clock = minutes < 60 ? TimeSpan.FromSeconds(minutes * 60 + seconds).ToString(@"mm\:ss") : minutes + ":" + seconds;
                    // Sports not listed here leave ActualMinuteOfPlay unset. Each helper gets the
                    // period code along with the clock.
                    switch (item.H.S)
                    {
                        case "F":
                        case "FU":
                        case "H":
                        case "WP":
                        case "EF":
                            details.ActualMinuteOfPlay = TimerTransformMinuteAndSecond.TransformTimerCaseFootball(item.P.N, clock);
                            break;
                        case "IH":
                            details.ActualMinuteOfPlay = TimerTransformMinuteAndSecond.TransformTimerCaseIceHockey(item.P.N, clock);
                            break;
                        case "B":
                        case "AF":
                            details.ActualMinuteOfPlay = TimerTransformMinuteAndSecond.TransformTimerCaseBasketball(item.P.N, clock);
                            break;
                    }
                }
            }

            // When R is null, the score, card, set and point fields stay unset.
            if (item.R != null)
            {
                details.ResultGameOrGoal = item.R.G;
                details.Corners = item.R.C;
                details.YellowCards = item.R.Yc;
                details.RedCards = item.R.Rc;
                details.SetResult = item.R.S;
                details.PointResult = item.R.P;
            }

            if (item.S != null && item.S.Length > 0)
            {
                // The first element of S is taken as the first-half result. ResultsByPeriod gets
                // one entry per element, with its period taken from Pn.
                details.FirstHalfResult = item.S[0].G;
                details.ResultsByPeriod = new ObservableCollection<ResultPeriodHostVisitor>(item.S.Select(r => new ResultPeriodHostVisitor
                {
                    ResultHost = r.G,
                    ResultVisitor = r.G,
                    Period = r.Pn
                }));
            }

            // The numeric sport id is needed by GetIgraNazivDetail to name the game for this
            // sport.
            int sportId = FromShortSportToIntSportID.ConvertSportShortToInt(item.H.S);
            // Markets other than "OPEN" give no odds, so when AddOrUpdate merges the result, odds
            // stored for such a market count as missing and are zeroed. A null M or S counts as
            // empty.
            foreach (var market in (item.M ?? new M[0]).Where(m => m.MS == "OPEN"))
            {
                // B is the market's border (Granica), e.g. "2.5" for over/under 2.5; none means 0.
                decimal granica = string.IsNullOrEmpty(market.B) ? 0 : Convert.ToDecimal(market.B, CultureInfo.InvariantCulture);
                foreach (var s in market.S ?? new RootS[0])
                {
                    // The tip is looked up by TipId in the broker's list. When none matches, the
                    // odd is still added, with IgraWebId 0, the TipId as its name, order 0 and an
                    // empty game name.
                    Tip tip = App.Broker.tipovi.FirstOrDefault(t => t.TipId == s.N);
                    int igraWebId = tip?.IgraWebId ?? 0;
                    // Every odd built here carries OddStatus "OPEN", since only open markets reach
                    // this loop.
                    details.Odds.Add(new LiveOddMatchDetails
                    {
                        ParId = item.H.Pid,
                        TipId = s.N,
                        TipNaziv = tip?.Naziv ?? s.N.ToString(),
                        TipOrderNumber = tip?.OrderNumber ?? 0,
                        Kvota = s.O,
                        Granica = granica,
                        IgraWebId = igraWebId,
                        IgraWebNaziv = tip != null ? App.Broker.GetIgraNazivDetail(s.N, sportId, App.Language) : string.Empty,
                        IgraWebOrderNumber = tip != null ? App.Broker.GetIgraWebOrderNumber(s.N) ?? 0 : 0,
                        IgraWebGrupaId = App.Broker.GetIgriWebGrupaId(igraWebId) ?? 0,
                        OddStatus = market.MS,
                        // Keys read back by the grouping ("IgraWebId,Granica") and by the odd tap ("TipId,IgraWebId,Granica").
                        IgraWebIdGranica = igraWebId + "," + granica,
                        TipIgraGranica = s.N + "," + igraWebId + "," + granica.ToString(CultureInfo.InvariantCulture)
                    });
                }
            }

            return details;
        }

    }

}
