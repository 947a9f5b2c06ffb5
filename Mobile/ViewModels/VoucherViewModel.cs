/*
 * Lists vouchers from the registered data store, or from MockDataStore when none is registered.
 * The constructor queues the first load on the main thread, and RefreshCommand runs it again.
 * ExecuteLoadItemsCommand runs only while IsBusy is false; it shows a loading message, then clears
 * and refills Data.
 */
using Mobile.Models;
using Mobile.Services;
using Mobile.Helpers;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Windows.Input;
using MobileCommon;
using Rg.Plugins.Popup.Extensions;

namespace Mobile.ViewModels
{
    public class VoucherViewModel : BaseViewModel
    {
        public IDataStoreSetPostavki<Voucher> DataStore => DependencyService.Get<IDataStoreSetPostavki<Voucher>>() ?? new MockDataStore();
        public ObservableCollection<Voucher> Data { get; set; }
        public Command LoadItemsCommand { get; set; }

        public VoucherViewModel()
        {
            Title = TranslationsStatic.VouchersTrans;
            Data = new ObservableCollection<Voucher>();

            // The first load starts on the main thread and is not awaited.
            Device.BeginInvokeOnMainThread(async () => await ExecuteLoadItemsCommand());
        }

        public ICommand RefreshCommand
        {
            // A new Command is created on every read of the property.
            get => new Command(async () =>
            {
                // A pull has already set IsBusy through the page's two-way IsRefreshing binding,
                // so it is cleared for the load to run.
                IsBusy = false;
                await ExecuteLoadItemsCommand();
                // Cleared again after the load so that the refresh indicator bound to IsBusy
                // stops.
                IsBusy = false;
            });
        }




        public async Task ExecuteLoadItemsCommand()
        {
            try
            {
                // This method does not set IsBusy itself; it only refuses to run while it is set.
                if (IsBusy == false)
                {
                    VisibleLoad = true;
                    LoadingMessage = TranslationsStatic.LoadingTrans;

                    Data.Clear();

                    var items = await DataStore.GetItemsAsync(true);
                    foreach (var item in items)
                    {
                        Data.Add(item);
                    }
                    VisibleLoad = false;


                }
            }
            catch (Exception E)
            {
                // On failure the loader is hidden, and Data keeps whatever items were added before
                // the error.
                VisibleLoad = false;
            }
        }

    }
}
