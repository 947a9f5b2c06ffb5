/*
 * Polls a live-match feed over HTTP and keeps an in-memory model of live matches, keyed by sport
 * and then grouped by league. PullChanges requests the feed with App.SLID appended to the URL and
 * raises App.SLID to the highest Slid received. It turns each valid root into a LivePair through
 * CreateLivePair and marks the user's stored selections on it. It then merges the pair into
 * DictionaryBySportPairsGrouped through AddOrUpdateLivePair, which replaces an existing entry in
 * place and carries its previous odds forward for colouring. Inactive pairs are then pruned, and
 * LivesportsSportIDs is rebuilt from the sorted sport keys when they change, with MessagingCenter
 * notifications sent on App.STOPWATCH_CALL.
 */
using MobileCommon.Helpers;
using Mobile.Helpers;
using Mobile.Enums;
using Mobile.LiveModels;
using Mobile.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mobile.Services
{
    public class LiveMatchesBySportService : IDataGetAllLiveMatchesBySport<LivePair>
    {
        /// <summary>
        /// Created once in the constructor and reused for every PullChanges call.
        /// </summary>
        public HttpClient client;
        List<int> sportIdsSeen = new List<int>();
        public Dictionary<int, ObservableCollection<LivePair>> DictionaryBySportPairs = new Dictionary<int, ObservableCollection<LivePair>>();
        /// <summary>
        /// Sport id maps to that sport's league groups, each keyed by LigaNaziv; within a group a
        /// ParId appears at most once, because AddOrUpdatePairBySport replaces rather than appends
        /// on a matching ParId.
        /// </summary>
        public Dictionary<int, ObservableCollection<Grouping<string, LivePair>>> DictionaryBySportPairsGrouped = new Dictionary<int, ObservableCollection<Grouping<string, LivePair>>>();
        /// <summary>
        /// Sports shown in the menu, in ascending SID order; PullChanges rebuilds it only when the
        /// set of sport keys changes.
        /// </summary>
        public ObservableCollection<LiveSport> LivesportsSportIDs = new ObservableCollection<LiveSport>();
        /// <summary>
        /// Sorted snapshot of the keys of DictionaryBySportPairsGrouped, rebuilt on every
        /// successful pull.
        /// </summary>
        public List<int> LN = new List<int>();
        /// <summary>
        /// Holds the pair built most recently; both CreateLivePair and PullChanges assign it.
        /// </summary>
        public LivePair lp = new LivePair();

        public LiveMatchesBySportService()
        {
            client = new HttpClient();
        }

        public async Task<bool> PullChanges()
        {
            try
            {
                var response = await client.GetAsync(App.LiveAllMatchesApi + App.SLID.ToString());
                // A non-success status throws here, and the catch returns false before any
                // collection is touched.
                response.EnsureSuccessStatusCode();

                var content = await response.Content.ReadAsStringAsync();
                // A null result makes OrderBy below throw ArgumentNullException, which also ends
                // in false.
                var rootLivePairs = JsonConvert.DeserializeObject<IEnumerable<Root>>(content);

                var tipovi = await App.database.GetAllSelectedTips();

                // OrderBy is lazy and runs when the loop enumerates it; leagues first created
                // during one pull are added to their sport in alphabetical order, while leagues
                // already present keep their place.
                var sortedLiveList = rootLivePairs.OrderBy(x => x.H.LigaNaziv);

                // An empty feed returns false without pruning or touching the sport list.
                if (rootLivePairs.Count() != 0)
                {
                    foreach (var item in sortedLiveList)
                    {
                        if (IsValidRoot(item))
                        {
                            if (item.H.Slid > App.SLID)
                            {
                                App.SLID = item.H.Slid;
                            }

                            lp = CreateLivePair(item);

                            // Only tip ids 1, 2 and 10 are marked. Tipovi is null unless the odds
                            // were open (StatusOdd 0), and when it exists CreateLivePair always
                            // fills all three ids, so FirstOrDefault finds each one.
                            foreach (var selected in tipovi)
                            {
                                if (lp.Tipovi != null)
                                {
                                    if (lp.ParId == selected.ParId && 1 == selected.TipId)
                                    {
                                        lp.Tipovi.FirstOrDefault(x => x.TID == 1).IsSelected = true;
                                    }

                                    if (lp.ParId == selected.ParId && 2 == selected.TipId)
                                    {
                                        lp.Tipovi.FirstOrDefault(x => x.TID == 2).IsSelected = true;
                                    }

                                    if (lp.ParId == selected.ParId && 10 == selected.TipId)
                                    {
                                        lp.Tipovi.FirstOrDefault(x => x.TID == 10).IsSelected = true;
                                    }
                                }
                            }

                            // An inactive pair is still merged when its ParId is already stored,
                            // so the stored copy is replaced by the inactive one and then removed
                            // by the pruning below.
                            if (lp.IsActive || DictionaryBySportPairsGrouped.Values.Any(g => g.Any(z => z.Any(v => v.ParId == lp.ParId))))
                            {
                                AddOrUpdateLivePair(lp);
                            }
                        }
                    }

                    // ToList materialises the inactive pairs first, so the groups can be modified
                    // in the loop without changing a collection that is being enumerated.
                    List<LivePair> allOldpairs = DictionaryBySportPairsGrouped.SelectMany(x => x.Value.SelectMany(z => z.Where(v => !v.IsActive))).ToList();

                    foreach (var pair in allOldpairs)
                    {
                        // The key exists because the pair was stored under its own SportId by
                        // AddOrUpdateLivePair.
                        ObservableCollection<Grouping<string, LivePair>> pairsSportToRemove = DictionaryBySportPairsGrouped[pair.SportId];
                        Grouping<string, LivePair> ligaGroupToRemove = pairsSportToRemove.FirstOrDefault(x => x.Key == pair.LigaNaziv);

                        ligaGroupToRemove.Remove(pair);

                        // Empty league groups and then empty sports are dropped, so the dictionary
                        // keys list only sports that still have pairs.
                        if (!ligaGroupToRemove.Any())
                        {
                            pairsSportToRemove.Remove(ligaGroupToRemove);
                        }

                        if (!pairsSportToRemove.Any())
                        {
                            DictionaryBySportPairsGrouped.Remove(pair.SportId);
                        }
                    }

                    // Snapshot of the menu's current order, compared against the new keys below.
                    int[] arrayInLivesportsSportIDs = new int[LivesportsSportIDs.Count()];
                    for (int i = 0; i < LivesportsSportIDs.Count(); i++)
                    {
                        arrayInLivesportsSportIDs[i] = LivesportsSportIDs[i].SID;
                    }

                    LN.Clear();
                    foreach (KeyValuePair<int, ObservableCollection<Grouping<string, LivePair>>> kvp in DictionaryBySportPairsGrouped)
                    {
                        LN.Add(kvp.Key);
                    }
                    // Sorting makes the comparison independent of dictionary order; for example,
                    // keys {5, 1} become [1, 5].
                    LN.Sort();

                    int[] arrayInDictionaryGroups = new int[LN.Count()];
                    for (int i = 0; i < LN.Count(); i++)
                    {
                        arrayInDictionaryGroups[i] = LN[i];
                    }

                    // SequenceEqual is order-sensitive, and the menu is always built from sorted
                    // LN, so this differs only when the set of sports changed; for example, menu
                    // [1, 5] against keys [1, 5, 7] causes a rebuild.
                    if (!arrayInLivesportsSportIDs.SequenceEqual(arrayInDictionaryGroups))
                    {
                        LivesportsSportIDs.Clear();

                        foreach (var sportId in LN)
                        {
                            // For sport 7 the icon path is App.ThemePrefix followed by
                            // "HorizontalMenu_2_7.png".
                            LivesportsSportIDs.Add(new LiveSport()
                            {
                                SID = sportId,
                                SN = FromShortSportToIntSportID.ConvertIntToSportName(sportId),
                                SportIcon = App.ThemePrefix + "HorizontalMenu_2_" + sportId.ToString() + ".png"
                            });
                        }

                        // Payload "0" is sent after the sport list is rebuilt; "1" is sent below
                        // when the selected sport changes.
                        MessagingCenter.Send("0", App.STOPWATCH_CALL);
                    }

                    // If the selected sport is gone, the first sport in the list is selected. With
                    // no sports left, FirstOrDefault returns null and reading SID throws, so the
                    // method returns false even though the dictionaries have already been updated.
                    if (LivesportsSportIDs.FirstOrDefault(x => x.SID == App.SelectedSportLiveMatch) == null)
                    {
                        App.SelectedSportLiveMatch = LivesportsSportIDs.FirstOrDefault().SID;

                        MessagingCenter.Send("1", App.STOPWATCH_CALL);
                    }

                    // True only when the feed was non-empty and every step above completed.
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// A missing sport gets a new collection that is filled before it is inserted into the
        /// dictionary.
        /// </summary>
        private void AddOrUpdateLivePair(LivePair activeLivePair)
        {
            if (DictionaryBySportPairsGrouped.TryGetValue(activeLivePair.SportId, out ObservableCollection<Grouping<string, LivePair>> pairsBySport))
            {
                AddOrUpdatePairBySport(activeLivePair, pairsBySport);
            }
            else
            {
                var newPairsBySport = new ObservableCollection<Grouping<string, LivePair>>();
                AddOrUpdatePairBySport(activeLivePair, newPairsBySport);
                DictionaryBySportPairsGrouped.Add(activeLivePair.SportId, newPairsBySport);
            }
        }

        private static void AddOrUpdatePairBySport(LivePair ativeLivePair, ObservableCollection<Grouping<string, LivePair>> pairsBySport)
        {
            // League groups are matched by LigaNaziv and created on first use.
            var gr = pairsBySport.FirstOrDefault(x => x.Key == ativeLivePair.LigaNaziv);

            if (gr == null)
            {
                gr = new Grouping<string, LivePair>(ativeLivePair.LigaNaziv, new List<LivePair>());
                pairsBySport.Add(gr);
            }

            var currentItem = gr.FirstOrDefault(par => par.ParId == ativeLivePair.ParId);

            if (currentItem == null)
            {
                gr.Add(ativeLivePair);
            }
            else
            {
                // Replacing at the same index keeps the match's position in its league.
                var index = gr.IndexOf(currentItem);

                // The previous pair's New odds become this pair's Old odds, so the colours compare
                // previous and current values; for example, previous 1.80 and current 1.95 are
                // passed as Old 1.80 and New 1.95.
                ativeLivePair.CoefficientOneOld = currentItem.CoefficientOneNew;
                ativeLivePair.CoefficientTwoOld = currentItem.CoefficientTwoNew;
                ativeLivePair.CoefficientThreeOld = currentItem.CoefficientThreeNew;

                ativeLivePair.CoefficcientOneTextColor = currentItem.CoefficcientOneTextColor;
                ativeLivePair.CoefficcientTwoTextColor = currentItem.CoefficcientTwoTextColor;
                ativeLivePair.CoefficcientThreeTextColor = currentItem.CoefficcientThreeTextColor;

                SetTextColorToCoefficcient(ativeLivePair);

                gr[index] = ativeLivePair;
            }
        }

        /// <summary>
        /// Each of the three colours comes from SetColorOlderAndNew on that coefficient's Old and
        /// New values; the same instance is returned.
        /// </summary>
        private static LivePair SetTextColorToCoefficcient(LivePair activeLivePair)
        {
            activeLivePair.CoefficcientOneTextColor = (Color)SetColorForCoefficcient.SetColorOlderAndNew(activeLivePair.CoefficientOneOld, activeLivePair.CoefficientOneNew);
            activeLivePair.CoefficcientTwoTextColor = (Color)SetColorForCoefficcient.SetColorOlderAndNew(activeLivePair.CoefficientTwoOld, activeLivePair.CoefficientTwoNew);
            activeLivePair.CoefficcientThreeTextColor = (Color)SetColorForCoefficcient.SetColorOlderAndNew(activeLivePair.CoefficientThreeOld, activeLivePair.CoefficientThreeNew);

            return activeLivePair;
        }

        /// <summary>
        /// Builds a LivePair from one feed root. It also stores the pair in the lp field and adds
        /// its sport id to sportIdsSeen on every call.
        /// </summary>
        private LivePair CreateLivePair(Root item)
        {
            try
            {
                // A new instance on each call keeps pairs that are already stored in the groups
                // from being altered through the lp field.
                lp = new LivePair();

                // White is the colour for a first insert; colours are recomputed only when an
                // existing pair is replaced.
                lp.CoefficcientOneTextColor = Color.White;
                lp.CoefficcientTwoTextColor = Color.White;
                lp.CoefficcientThreeTextColor = Color.White;

                lp.ParId = item.H.Pid;
                lp.PocetokDate = Convert.ToDateTime(item.H.Pocetok);
                lp.ParNaziv = item.H.ParNaziv;
                lp.Host = item.H.Host;
                lp.Visitor = item.H.Visitor;
                lp.LigaNaziv = item.H.LigaNaziv;
                lp.Sifra = item.H.Sifra;
                lp.SportId = item.H.SportID;

                // This writes the sport id back into the feed's P object; a null P throws here,
                // and the catch returns a blank pair.
                item.P.SportId = lp.SportId;

                // Only status 0 builds odds and Tipovi below. The codes C, A, S and US give 1, or
                // 2 when the period is "F"; any other code gives 2.
                if (item.H.Es == "O")
                {
                    lp.StatusOdd = 0;
                }
                else if (item.H.Es == "C" || item.H.Es == "A" || item.H.Es == "S" || item.H.Es == "US")
                {
                    if (item.P.N == "F")
                    {
                        lp.StatusOdd = 2;
                    }
                    else
                    {
                        lp.StatusOdd = 1;
                    }
                }
                else
                {
                    lp.StatusOdd = 2;
                }

                if (item.R != null)
                {
                    lp.ResultSetHost = item.R.ResultSetHost;
                    lp.ResultSetVisitor = item.R.ResultSetVisitor;

                    lp.ResultGameHost = item.R.ResultGameHost;
                    lp.ResultGameVisitor = item.R.ResultGameVisitor;

                    if (item.H.S == "T")
                    {
                        // A "50" on either side of the point score becomes "A"; for example,
                        // "50-40" becomes "A-40". Only leading spaces are trimmed before the
                        // comparison.
                        if (item.R.P.Contains("50"))
                        {
                            var leftScore = item.R.P.Split(new Char[] { '-' })[0].TrimStart();
                            var rightScore = item.R.P.Split(new Char[] { '-' })[1].TrimStart();

                            if (leftScore == "50")
                            {
                                leftScore = "A";
                            }
                            if (rightScore == "50")
                            {
                                rightScore = "A";
                            }

                            var newLeftRightScore = leftScore + "-" + rightScore;

                            // The rewritten score is stored before ResultPointHost and
                            // ResultPointVisitor are copied below.
                            item.R.P = newLeftRightScore;
                        }

                        // A game score of exactly "6-6" marks a tie break, which changes the
                        // period label further down.
                        if (item.R.G == "6-6")
                        {
                            lp.IsTiebreak = true;
                        }
                    }

                    lp.ResultPointHost = item.R.ResultPointHost;
                    lp.ResultPointVisitor = item.R.ResultPointVisitor;
                }

                // Clock-based sports share this branch; red cards are copied only for "F".
                if (item.P != null && item.P.T != null
                    && (item.H.S == "F" || item.H.S == "FU" || item.H.S == "H"
                    || item.H.S == "WP" || item.H.S == "EF"))
                {
                    string minuteOfPlay = "";

                    if (item.P.N != null && item.P.T.M != null && item.P.T.S != null)
                    {
                        var mm = TimeSpan.FromMinutes(Convert.ToInt32(item.P.T.M));
                        var ss = TimeSpan.FromSeconds(Convert.ToInt32(item.P.T.S));

                        string strMinute = "";
                        // Below 60 minutes the total seconds are formatted as mm:ss; for example,
                        // M 23 and S 5 give 1385 s, or "23:05". From 60 minutes on, the raw
                        // numbers are joined instead, so M 75 and S 5 give "75:5", because mm
                        // would only show minutes 0 to 59.
                        if (Convert.ToInt32(item.P.T.M) < 60)
                        {
                            strMinute = TimeSpan.FromSeconds(Convert.ToInt32(item.P.T.M) * 60 + Convert.ToInt32(item.P.T.S)).ToString(@"mm\:ss");
                        }
                        else
                        {
                            string min = mm.TotalMinutes.ToString();
                            string sec = ss.TotalSeconds.ToString();
                            strMinute = min + ":" + sec;
                        }

                        minuteOfPlay = TimerTransformMinuteAndSecond.TransformTimerCaseFootball(item.P.N, strMinute);
                    }

                    if (item.H.S == "F")
                    {
                        lp.RedCardsHost = item.R.RedCardsHost;
                        lp.RedCardsVisitor = item.R.RedCardsVisitor;
                    }

                    lp.ActualMinuteOfPlay = minuteOfPlay;
                }

                if (item.P != null && item.P.T != null && item.H.S == "IH")
                {
                    string minuteOfPlay = "";

                    if (item.P.N != null && item.P.T.M != null && item.P.T.S != null)
                    {
                        // For example, M 12 and S 30 give 750 s, or "12:30".
                        string strMinute = TimeSpan.FromSeconds(Convert.ToInt32(item.P.T.M) * 60 + Convert.ToInt32(item.P.T.S)).ToString(@"mm\:ss");
                        minuteOfPlay = TimerTransformMinuteAndSecond.TransformTimerCaseIceHockey(item.P.N, strMinute);
                    }

                    lp.ActualMinuteOfPlay = minuteOfPlay;
                }

                if (item.P != null && item.P.T != null && (item.H.S == "B" || item.H.S == "AF"))
                {
                    string minuteOfPlay = "";

                    if (item.P.N != null && item.P.T.M != null && item.P.T.S != null)
                    {
                        string strMinute = TimeSpan.FromSeconds(Convert.ToInt32(item.P.T.M) * 60 + Convert.ToInt32(item.P.T.S)).ToString(@"mm\:ss");
                        minuteOfPlay = TimerTransformMinuteAndSecond.TransformTimerCaseBasketball(item.P.N, strMinute);
                    }

                    lp.ActualMinuteOfPlay = minuteOfPlay;
                }

                // For these sports the period label is the raw period, except that "F" becomes the
                // end-game text; a tennis tie break gets " Tie break" appended.
                if (item.P != null && item.P.N != null && (item.H.S == "T" || item.H.S == "TT" || item.H.S == "V"))
                {
                    if (item.P.N == "F")
                    {
                        lp.ActualPeriod = TranslationsStatic.EndGameTrans;
                    }
                    else
                    {
                        lp.ActualPeriod = item.P.N;

                        if (item.H.S == "T" && lp.IsTiebreak)
                        {
                            lp.ActualPeriod = item.P.N + " Tie break";
                        }
                    }
                }

                if (item.P != null && item.P.N != null && item.H.S == "BB")
                {
                    string resultNumber = item.P.N;
                    // Only the digits are kept; for example, "T3" gives "3 Inning".
                    string npStr = new string(resultNumber.Where(char.IsDigit).ToArray());

                    if (resultNumber == "F")
                    {
                        lp.ActualPeriod = TranslationsStatic.EndGameTrans;
                    }
                    else if (npStr != null)
                    {
                        lp.ActualPeriod = npStr + " Inning";
                    }
                    else
                    {
                        lp.ActualPeriod = item.P.N;
                    }
                }

                // IsFinished is set for every sport whose period is "F".
                if (item.P != null && item.P.N != null && item.P.N == "F")
                {
                    lp.IsFinished = true;
                }

                // Serve icons are copied only for Tennis, Volleyball and TableTennis.
                if (item.P != null && (lp.SportId == (int)EnumSport.Tennis || lp.SportId == (int)EnumSport.Volleyball || lp.SportId == (int)EnumSport.TableTennis))
                {
                    lp.HostServeIcon = item.P.HostServeIcon;
                    lp.VisitorServeIcon = item.P.VisitorServeIcon;
                }

                if (lp.StatusOdd == 0)
                {
                    // Selections from all markets marked "OPEN" are flattened into one array.
                    var arrayS = item.M?.Where(x => x.MS == "OPEN").SelectMany(m => m.S).ToArray();

                    lp.Tipovi = new List<LiveTipovi>();
                    // A "-" stays when no selection with that number is present.
                    lp.CoefficientOne = "-";
                    lp.CoefficientTwo = "-";
                    lp.CoefficientThree = "-";
                    foreach (var ss in arrayS)
                    {
                        switch (ss.N)
                        {
                            case 1:
                                lp.CoefficientOne = OddsFormatters.FormatQuote(ss.O, "");
                                lp.CoefficientOneNew = ss.O;
                                break;
                            case 2:
                                lp.CoefficientTwo = OddsFormatters.FormatQuote(ss.O, "");
                                lp.CoefficientTwoNew = ss.O;
                                break;
                            case 10:
                                lp.CoefficientThree = OddsFormatters.FormatQuote(ss.O, "");
                                lp.CoefficientThreeNew = ss.O;
                                break;

                            default:
                                break;
                        }
                    }

                    // All three tips (1, 2, 10) are always added, with K left at the coefficient's
                    // default when no selection matched; PullChanges relies on all three being
                    // present.
                    LiveTipovi tipOne = new LiveTipovi();
                    tipOne.PID = lp.ParId;
                    tipOne.TID = 1;
                    tipOne.K = lp.CoefficientOneNew;
                    lp.Tipovi.Add(tipOne);

                    LiveTipovi tipTwo = new LiveTipovi();
                    tipTwo.PID = lp.ParId;
                    tipTwo.TID = 2;
                    tipTwo.K = lp.CoefficientTwoNew;
                    lp.Tipovi.Add(tipTwo);

                    LiveTipovi tipThree = new LiveTipovi();
                    tipThree.PID = lp.ParId;
                    tipThree.TID = 10;
                    tipThree.K = lp.CoefficientThreeNew;
                    lp.Tipovi.Add(tipThree);
                }

                lp.TimeStampReceived = item.TimeStampReceived;

                // Reached only when the whole build succeeds.
                sportIdsSeen.Add(lp.SportId);

                return lp;
            }
            catch (Exception)
            {
            }

            // Any exception yields a blank LivePair, which PullChanges still passes to its merge
            // check.
            return new LivePair();
        }

        private bool IsValidRoot(Root item)
        {
            // Roots without a match id or match name, or whose period is "NSY", are skipped;
            // a root without a period object is not treated as "NSY".
            if (item == null || item.H == null || item.H.Pid == 0 || item.H.ParNaziv == null || item.P?.N == "NSY")
            {
                return false;
            }

            return true;
        }
    }
}
