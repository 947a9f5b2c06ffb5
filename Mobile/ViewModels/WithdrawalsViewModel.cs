/*
 * Loads withdrawals into Data through LoadItemsCommand, using MockDataStore when no store is
 * registered. An IsBusy guard drops overlapping runs, errors are swallowed, and IsBusy is reset in
 * finally.
 */
using Mobile.Models;
using Mobile.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class WithdrawalsViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved on every access, with the mock as the fallback.
        /// </summary>
        public IDataStoreSetPostavki<Withdrawal> DataStore => DependencyService.Get<IDataStoreSetPostavki<Withdrawal>>() ?? new MockDataStore();

        public ObservableCollection<Withdrawal> Data { get; set; }
        public Command LoadItemsCommand { get; set; }
        public WithdrawalsViewModel()
        {
            Title = "WITHDRAWALS";
            Data = new ObservableCollection<Withdrawal>();

            // The load method is private, so this command is its only entry point; the constructor
            // itself does not load anything.
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }


        private async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // Cleared before the fetch, so after a failure Data is empty or holds only part of
                // the list.
                Data.Clear();
                var items = await DataStore.GetItemsAsync(true);
                foreach (var item in items)
                {
                    Data.Add(item);
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
