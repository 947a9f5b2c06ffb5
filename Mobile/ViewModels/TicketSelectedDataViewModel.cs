/*
 * Keeps one shared bet slip in static state and edits, checks, prices and submits it.
 * InitializeTicketStaticObject creates the slip. AddOrRemoveFromTicketList then toggles an odd: it
 * adds or drops the odd's pair, copies up to three odds into the pair's numbered slots and
 * regroups system pairs. UpdateTicketInitialValues then recounts the pairs and rebuilds the system
 * string. IsOddSelectable tells the UI whether another odd may be picked for a pair. Calculate and
 * Upload both convert the slip through Map, adjust or check the stake against the App settings,
 * call the data store and leave their outcome in TicketClaculateRes or TicketUploadRes.
 */
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using MobileCommon;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class TicketSelectedDataViewModel : BaseViewModel
    {
        internal static readonly IEnumerable<object> SelectedParData;

        /// <summary>
        /// Each access asks DependencyService for the implementation; nothing is cached here.
        /// </summary>
        public static IDataStoreCalculateUpload DataStore => DependencyService.Get<IDataStoreCalculateUpload>();

        /// <summary>
        /// The slip that every static method reads and edits; only IsOddSelectable copes with it
        /// being null, the others dereference it directly.
        /// </summary>
        public static MobileCommon.TiketJSMin TiketJsStatic { get; set; }
        /// <summary>
        /// Outcome of the last Calculate; it is an empty result when the slip had no pairs.
        /// </summary>
        public static TiketCalculateResult TicketClaculateRes { get; set; }

        /// <summary>
        /// Outcome of the last Upload; it is replaced with a fresh result at the start of each
        /// call.
        /// </summary>
        public static TiketUploadResult TicketUploadRes { get; set; }

        /// <summary>
        /// Returns false for a known odd of zero or less, and true when there is no slip or the
        /// pair is not on it yet. A pair holds at most three odds: below three any odd is
        /// selectable, and at three only an odd already on the pair is, so that it can still be
        /// deselected.
        /// </summary>
        public static bool IsOddSelectable(int selectedParId, int selectedTipId, decimal? selectedGranica, decimal? kvota)
        {
            if (kvota != null && kvota <= 0.00m)
            {
                return false;
            }

            TiketParoviJSMin pair;

            if (TiketJsStatic != null)
            {
                pair = TiketJsStatic.tiketParovi.FirstOrDefault(p => p.PID == selectedParId);
                if (pair == null)
                    return true;
            }
            else
                return true;

            // With no limit the match is on tip id alone; for example, a pair holding tips 1, 2
            // and 3 accepts tip 2 and refuses tip 4.
            if (selectedGranica == null || selectedGranica == 0)
            {
                List<int> parOdds = pair.tipoviTemp.Select(x => Convert.ToInt32(x.TID)).ToList();
                if (pair != null)
                {
                    if (pair.tipoviTemp.Count() < 3 || parOdds.Contains(selectedTipId))
                        return true;
                }

                return false;
            }

            // With a limit the key is the tip id plus the invariant limit text, as AddOddInPair
            // stores it, so tip 5 at limit 2.5 looks for "5,2.5".
            List<string> parOddsSG = pair.tipoviTemp.Select(x => x.TID + "," + x.G).ToList();
            bool is3odd = pair.tipoviTemp.Count() < 3;
            if (pair != null)
            {
                if (is3odd || parOddsSG.Contains(selectedTipId + "," + selectedGranica?.ToString(CultureInfo.InvariantCulture)))
                    return true;
            }

            return false;
        }
        /// <summary>
        /// Starts a new empty slip with a fresh uuid, stake 1 and bet type 1, replacing any slip
        /// held before.
        /// </summary>
        public static void InitializeTicketStaticObject()
        {
            TiketJsStatic = new MobileCommon.TiketJSMin();

            TiketJsStatic.betType = 1;
            TiketJsStatic.AuthorizationToken = "-200";
            TiketJsStatic.Sis = "";
            TiketJsStatic.Fiks = 0;
            TiketJsStatic.tiketParovi = new System.Collections.ObjectModel.ObservableCollection<TiketParoviJSMin>();
            TiketJsStatic.Uplata = 1;
            TiketJsStatic.uuid = Guid.NewGuid().ToString();
            TiketJsStatic.BrPar = 0;
            TiketJsStatic.lng = App.Language;
        }

        /// <summary>
        /// Adds a pair with no odds and system number 0, placed so that pairs with system number 0
        /// stay ahead of system pairs. When the first pair has system number 0, the new pair goes
        /// just after the last such pair; otherwise it goes to index 0. For example, system numbers
        /// [0, 0, 2] put it at index 2, and [2, 2] put it at index 0.
        /// </summary>
        private static void AddPair(string parNaziv, int sifra, int parId, string leagueName, DateTime beginingTime, string isLive)
        {
            TiketParoviJSMin par = new TiketParoviJSMin();

            par.PN = parNaziv;
            par.PID = parId;
            par.Sifra = sifra.ToString();
            par.LN = leagueName;
            par.DI = beginingTime;
            par.SystemNumber = 0;
            par.tipoviTemp = new List<TipoviTempOrderList>();
            // Only the text "1" marks the pair as live.
            par.IsLive = isLive == "1";


            TiketParoviJSMin firstParOnTicket = TiketJsStatic.tiketParovi.FirstOrDefault();
            int indexAfterNsPairs = -1;

            if (firstParOnTicket != null && firstParOnTicket.SystemNumber == 0)
            {
                indexAfterNsPairs = TiketJsStatic.tiketParovi.IndexOf(TiketJsStatic.tiketParovi.Last(p => p.SystemNumber == 0));
            }

            TiketJsStatic.tiketParovi.Insert(indexAfterNsPairs + 1, par);
        }
        private static void RemovePair(int parId)
        {
            TiketParoviJSMin parToRemove = TiketJsStatic.tiketParovi.FirstOrDefault(tp => tp.PID == parId);
            TiketJsStatic.tiketParovi.Remove(parToRemove);
        }
        /// <summary>
        /// Appends an odd to the pair with this PID, storing the limit and the odd as invariant
        /// text so that '.' is the decimal separator; the pair must already be on the slip.
        /// </summary>
        private static void AddOddInPair(decimal granica, decimal kvota, int tipId, string igraNaziv, int tezOrder, string tipPecati, int parId)
        {
            TiketJsStatic.tiketParovi.FirstOrDefault(p => p.PID == parId).tipoviTemp.Add(new TipoviTempOrderList
            {
                G = granica.ToString(CultureInfo.InvariantCulture),
                IN = igraNaziv,
                K = Convert.ToString(kvota, CultureInfo.InvariantCulture),
                T = tezOrder,
                TID = Convert.ToString(tipId),
                TP = tipPecati
            });
        }
        /// <summary>
        /// Drops every odd of the pair that has this tip id and a limit numerically equal to
        /// granica, parsing the stored limit text back with the invariant culture.
        /// </summary>
        private static void RemoveOddFromPair(int parId, int tipId, decimal granica)
        {
            TiketJsStatic.tiketParovi.FirstOrDefault(p => p.PID == parId).tipoviTemp
                .RemoveAll(x => Convert.ToInt32(x.TID) == tipId && Convert.ToDecimal(x.G, CultureInfo.InvariantCulture) == granica);
        }
        /// <summary>
        /// Toggles one odd on the slip. The pair is created if it is absent. The odd is added when
        /// the tip is marked selected and its key is not yet on the pair, and removed in every
        /// other case. Granica must have a value, as both branches read Granica.Value.
        /// </summary>
        public static void AddOrRemoveFromTicketList(TipMin selectedTip)
        {
            var parsIds = TiketJsStatic.tiketParovi.Select(p => p.PID).ToList();

            if (parsIds.Count() == 0 || !parsIds.Contains(selectedTip.ParId))
            {
                AddPair(selectedTip.ParNaziv, selectedTip.Sifra, selectedTip.ParId, selectedTip.LeagueName, selectedTip.BegginingTime, selectedTip.isLive);
            }

            // This is the pair's own list, so the add or remove below shows up in it without being
            // read again.
            List<TipoviTempOrderList> pairTipoviTemp = TiketJsStatic.tiketParovi.FirstOrDefault(p => p.PID == selectedTip.ParId).tipoviTemp;

            List<string> pairOddsIds = pairTipoviTemp.Select(t => t.TID + "," + t.G).ToList();

            // The key uses the invariant text of the limit, as the stored limits do.
            if (selectedTip.isTipSelected && !pairOddsIds.Contains(selectedTip.TipId.ToString() + "," + selectedTip.Granica?.ToString(CultureInfo.InvariantCulture)))
            {
                AddOddInPair(selectedTip.Granica.Value, selectedTip.Kvota, selectedTip.TipId, selectedTip.IgraNaziv, selectedTip.TezOrder, selectedTip.TipPecati, selectedTip.ParId);
            }
            else
            {
                RemoveOddFromPair(selectedTip.ParId, selectedTip.TipId, selectedTip.Granica.Value);
            }

            // Read before the pair may be removed below, because the regrouping needs its old
            // system number.
            int systemNumberOfSelOdd = TiketJsStatic.tiketParovi.First(tp => tp.PID == selectedTip.ParId).SystemNumber;
            bool selectedOddHasSN = systemNumberOfSelOdd != 0;

            // A pair left with no odds is taken off the slip.
            if (pairTipoviTemp == null || pairTipoviTemp.Count() == 0)
            {
                RemovePair(selectedTip.ParId);
            }
            else
            {
                int pairTipoviTempCount = pairTipoviTemp.Count();
                TiketParoviJSMin currentTicketPair = TiketJsStatic.tiketParovi.FirstOrDefault(p => p.PID == selectedTip.ParId);

                // Odds are copied into slots 1 to 3 in list order, and each block clears the slots
                // after it, so slots beyond the current count end up empty. Example: after the
                // second of three odds is removed, slot 2 takes the former third odd and slot 3 is
                // cleared.
                if (pairTipoviTempCount >= 1)
                {
                    currentTicketPair.T1ID = Convert.ToInt32(pairTipoviTemp[0].TID);
                    currentTicketPair.K1 = pairTipoviTemp[0].K;
                    currentTicketPair.G1 = Convert.ToDecimal(pairTipoviTemp[0].G, CultureInfo.InvariantCulture);
                    currentTicketPair.IN1 = pairTipoviTemp[0].IN;
                    currentTicketPair.TP1 = pairTipoviTemp[0].TP;
                    currentTicketPair.T2ID = 0;
                    currentTicketPair.K2 = null;
                    currentTicketPair.G2 = 0.00m;
                    currentTicketPair.IN2 = null;
                    currentTicketPair.TP2 = "";
                    currentTicketPair.T2 = "";
                    currentTicketPair.T3ID = 0;
                    currentTicketPair.K3 = null;
                    currentTicketPair.G3 = 0.00m;
                    currentTicketPair.IN3 = null;
                    currentTicketPair.TP3 = "";
                    currentTicketPair.T3 = "";
                    currentTicketPair.K1Initial = pairTipoviTemp[0].K;
                    currentTicketPair.K2Initial = null;
                    currentTicketPair.K3Initial = null;
                }

                if (pairTipoviTempCount >= 2)
                {
                    currentTicketPair.T2ID = Convert.ToInt32(pairTipoviTemp[1].TID);
                    currentTicketPair.K2 = pairTipoviTemp[1].K;
                    currentTicketPair.G2 = Convert.ToDecimal(pairTipoviTemp[1].G, CultureInfo.InvariantCulture);
                    currentTicketPair.IN2 = pairTipoviTemp[1].IN;
                    currentTicketPair.TP2 = pairTipoviTemp[1].TP;
                    currentTicketPair.T3ID = 0;
                    currentTicketPair.K3 = null;
                    currentTicketPair.G3 = Convert.ToDecimal(0);
                    currentTicketPair.IN3 = null;
                    currentTicketPair.TP3 = null;
                    currentTicketPair.T3 = "";
                    currentTicketPair.K2Initial = pairTipoviTemp[1].K;
                    currentTicketPair.K3Initial = null;
                }
                if (pairTipoviTempCount == 3)
                {
                    currentTicketPair.T3ID = Convert.ToInt32(pairTipoviTemp[2].TID);
                    // The initial odd goes first: the K3 setter compares with it and, as the last
                    // odd set, decides IsUploadVisible.
                    currentTicketPair.K3Initial = pairTipoviTemp[2].K;
                    currentTicketPair.K3 = pairTipoviTemp[2].K;
                    currentTicketPair.G3 = Convert.ToDecimal(pairTipoviTemp[2].G, CultureInfo.InvariantCulture);
                    currentTicketPair.IN3 = pairTipoviTemp[2].IN;
                    currentTicketPair.TP3 = pairTipoviTemp[2].TP;
                }


            }

            // When the removed pair belonged to a system, that system is broken up. Each remaining
            // pair of the system gets system number 0 and is moved, in its current order, right
            // after the last pair that already had 0. Example: in [A:0, B:2, C:2, D:2], removing D
            // leaves B and C at 0 at indexes 1 and 2.
            if (selectedOddHasSN)
            {
                if (pairTipoviTemp == null || pairTipoviTemp.Count() == 0)
                {
                    List<TiketParoviJSMin> pairsWithSysNr = TiketJsStatic.tiketParovi.Where(p => p.SystemNumber == systemNumberOfSelOdd).ToList();
                    int indexAfterNsPairs = -1;
                    TiketParoviJSMin lastNonSysPair = TiketJsStatic.tiketParovi.Where(pt => pt.SystemNumber == 0).LastOrDefault();

                    if (lastNonSysPair != null)
                    {
                        indexAfterNsPairs = TiketJsStatic.tiketParovi.IndexOf(lastNonSysPair);
                    }

                    foreach (TiketParoviJSMin tp in pairsWithSysNr)
                    {
                        tp.SystemNumber = 0;
                        int currentIndex = TiketJsStatic.tiketParovi.IndexOf(tp);
                        TiketJsStatic.tiketParovi.Move(currentIndex, indexAfterNsPairs + 1);
                        indexAfterNsPairs++;
                    }
                }
            }

            // Counts and the system string are recomputed after every toggle.
            UpdateTicketInitialValues();
        }
        /// <summary>
        /// The argument is matched against pair ids, so the whole pair with that PID is removed
        /// together with its odds.
        /// </summary>
        public static void RemoveFromTicketList(int tipId)
        {
            RemovePair(tipId);
            UpdateTicketInitialValues();
        }

        /// <summary>
        /// BrPar counts all pairs and Fiks counts those with system number 0. Sis joins the
        /// SystemStr of each system header pair, each followed by '#', so headers X and Y give
        /// "X#Y#". With no system Sis is an empty string, which Calculate and Upload read as no
        /// system.
        /// </summary>
        public static void UpdateTicketInitialValues()
        {
            TiketJsStatic.BrPar = TiketJsStatic.tiketParovi.Count();

            TiketJsStatic.Fiks = TiketJsStatic.tiketParovi.Where(x => x.SystemNumber == 0).Count();

            List<TiketParoviJSMin> imaSistem = TiketJsStatic.tiketParovi.Where(x => x.SystemNumber != 0 && x.IsHeader).ToList();

            TiketJsStatic.Sis = "";

            foreach (TiketParoviJSMin sysSelPar in imaSistem)
            {
                TiketJsStatic.Sis += sysSelPar.SystemStr + "#";
            }
        }
        /// <summary>
        /// Builds the wire model from the slip and adds the two App acceptance flags. For each
        /// pair, slot 1 always comes from the first odd, while slots 2 and 3 are filled only when a
        /// second or third odd exists and are empty strings otherwise. Tip ids come from the odd
        /// list, odds and limits from the numbered slots. Each TID value is Sifra, '-' and the tip
        /// id, and L is "1" for a live pair.
        /// </summary>
        private static TiketJS Map()
        {
            TiketJS tjs = new TiketJS
            {
                AuthorizationToken = TiketJsStatic.AuthorizationToken,
                betType = TiketJsStatic.betType,
                Sis = TiketJsStatic.Sis,
                Fiks = TiketJsStatic.Fiks,
                tiketParovi = new List<TiketParoviJS>(),
                Uplata = TiketJsStatic.Uplata,
                uuid = TiketJsStatic.uuid,
                BrPar = TiketJsStatic.BrPar,
                lng = TiketJsStatic.lng,
                VaucherID = TiketJsStatic.vaucherID,
                PrifakjamPogolemiKvoti = App.PrifakjamPogolemiKvoti,
                PrifakjamPromenetiKvoti = App.PrifakjamPromenetiKvoti,
                IsFreeBet = TiketJsStatic.IsFreeBet
            };

            foreach (TiketParoviJSMin tp in TiketJsStatic.tiketParovi)
            {
                TiketParoviJS pJs = new TiketParoviJS();
                pJs.Sifra = tp.Sifra;
                pJs.PN = tp.PN;
                pJs.DatumNaIgranje = tp.DI;
                pJs.PID = tp.PID;

                pJs.T1 = tp.tipoviTemp.FirstOrDefault().TID ?? "";
                pJs.T1ID = tp.tipoviTemp.FirstOrDefault().TID ?? "";
                pJs.K1 = tp.K1;
                pJs.G1 = tp.G1.ToString();
                pJs.Z1 = "0";
                pJs.TID1 = tp.Sifra + "-" + pJs.T1;

                if (tp.tipoviTemp.ElementAtOrDefault(1) != null)
                {
                    pJs.K2 = tp.K2;
                    pJs.G2 = tp.G2.ToString();
                    pJs.T2 = tp.tipoviTemp.ElementAtOrDefault(1).TID ?? "";
                    pJs.T2ID = tp.tipoviTemp.ElementAtOrDefault(1).TID;
                    pJs.TID2 = tp.Sifra + "-" + pJs.T2;
                    pJs.Z2 = "0";
                }
                else
                {
                    pJs.G2 = "";
                    pJs.K2 = "";
                    pJs.T2 = "";
                    pJs.T2ID = "";
                    pJs.TID2 = "";
                    pJs.Z2 = "";
                }

                if (tp.tipoviTemp.ElementAtOrDefault(2) != null)
                {
                    pJs.K3 = tp.K3;
                    pJs.G3 = tp.G3.ToString();
                    pJs.T3 = tp.tipoviTemp.ElementAtOrDefault(2).TID ?? "";
                    pJs.T3ID = tp.tipoviTemp.ElementAtOrDefault(2).TID;
                    pJs.TID3 = tp.Sifra + "-" + pJs.T3;
                    pJs.Z3 = "0";
                }
                else
                {
                    pJs.K3 = "";
                    pJs.G3 = "";
                    pJs.T3 = "";
                    pJs.T3ID = "";
                    pJs.TID3 = "";
                    pJs.Z3 = "";
                }

                pJs.L = tp.IsLive ? "1" : "0";
                tjs.tiketParovi.Add(pJs);
            }

            return tjs;
        }

        /// <summary>
        /// Raises the stake to at least the minimum for the slip's size and has the data store
        /// price the slip. On success it then raises the stake to at least the per-combination
        /// minimum times the number of combinations.
        /// </summary>
        public static async Task Calculate(CancellationToken cToken)
        {
            decimal minBetMoney;

            // Several pairs use the ticket minimum and one pair uses the single minimum. A comma
            // in a setting is turned into a dot before invariant parsing. Example: a minimum of
            // "0,50" keeps a stake of 1 and turns a stake of 0.20 into 0.50.
            if (TiketJsStatic.tiketParovi != null && TiketJsStatic.tiketParovi.Count() > 1)
            {
                minBetMoney = Convert.ToDecimal(App.postavki.PostavkaMinUplataTiket.Replace(",", "."), CultureInfo.InvariantCulture);

                if (TiketJsStatic.Uplata > minBetMoney)
                    minBetMoney = Convert.ToDecimal(TiketJsStatic.Uplata, CultureInfo.InvariantCulture);
            }
            else if (TiketJsStatic.tiketParovi != null && TiketJsStatic.tiketParovi.Count() == 1)
            {
                minBetMoney = Convert.ToDecimal(App.postavki.PostavkaMinUplataSingle.Replace(",", "."), CultureInfo.InvariantCulture);

                if (TiketJsStatic.Uplata > minBetMoney)
                    minBetMoney = TiketJsStatic.Uplata;
            }
            else
            {
                // An empty slip is not sent; the result is reset to an empty one.
                TicketClaculateRes = new TiketCalculateResult();
                return;
            }

            TiketJsStatic.Uplata = minBetMoney;

            TiketJS tiket = TicketSelectedDataViewModel.Map();
            // The pair count and, when there is no system, the fixed count are taken from the
            // mapped pairs just before sending.
            tiket.BrPar = tiket.tiketParovi.Count();

            if (tiket.Sis == "")
            {
                tiket.Fiks = tiket.tiketParovi.Count();
            }

            TiketCalculateResult res = await TicketSelectedDataViewModel.DataStore.CalculateAsync(tiket, cToken);
            if (res != null)
            {
                if (res.success)
                {
                    // Example: a per-combination minimum of "0,10" and 20 combinations give 2.00,
                    // so a stake of 1 becomes 2 while a stake of 5 stays.
                    if (minBetMoney < (Convert.ToDecimal(App.postavki.PostavkaMinUplataKomb.Replace(",", "."), CultureInfo.InvariantCulture) * Convert.ToDecimal(res.komb)))
                        minBetMoney = Convert.ToDecimal(App.postavki.PostavkaMinUplataKomb.Replace(",", "."), CultureInfo.InvariantCulture) * Convert.ToDecimal(res.komb);

                    TiketJsStatic.Uplata = minBetMoney;
                }
                else if (!String.IsNullOrEmpty(res.msg))
                {
                    // Server messages carry simple HTML: line breaks become newlines and bold tags
                    // are dropped.
                    res.msg = res.msg.Replace("<br/>", Environment.NewLine).Replace("<b>", "").Replace("</b>", "");
                }

                TicketClaculateRes = res;
            }
            else
            {
                // With no response, an earlier result that has a message is kept; otherwise an
                // empty result is stored.
                if (TicketClaculateRes == null || TicketClaculateRes.msg == null)
                    TicketClaculateRes = new TiketCalculateResult();
            }
        }

        /// <summary>
        /// Checks the slip, chooses the bet type and submits the slip; each early return leaves a
        /// failed result with a translated message.
        /// </summary>
        public static async Task Upload()
        {
            TicketUploadRes = new TiketUploadResult();

            // Pairs that carry a system number while Sis is empty are refused until the system is
            // saved.
            if (String.IsNullOrEmpty(TiketJsStatic.Sis))
            {
                if (TiketJsStatic.tiketParovi.Where(p => p.SystemNumber != 0).Count() > 0)
                {
                    TicketUploadRes.success = false;
                    TicketUploadRes.msg = Mobile.Helpers.TranslationsStatic.SaveSystemBeforeUpload;
                    return;
                }
            }

            // Here the ticket minimum applies whatever the number of pairs, and both bounds are
            // inclusive.
            decimal minBetMoney = Convert.ToDecimal(App.postavki.PostavkaMinUplataTiket.Replace(",", "."), CultureInfo.InvariantCulture);
            decimal maxBetMoney = Convert.ToDecimal(App.postavki.MaxUplata.Replace(",", "."), CultureInfo.InvariantCulture);

            if (TiketJsStatic.Uplata < minBetMoney)
            {
                TicketUploadRes.success = false;
                TicketUploadRes.msg = Mobile.Helpers.TranslationsStatic.OBTheMinimumStakeIs + " " + App.postavki.PostavkaMinUplataTiket;
                return;
            }

            if (maxBetMoney < TiketJsStatic.Uplata)
            {
                TicketUploadRes.success = false;
                TicketUploadRes.msg = Mobile.Helpers.TranslationsStatic.MaxStakeIs + " " + App.postavki.MaxUplata;
                return;
            }

            TiketJS tiket = TicketSelectedDataViewModel.Map();

            // Online betting (type 2) needs a stored jwt, online as the chosen method and online
            // betting enabled. Every other case falls back to terminal (type 1) and also switches
            // App.SelectedPaymentMethod to terminal.
            if (App.Current.Properties.ContainsKey("jwt") && App.SelectedPaymentMethod == (int)PaymentMethodEnum.Online)
            {
                if (!App.IsOnlineBettingEnabled)
                {
                    App.SelectedPaymentMethod = (int)PaymentMethodEnum.Terminal;
                    tiket.betType = 1;
                }
                else
                {
                    tiket.betType = 2;
                }
            }
            else
            {
                App.SelectedPaymentMethod = (int)PaymentMethodEnum.Terminal;
                tiket.betType = 1;
            }

            TiketUploadResult res = await DataStore.UploadAsync(tiket);
            // A null reply leaves the empty result created at the start.
            if (res != null)
            {
                TicketUploadRes = res;
            }
        }
    }
}
