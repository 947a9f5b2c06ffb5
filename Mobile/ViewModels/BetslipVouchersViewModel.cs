/*
 * Lets the user pick a voucher to pay for a bet slip. Vouchers are loaded from a data store
 * obtained through the dependency service into a bindable list. Choosing one writes its amount as
 * the stake into both the linked bet slip view model and a static ticket object, then awaits a
 * recalculation before refreshing the bet slip results. vmBetslip must be assigned before a
 * voucher is applied, because the apply path dereferences it. A separate command closes the popup
 * the vouchers are shown in.
 */
using Mobile.Models;
using Mobile.Services;
using Mobile.Views;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.ViewModels
{
    public class BetslipVouchersViewModel : BaseViewModel
    {
        public BetslipModulVeiwModel vmBetslip { get; set; }

        List<Voucher> _vouchersUserList;
        bool _isVoucherPopupVisible;
        public ICommand ClosePopupCommand { get; private set; }
        /// <summary>
        /// The store is resolved again on each access rather than being cached.
        /// </summary>
        public IDataStoreSetPostavki<Voucher> DataStoreVouchers => DependencyService.Get<IDataStoreSetPostavki<Voucher>>();

        public BetslipVouchersViewModel()
        {
            ClosePopupCommand = new Command(ClosePopup);
        }

        /// <summary>
        /// Only replacing the whole list raises the change notification; editing the existing list
        /// in place does not refresh bindings.
        /// </summary>
        public List<Voucher> VouchersUserList
        {
            get { return _vouchersUserList; }
            set
            {
                _vouchersUserList = value;
                OnPropertyChanged("VouchersUserList");
            }
        }

        public string VoucherTitle { get; set; }

        public bool IsVoucherPopupVisible
        {
            get { return _isVoucherPopupVisible; }
            set
            {
                _isVoucherPopupVisible = value;
                OnPropertyChanged("IsVoucherPopupVisible");
            }
        }


        internal async void ExecuteCalculateWithVoucher(object selectedVoucher)
        {
            var tempVoucher = selectedVoucher as Voucher;

            // A voucher with no amount yields the type's default value, so the stake becomes zero.
            vmBetslip.Uplata = tempVoucher.IznosVaucer.GetValueOrDefault();
            // The stake and voucher serial ID are mirrored into the shared static ticket, so other
            // code reading that ticket sees the same values.
            TicketSelectedDataViewModel.TiketJsStatic.Uplata = vmBetslip.Uplata;
            TicketSelectedDataViewModel.TiketJsStatic.vaucherID = tempVoucher.SerijaVaucherID;

            // The calculation is awaited before the UI update so that the refresh shows the new
            // results rather than the previous ones.
            await vmBetslip.calculateMsg.SetCalculate();
            vmBetslip.UpdateCalculateResUI();

        }

        internal async Task ExecuteGetAllUserVauchers()
        {
            var vouchersData = await DataStoreVouchers.GetItemsAsync(true);

            // ToList copies the results into a new list, and assigning it through the property
            // notifies the view.
            this.VouchersUserList = vouchersData.ToList();

        }
        public async void ClosePopup()
        {
            // Pops the topmost page from the popup navigation stack, which is the voucher popup
            // while it is open.
            await PopupNavigation.Instance.PopAsync();
        }

        private void Initialize()
        {
            // Runs the same load on a thread pool task instead of on the caller's thread.
            Task.Run(async () =>
            {
                var vouchersData = await DataStoreVouchers.GetItemsAsync(true);
                this.VouchersUserList = new List<Voucher>(vouchersData);
            });
        }

    }
}
