/*
 * Holds the user's bets for a list page. LoadItemsCommand refills Data from the bets data store,
 * and OptionSelected narrows what the page binds to through FilterData. FilterData starts as the
 * same collection as Data, so a load shows up at once. After a filter other than "ALL" is picked,
 * it holds a separate copy that later loads do not change.
 */
namespace Mobile.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Mobile.Models;
    using Mobile.Services;
    using Xamarin.Forms;

    internal class IbetsViewModel : BaseViewModel
    {
        public IDataStoreMyBets<MyBet> DataStore => DependencyService.Get<IDataStoreMyBets<MyBet>>();

        public ObservableCollection<MyBet> Data { get; set; }

        private ObservableCollection<MyBet> filterData;
        public ObservableCollection<MyBet> FilterData
        {
            get => filterData;
            set => SetProperty(ref filterData, value);
        }

        public ObservableCollection<string> DropDownOptions { get; set; }

        public Command LoadItemsCommand { get; set; }

        private string optionSelected;
        public string OptionSelected
        {
            get => optionSelected;
            set
            {
                if (SetProperty(ref optionSelected, value))
                {
                    if (optionSelected == "ALL")
                    {
                        FilterData = Data;
                    }
                    else
                    {
                        // The match is a case-insensitive substring test on Type. For example,
                        // option "live" keeps a bet of Type "LIVE BET", since "live bet" contains
                        // "live".
                        FilterData = new ObservableCollection<MyBet>(Data.Where(i => i.Type.ToLower().Contains(optionSelected.ToLower())));
                    }
                }
            }
        }

        public IbetsViewModel()
        {
            Title = "MY BETS";
            Data = new ObservableCollection<MyBet>();

            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
            FilterData = Data;
        }

        /// <summary>
        /// IsBusy makes an overlapping run return at once. Data is cleared before the fetch, so the
        /// list is empty while it waits. An exception from the fetch or the adds is dropped, and
        /// Data keeps what was added so far.
        /// </summary>
        private async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                Data.Clear();

                var items = await DataStore.GetItemsOnlineBetsAsync(true);

                foreach (var item in items)
                {
                    Data.Add(item);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
