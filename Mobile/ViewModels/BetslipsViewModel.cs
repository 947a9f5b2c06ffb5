/*
 * Loads the user's tickets into an observable list for a betting slips screen through a command
 * bound to the view. The store comes from the dependency service, with a new MockDataStore used
 * when none is registered, and that fallback is created again on each access.
 */
using Mobile.Models;
using Mobile.Services;
using MvvmHelpers.Commands;
using Plugin.Connectivity;
using System.Collections.ObjectModel;
using System.Security.Principal;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class BetslipsViewModel : BaseViewModel
    {
        public IDataStoreSetPostavki<Tiket> DataStore => DependencyService.Get<IDataStoreSetPostavki<Tiket>>() ?? new MockDataStore();
        public ObservableCollection<Tiket> Data { get; set; }
        public Xamarin.Forms.Command LoadItemsCommand { get; set; }

        public BetslipsViewModel()
        {
            Title = "BETTING SLIPS";
            Data = new ObservableCollection<Tiket>();
            LoadItemsCommand = new Xamarin.Forms.Command(async () => await ExecuteLoadItemsCommand());
        }

        async Task ExecuteLoadItemsCommand()
        {
            // The IsBusy guard stops a second load from starting while one is still running, for
            // example after a double refresh.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // The list is cleared before the fetch, so if the fetch fails it stays empty.
                Data.Clear();
                var items = await DataStore.GetItemsAsync(true);

                foreach (var item in items)
                {
                    Data.Add(item);
                }

            }
            catch (System.Exception)
            {

            }
            finally
            {
                // Resetting IsBusy in finally lets the command run again after either success or
                // failure.
                IsBusy = false;
            }
        }
    }



}
