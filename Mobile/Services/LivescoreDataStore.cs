/*
 * Downloads flat lists of match records from the App.LivescoreApi results service and turns each
 * record into a LivescorePair with CreateLivescorePair. Pairs are filed into two dictionaries
 * keyed by sport, each holding one group per league name: DictionaryGrouped for every fetched pair
 * and DictionaryGroupedOnlyLive for a filtered subset. AllOnStart loads today and records the
 * highest change number in App.SPLIDLIvescore. PullOddsChanges then uses that number to fetch only
 * changed records, merge them by PID, drop inactive live pairs and refresh running minutes.
 * SelectedDatePairs loads another day and resets the number to 0, which stops incremental pulls.
 * The getters read the dictionaries and store the last selection in public fields.
 */
using Mobile.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Mobile.Services
{
    /// <summary>
    /// Keeps all state in instance fields, so callers must share one instance to see what the
    /// loaders filled in.
    /// </summary>
    public class LivescoreDataStore : IDataStoreLivescores
    {
        /// <summary>
        /// One client is created per store and reused for every request the loaders make.
        /// </summary>
        private HttpClient client;

        /// <summary>
        /// Scratch value for PullOddsChanges: each record's parsed CNO passes through it before
        /// being compared with App.SPLIDLIvescore.
        /// </summary>
        private int SPLID;

        /// <summary>
        /// Set by GetAllPairsBySelectedSport and GetAllPairsBySelectedSportOnlyLiveScore to their
        /// last dictionary lookup. If the sport was missing, it holds the default pair, whose Value
        /// is null.
        /// </summary>
        public KeyValuePair<int, ObservableCollection<Grouping<string, LivescorePair>>> KeyValueSelectedSportGrouped;

        //[FORMAT SporID / List <liga / List<parovi
        public Dictionary<int, ObservableCollection<Grouping<string, LivescorePair>>> DictionaryGrouped = new Dictionary<int, ObservableCollection<Grouping<string, LivescorePair>>>();
        /// <summary>
        /// Same shape as DictionaryGrouped, but it only receives the records that pass the filters
        /// in AllOnStart and PullOddsChanges. No loader clears it, so entries stay until
        /// PullOddsChanges removes inactive pairs.
        /// </summary>
        public Dictionary<int, ObservableCollection<Grouping<string, LivescorePair>>> DictionaryGroupedOnlyLive = new Dictionary<int, ObservableCollection<Grouping<string, LivescorePair>>>();

        //Klik na sport se puni i prikazuju parovi iz ove kolekcije
        public ObservableCollection<Grouping<string, LivescorePair>> LivescorePairsSelectedGrouped = new ObservableCollection<Grouping<string, LivescorePair>>();

        public ObservableCollection<LivescorePair> selectedLeagueLivescore = new ObservableCollection<LivescorePair>();
        public List<int> listIdsSports = new List<int>();

        private ObservableCollection<Sport> allLivescoreSportsIds = new ObservableCollection<Sport>();

        public LivescoreDataStore()
        {
            client = new HttpClient();
        }

        /// <summary>
        /// Copies the raw record into a display pair and works out two texts: ActualStatisInfo
        /// (minute or status code) and ActualCoefficcientOfWinOrSifra (the odds of the outcome the
        /// score currently shows). Record SID is the match status and becomes pair.SI. Record SPID
        /// becomes pair.SID, which is the dictionary key. int.Parse on KT1/KT2 throws on
        /// non-numeric scores. In the loaders, that exception ends in a false result.
        /// </summary>
        public static LivescorePair CreateLivescorePair(LiveScore livescore)
        {
            LivescorePair migratedPair = new LivescorePair();
            migratedPair.LID = livescore.L;

            // PID is left at its default when the record has none, so all such pairs compare equal
            // in AddOrUpdatePairBySport.
            if (livescore.PID != null)
                migratedPair.PID = Convert.ToInt32(livescore.PID);

            migratedPair.LeagueName = livescore.LN;
            migratedPair.SID = livescore.SPID;
            migratedPair.Host = livescore.T1;
            migratedPair.Visitor = livescore.T2;
            migratedPair.Kvota1 = livescore.T1K;
            migratedPair.KvotaX = livescore.T0K;
            migratedPair.Kvota2 = livescore.T02;
            migratedPair.HHT = livescore.HHT;
            migratedPair.HostResult = livescore.KT1;
            migratedPair.VisitorResult = livescore.KT2;
            migratedPair.ActualStatisInfo = livescore.SMK;
            migratedPair.BegginingTime = livescore.P;
            // Stamped with the local clock at conversion, so every fetch gives each pair a fresh
            // time even if nothing changed.
            migratedPair.TimeOfChange = DateTime.Now;
            migratedPair.SI = livescore.SID;
            migratedPair.PocetokFH = livescore.P2;
            migratedPair.PocetokSH = livescore.PP2;

            // Branch order matters: status 8 only maps to "IA" when SPID is non-zero. For SPID 0,
            // status 8 reaches the final else and leaves both texts empty. The "IA" and "HT"
            // branches leave the coefficient text unset.
            if (livescore.SPID != 0 && livescore.SID == 8)
            {
                migratedPair.ActualStatisInfo = "IA";
            }
            else if (livescore.SID == 2)
            {
                migratedPair.ActualStatisInfo = "HT";
            }
            else
            {
                //NA ZIVO
                if (livescore.SPID == 0 && (livescore.SID == 1 || livescore.SID == 3))
                {
                    // Running minute of the first half, counted from P2. Example: started 30.4
                    // minutes ago gives Convert.ToInt32 30, plus 1, shown as "31'". Past 51, "IA"
                    // is shown instead.
                    if (livescore.SID == 1)
                    { 
                        DateTime vreme = DateTime.Now;
                        TimeSpan razlika = vreme.Subtract(Convert.ToDateTime(livescore.P2));
                        Int32 MINUTI = Convert.ToInt32(razlika.TotalMinutes) + 1;
                        if (MINUTI > 51)
                        {
                            migratedPair.ActualStatisInfo = "IA";

                        }
                        else
                        {
                            migratedPair.ActualStatisInfo = MINUTI + "'";
                        }
                    }
                    // Second half counts from PP2 and adds 45. Example: 10 minutes after PP2 gives
                    // 10 + 1 + 45 = "56'". Past 100 it shows "IA".
                    if (livescore.SID == 3)
                    {
                        DateTime vreme = DateTime.Now;
                        TimeSpan razlika = vreme.Subtract(Convert.ToDateTime(livescore.PP2));
                        Int32 MINUTI = Convert.ToInt32(razlika.TotalMinutes) + 1 + 45;
                        if (MINUTI > 100)
                        {
                            migratedPair.ActualStatisInfo = "IA";
                        }
                        else
                        {
                            migratedPair.ActualStatisInfo = MINUTI + "'";
                        }
                    }

                    // Picks the odds matching the current score: home leading takes T1K, level
                    // takes T0K, visitor leading takes T02. Example: KT1 "2", KT2 "1" gives T1K.
                    if (int.Parse(livescore.KT1) > int.Parse(livescore.KT2))
                        migratedPair.ActualCoefficcientOfWinOrSifra = livescore.T1K.ToString();
                    else if (int.Parse(livescore.KT1) == int.Parse(livescore.KT2))
                        migratedPair.ActualCoefficcientOfWinOrSifra = livescore.T0K.ToString();
                    else
                        migratedPair.ActualCoefficcientOfWinOrSifra = livescore.T02.ToString();
                }
                else if (livescore.SPID == 7 && (livescore.SID == 1 || livescore.SID == 3))
                {
                    // For SPID 7, halves are labelled "FH"/"SH" with no minute count. The
                    // coefficient is chosen from the score as for SPID 0.
                    if (livescore.SID == 1)
                    {
                        migratedPair.ActualStatisInfo = "FH";
                    }
                    if (livescore.SID == 3)
                    {
                        migratedPair.ActualStatisInfo = "SH";
                    }

                    if (int.Parse(livescore.KT1) > int.Parse(livescore.KT2))
                        migratedPair.ActualCoefficcientOfWinOrSifra = livescore.T1K.ToString();
                    else if (int.Parse(livescore.KT1) == int.Parse(livescore.KT2))
                        migratedPair.ActualCoefficcientOfWinOrSifra = livescore.T0K.ToString();
                    else
                        migratedPair.ActualCoefficcientOfWinOrSifra = livescore.T02.ToString();
                }
                else if (livescore.SID == 4)
                {
                    migratedPair.ActualStatisInfo = "FT";
                    // Finished matches: missing odds show "-", and zero odds show "0.00" without
                    // looking at the score. Otherwise the score picks the odds as above.
                    if (livescore.T1K == null)
                    {
                        migratedPair.ActualCoefficcientOfWinOrSifra = "-";
                    }
                    else
                    {
                        if (livescore.T1K == 0)
                        {
                            migratedPair.ActualCoefficcientOfWinOrSifra = "0.00";
                        }
                        else
                        {
                            if (int.Parse(livescore.KT1) > int.Parse(livescore.KT2))
                                migratedPair.ActualCoefficcientOfWinOrSifra = livescore.T1K.ToString();
                            else if (int.Parse(livescore.KT1) == int.Parse(livescore.KT2))
                                migratedPair.ActualCoefficcientOfWinOrSifra = livescore.T0K.ToString();
                            else
                                migratedPair.ActualCoefficcientOfWinOrSifra = livescore.T02.ToString();
                        }
                    }
                }
                else if (livescore.SID == 0)
                {
                    // For status 0, the coefficient field shows the record's S value instead of
                    // odds, and the status shows the start time P as "HH:mm".
                    migratedPair.ActualCoefficcientOfWinOrSifra = $@"{livescore.S}";
                    migratedPair.ActualStatisInfo = $@"{livescore.P.ToString("HH:mm")}";
                }
                else if (livescore.SID == 5)
                {
                    migratedPair.ActualCoefficcientOfWinOrSifra = "";
                    migratedPair.ActualStatisInfo = "NO INFO";
                }
                else if (livescore.SID == 6)
                {
                    migratedPair.ActualCoefficcientOfWinOrSifra = "";
                    migratedPair.ActualStatisInfo = "ET";
                }
                else if (livescore.SID == 7)
                {
                    migratedPair.ActualCoefficcientOfWinOrSifra = "";
                    migratedPair.ActualStatisInfo = "OFF";
                }
                else if (livescore.SID == 9)
                {
                    migratedPair.ActualCoefficcientOfWinOrSifra = "";
                    migratedPair.ActualStatisInfo = "INT";
                }
                else
                {
                    // Any status not handled above, 8 included for SPID 0, clears both texts.
                    migratedPair.ActualCoefficcientOfWinOrSifra = "";
                    migratedPair.ActualStatisInfo = "";
                }
            }

            // Both lists are always created, so the checks below see empty lists rather than null
            // when no periods apply.
            migratedPair.HostAllPeriods = new List<string>();
            migratedPair.VisitorAllPeriods = new List<string>();

            // Sports 0, 1 and 7 keep only halftime scores. The SET period list is read only for
            // the other sports.
            if (livescore.SPID == 0 || livescore.SPID == 1 || livescore.SPID == 7)
            {
                migratedPair.HostHalftime = livescore.PT1;
                migratedPair.VisitorHalftime = livescore.PT2;
            }


            // SET is a comma-separated list of host:visitor scores. Example: "6:4, 3:6" gives host
            // ["6","3"] and visitor ["4","6"]. An entry without ':' makes index [1] throw.
            if (livescore.SPID != 0 && livescore.SPID != 1 && livescore.SPID != 7 && livescore.SET != null && livescore.SET != "")
            {
                List<string> periods = livescore.SET.Split(',').Select(s => s.Trim()).ToList();
                foreach (var pairPeriod in periods)
                {

                    string hostPeriod = pairPeriod.Split(':')[0].TrimStart();
                    migratedPair.HostAllPeriods.Add(hostPeriod);
                    string visitorPeriod = pairPeriod.Split(':')[1].TrimStart();
                    migratedPair.VisitorAllPeriods.Add(visitorPeriod);
                }
            }

            // Copies up to the first five periods into the fixed properties. Properties beyond the
            // available count keep their default values.
            if (migratedPair.HostAllPeriods != null && migratedPair.HostAllPeriods.Count() > 0)
            {
                migratedPair.HostFirstPeriod = migratedPair.HostAllPeriods[0];
                if (migratedPair.HostAllPeriods.Count() > 1)
                {
                    migratedPair.HostSecondPeriod = migratedPair.HostAllPeriods[1];
                }
                if (migratedPair.HostAllPeriods.Count() > 2)
                {
                    migratedPair.HostThirdPeriod = migratedPair.HostAllPeriods[2];
                }
                if (migratedPair.HostAllPeriods.Count() > 3)
                {
                    migratedPair.HostFourthPeriod = migratedPair.HostAllPeriods[3];
                }
                if (migratedPair.HostAllPeriods.Count() > 4)
                {
                    migratedPair.HostFifthPeriod = migratedPair.HostAllPeriods[4];
                }
            }

            if (migratedPair.VisitorAllPeriods != null && migratedPair.VisitorAllPeriods.Count() > 0)
            {
                migratedPair.VisitorFirstPeriod = migratedPair.VisitorAllPeriods[0];
                if (migratedPair.VisitorAllPeriods.Count() > 1)
                {
                    migratedPair.VisitorSecondPeriod = migratedPair.VisitorAllPeriods[1];
                }
                if (migratedPair.HostAllPeriods.Count() > 2)
                {
                    migratedPair.VisitorThirdPeriod = migratedPair.VisitorAllPeriods[2];
                }
                if (migratedPair.VisitorAllPeriods.Count() > 3)
                {
                    migratedPair.VisitorFourthPeriod = migratedPair.VisitorAllPeriods[3];
                }
                if (migratedPair.HostAllPeriods.Count() > 4)
                {
                    migratedPair.VisitorFifthPeriod = migratedPair.VisitorAllPeriods[4];
                }
            }


            // Red-card counts are only copied when positive. At zero the text properties are not
            // set.
            if (livescore.CT1 > 0)
            {
                migratedPair.HostRedCard = livescore.CT1.ToString();
            }
            if (livescore.CT2 > 0)
            {
                migratedPair.VisitorRedCard = livescore.CT2.ToString();
            }
            return migratedPair;
        }



        /// <summary>
        /// Loads all results for one date into a new DictionaryGrouped. The live dictionary is not
        /// touched. Returns false on any network, HTTP, parse or conversion error. Work done before
        /// the error stays in place, including the reset change number.
        /// </summary>
        public async Task<bool> SelectedDatePairs(DateTime date)
        {
            try
            {

                // The service takes the date as month/day/year. The invariant culture keeps '/' as
                // the separator whatever the device's culture is.
                string datum = date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

               
                //For all events

                HttpResponseMessage response = await client.GetAsync($"{App.LivescoreApi}/Results/GetAllFlatSkr?DatumParovi={datum}");
                // A non-success status throws here, and the catch below turns that into a false
                // result.
                response.EnsureSuccessStatusCode();

                string jsonResponse = await response.Content.ReadAsStringAsync();
                ObservableCollection<LiveScore> livescores = JsonConvert.DeserializeObject<ObservableCollection<LiveScore>>(jsonResponse);


                // Replaces the dictionary object instead of clearing it. Any caller still holding
                // the old dictionary keeps the previous date's data.
                DictionaryGrouped = new Dictionary<int, ObservableCollection<Grouping<string, LivescorePair>>>();
                // Another date's results take no changes: with the cursor at 0 PullOddsChanges
                // fetches nothing until AllOnStart loads today again.
                App.SPLIDLIvescore = 0;
                //Groupiraj po sportovi
                foreach (var s in livescores)
                {
                    LivescorePair ativeLivescorePair = CreateLivescorePair(s);

                    if (DictionaryGrouped.TryGetValue(ativeLivescorePair.SID, out ObservableCollection<Grouping<string, LivescorePair>> pairsBySport))
                    {
                        AddOrUpdatePairBySport(ativeLivescorePair, pairsBySport);
                    }
                    else
                    {
                        pairsBySport = new ObservableCollection<Grouping<string, LivescorePair>>();
                        AddOrUpdatePairBySport(ativeLivescorePair, pairsBySport);
                        DictionaryGrouped.Add(ativeLivescorePair.SID, pairsBySport);
                    }
                }

            }
            catch (Exception ex)
            {
                // All exceptions are swallowed. The caller only learns that the load failed, not
                // why.
                return false;
            }

            return true;
        }




        /// <summary>
        /// Loads today's results into both dictionaries and raises App.SPLIDLIvescore to the
        /// largest CNO seen. PullOddsChanges depends on that number. Returns false on any error,
        /// leaving whatever was filled before it.
        /// </summary>
        public async Task<bool> AllOnStart()
        {
            try
            {
                
                IEnumerable<LiveScore> liveScoreFilteredEvents;
                string datum = DateTime.Today.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
               
                HttpResponseMessage response = await client.GetAsync($"{App.LivescoreApi}/Results/GetAllFlatSkr?DatumParovi={datum}");
                response.EnsureSuccessStatusCode();

                string jsonResponse = await response.Content.ReadAsStringAsync();
                ObservableCollection<LiveScore> livescores = JsonConvert.DeserializeObject<ObservableCollection<LiveScore>>(jsonResponse);
                // Keeps today's matches whose status is not 4, 0 or 7. The query is lazy and only
                // runs in the second loop.
                liveScoreFilteredEvents = livescores.Where(x => x.SID != 4 && x.SID != 0 && x.SID != 7 && x.P.Date == DateTime.Now.Date);

                // Cleared in place, so references to this dictionary stay valid. The live
                // dictionary is not cleared; its pairs are updated or added by PID.
                DictionaryGrouped.Clear();
                //Groupiraj po sportovi
                foreach (var s in livescores)
                {
                    LivescorePair ativeLivescorePair = CreateLivescorePair(s);

                    if (DictionaryGrouped.TryGetValue(ativeLivescorePair.SID, out ObservableCollection<Grouping<string, LivescorePair>> pairsBySport))
                    {
                        AddOrUpdatePairBySport(ativeLivescorePair, pairsBySport);
                    }
                    else
                    {
                        pairsBySport = new ObservableCollection<Grouping<string, LivescorePair>>();
                        AddOrUpdatePairBySport(ativeLivescorePair, pairsBySport);
                        DictionaryGrouped.Add(ativeLivescorePair.SID, pairsBySport);
                    }


                    // Blank, missing and "0" change numbers are ignored. The others only raise the
                    // stored number, so it never decreases here. A non-numeric CNO throws and the
                    // method returns false.
                    if(s.CNO != "0" && s.CNO != null && s.CNO != "" && s.CNO != "0")
                    {
                        Int32 changeNO = Convert.ToInt32(s.CNO);
                        if (changeNO > App.SPLIDLIvescore) App.SPLIDLIvescore = changeNO;
                    }

                }

                // These pairs are built again from the same records, so the live dictionary holds
                // separate objects from DictionaryGrouped.
                foreach (var s in liveScoreFilteredEvents)
                {
                    LivescorePair ativeLivescorePair = CreateLivescorePair(s);

                    if (DictionaryGroupedOnlyLive.TryGetValue(ativeLivescorePair.SID, out ObservableCollection<Grouping<string, LivescorePair>> pairsBySport))
                    {
                        AddOrUpdatePairBySport(ativeLivescorePair, pairsBySport);
                    }
                    else
                    {
                        pairsBySport = new ObservableCollection<Grouping<string, LivescorePair>>();
                        AddOrUpdatePairBySport(ativeLivescorePair, pairsBySport);
                        DictionaryGroupedOnlyLive.Add(ativeLivescorePair.SID, pairsBySport);
                    }
                }

            }
            catch (Exception ex)
            {
                
                return false;
            }

            return true;
        }



        /// <summary>
        /// Upserts one pair: it finds or creates the group whose key is the pair's league name. A
        /// pair with the same PID in that group is replaced in place, keeping its position;
        /// otherwise the pair is appended. The league name must match exactly, including case, or a
        /// second group is created.
        /// </summary>
        private static void AddOrUpdatePairBySport(LivescorePair ativeLivescorePair, ObservableCollection<Grouping<string, LivescorePair>> pairsBySport)
        {
            var group = pairsBySport.FirstOrDefault(x => x.Key == ativeLivescorePair.LeagueName);

            if (group == null)
            {
                group = new Grouping<string, LivescorePair>(ativeLivescorePair.LeagueName, new List<LivescorePair>());
                pairsBySport.Add(group);
            }
            //Ama ako e parot za update treba da se spodeli taa grupa
            var pairForUpdate = group.FirstOrDefault(par => par.PID == ativeLivescorePair.PID);
            if (pairForUpdate == null)
            {
                group.Add(ativeLivescorePair);
            }
            else
            {
                // The old object is swapped out, so anyone still holding it no longer sees later
                // updates.
                var index = group.IndexOf(pairForUpdate);
                group[index] = ativeLivescorePair;
            }
        }


        /// <summary>
        /// Asks the service for changes since App.SPLIDLIvescore and merges them into both
        /// dictionaries. Nothing is fetched while that number is still 0, so AllOnStart must have
        /// recorded one first. Unlike the loaders, errors reach the caller.
        /// </summary>
        public async Task<bool> PullOddsChanges()
        {
            // With the number at 0 nothing is fetched, and the method still returns true.
            if (App.SPLIDLIvescore != 0)
                {

                // The service returns only the records changed after this number, and those are
                // merged over the existing pairs.
                HttpResponseMessage response = await client.GetAsync($"{App.LivescoreApi}/Results/GetAllFlatSkr?ChangeNO={App.SPLIDLIvescore.ToString()}");
                response.EnsureSuccessStatusCode();

                    string jsonResponse = await response.Content.ReadAsStringAsync();
                    ObservableCollection<LiveScore> livescores = JsonConvert.DeserializeObject<ObservableCollection<LiveScore>>(jsonResponse);
               
                // The live filter differs from AllOnStart: it excludes status 9 as well as 0 and
                // 7, lets finished status 4 through, and does not check the date.
                var liveScoreFilteredEvents = livescores.Where(x => x.SID != 0 && x.SID != 7 && x.SID != 9);

                // Every changed record also updates DictionaryGrouped, creating sport entries and
                // league groups as needed.
                foreach (var s in livescores)
                {
                    LivescorePair migratedPair = LivescoreDataStore.CreateLivescorePair(s);

                    if (DictionaryGrouped.TryGetValue(migratedPair.SID, out ObservableCollection<Grouping<string, LivescorePair>> pairsBySport))
                    {
                        AddOrUpdatePairBySport(migratedPair, pairsBySport);
                    }
                    else
                    {
                        pairsBySport = new ObservableCollection<Grouping<string, LivescorePair>>();
                        AddOrUpdatePairBySport(migratedPair, pairsBySport);
                        DictionaryGrouped.Add(migratedPair.SID, pairsBySport);
                    }

                    if (s.CNO != null && s.CNO != "")
                    {
                        SPLID = Convert.ToInt32(s.CNO);
                        // The change number only moves forward, to the largest CNO of all the
                        // changed records (the live ones below included); empty values are skipped.
                        if (SPLID > App.SPLIDLIvescore) App.SPLIDLIvescore = SPLID;
                    }

                }
                
                
                // Lazy sequence over the fetched list, so it adds to the live dictionary only
                // after the full dictionary has been updated.
                foreach (var livescoreEvent in liveScoreFilteredEvents)
                {
                    LivescorePair migratedPair = LivescoreDataStore.CreateLivescorePair(livescoreEvent);

                    if (DictionaryGroupedOnlyLive.TryGetValue(migratedPair.SID, out ObservableCollection<Grouping<string, LivescorePair>> pairsBySport))
                    {
                        AddOrUpdatePairBySport(migratedPair, pairsBySport);
                    }
                    else
                    {
                        pairsBySport = new ObservableCollection<Grouping<string, LivescorePair>>();
                        AddOrUpdatePairBySport(migratedPair, pairsBySport);
                        DictionaryGroupedOnlyLive.Add(migratedPair.SID, pairsBySport);
                    }
                }

                //Remove Invisible parovi
                foreach (var pair in DictionaryGroupedOnlyLive.SelectMany(x => x.Value.SelectMany(z => z.Where(v => !v.IsActive))).ToList())
                {
                    // The ToList above snapshots the inactive pairs, so removing them here does
                    // not change a sequence that is still being enumerated.
                    var sportPairs = DictionaryGroupedOnlyLive[pair.SID];

                    var ligaPairs = sportPairs.FirstOrDefault(x => x.Key == pair.LeagueName);
                    // The pair is found in its own league group by the same SID and league name
                    // under which it was added.
                    ligaPairs.Remove(pair);

                    // Empty league groups, and then empty sport entries, are removed too. A sport
                    // whose pairs all turn inactive disappears from the live dictionary.
                    if (!ligaPairs.Any())
                        sportPairs.Remove(ligaPairs);
                    if (!sportPairs.Any())
                        DictionaryGroupedOnlyLive.Remove(pair.SID);

                }
                // Both sequences are lazy and re-evaluated in the loops below. They select SID
                // 0 matches in SI 1 or SI 3, so their minutes can be refreshed
                // without a new fetch.
                var liveEvents = DictionaryGroupedOnlyLive.SelectMany(x => x.Value.SelectMany(z => z.Where(v => v.SID == 0 && (v.SI == 1 || v.SI == 3))));
                var groupedEvents = DictionaryGrouped.SelectMany(x => x.Value.SelectMany(z => z.Where(v => v.SID == 0 && (v.SI == 1 || v.SI == 3))));

                //novo minuti

                foreach (var ev in liveEvents)
                {
                    // Same minute rule as CreateLivescorePair, applied to stored pairs. It only
                    // changes ActualStatisInfo, so enumerating the lazy sequence while assigning
                    // is allowed.
                    if (ev.SI == 1 || ev.SI == 3)
                    {
                        if (ev.SI == 1)
                        {

                            // Example: PocetokFH 40 minutes ago gives 41'. At 51 minutes or more,
                            // the text becomes "IA".
                            DateTime vreme = DateTime.Now;
                            TimeSpan razlika = vreme.Subtract(Convert.ToDateTime(ev.PocetokFH));
                            Int32 MINUTI = Convert.ToInt32(razlika.TotalMinutes) + 1;
                            if (MINUTI > 51)
                            {
                                ev.ActualStatisInfo = "IA";

                            }
                            else
                            {
                                ev.ActualStatisInfo = MINUTI + "'";
                            }

                            
                        }
                        if (ev.SI == 3)
                        {
                            DateTime vreme = DateTime.Now;
                            TimeSpan razlika = vreme.Subtract(Convert.ToDateTime(ev.PocetokSH));
                            Int32 MINUTI = Convert.ToInt32(razlika.TotalMinutes) + 1 + 45;

                            if (MINUTI > 100)
                            {
                                ev.ActualStatisInfo = "IA";

                            }
                            else
                            {
                                ev.ActualStatisInfo = MINUTI + "'";
                            }
                            
                        }
                    }
                }

                // Repeated for DictionaryGrouped because its pairs are separate objects from the
                // live dictionary's pairs.
                foreach (var evTwo in groupedEvents)
                {
                    if (evTwo.SI == 1 || evTwo.SI == 3)
                    {
                        if (evTwo.SI == 1)
                        {
                            DateTime vreme = DateTime.Now;
                            TimeSpan razlika = vreme.Subtract(Convert.ToDateTime(evTwo.PocetokFH));
                            Int32 MINUTI = Convert.ToInt32(razlika.TotalMinutes) + 1;

                            if (MINUTI > 51)
                            {
                                evTwo.ActualStatisInfo = "IA";

                            }
                            else
                            {
                                evTwo.ActualStatisInfo = MINUTI + "'";
                            }
                        }
                        if (evTwo.SI == 3)
                        {
                            DateTime vreme = DateTime.Now;
                            TimeSpan razlika = vreme.Subtract(Convert.ToDateTime(evTwo.PocetokSH));
                            // Example: PocetokSH 20 minutes ago gives 20 + 1 + 45 = 66'. Above 100
                            // it shows "IA".
                            Int32 MINUTI = Convert.ToInt32(razlika.TotalMinutes) + 1 + 45;

                            if (MINUTI > 100)
                            {
                                evTwo.ActualStatisInfo = "IA";

                            }
                            else
                            {
                                evTwo.ActualStatisInfo = MINUTI + "'";
                            }

                            
                        }
                    }
                }


            }
            // Reached whether or not a fetch happened. Exceptions from the request or parsing
            // propagate instead of producing false.
            return true;
        }

        

        /// <summary>
        /// Builds one LivescoreLeague per league group of the sport, sorted by name. The sport must
        /// be a key in DictionaryGrouped: otherwise Value is null and the foreach throws
        /// NullReferenceException.
        /// </summary>
        public IEnumerable<LivescoreLeague> GetAllLeaguesNameForSelectedSport(int selectedSport)
        {
            var selectedSportEntry = DictionaryGrouped.FirstOrDefault(x => x.Key == selectedSport);
                            

            var ListPairsBySelectedSport = selectedSportEntry.Value;

            var allLeaguesForSelectedSport = new List<LivescoreLeague>();
            foreach (var timovi in ListPairsBySelectedSport)
            {
                LivescoreLeague liga = new LivescoreLeague();
                liga.SID = selectedSport;
                liga.LeagueName = timovi.Key;
                allLeaguesForSelectedSport.Add(liga);
            }

            // Example: groups "Serie A" and "Bundesliga" come back as Bundesliga, then Serie A.
            return allLeaguesForSelectedSport.OrderBy(x => x.LeagueName).ToList();
        }


        /// <summary>
        /// Returns a new collection of the sport's league groups, ordered by league name. The
        /// groups themselves are the ones in DictionaryGrouped, so later per-pair upserts show
        /// through, but leagues added later do not.
        /// </summary>
        public ObservableCollection<Grouping<string, LivescorePair>> GetAllPairsBySelectedSport(int selectedSport)
        {

             // FirstOrDefault on a dictionary gives the default pair when the key is missing,
             // which is why Value is tested rather than the pair.
             KeyValueSelectedSportGrouped = DictionaryGrouped.FirstOrDefault(x => x.Key == selectedSport);

            if (KeyValueSelectedSportGrouped.Value != null)
            {
                // Groups are ordered by their first pair's LeagueName, which equals the group key
                // because AddOrUpdatePairBySport files pairs by that name.
                LivescorePairsSelectedGrouped = new ObservableCollection<Grouping<string, LivescorePair>>(KeyValueSelectedSportGrouped.Value.OrderBy(l => l.Select(x => x.LeagueName).FirstOrDefault()));
            }

            // For an unknown sport, the collection from the previous call is returned unchanged;
            // before any hit, that is the initial empty collection.
            return LivescorePairsSelectedGrouped;

        }
        /// <summary>
        /// Looks up one league group of one sport in DictionaryGrouped.
        /// </summary>
        public ObservableCollection<LivescorePair> GetAllPairsByLeague(string selectedLeague, int selectedSport)
        {
                // Yields null for an unknown league. For an unknown sport, Value is null, and the
                // second FirstOrDefault throws ArgumentNullException.
                return DictionaryGrouped
              .FirstOrDefault(x => x.Key == selectedSport).Value
              .FirstOrDefault(z => z.Key == selectedLeague);
        }

        /// <summary>
        /// Lists the sports present in DictionaryGrouped in ascending ID order, with names from
        /// App.Broker in App.Language.
        /// </summary>
        public IEnumerable<Sport> GetAllSports()
        {
            List<int> SportsIds = new List<int>();
            foreach (var sport in DictionaryGrouped)
            {
                SportsIds.Add(sport.Key);
            }
            // Dictionary keys are already unique, so Distinct leaves the count unchanged. Sort
            // gives ascending order, for example 7, 0, 3 becomes 0, 3, 7.
            var sortedSportIds = SportsIds.Distinct().ToList();
            sortedSportIds.Sort();

            var sports = new List<Sport>();
            foreach (var item in sortedSportIds)
            {
                Sport s = new Sport();
                s.SID = item;
                s.SN = App.Broker.GetSportNaziv(item, App.Language);
                sports.Add(s);
            }
            return sports;
        }

        /// <summary>
        /// Unlike GetAllPairsBySelectedSport, this hands out the live dictionary's own collection,
        /// not a copy. Removals that PullOddsChanges makes in it are visible to the caller.
        /// </summary>
        public ObservableCollection<Grouping<string, LivescorePair>> GetAllPairsBySelectedSportOnlyLiveScore(int selectedSport)
        {
            KeyValueSelectedSportGrouped = DictionaryGroupedOnlyLive.FirstOrDefault(x => x.Key == selectedSport);

            if (KeyValueSelectedSportGrouped.Value != null)
            {
                // If PullOddsChanges later removes this sport entirely, new live pairs for it go
                // into a fresh collection, and the one returned here stops being updated.
                LivescorePairsSelectedGrouped = KeyValueSelectedSportGrouped.Value;

                return LivescorePairsSelectedGrouped;

            }

            // An unknown sport gives null here, not the previous selection, and the two public
            // selection fields keep the values set by the earlier call.
            return null;
        }
    }
}
