/*
 * Holds the sport list for the betting master page and tracks which sport is selected. On each
 * appearance, ExecuteAppearing uses the App.firstRunMaster and App.firstRunStartPage flags to
 * choose between fetching initial data and pair deltas through App.Broker before rebuilding
 * SportList, and only resetting the back-navigation flags. The selection is taken from
 * App.SelectedSportMaster and matched against Sport.SID.
 */
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class BettingMasterPageViewModel : BaseViewModel
    {
        private ObservableCollection<Sport> _sportList;
        /// <summary>
        /// Static, so the selected sport ID is shared by every instance of this view model.
        /// </summary>
        private static int _selectedSportID;
        private Sport _selectedSport;

        public IDataSportovi<Sport> DataStore => DependencyService.Get<IDataSportovi<Sport>>();
        public IDataStoreBonuses DataStoreBonuses => DependencyService.Get<IDataStoreBonuses>();
        public bool IsExitFromApp { get; set; }

        public ObservableCollection<Sport> SportList
        {
            get => _sportList;
            set => SetProperty(ref _sportList, value);
        }

        public int SelectedSportID
        {
            get => _selectedSportID;
            set
            {
                // A Title change is announced on every set, even when SetProperty finds the value
                // unchanged.
                OnPropertyChanged("Title");
                SetProperty(ref _selectedSportID, value);
            }
        }

        public Sport SelectedSport
        {
            get => _selectedSport;
            set
            {
                SetProperty(ref _selectedSport, value);
            }
        }

        /// <summary>
        /// Each read builds a new Command, and VisibleLoad is raised around the load.
        /// </summary>
        public ICommand RefreshCommand =>
                 new Command(async () =>
                 {
                     VisibleLoad = true;
                     await ExecuteLoadItemsCommand();
                     VisibleLoad = false;
                 });

        public bool IsBackFromDetails { get; set; }

        public bool IsBackFromLeageuePairs { get; set; }

        public BettingMasterPageViewModel()
        {
            SportList = new ObservableCollection<Sport>();
            SelectedSport = new Sport();
            SelectedSportID = App.SelectedSportMaster;
            // Starts true so that, when the firstRunStartPage branch is the first to run in this
            // instance, it reloads pairs from SQLite and the broker.
            IsExitFromApp = true;
        }

        internal async Task ExecuteAppearing()
        {
            try
            {
                IsBusy = true;
                VisibleLoad = true;

                // First master run: App.LASTRVV is cleared, initial data is fetched, then pair
                // deltas, and the sport list is built afterwards. Clearing firstRunMaster keeps
                // this branch from running again until the flag is set elsewhere.
                if (App.firstRunMaster)
                {
                    IsExitFromApp = false;
                    App.firstRunMaster = false;
                    App.LASTRVV = null;
                    await App.Broker.GetInitial();
                    // ContinueWith runs ExecuteLoadItemsCommand after GetParoviDelta ends, whether
                    // that task succeeded or faulted.
                    await App.Broker.GetParoviDelta().ContinueWith((b) => ExecuteLoadItemsCommand());
                }
                else if (App.firstRunStartPage)
                {
                    App.firstRunMaster = false;
                    if (IsExitFromApp)
                    {
                        IsExitFromApp = false;
                        // If local pairs fail to load, LASTRVV is cleared before GetInitial and
                        // GetParoviDelta run.
                        if (!await App.Broker.LoadParoviFromDbSqlLite())
                        {
                            App.LASTRVV = null;
                        }

                        await App.Broker.GetInitial();
                        await App.Broker.GetParoviDelta();
                    }

                    // The sport list is rebuilt on the main thread whether or not the broker calls
                    // above ran.
                    Device.BeginInvokeOnMainThread(async () => { await ExecuteLoadItemsCommand(); });
                }
                else
                {
                    // Here only flags change, so the next appearance takes the firstRunStartPage
                    // branch. With sport ID -2 and at least one pair on the ticket, selections are
                    // reapplied over the broker's topBets.
                    App.firstRunStartPage = true;
                    IsBackFromLeageuePairs = true;
                    IsBackFromDetails = true;
                    if (App.SelectedSportMaster == -2
                        && TicketSelectedDataViewModel.TiketJsStatic.BrPar > 0)
                        await PairHelper.SelectAndDeselectOnResume(App.Broker.topBets.ToList());
                }
                IsBusy = false;
                VisibleLoad = false;
            }
            catch (Exception)
            {
                IsBusy = false;
                VisibleLoad = false;
            }
        }

        /// <summary>
        /// SelectedSport becomes null when no sport has that SID.
        /// </summary>
        internal void ExecuteLoadSelectedSport(int selectedSport)
        {
            SelectedSport = SportList.FirstOrDefault(x => x.SID == selectedSport);
        }

        /// <summary>
        /// Runs synchronously and returns a completed task; if the store throws, the previous list
        /// and selection stay in place.
        /// </summary>
        public Task ExecuteLoadItemsCommand()
        {
            try
            {
                SportList = new ObservableCollection<Sport>(DataStore.GetItems(true));
                SelectedSport = SportList.FirstOrDefault(x => x.SID == App.SelectedSportMaster);
            }
            catch (Exception)
            {
            }

            return Task.CompletedTask;
        }
    }
}
