/*
 * Refreshes the odds of live pairs on the current ticket from a remote API each time a
 * "stopwatchCall" message arrives while AllowApiCall is set. The constructor's subscription
 * gathers the PIDs of live pairs from TicketSelectedDataViewModel.TiketJsStatic.tiketParovi and
 * hands them to PullPairsChanges. That method fetches the pairs' current state, rewrites each
 * pair's K1, K2 and K3 in place, and flags pairs whose odds fell. It then sends a
 * "HasLiveOddsChanges" message whose presence and payload depend on the App flags
 * PrifakjamPogolemiKvoti and PrifakjamPromenetiKvoti. The ticket list is static shared state, so
 * the pairs edited here are the same objects other code reads.
 */
using Mobile.LiveModels;
using Mobile.ViewModels;
using MobileCommon;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mobile.Services
{
    public class LiveOddsByPairsService : IDataGetAll<LivePair>
    {
        HttpClient client;

        /// <summary>
        /// Static, so one value is shared by every instance, and it is sent as the SLID query
        /// parameter of each request.
        /// </summary>
        public static int SLID;

        /// <summary>
        /// Set to false in the constructor, so stopwatch messages trigger no request until other
        /// code sets it.
        /// </summary>
        public bool AllowApiCall;

        public Task<IEnumerable<LivePair>> GetAllItems()
        {
            throw new NotImplementedException();
        }
        public ObservableCollection<LivePair> LiveParoviByParIds = new ObservableCollection<LivePair>();

        public LiveOddsByPairsService()
        {
            client = new HttpClient();

            AllowApiCall = false;

            // Registers this instance as subscriber, so the callback runs for every
            // "stopwatchCall" message sent with a string argument.
            MessagingCenter.Subscribe<string>(this, "stopwatchCall", async (obj) =>
            {
                if (AllowApiCall)
                {
                    var liveparids = TicketSelectedDataViewModel.TiketJsStatic.tiketParovi.Where(tp => tp.IsLive).Select(tp => tp.PID).ToList();

                    // Skipping the call when no pair is live means PullPairsChanges always gets a
                    // non-empty list, so its joined string always has a trailing comma to strip.
                    if (liveparids.Count() != 0)
                    {
                        await PullPairsChanges(liveparids);
                    }
                }
            });
        }

        public Task<LivePair> GetItem()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Returns false when the item or its H part is null, and true otherwise.
        /// </summary>
        private bool IsValidRoot(Root item)
        {
            if (item == null || item.H == null) return false;

            return true;

        }

        public async Task PullPairsChanges(List<int> parIds)
        {
            try
            {
                var parIdsString = "";

                foreach (var parId in parIds)
                {
                    parIdsString += parId + ",";
                }

                // Removes the final comma, so the list [12, 34] becomes "12,34" instead of
                // "12,34,".
                parIdsString = parIdsString.Remove(parIdsString.Length - 1);

                var parigran = await client.GetAsync(App.LiveOddsByPairsApi + "/api/LiveOdds/GetByParIDs?SLID=" + SLID + "&parids=" + parIdsString);
                // A non-success status throws here and lands in the catch below, which leaves the
                // ticket unchanged for that tick.
                parigran.EnsureSuccessStatusCode();

                var parigranTsonString = await parigran.Content.ReadAsStringAsync();
                // Parsed as dynamic, so each item's members are resolved at run time. The code
                // expects H to carry PID and ES, and M to hold markets with B, MS and S.
                dynamic parigranJson = Newtonsoft.Json.JsonConvert.DeserializeObject(parigranTsonString);

                foreach (var item in parigranJson)
                {
                    int LPID = item.H.PID;

                    // Items whose PID matches no ticket pair are ignored.
                    TiketParoviJSMin livePair = (TicketSelectedDataViewModel.TiketJsStatic.tiketParovi.FirstOrDefault(p => p.PID == LPID));

                    if (livePair != null)
                    {
                        // Any status other than "O" zeroes the odds. K2 and K3 are zeroed only
                        // when present, so an absent slot stays empty.
                        if (item.H.ES != "O")
                        {
                            livePair.K1 = "0";
                            if (!String.IsNullOrEmpty(livePair.K2)) livePair.K2 = "0";
                            if (!String.IsNullOrEmpty(livePair.K3)) livePair.K3 = "0";
                        }
                        else
                        {
                            // IsDropped is reset on every open update, so it reflects only the
                            // latest comparison.
                            livePair.IsDropped = false;
                            bool isKoefAssigned = false;
                            // An empty K2 or K3 counts as already assigned, so a slot the pair
                            // lacks is never filled and never blocks the early break.
                            bool isKoefXAssigned = string.IsNullOrEmpty(livePair.K2);
                            bool isKoefKAssigned = string.IsNullOrEmpty(livePair.K3);

                            foreach (var sodrzina in item.M)
                            {
                                // B is the market's line value, taken as 0 when missing. It must
                                // equal the pair's G1, G2 or G3 for that slot to match.
                                decimal B = sodrzina.B == null ? 0 : sodrzina.B;
                                string betString = sodrzina.MS;

                                if (sodrzina.MS == "OPEN")
                                {
                                    foreach (var bet in sodrzina.S)
                                    {
                                        int tipId = bet.N;

                                        // Each slot takes only the first selection matching both
                                        // tip ID and line. For example, K1 "1.85" against bet.O
                                        // 1.70 gives 1.85 > 1.70, so the pair is flagged as
                                        // dropped before K1 becomes 1.70. A rise leaves the flag
                                        // false.
                                        if (!isKoefAssigned && livePair.T1ID == tipId && livePair.G1 == B)
                                        {
                                            // K1 is parsed with the invariant culture, so a dot is
                                            // the decimal separator whatever the device locale.
                                            var liveKoeficienti = Convert.ToDecimal(livePair.K1, CultureInfo.InvariantCulture);
                                            decimal apiKoeficient = bet.O;
                                            if (liveKoeficienti > apiKoeficient)
                                            {
                                                livePair.IsDropped = true;
                                            }
                                            livePair.K1 = bet.O;
                                            isKoefAssigned = true;
                                        }
                                        if (!isKoefXAssigned && livePair.T2ID == tipId && livePair.G2 == B)
                                        {
                                            var liveKoeficienti = Convert.ToDecimal(livePair.K2, CultureInfo.InvariantCulture);
                                            decimal apiKoeficient = bet.O;
                                            if (liveKoeficienti > apiKoeficient)
                                            {
                                                livePair.IsDropped = true;
                                            }
                                            livePair.K2 = bet.O;
                                            isKoefXAssigned = true;
                                        }
                                        if (!isKoefKAssigned && livePair.T3ID == tipId && livePair.G3 == B)
                                        {
                                            var liveKoeficienti = Convert.ToDecimal(livePair.K3, CultureInfo.InvariantCulture);
                                            decimal apiKoeficient = bet.O;
                                            if (liveKoeficienti > apiKoeficient)
                                            {
                                                livePair.IsDropped = true;
                                            }
                                            livePair.K3 = bet.O;
                                            isKoefKAssigned = true;
                                        }
                                    }
                                }
                                // Stops scanning markets once all present slots have been filled.
                                // A market that is not OPEN fills nothing; the slots it leaves
                                // unfilled are zeroed after the loop.
                                if ((isKoefAssigned && isKoefXAssigned && isKoefKAssigned)) break;
                            }


                            // K1 is zeroed whenever it went unmatched, while K2 and K3 are zeroed
                            // only when present.
                            if (!isKoefAssigned)
                            {
                                livePair.K1 = "0";
                            }
                            if (!isKoefXAssigned && !string.IsNullOrEmpty(livePair.K2))
                            {
                                livePair.K2 = "0";
                            }
                            if (!isKoefKAssigned && !string.IsNullOrEmpty(livePair.K3))
                            {
                                livePair.K3 = "0";
                            }
                        }
                    }
                }

                // What is sent depends on the two App flags. When PrifakjamPogolemiKvoti is false,
                // any pair with IsUploadVisible false triggers a true message. When only
                // PrifakjamPogolemiKvoti is set, only such pairs that also dropped trigger a false
                // message. With both flags set, no message is sent.
                if (!App.PrifakjamPogolemiKvoti && !App.PrifakjamPromenetiKvoti)
                {
                    if (TicketSelectedDataViewModel.TiketJsStatic.tiketParovi.Where(p => (!p.IsUploadVisible)).Count() != 0)
                    {
                        MessagingCenter.Send(this, "HasLiveOddsChanges", true);
                    }
                }
                else if (!App.PrifakjamPogolemiKvoti && App.PrifakjamPromenetiKvoti)
                {
                    if (TicketSelectedDataViewModel.TiketJsStatic.tiketParovi.Where(p => (!p.IsUploadVisible)).Count() != 0)
                    {
                        MessagingCenter.Send(this, "HasLiveOddsChanges", true);
                    }
                }
                else if (App.PrifakjamPogolemiKvoti && !App.PrifakjamPromenetiKvoti)
                {
                    bool promena = TicketSelectedDataViewModel.TiketJsStatic.tiketParovi.Where(p => (!p.IsUploadVisible && p.IsDropped)).Count() != 0;
                    if (promena)
                    {
                        MessagingCenter.Send(this, "HasLiveOddsChanges", false);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
