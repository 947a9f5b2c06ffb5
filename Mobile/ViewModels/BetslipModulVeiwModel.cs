using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using MobileCommon;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    /// <summary>
    /// The betslip tab: shows the shared ticket of TicketSelectedDataViewModel, builds its systems,
    /// recalculates it through CalculateMsg and places it.
    /// </summary>
    public class BetslipModulVeiwModel : BaseViewModel
    {
        public CalculateMsg calculateMsg { get; } = new CalculateMsg();

        ObservableCollection<TiketParoviJSMin> _tiketParovi;
        public ObservableCollection<TiketParoviJSMin> TiketParovi
        {
            get => _tiketParovi;
            set => SetProperty(ref _tiketParovi, value);
        }
        public bool HasPairs => TiketParovi != null && TiketParovi.Count > 0;

        decimal _uplata, _minStake, _vkupnaKvota, _dobivkaMin, _dobivkaMax;
        int _kombinacii;
        public decimal Uplata { get => _uplata; set => SetProperty(ref _uplata, value); }
        public decimal MinStake { get => _minStake; set => SetProperty(ref _minStake, value); }
        public decimal VkupnaKvota { get => _vkupnaKvota; set => SetProperty(ref _vkupnaKvota, value); }
        public decimal DobivkaMin { get => _dobivkaMin; set => SetProperty(ref _dobivkaMin, value); }
        public decimal DobivkaMax { get => _dobivkaMax; set => SetProperty(ref _dobivkaMax, value); }
        public int Kombinacii { get => _kombinacii; set => SetProperty(ref _kombinacii, value); }

        string _calculateMessage;
        public string CalculateMessage
        {
            get => _calculateMessage;
            set => SetProperty(ref _calculateMessage, value, onChanged: () => OnPropertyChanged(nameof(IsCalculateMessageVisible)));
        }
        public bool IsCalculateMessageVisible => !string.IsNullOrEmpty(CalculateMessage);

        bool _isUploadVisible;
        /// <summary>
        /// The page hides it when live odds change; AcceptOddsChangesExecute shows it again.
        /// </summary>
        public bool IsUploadVisible
        {
            get => _isUploadVisible;
            set => SetProperty(ref _isUploadVisible, value, onChanged: () => OnPropertyChanged(nameof(IsOddsChanged)));
        }
        public bool IsOddsChanged => !IsUploadVisible && HasPairs;

        public bool StakeChangedCall { get; set; }

        bool _isEditMode;
        public bool IsEditMode
        {
            get => _isEditMode;
            private set => SetProperty(ref _isEditMode, value, onChanged: () => OnPropertyChanged(nameof(CanCreateSystem)));
        }
        public bool CanCreateSystem => !IsEditMode && TiketParovi != null && TiketParovi.Count(p => p.SystemNumber == 0) >= 2;

        /// <summary>
        /// With ImaSistemVoSistem several options of one system may be chosen ("2,3/4", check rows),
        /// otherwise one (radio rows).
        /// </summary>
        public bool IsMultiSystemChoice => App.postavki != null && App.postavki.ImaSistemVoSistem != 0;

        List<SystemField> _dropDownOptionsFields = new List<SystemField>();
        public List<SystemField> DropDownOptionsFields
        {
            get => _dropDownOptionsFields;
            set => SetProperty(ref _dropDownOptionsFields, value);
        }

        List<string> _paymentOptions;
        public List<string> PaymentOptions { get => _paymentOptions; set => SetProperty(ref _paymentOptions, value); }

        int _paymentOptionSelected = -1;
        public int PaymentOptionSelected { get => _paymentOptionSelected; set => SetProperty(ref _paymentOptionSelected, value); }

        string _placeholderPaymentMethod;
        public string PlaceholderPaymentMethod { get => _placeholderPaymentMethod; set => SetProperty(ref _placeholderPaymentMethod, value); }

        bool _isFreeBetEnabledBetslip, _isVouchersShow, _isVouchersForUserEnabled;
        public bool IsFreeBetEnabledBetslip
        {
            get => _isFreeBetEnabledBetslip;
            set => SetProperty(ref _isFreeBetEnabledBetslip, value, onChanged: () => { if (!value) IsFreeBet = false; });
        }
        public bool IsVouchersShow { get => _isVouchersShow; set => SetProperty(ref _isVouchersShow, value); }
        public bool IsVouchersForUserEnabled { get => _isVouchersForUserEnabled; set => SetProperty(ref _isVouchersForUserEnabled, value); }

        public bool IsFreeBet
        {
            get => TicketSelectedDataViewModel.TiketJsStatic.IsFreeBet;
            set
            {
                if (TicketSelectedDataViewModel.TiketJsStatic.IsFreeBet == value)
                    return;
                TicketSelectedDataViewModel.TiketJsStatic.IsFreeBet = value;
                OnPropertyChanged();
            }
        }

        string _ticketCode, _uploadMsg;
        bool _isTicketCodeVisible, _isUploadMsgVisible;
        public string TicketCode { get => _ticketCode; set => SetProperty(ref _ticketCode, value); }
        public bool IsTicketCodeVisible { get => _isTicketCodeVisible; set => SetProperty(ref _isTicketCodeVisible, value); }
        public string UploadMsg { get => _uploadMsg; set => SetProperty(ref _uploadMsg, value); }
        public bool IsUploadMsgVisible { get => _isUploadMsgVisible; set => SetProperty(ref _isUploadMsgVisible, value); }

        public ICommand DeletePairCommand { get; }
        public ICommand EditSystemCommand { get; }

        bool isUploading;

        public BetslipModulVeiwModel()
        {
            DeletePairCommand = new Command<int>(async pid => await DeletePair(pid));
            EditSystemCommand = new Command<int>(EditSystem);
        }

        /// <summary>
        /// Runs on every appearing: binds the shared ticket, restores the payment method, starts the
        /// live odds refresh of the slip and recalculates.
        /// </summary>
        public async Task SetInitalBetslipModule()
        {
            // Rows of pairs changed on other tabs are rebuilt.
            TiketParovi = null;
            TiketParovi = TicketSelectedDataViewModel.TiketJsStatic.tiketParovi;
            CleanSystems();

            var options = App.IsOnlineBettingEnabled
                ? new List<string> { TranslationsStatic.OBKladionica, TranslationsStatic.OnlineTrans }
                : new List<string> { TranslationsStatic.OBKladionica };
            if (PaymentOptions == null || !PaymentOptions.SequenceEqual(options))
                PaymentOptions = options;
            if (!App.IsOnlineBettingEnabled || !Application.Current.Properties.ContainsKey("jwt"))
                App.SelectedPaymentMethod = (int)PaymentMethodEnum.Terminal;
            SetPaymentMethod(App.SelectedPaymentMethod);

            OnPropertyChanged(nameof(IsMultiSystemChoice));
            IsUploadVisible = HasPairs && TiketParovi.All(OddsUnchanged);
            App.LiveOddsService.AllowApiCall = true;

            await Recalculate();
        }

        /// <summary>
        /// Every odd of the pair is the one it was picked (or last accepted) at, and none is zero.
        /// </summary>
        static bool OddsUnchanged(TiketParoviJSMin p) => p.K1Style == 0 && p.K2Style == 0 && p.K3Style == 0;

        void SetPaymentMethod(int method)
        {
            bool online = method == (int)PaymentMethodEnum.Online;
            PlaceholderPaymentMethod = online ? TranslationsStatic.OnlineTrans : TranslationsStatic.OBKladionica;
            IsFreeBetEnabledBetslip = online && App.IsFreeBetEnabled && App.CurrentUser.balance != null && App.CurrentUser.balance.item2 > 0;
            IsVouchersShow = online && App.IsVouchersMoreThenOne;
            IsVouchersForUserEnabled = online;
            PaymentOptionSelected = method;
        }

        public async Task StakeChangedExecute()
        {
            if (StakeChangedCall)
                return;
            StakeChangedCall = true;
            try
            {
                TicketSelectedDataViewModel.TiketJsStatic.Uplata = Uplata;
                await Recalculate();
            }
            finally
            {
                StakeChangedCall = false;
            }
        }

        /// <summary>
        /// An empty slip is not sent: CalculateMsg cannot read its empty result. A run cancelled by a
        /// newer one leaves the screen to the newer one.
        /// </summary>
        async Task Recalculate()
        {
            try
            {
                if (HasPairs)
                {
                    await calculateMsg.SetCalculate();
                    // A stake raised after the server priced it (to the combinations' minimum) is priced once more.
                    var res = TicketSelectedDataViewModel.TicketClaculateRes;
                    if (res.success && TicketSelectedDataViewModel.TiketJsStatic.Uplata > res.uplata)
                        await calculateMsg.SetCalculate();
                }
                else
                    TicketSelectedDataViewModel.TicketClaculateRes = new TiketCalculateResult();
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception)
            {
                TicketSelectedDataViewModel.TicketClaculateRes = new TiketCalculateResult { msg = TranslationsStatic.ObideteSePovtorno };
            }
            UpdateCalculateResUI();
        }

        /// <summary>
        /// Shows the last calculation and closes the upload notices.
        /// </summary>
        public void UpdateCalculateResUI()
        {
            var res = TicketSelectedDataViewModel.TicketClaculateRes ?? new TiketCalculateResult();

            Uplata = TicketSelectedDataViewModel.TiketJsStatic.Uplata;
            VkupnaKvota = res.kvota;
            Kombinacii = res.komb;
            MinStake = res.minStake;
            DobivkaMin = res.dobivkaMin;
            DobivkaMax = res.dobivkaMax;
            CalculateMessage = res.msg?.Replace("<br/>", Environment.NewLine).Replace("<b>", "").Replace("</b>", "");

            OnPropertyChanged(nameof(HasPairs));
            OnPropertyChanged(nameof(IsOddsChanged));
            OnPropertyChanged(nameof(CanCreateSystem));
            IsTicketCodeVisible = false;
            IsUploadMsgVisible = false;
        }

        public async Task AcceptOddsChangesExecute()
        {
            foreach (var p in TiketParovi)
            {
                p.K1Initial = p.K1;
                p.K2Initial = p.K2;
                p.K3Initial = p.K3;
                p.IsDropped = false;
                // The setters compare with the new initial odds and mark the pair as uploadable.
                p.K1 = p.K1;
                p.K2 = p.K2;
                p.K3 = p.K3;
            }
            IsUploadVisible = HasPairs;
            await Recalculate();
        }

        /// <summary>
        /// Places the ticket. A placed ticket's code is shown and kept as a temporary ticket, and the
        /// slip is cleared; a refused one shows the reason.
        /// </summary>
        public async Task ExecuteUpload()
        {
            if (isUploading || !HasPairs)
                return;
            isUploading = true;
            try
            {
                TicketSelectedDataViewModel.TiketJsStatic.Uplata = Uplata;
                await TicketSelectedDataViewModel.Upload();
                var res = TicketSelectedDataViewModel.TicketUploadRes;

                if (res != null && res.success)
                {
                    await App.database.InsertTiket(new TiketLocale { NameOrCode = res.kod, DI = DateTime.Now });

                    LiveOddsByPairsService.SLID = 0;
                    DeleteTicket();
                    EmptyTicket();
                    await LiveMatchesDeleteTips.RemoveAllSelectedTipsFromAllLivePairs();
                    MessagingCenter.Send<string>(TicketSelectedDataViewModel.TiketJsStatic.BrPar.ToString(), "ShellCounter");

                    TicketCode = res.kod;
                    IsTicketCodeVisible = true;

                    // The stake left the balance: the shell shows the new one.
                    var balance = await DependencyService.Get<IDataStoreLogin>().GetBallance();
                    if (!string.IsNullOrEmpty(balance))
                        MessagingCenter.Send(balance, "Ballance");
                }
                else
                {
                    var msg = calculateMsg.SetUpload();
                    UploadMsg = string.IsNullOrEmpty(msg) ? TranslationsStatic.ObideteSePovtorno : msg;
                    IsUploadMsgVisible = true;
                }
            }
            catch (Exception)
            {
                UploadMsg = TranslationsStatic.ObideteSePovtorno;
                IsUploadMsgVisible = true;
            }
            finally
            {
                isUploading = false;
            }
        }

        /// <summary>
        /// Starts a new slip: no pairs, stake 1, no voucher, a new uuid.
        /// </summary>
        public void DeleteTicket()
        {
            TicketSelectedDataViewModel.InitializeTicketStaticObject();
            TicketSelectedDataViewModel.TicketClaculateRes = new TiketCalculateResult();
            TicketSelectedDataViewModel.TicketUploadRes = null;
            TiketParovi = TicketSelectedDataViewModel.TiketJsStatic.tiketParovi;
        }

        /// <summary>
        /// Resets what the page shows for the slip.
        /// </summary>
        public void EmptyTicket()
        {
            IsEditMode = false;
            DropDownOptionsFields = new List<SystemField>();
            IsUploadVisible = false;
            OnPropertyChanged(nameof(IsFreeBet));
            UpdateCalculateResUI();
        }

        async Task DeletePair(int pid)
        {
            var pair = TiketParovi?.FirstOrDefault(p => p.PID == pid);
            if (pair == null || IsEditMode)
                return;

            foreach (var t in pair.tipoviTemp.ToList())
            {
                TicketSelectedDataViewModel.AddOrRemoveFromTicketList(new TipMin
                {
                    ParId = pid,
                    TipId = Convert.ToInt32(t.TID),
                    Granica = Convert.ToDecimal(t.G, System.Globalization.CultureInfo.InvariantCulture),
                    isTipSelected = false
                });
            }
            // TipId -1 removes every stored pick of the pair.
            await App.database.SelectAndDeselct(new SelectedTipLocale { ParId = pid, TipId = -1 });
            LiveMatchesDeleteTips.RemoveOneTipFromAllLivePairs(pid, 0, 0);
            MessagingCenter.Send<string>(TicketSelectedDataViewModel.TiketJsStatic.BrPar.ToString(), "ShellCounter");

            CleanSystems();
            IsUploadVisible = HasPairs && TiketParovi.All(OddsUnchanged);
            await Recalculate();
        }

        /// <summary>
        /// Pairs left by a broken system lose their header, and pairs outside systems come first.
        /// </summary>
        void CleanSystems()
        {
            foreach (var p in TiketParovi.Where(p => p.SystemNumber == 0 && !p.InSystem))
            {
                p.IsHeader = false;
                p.Header = null;
            }
            var ordered = TiketParovi.Where(p => p.SystemNumber == 0).Concat(TiketParovi.Where(p => p.SystemNumber != 0)).ToList();
            for (int i = 0; i < ordered.Count; i++)
            {
                int current = TiketParovi.IndexOf(ordered[i]);
                if (current != i)
                    TiketParovi.Move(current, i);
            }
            TicketSelectedDataViewModel.UpdateTicketInitialValues();
        }

        public void CreateSystem()
        {
            if (IsEditMode)
                return;
            foreach (var p in TiketParovi)
            {
                p.InSystem = false;
                p.IsButtonVisable = p.SystemNumber == 0;
            }
            DropDownOptionsFields = new List<SystemField>();
            IsEditMode = true;
        }

        /// <summary>
        /// Opens a saved system for editing: its pairs leave the system, stay chosen and keep their options.
        /// </summary>
        void EditSystem(int systemNumber)
        {
            var pairs = TiketParovi.Where(p => p.SystemNumber == systemNumber).ToList();
            if (IsEditMode || systemNumber == 0 || pairs.Count == 0)
                return;
            var keep = SystemKs(pairs.FirstOrDefault(p => p.IsHeader)?.SystemStr);
            foreach (var p in pairs)
            {
                p.SystemNumber = 0;
                p.IsHeader = false;
                p.Header = null;
                p.SystemStr = null;
            }
            CreateSystem();
            foreach (var p in pairs)
                p.InSystem = true;
            BuildSystemOptions(keep);
        }

        /// <summary>
        /// A pair's check box (bound to InSystem) moved it into or out of the system being built.
        /// </summary>
        public void MovePairs(int pairId)
        {
            if (!IsEditMode || !TiketParovi.Any(p => p.PID == pairId))
                return;
            BuildSystemOptions(SelectedKs());
        }

        /// <summary>
        /// One option "k/n" for each k below the number n of chosen pairs.
        /// </summary>
        void BuildSystemOptions(List<int> keep)
        {
            int n = TiketParovi.Count(p => p.InSystem);
            if (!IsMultiSystemChoice)
                keep = keep.Take(1).ToList();
            DropDownOptionsFields = Enumerable.Range(1, Math.Max(n - 1, 0))
                .Select(k => new SystemField { Name = k + "/" + n, IsSelected = keep.Contains(k) }).ToList();
        }

        List<int> SelectedKs() => DropDownOptionsFields.Where(f => f.IsSelected).Select(f => Convert.ToInt32(f.Name.Split('/')[0])).ToList();

        static List<int> SystemKs(string systemStr) =>
            string.IsNullOrEmpty(systemStr) ? new List<int>() : systemStr.Split('/')[0].Split(',').Select(k => Convert.ToInt32(k)).ToList();

        public void SelectSystemExecute(SystemField selected)
        {
            // The check rows write IsSelected themselves through their two-way binding.
            if (IsMultiSystemChoice || !DropDownOptionsFields.Any(f => f.Name == selected.Name))
                return;
            // Radio rows are rebuilt so only the chosen one stays checked.
            DropDownOptionsFields = DropDownOptionsFields
                .Select(f => new SystemField { Name = f.Name, IsSelected = f.Name == selected.Name && selected.IsSelected }).ToList();
        }

        /// <summary>
        /// Saves the chosen pairs as a new system after the others, e.g. "2/3", and recalculates.
        /// </summary>
        public async Task SaveSystemExecuteNew()
        {
            var pairs = TiketParovi.Where(p => p.InSystem && p.SystemNumber == 0).ToList();
            var ks = SelectedKs();
            if (pairs.Count < 2 || ks.Count == 0)
            {
                await Application.Current.MainPage.DisplayAlert(TranslationsStatic.Poraka,
                    pairs.Count < 2 ? TranslationsStatic.AtLeastOneTrans : TranslationsStatic.IzberiSistem, "OK");
                return;
            }

            int number = TiketParovi.Max(p => p.SystemNumber) + 1;
            string systemStr = string.Join(",", ks) + "/" + pairs.Count;
            foreach (var p in pairs)
            {
                p.SystemNumber = number;
                TiketParovi.Move(TiketParovi.IndexOf(p), TiketParovi.Count - 1);
            }
            pairs[0].IsHeader = true;
            pairs[0].SystemStr = systemStr;
            pairs[0].Header = TranslationsStatic.SystemTrans + " " + systemStr;

            ExitEditMode();
            CleanSystems();
            await Recalculate();
        }

        /// <summary>
        /// Leaves the system editor; pairs taken out of a system for editing stay outside systems.
        /// </summary>
        public async Task CancelSystem()
        {
            ExitEditMode();
            CleanSystems();
            await Recalculate();
        }

        void ExitEditMode()
        {
            foreach (var p in TiketParovi)
            {
                p.InSystem = false;
                p.IsButtonVisable = false;
            }
            DropDownOptionsFields = new List<SystemField>();
            IsEditMode = false;
        }
    }
}
