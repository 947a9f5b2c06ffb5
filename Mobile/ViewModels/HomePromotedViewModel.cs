/*
 * Loads promoted pairs, splits them by IsTopBet into two lists, wraps each list in a keyed
 * Grouping and appends both to Groups for a grouped list view. RefreshCommand clears Groups before
 * reloading with the last IconID. ExecuteLoadItemsCommand itself only adds, so calling it again
 * without clearing appends another two groups. SelectedPairsCounter reads the static ticket's pair
 * count.
 */
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Mobile.ViewModels.HomeViewModel;

namespace Mobile.ViewModels
{
    public class HomePromotedViewModel : BaseViewModel
    {
        private List<Pair> _dataNajigrani;
        public List<Pair> DataNajigrani
        {
            get => _dataNajigrani;
            set => SetProperty(ref _dataNajigrani, value);
        }
        private List<Pair> _dataLastMinute;
        public List<Pair> DataLastMinute
        {
            get => _dataLastMinute;
            set => SetProperty(ref _dataLastMinute, value);
        }
        private int _selectedPairsCounter;

        public IDataGetAllPromoted<Pair> DataStorePromotedBets => DependencyService.Get<IDataGetAllPromoted<Pair>>();
        public ObservableCollection<Grouping<string, Pair>> Groups { get; set; }

        public int SelectedPairsCounter
        {
            // The getter ignores the backing field and reads TiketJsStatic.BrPar, so the setter
            // only raises a change notification when the new value differs from the field.
            get => TicketSelectedDataViewModel.TiketJsStatic.BrPar;
            set => SetProperty(ref _selectedPairsCounter, value);
        }

        public int IconID { get; set; }

        public HomePromotedViewModel()
        {
            Title = "HOME";
            DataNajigrani = new List<Pair>();
            DataLastMinute = new List<Pair>();
            Groups = new ObservableCollection<Grouping<string, Pair>>();
        }

        public ICommand RefreshCommand =>
          new Command(async () =>
          {
              IsBusy = true;
              Groups.Clear();
              await ExecuteLoadItemsCommand(IconID);
              IsBusy = false;
          });

        public async Task ExecuteLoadItemsCommand(int iconId)
        {
            try
            {
                IsBusy = true;
                IconID = iconId;
                LoadingMessage = TranslationsStatic.LoadingTrans;

                // Example: four pairs with two marked IsTopBet give two in DataNajigrani and two
                // in DataLastMinute, each keeping the response order.
                var response = await DataStorePromotedBets.GetAllPromotedItems();

                DataNajigrani = new List<Pair>(response.Where((d) => d.IsTopBet));
                DataLastMinute = new List<Pair>(response.Where((d) => d.IsTopBet == false));

                // The top-bet group is keyed by the upper-cased Najigrani text and is added first.
                Groups.Add(new Grouping<string, Pair>(TranslationsStatic.Najigrani.ToUpper(), DataNajigrani));
                Groups.Add(new Grouping<string, Pair>(TranslationsStatic.PetDoDvanaesetTrans, DataLastMinute));
            }
            catch (Exception)
            {

            }
            finally
            {
                // IsBusy is cleared whether the load succeeds or fails, and errors are swallowed.
                IsBusy = false;
            }
        }

        public Task InitialOnStart(int id)
        {
            try
            {
                // The load is started without being awaited, so the returned task completes before
                // the load does; exceptions from the load are handled inside
                // ExecuteLoadItemsCommand.
                ExecuteLoadItemsCommand(id);
            }
            catch (Exception)
            {
                throw;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// An ObservableCollection with a GroupKey, which a grouped list uses as the section
        /// header.
        /// </summary>
        public class Grouping<K, T> : ObservableCollection<T>
        {
            public K GroupKey { get; private set; }

            public Grouping(K key, IEnumerable<T> items)
            {
                GroupKey = key;
                // Items are added through the inner Items list, which raises no collection-change
                // events during construction.
                foreach (var item in items)
                    this.Items.Add(item);
            }
        }
    }
}
