/*
 * Shows one bet ticket's details, picked by the id of the MyBet given to the constructor, and
 * loads them along one of two paths chosen by App.IsOnlineBettingEnabled: the online path fills
 * Data from GetTiketOnlineItemAsync, the other fills DataKarticka from
 * GetTiketItemDetailsKartickaAsync. Both paths fetch the livescore list, store its highest CNO in
 * CMT, and rebuild the ticket's pairs with DataBind or DataBindKarticka. Those methods group pairs
 * under fiks and system headers and work out a result text for each pair. RezultatRepeater, when
 * called, fetches livescore entries from CMT onward and rewrites pair results in place, but only
 * after a load has set CMT above 0. CashoutRepeater and ExecuteCashoutCommand query and submit a
 * cashout and set the flags the page binds to.
 */
using Mobile.Helpers;
using Mobile.Enums;
using Mobile.Models;
using Mobile.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using System.Text;
using static Mobile.Helpers.TranslationsStatic;

namespace Mobile.ViewModels
{
    /// <summary>
    /// Bindable state for the ticket detail page, where each property setter goes through
    /// SetProperty from BaseViewModel.
    /// </summary>
    public class BetsTicketDetailViewModel : BaseViewModel
    {
        private TicketOnline _data;
        private BetTicketDetailsKarticka _dataKarticka;
        private ObservableCollection<LivescoreShortModel> _livescoreShort;

        /// <summary>
        /// Both stores are resolved through DependencyService on every access rather than kept in a
        /// field.
        /// </summary>
        public IDataStoreTicketDetails DataStore => DependencyService.Get<IDataStoreTicketDetails>();
        public IDataStoreLogin AuthDataStore => DependencyService.Get<IDataStoreLogin>();

        public TicketOnline Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }

        public BetTicketDetailsKarticka DataKarticka
        {
            get => _dataKarticka;
            set => SetProperty(ref _dataKarticka, value);
        }

        public ObservableCollection<LivescoreShortModel> LivescoreShort
        {
            get => _livescoreShort;
            set => SetProperty(ref _livescoreShort, value);
        }
        /// <summary>
        /// Highest CNO seen among livescore entries so far. While it is 0, RezultatRepeater does
        /// nothing, and each RezultatRepeater call raises it to the highest CNO received.
        /// </summary>
        public int CMT { get; set; }

        /// <summary>
        /// Ticket id taken from MyBet.TiketId in the constructor and passed to every store call.
        /// </summary>
        public int id { get; set; }
        private decimal? _isplata;
        /// <summary>
        /// Copied from MyBet in the constructor. The Karticka path uses this value for
        /// DataKarticka.isplata and the payout text, while the online path takes Isplata from the
        /// fetched ticket instead.
        /// </summary>
        public decimal? Isplata
        {
            get => _isplata;
            set => SetProperty(ref _isplata, value);
        }
        private decimal _cashoutValue;
        /// <summary>
        /// Amount returned by CashoutAsync, and the same amount sent back by CashoutSubmitAsync.
        /// </summary>
        public decimal CashoutValue
        {
            get => _cashoutValue;
            set => SetProperty(ref _cashoutValue, value);
        }
        private bool _isCashoutEnabled;
        /// <summary>
        /// Turned on by CashoutRepeater only when the offered amount is positive, turned off while
        /// a submission runs, and turned back on 4 seconds after a failed one.
        /// </summary>
        public bool IsCashoutEnabled
        {
            get => _isCashoutEnabled;
            set => SetProperty(ref _isCashoutEnabled, value);
        }

        private string _cashoutFulltext;
        public string CashoutFulltext
        {
            get => _cashoutFulltext;
            set => SetProperty(ref _cashoutFulltext, value);
        }
        private bool _isPayOutTextEnabled;
        /// <summary>
        /// Only ever set to true in this class: by status 3 on the online path, or by status 3 or a
        /// positive Isplata on the Karticka path.
        /// </summary>
        public bool IsPayOutTextEnabled
        {
            get => _isPayOutTextEnabled;
            set => SetProperty(ref _isPayOutTextEnabled, value);
        }

        private string _cashoutErrorText;
        /// <summary>
        /// Holds result.text after both a failed and a successful submission, and
        /// CashoutErrorEnabledLabel is turned on in both cases.
        /// </summary>
        public string CashoutErrorText
        {
            get => _cashoutErrorText;
            set => SetProperty(ref _cashoutErrorText, value);
        }
        private bool _cashoutErrorEnabledLabel;
        public bool CashoutErrorEnabledLabel
        {
            get => _cashoutErrorEnabledLabel;
            set => SetProperty(ref _cashoutErrorEnabledLabel, value);
        }

