/*
 * Holds two observable lists of ParoviNajigraniV3 for a home page, plus a RefreshCommand that sets
 * IsBusy around ExecuteLoadItemsCommand. That method clears both lists, then awaits GetItem on the
 * promoted-bets store three times in sequence, and swallows any exception.
 */
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class HomeViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from DependencyService each time it is read.
        /// </summary>
        public IDataGetAll<PromotedBets> DataStorePromotedBets => DependencyService.Get<IDataGetAll<PromotedBets>>();
        public ObservableCollection<ParoviNajigraniV3> DataNajigrani { get; set; }
        public ObservableCollection<ParoviNajigraniV3> DataLastMinute { get; set; }

        public HomeViewModel()
        {
            Title = "HOME";
            DataNajigrani = new ObservableCollection<ParoviNajigraniV3>();
            DataLastMinute = new ObservableCollection<ParoviNajigraniV3>();
        }

        public ICommand RefreshCommand =>
            new Command(async () =>
            {
                IsBusy = true;
                await ExecuteLoadItemsCommand();
                IsBusy = false;
            });

        public async Task ExecuteLoadItemsCommand()
        {
            try
            {
                DataNajigrani.Clear();
                DataLastMinute.Clear();

                await DataStorePromotedBets.GetItem();
                await DataStorePromotedBets.GetItem();
                await DataStorePromotedBets.GetItem();
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// A plain holder for the same two lists, typed as List rather than ObservableCollection.
        /// </summary>
        public class ListsGrouped
        {
            public List<ParoviNajigraniV3> DataNajigrani { get; set; }
            public List<ParoviNajigraniV3> DataLastMinute { get; set; }
        }
    }

}