        private bool _cashoutSuccessEnabledLabel;
        public bool CashoutSuccessEnabledLabel
        {
            get => _cashoutSuccessEnabledLabel;
            set => SetProperty(ref _cashoutSuccessEnabledLabel, value);
        }
        private bool _isMoreThenOneCombination;
        /// <summary>
        /// Set from Kombinacii greater than 1 online, or from a non-empty sistemStr for Karticka.
        /// It is never reset to false.
        /// </summary>
        public bool IsMoreThenOneCombination
        {
            get => _isMoreThenOneCombination;
            set => SetProperty(ref _isMoreThenOneCombination, value);
        }
        private bool _cashoutActivity;
        /// <summary>
        /// True only while CashoutSubmitAsync is being awaited.
        /// </summary>
        public bool CashoutActivity
        {
            get => _cashoutActivity;
            set => SetProperty(ref _cashoutActivity, value);
        }

        private bool _isAllFinishedOrNotBegan;
        public bool IsAllFinishedOrNotBegan
        {
            get => _isAllFinishedOrNotBegan;
            set => SetProperty(ref _isAllFinishedOrNotBegan, value);
        }
        /// <summary>
        /// A new Command is built each time this getter is read. It picks the same path as the
        /// constructor and clears IsBusy only after the load has been awaited.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsBusy = true;
                    if (!App.IsOnlineBettingEnabled)
                    {
                        await ExecuteKartickaDetailsTicketCommandAsync();
                    }
                    else
                    {
                        await ExecuteOnlineDetailsTicketCommandAsync();
                    }
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// bet must be a MyBet, because the as cast gives null for any other object and reading
        /// TiketId then throws.
        /// </summary>
        public BetsTicketDetailViewModel(object bet)
        {
            // Empty containers are created before any load, so bindings and the Clear calls in the
            // load methods never meet a null collection.
            Data = new TicketOnline();
            Data.TiketParovi = new ObservableCollection<TicketPairOnline>();
            DataKarticka = new BetTicketDetailsKarticka();
            DataKarticka.tiketParovi = new ObservableCollection<TicketParkartickaDetails>();
            LivescoreShort = new ObservableCollection<LivescoreShortModel>();
            MyBet data = new MyBet();

            data = bet as MyBet;
            id = data.TiketId;
            Isplata = data.Isplata;
            // Loading is queued on the UI thread without being awaited, so IsBusy is cleared here
            // before the data arrives. The online load sets IsBusy again on its own.
            IsBusy = true;
            ///Dali e offline ili online sistemot
            if (!App.IsOnlineBettingEnabled)
            {
                // The load is queued on the main thread and not awaited, so the constructor
                // returns before any ticket data is present.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ExecuteKartickaDetailsTicketCommandAsync();
                });

            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ExecuteOnlineDetailsTicketCommandAsync();
                });

            }
            IsBusy = false;
        }

        /// <summary>
        /// Submits a cashout for CashoutValue. On failure the error text shows for 4 seconds and
        /// the button comes back. On success both labels turn on, the new balance is sent out, and
        /// the online details are reloaded, which queries the cashout again if the ticket is still
        /// Validated or Processing.
        /// </summary>
        internal async Task ExecuteCashoutCommand()
        {
            // All flags are reset before the await so the button cannot be pressed again
            // mid-request and labels from an earlier attempt disappear.
            CashoutActivity = true;
            IsCashoutEnabled = false;
            CashoutErrorEnabledLabel = false;
            CashoutSuccessEnabledLabel = false;

            CashoutProcess result = await DataStore.CashoutSubmitAsync(this.id, CashoutValue, App.Language);

            if (result.status == false)
            {
                CashoutActivity = false;
                IsCashoutEnabled = false;
                CashoutErrorEnabledLabel = true;
                CashoutSuccessEnabledLabel = false;
                CashoutErrorText = result.text;

                // After 4000 ms the error label hides and IsCashoutEnabled is set to true whatever
                // CashoutValue now holds.
                await Task.Delay(4000);

                CashoutErrorEnabledLabel = false;
                IsCashoutEnabled = true;
            }
            else
            {
                CashoutActivity = false;
                IsCashoutEnabled = false;
                CashoutErrorEnabledLabel = true;
                CashoutSuccessEnabledLabel = true;
                CashoutErrorText = result.text;

                // The fetched balance is the sender of a MessagingCenter message keyed "Ballance",
                // so subscribers elsewhere get the updated value.
                MessagingCenter.Send(await AuthDataStore.GetBallance(), "Ballance");
                await ExecuteOnlineDetailsTicketCommandAsync();
            }
        }
        
        /// <summary>
        /// Loads the online ticket into the existing Data object, rebuilds its pairs, and ends by
        /// querying the cashout for Validated or Processing tickets. Any exception is written to
        /// debug output and IsBusy is cleared.
        /// </summary>
        public async Task ExecuteOnlineDetailsTicketCommandAsync()
        {
            try
            {
                IsBusy = true;
                TicketOnlineDetail tempData = await DataStore.GetTiketOnlineItemAsync(id);

                // The title is the uppercased TiketTrans text, then "  #  ", then the id. For id
                // 12345 it ends in "  #  12345".
                Title = $"{ TiketTrans.ToUpper()}" + "  #  " + $"{ id}";

                // Fields are copied one by one into the existing Data, so the TiketParovi
                // collection the page is bound to stays the same instance.
                Data.DobivkaMax = tempData.DobivkaMax;
                Data.DobivkaMin = tempData.DobivkaMin;
                Data.Uplata = tempData.Uplata;
                Data.Kombinacii = tempData.Kombinacii;
                // For example, Kombinacii 4 sets the flag, while 1 or 0 leave it as it was.
                if (Data.Kombinacii > 1)
                {
                    IsMoreThenOneCombination = true;
                }
                Data.Fiks = tempData.Fiks;
                Data.SistemStr = tempData.SistemStr;
                Data.StatusInt = tempData.StatusInt;
                if (Data.StatusInt == 3)
                {
                    IsPayOutTextEnabled = true;
                }
                Data.Isplata = tempData.Isplata;

                // The livescore list must be fetched before DataBind, because DataBind matches
                // each pair against LivescoreShort.
                IEnumerable<LivescoreShortModel> items = await DataStore.GetMomentalniLivescoreDetailTicket();
                LivescoreShort = new ObservableCollection<LivescoreShortModel>(items);

                // An empty livescore list leaves CMT at 0, so incremental refresh does not start.
                CMT = LivescoreShort.Any() ? Convert.ToInt32(LivescoreShort.ToList().Max(x => x.CNO)) : 0;
                // Cleared first because DataBind only appends, so a second load would otherwise
                // list every pair twice.
                Data.TiketParovi.Clear();
                DataBind(tempData.TiketParovi);

                // Raised by hand because only the inner fields of Data changed and the property
                // itself was not reassigned.
                OnPropertyChanged(nameof(Data));
                IsBusy = false;

                // Cashout is queried only in these two states. For any other state
                // IsCashoutEnabled keeps its last value.
                if (Data.StatusInt == (int)SportRadar.DAL.Enums.TicketStateEnum.Validated || Data.StatusInt == (int)SportRadar.DAL.Enums.TicketStateEnum.Processing)
                {
                    await CashoutRepeater();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Loads the Karticka ticket into DataKarticka. Unlike the online path, it leaves IsBusy
        /// alone and ignores exceptions without logging them.
        /// </summary>
        public async Task ExecuteKartickaDetailsTicketCommandAsync()
        {
            try
            {
                BetTicketDetailsKarticka tempDataKarticka = await DataStore.GetTiketItemDetailsKartickaAsync(id);

                Title = $"{ TiketTrans.ToUpper()}" + "  #  " + $"{ id}";

                DataKarticka.dobivkaMax = tempDataKarticka.dobivkaMax;
                DataKarticka.dobivkaMin = tempDataKarticka.dobivkaMin;
                DataKarticka.uplata = tempDataKarticka.uplata;
                // isplata comes from the value passed to the constructor, not from the fetched
                // details.
                DataKarticka.isplata = Isplata;

                IEnumerable<LivescoreShortModel> items = await DataStore.GetMomentalniLivescoreDetailTicket();
                LivescoreShort = new ObservableCollection<LivescoreShortModel>(items);

                // No livescore entries leave CMT at 0. The highest CNO is the starting point for
                // RezultatRepeater's incremental requests.
                CMT = LivescoreShort.Any() ? Convert.ToInt32(LivescoreShort.ToList().Max(x => x.CNO)) : 0;

                // This compares against "" only, so a null sistemStr also sets the flag.
                if (tempDataKarticka.sistemStr != "")
                {
                    IsMoreThenOneCombination = true;
                }
                DataKarticka.fiks = tempDataKarticka.fiks;
                DataKarticka.sistemStr = tempDataKarticka.sistemStr;
                // The status goes into Data.StatusInt, not DataKarticka, so Data carries the
                // status on both paths.
                Data.StatusInt = tempDataKarticka.statusInt;
                // With Isplata null, the lifted comparison Isplata > 0 is false. Status 2 with
                // Isplata 0 leaves the flag unchanged.
                if (Data.StatusInt == 3 || Isplata > 0)
                {
                    IsPayOutTextEnabled = true;
                }
                DataKarticka.tiketParovi.Clear();
                // DataBindKarticka reads DataKarticka.fiks and sistemStr for its headers, so both
                // must be assigned above this call.
                DataBindKarticka(tempDataKarticka.tiketParovi);
                OnPropertyChanged(nameof(DataKarticka));
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Makes one cashout query, without repeating on its own. For example, 15.50 enables the
        /// button, while 0 or a negative amount disables it.
        /// </summary>
        public async Task CashoutRepeater()
        {
            CashoutValue = await DataStore.CashoutAsync(this.id);
            if (CashoutValue > 0)
            {
                IsCashoutEnabled = true;
            }
            else
            {
                IsCashoutEnabled = false;
            }
        }
        /// <summary>
        /// Fetches livescore entries starting from CMT, replaces LivescoreShort with them, raises
        /// CMT, then rewrites results for both pair lists in place. Online pairs are matched by
        /// team names and Karticka pairs by PID.
        /// </summary>
        public async Task RezultatRepeater()
        {
            if (CMT > 0)
            {
                IEnumerable<LivescoreShortModel> items = await DataStore.GetMomentalniLivescoreDetailTicket(CMT);
                LivescoreShort = new ObservableCollection<LivescoreShortModel>(items);
                // With CMT 120 and incoming CNO values 118, 125 and 131, CMT ends at 131, which
                // the next call passes to the store.
                foreach (LivescoreShortModel obj in LivescoreShort)
                {
                    int CNO = Convert.ToInt32(obj.CNO);
                    if (CMT <CNO)
                    {
                        CMT = CNO;
                    }
                }
                // An online pair matches when both T1 and T2 occur inside its sifraNaziv, and
                // several entries can match one pair, in which case the last one wins. The result
                // is written only when PT1 is non-empty. For example, PT 1:0 and KT 2:1 give
                // "(1:0) 2:1".
                if (this.Data.TiketParovi.Any())
                {
                    try
                    {
                        if (LivescoreShort.Any())
                        {
                            foreach (TicketPairOnline par in this.Data.TiketParovi)
                            {
                                foreach (LivescoreShortModel score in LivescoreShort)
                                {
                                    bool containsT1 = par.sifraNaziv.Contains(score.T1);
                                    bool containsT2 = par.sifraNaziv.Contains(score.T2);

                                    //Check if contains both team names
                                    if (containsT1 && containsT2)
                                    {
                                        System.Text.StringBuilder rezulatBuilder = new System.Text.StringBuilder("");
                                        //Update rezultat
                                        if (par != null && score.PT1 != null && score.PT1 != "")
                                        {
                                            rezulatBuilder.Append("(");
                                            rezulatBuilder.Append(score.PT1);
                                            rezulatBuilder.Append(":");
                                            rezulatBuilder.Append(score.PT2);
                                            rezulatBuilder.Append(") ");
                                            rezulatBuilder.Append(score.KT1);
                                            rezulatBuilder.Append(":");
                                            rezulatBuilder.Append(score.KT2);
                                            par.Rezultat = rezulatBuilder.ToString();
                                        }
                                    }
                                }
                            }
                        }
                        OnPropertyChanged(nameof(Data));
                    }
                    catch (Exception)
                    {
                    }
                }
                // For each entry, only the first Karticka pair whose parID equals PID is updated.
                // Since score is non-null here, UpdateTicketDetailsPar never reaches its archive
                // fallback.
                if (this.DataKarticka.tiketParovi.Any())
                {
                    try
                    {
                        if (LivescoreShort.Any())
                        {
                            foreach (LivescoreShortModel score in LivescoreShort)
                            {
                                TicketParkartickaDetails par = DataKarticka.tiketParovi.FirstOrDefault(x => x.parID == score.PID);
                                if (par != null)
                                {
                                    // The same pair is passed as both source and target, so its
                                    // current fields are read and overwritten.
                                    UpdateTicketDetailsPar(score, par, par);
                                }
                            }
                        }
                        OnPropertyChanged(nameof(DataKarticka));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Builds a header list: a banker header counting Fiks pairs if Fiks is non-zero, then one
        /// header per '#'-separated system counting the number after '/'. Each pair uses one slot
        /// of the current header, and when that header runs out the next one starts and its first
        /// pair shows the name. For example, with Fiks 2 and "2/3#", pair 1 shows the banker
        /// header, pair 2 shows none, pair 3 shows "System 2/3", and pairs 4 and 5 show none.
        /// </summary>
        private void DataBind(ObservableCollection<TicketPairOnline> tiketParovi)
        {
            List<Helpers.HeadersItemCounters> tiketHeaders = new List<Helpers.HeadersItemCounters>();
            bool IsFirstElement = true;
            int IndexCounter = 0;

            if (this.Data.Fiks!=0)
            {
                tiketHeaders.Add(new Helpers.HeadersItemCounters { HeaderName = BankerBetsTrans, ElementsCounter=this.Data.Fiks });
            }
            if (this.Data.SistemStr != string.Empty && this.Data.SistemStr !=null)
            {
                string[] systems = this.Data.SistemStr.Split('#');
                foreach(string system in systems)
                {
                    if (!string.IsNullOrEmpty(system))
                    {
                        // For example, "3/5" gives 5. A part without '/' throws here.
                        int elementsCounter = Convert.ToInt32(system.Split('/')[1]);
                        tiketHeaders.Add(new Helpers.HeadersItemCounters { HeaderName = $"{SystemTrans} { system }" , ElementsCounter = elementsCounter});
                    }
                }
            }

            foreach (TicketPairOnline item in tiketParovi)
            {
                // A new pair is built rather than reusing item. sifraNaziv takes NazivNaPar, which
                // RezultatRepeater later searches for team names.
                TicketPairOnline par = new TicketPairOnline();
                par.Tip1Id = item.Tip1Id;
                par.Tip2Id = item.Tip2Id;
                par.Tip3Id = item.Tip3Id;
                par.Kvota1 = item.Kvota1;
                par.Kvota2 = item.Kvota2;
                par.Kvota3 = item.Kvota3;
                par.TipPecati1 = item.TipPecati1;
                par.TipPecati2 = item.TipPecati2;
                par.TipPecati3 = item.TipPecati3;
                par.IgriWebNaziv1 = item.IgriWebNaziv1;
                par.IgriWebNaziv2 = item.IgriWebNaziv2;
                par.IgriWebNaziv3 = item.IgriWebNaziv3;
                par.sifraNaziv = item.NazivNaPar;
                par.ParInfo = item.ParInfo;
                par.isLive = item.isLive;
                par.obraboteno1 = item.obraboteno1;
                par.obraboteno2 = item.obraboteno2;
                par.obraboteno3 = item.obraboteno3;
                par.granica1 = item.granica1;
                par.granica2 = item.granica2;
                par.granica3 = item.granica3;
                par.dobien1 = item.dobien1;
                par.dobien2 = item.dobien2;
                par.dobien3 = item.dobien3;

                // A row gets height 25 when its odds value is present and height 0, which hides
                // it, when it is missing.
                if (!par.Kvota1.HasValue) { par.TiketRowHeight1 = 0; }
                if (par.Kvota1.HasValue) { par.TiketRowHeight1 = 25; }
                if (!par.Kvota2.HasValue) { par.TiketRowHeight2 = 0; } else { par.TiketRowHeight2 = 25; }
                if (!item.Kvota3.HasValue) { par.TiketRowHeight3 = 0; } else { par.TiketRowHeight3 = 25; }

                //Header Fiks-Sistem
                if (tiketHeaders.ElementAt(IndexCounter).ElementsCounter >= 1)
                {
                    if (IsFirstElement)
                    {
                        par.SystemHeader = tiketHeaders.ElementAt(IndexCounter).HeaderName;
                        par.SystemHeaderShown = true;
                        par.TiketHeaderHeight = 40;
                        IsFirstElement = false;
                    }
                    else
                    {
                        //Drugie do Nti clenovi od istiot Header-IndexCounter se tie dve vrednosti se prazni
                        par.SystemHeader = "";
                        par.SystemHeaderShown = false;
                        par.TiketHeaderHeight = 0;
                    }
                    //Kolku elementi se za IndexCounter na nizata od klasi TiketHeaders
                    tiketHeaders.ElementAt(IndexCounter).ElementsCounter = tiketHeaders.ElementAt(IndexCounter).ElementsCounter - 1;
                }

                //Odi na naredniot SistemX
                else
                {
                    IndexCounter++;
                    par.SystemHeader = tiketHeaders.ElementAt(IndexCounter).HeaderName;
                    par.SystemHeaderShown = true;
                    tiketHeaders.ElementAt(IndexCounter).ElementsCounter = tiketHeaders.ElementAt(IndexCounter).ElementsCounter - 1;
                    par.TiketHeaderHeight = 40;
                }

                //Update rezultati
                if (item.datumNaIgranje > App.MkTIme())
                {
                    //ZemiDen
                    par.Rezultat = $"{ CalculateDayOrDateMobile.CalculateDayOrDate(item.datumNaIgranje.ToString())}, { item.datumNaIgranje.ToString("HH:mm") }";
                }
                else if (LivescoreShort.FirstOrDefault((x) => x.T1 + " : " + x.T2 == item.NazivNaPar) != null)
                {
                    LivescoreShortModel par_2 = LivescoreShort.FirstOrDefault((x) => x.T1 + " : " + x.T2 == item.NazivNaPar);
                    StringBuilder rezultatBuilder = new StringBuilder("");
                    // An empty PT1 leaves Rezultat unset. SID 7 shows the SMK text, and any other
                    // SID shows "(PT1:PT2) KT1:KT2".
                    if (par_2.PT1 != null && par_2.PT1 != "")
                    {
                        if (par_2.SID == 7)
                        {
                            par.Rezultat = par_2.SMK;
                        }
                        else
                        {
                            rezultatBuilder.Append("(");
                            rezultatBuilder.Append(par_2.PT1);
                            rezultatBuilder.Append(":");
                            rezultatBuilder.Append(par_2.PT2);
                            rezultatBuilder.Append(") ");
                            rezultatBuilder.Append(par_2.KT1);
                            rezultatBuilder.Append(":");
                            rezultatBuilder.Append(par_2.KT2);
                            par.Rezultat = rezultatBuilder.ToString();
                        }
                    }
                }
                else
                {
                    par.Rezultat = item.Rezultat;
                }
                this.Data.TiketParovi.Add(par);
            }

        }
        /// <summary>
        /// Karticka version of DataBind, using the same header scheme with fiks converted to int.
        /// Results come from the livescore entry whose PID equals parID, formatted by
        /// UpdateTicketDetailsPar.
        /// </summary>
        private void DataBindKarticka(ObservableCollection<TicketParkartickaDetails> tiketParovi)
        {
            List<Helpers.HeadersItemCounters> tiketHeaders = new List<Helpers.HeadersItemCounters>();
            bool IsFirstElement = true;
            int IndexCounter = 0;

            if (this.DataKarticka.fiks != 0)
            {
                tiketHeaders.Add(new Helpers.HeadersItemCounters { HeaderName = BankerBetsTrans, ElementsCounter = Convert.ToInt32(this.DataKarticka.fiks) });
            }
            if (this.DataKarticka.sistemStr != string.Empty && this.DataKarticka.sistemStr != null)
            {
                string[] systems = this.DataKarticka.sistemStr.Split('#');
                foreach (string system in systems)
                {
                    if (!string.IsNullOrEmpty(system))
                    {
                        int elementsCounter = Convert.ToInt32(system.Split('/')[1]);
                        tiketHeaders.Add(new Helpers.HeadersItemCounters { HeaderName = $"{SystemTrans} { system }", ElementsCounter = elementsCounter });
                    }
                }
            }

            foreach (TicketParkartickaDetails item in tiketParovi)
            {
                TicketParkartickaDetails par = new TicketParkartickaDetails();

                par.StatusID = item.StatusID;
                par.tip1ID = item.tip1ID;
                par.tip2ID = item.tip2ID;
                par.tip3ID = item.tip3ID;
                par.kvota1 = item.kvota1;
                par.kvota2 = item.kvota2;
                par.kvota3 = item.kvota3;
                // parInfo takes nazivNaPar. The copied rezultat is always replaced further down,
                // either by the start time or by UpdateTicketDetailsPar.
                par.parInfo = item.nazivNaPar;
                par.rezultat = item.rezultat;
                par.igriWebNaziv1 = item.igriWebNaziv1;
                par.igriWebNaziv2 = item.igriWebNaziv2;
                par.igriWebNaziv3 = item.igriWebNaziv3;
                par.tipPecati1 = item.tipPecati1;
                par.tipPecati2 = item.tipPecati2;
                par.tipPecati3 = item.tipPecati3;
                par.sportId = item.sportId;
                par.SportIcon = item.SportIcon;
                par.datumNaIgranje = item.datumNaIgranje;
                par.parID = item.parID;
                par.isLive = item.isLive;
                par.obraboteno1 = item.obraboteno1;
                par.obraboteno2 = item.obraboteno2;
                par.obraboteno3 = item.obraboteno3;
                par.granica1 = item.granica1;
                par.granica2 = item.granica2;
                par.granica3 = item.granica3;
                par.dobiten1 = item.dobiten1;
                par.dobiten2 = item.dobiten2;
                par.dobiten3 = item.dobiten3;
                if (par.kvota1 == null) { par.tiketRowHeight1 = 0; }
                if (par.kvota1 != null) { par.tiketRowHeight1 = 25; }
                if (par.kvota2 == null) { par.tiketRowHeight2 = 0; } else { par.tiketRowHeight2 = 25; }
                if (item.kvota3 == null) { par.tiketRowHeight3 = 0; } else { par.tiketRowHeight3 = 25; }

                //Header Fiks-Sistem
                if (tiketHeaders.ElementAt(IndexCounter).ElementsCounter >= 1)
                {
                    if (IsFirstElement)
                    {
                        par.systemHeader = tiketHeaders.ElementAt(IndexCounter).HeaderName;
                        par.systemHeaderShown = true;
                        par.tiketHeaderHeight = 40;
                        IsFirstElement = false;
                    }
                    else
                    {
                        //Drugie do Nti clenovi od istiot Header-IndexCounter se tie dve vrednosti se prazni
                        par.systemHeader = "";
                        par.systemHeaderShown = false;
                        par.tiketHeaderHeight = 0;
                    }
                    //Kolku elementi se za IndexCounter na nizata od klasi TiketHeaders
                    tiketHeaders.ElementAt(IndexCounter).ElementsCounter = tiketHeaders.ElementAt(IndexCounter).ElementsCounter - 1;
                }
                //Odi na naredniot SistemX
                else
                {
                    IndexCounter++;
                    par.systemHeader = tiketHeaders.ElementAt(IndexCounter).HeaderName;
                    par.systemHeaderShown = true;
                    tiketHeaders.ElementAt(IndexCounter).ElementsCounter = tiketHeaders.ElementAt(IndexCounter).ElementsCounter - 1;
                    par.tiketHeaderHeight = 40;
                }

                //Update rezultati
                LivescoreShortModel score = LivescoreShort.FirstOrDefault((x) => x.PID == item.parID);
                if (item.datumNaIgranje > App.MkTIme())
                {
                    //ZemiDen
                    par.rezultat = $"{ CalculateDayOrDateMobile.CalculateDayOrDate(item.datumNaIgranje.ToString())}, { item.datumNaIgranje.ToString("HH:mm") }";
                }
                else
                {
                    // item is passed as the source because the new par does not copy
                    // tiketParStatus1, which the fallback reads.
                    UpdateTicketDetailsPar(score, item, par);
                }
                this.DataKarticka.tiketParovi.Add(par);
            }
        }

        /// <summary>
        /// Writes rezultat, and for SID 4 also IsFinished and StatusID, into target. When score is
        /// null, the text comes from item's VOID status or archived result instead.
        /// </summary>
        private void UpdateTicketDetailsPar(LivescoreShortModel score, TicketParkartickaDetails item, TicketParkartickaDetails target)
        {
            if (score != null)
            {
                System.Text.StringBuilder rezultatBuilder = new System.Text.StringBuilder("");
                // For SID 4, football gives, for example, "FT (1:0) 2:1", and any other sport
                // gives "FT 2:1".
                if (score.SID == 4)
                {
                    target.IsFinished = true;
                    target.StatusID = score.SID;
                    rezultatBuilder.Append("FT ");

                    if (score.SPID == (int)EnumSport.Football)
                    {
                        rezultatBuilder.Append("(");
                        rezultatBuilder.Append(score.PT1);
                        rezultatBuilder.Append(":");
                        rezultatBuilder.Append(score.PT2);
                        rezultatBuilder.Append(") ");
                        rezultatBuilder.Append(score.KT1);
                        rezultatBuilder.Append(":");
                        rezultatBuilder.Append(score.KT2);
                    }
                    else if (score.SPID == (int)EnumSport.Tennis)
                    {
                        rezultatBuilder.Append(score.KT1);
                        rezultatBuilder.Append(":");
                        rezultatBuilder.Append(score.KT2);
                    }
                    else
                    {
                        rezultatBuilder.Append(score.KT1);
                        rezultatBuilder.Append(":");
                        rezultatBuilder.Append(score.KT2);
                    }
                    target.rezultat = rezultatBuilder.ToString();
                }
                else if (score.SID == 7)
                {
                    target.rezultat = score.SMK;
                }
                else
                {
                    // For other SIDs in football, SID 2 gives "HT KT1:KT2", SIDs 1 and 3 add a
                    // running minute, and any other SID leaves the result empty.
                    if (score.SPID == (int)EnumSport.Football)
                    {
                        if (score.SID == 2)
                        {
                            rezultatBuilder.Append("HT ");
                            rezultatBuilder.Append(score.KT1);
                            rezultatBuilder.Append(":");
                            rezultatBuilder.Append(score.KT2);
                        }
                        else if (score.SID == 1 || score.SID == 3)
                        {
                            if (score.SID == 1)
                            {
                                // Minutes since P2 are rounded by Convert.ToInt32, then 1 is
                                // added. For example, 19.6 minutes gives 21, so the result reads
                                // "21'  1:0". Above 51 only the score is shown.
                                int minute = Convert.ToInt32(DateTime.Now.Subtract(Convert.ToDateTime(score.P2)).TotalMinutes) + 1;
                                if (minute > 51)
                                {
                                    rezultatBuilder.Append("");
                                }
                                else
                                {
                                    rezultatBuilder.Append(minute);
                                    rezultatBuilder.Append("'  ");
                                }
                            }
                            else
                            {
                                // Minutes since PP plus 45 are used. For example, 10 minutes gives
                                // "55'  (1:0) 2:1". Above 99 the minute and the bracket are
                                // dropped, leaving "2:1".
                                int minute = Convert.ToInt32(DateTime.Now.Subtract(Convert.ToDateTime(score.PP)).TotalMinutes) + 45;
                                if (minute > 99)
                                {
                                    rezultatBuilder.Append("");
                                }
                                else
                                {
                                    rezultatBuilder.Append(minute);
                                    rezultatBuilder.Append("'  ");
                                    rezultatBuilder.Append("(");
                                    rezultatBuilder.Append(score.PT1);
                                    rezultatBuilder.Append(":");
                                    rezultatBuilder.Append(score.PT2);
                                    rezultatBuilder.Append(") ");
                                }
                            }
                            rezultatBuilder.Append(score.KT1);
                            rezultatBuilder.Append(":");
                            rezultatBuilder.Append(score.KT2);
                        }
                    }
                    else if (score.SPID == (int)EnumSport.Tennis && score.SET != null && score.SET != string.Empty)
                    {
                        rezultatBuilder.Append("(");
                        rezultatBuilder.Append(score.SET);
                        rezultatBuilder.Append(")");
                    }
                    else if (score.SPID == (int)EnumSport.IceHockey && score.SET != null && score.SET != string.Empty)
                    {
                        rezultatBuilder.Append("(");
                        rezultatBuilder.Append(score.SET);
                        rezultatBuilder.Append(") ");
                        rezultatBuilder.Append(score.KT1);
                        rezultatBuilder.Append(":");
                        rezultatBuilder.Append(score.KT2);
                    }
                    else if (score.SPID == (int)EnumSport.TableTennis || score.SPID == (int)EnumSport.Volleyball || score.SPID == (int)EnumSport.Baseball)
                    {
                        if (score.KT1 != null && score.KT1 != string.Empty)
                        {
                            rezultatBuilder.Append("(");
                            rezultatBuilder.Append(score.KT1);
                            rezultatBuilder.Append(":");
                            rezultatBuilder.Append(score.KT2);
                            rezultatBuilder.Append(")");
                        }
                    }
                    else
                    {
                        // Any other sport shows "KT1:KT2", or "(0:0)" when KT1 is empty.
                        if (score.KT1 != null && score.KT1 != string.Empty)
                        {
                            rezultatBuilder.Append(score.KT1);
                            rezultatBuilder.Append(":");
                            rezultatBuilder.Append(score.KT2);
                        }
                        else
                        {
                            rezultatBuilder.Append("(0:0)");
                        }
                    }
                    target.rezultat = rezultatBuilder.ToString();
                }
            }
            else
            {
                //ako parot e void
                if (item.tiketParStatus1 == "VOID")
                {
                    target.rezultat = "OFF";
                }
                //inaku dobien rezultat iz tiket arhiva
                else
                {
                    if (item.rezultat != null && item.rezultat != string.Empty)
                    {
                        if (item.obraboteno1 == true)
                        {
                            target.IsFinished = true;
                            target.rezultat = "FT " + item.rezultat;
                        }
                        else
                        {
                            target.rezultat = "";
                        }
                    }
                    else
                    {
                        target.rezultat = "";
                    }
                }
            }
        }

    }
}
