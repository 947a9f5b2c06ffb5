/*
 * Loads the leagues for one sport from a dependency-service data store into Data, then reshapes
 * them into GroupLeagues for a grouped list. A negative sport ID loads top leagues instead. The
 * constructor queues the first load on the main thread, and RefreshCommand reruns it from
 * SelectedSportId. Two navigation commands open pair pages through Shell routes, and a shared
 * isActive flag lets only one navigation run at a time.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using System.Windows.Input;
using Mobile.Enums;
using Mobile.Models;
using Mobile.Helpers;
using System.Threading.Tasks;
using Mobile.Services;

using static Mobile.Helpers.TranslationsStatic;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Mobile.ViewModels
{
    public class AllLeaguesForSelectedSportViewModel : BaseViewModel
    {
        public ICommand NavigateCommand { get; private set; }
        /// <summary>
        /// Each read builds a fresh list of seven entries in the order 24, 48, 100, 3, 6, 9 and 12
        /// hours, each paired with a TranslationsStatic text.
        /// </summary>
        public List<LeaguesByHoursModel> LBHM
        {
            get
            {
                return new List<LeaguesByHoursModel>()
                {
                    new LeaguesByHoursModel() { TrahslateTime = TranslationsStatic.Denes, Hours = 24},
                    new LeaguesByHoursModel() { TrahslateTime = TranslationsStatic.Utre, Hours = 48},
                    new LeaguesByHoursModel() { TrahslateTime = TranslationsStatic.vsSite, Hours = 100},
                    new LeaguesByHoursModel() { TrahslateTime = TranslationsStatic.ThreeCasa, Hours = 3},
                    new LeaguesByHoursModel() { TrahslateTime = TranslationsStatic.SixCasa, Hours = 6},
                    new LeaguesByHoursModel() { TrahslateTime = TranslationsStatic.NineCasa, Hours = 9},
                    new LeaguesByHoursModel() { TrahslateTime = TranslationsStatic.TwelveCasa, Hours = 12}
                };
            }
        }
        public ICommand NavigateLeagueCommand { get; private set; }
        /// <summary>
        /// Resolved from DependencyService on every access rather than stored.
        /// </summary>
        public IDataStoreGetListByIDLigi<Liga> DataStore => DependencyService.Get<IDataStoreGetListByIDLigi<Liga>>();
        /// <summary>
        /// Cleared while a GoToAsync call is awaited, so a second tap on either navigation command
        /// during that time does nothing.
        /// </summary>
        private bool isActive = true;
        /// <summary>
        /// Set by ExecuteLoadItemsCommand; RefreshCommand reads it, and -1 selects the top-leagues
        /// path.
        /// </summary>
        public int SelectedSportId { get; set; }
        public MvvmHelpers.ObservableRangeCollection<Liga> Data { get; set; }
        public ObservableCollection<Grouping<string, Liga>> GroupLeagues { get; set; }

        public AllLeaguesForSelectedSportViewModel(int sportId)
        {
            Title = "";
            Data = new MvvmHelpers.ObservableRangeCollection<Liga>();
            GroupLeagues = new ObservableCollection<Grouping<string, Liga>>();

            // Queued on the main thread, so the constructor returns before any data is loaded.
            Device.BeginInvokeOnMainThread(async () => await ExecuteLoadItemsCommand(sportId));
            NavigateCommand = new Command<int>(async (hoursOrLeague) =>
            {
                if (isActive == true)
                {
                    isActive = false;
                    // Uses the constructor's sportId rather than SelectedSportId; sportId 1 with
                    // 24 gives the query sportId=1,24.
                    await Shell.Current.GoToAsync($"AllPairsForSelectedSport?sportId={sportId},{hoursOrLeague}");
                    isActive = true;
                }
            });
            NavigateLeagueCommand = new Command<int>(async (LID) =>
            {
                if (isActive == true)
                {
                    isActive = false;
                    await Shell.Current.GoToAsync($"LeaguePairsPage?leagueId={LID}");
                    isActive = true;
                }
            });
        }
        public ICommand RefreshCommand
        {
            get
            {
                // A new Command is created on each read of the property.
                return new Command(async () =>
                {
                    IsBusy = true;
                    // Only exactly -1 goes here; other negative IDs reach ExecuteLoadItemsCommand,
                    // whose sportId > -1 test also sends them to top leagues.
                    if(SelectedSportId == -1)
                    {
                        await ExecuteTopLEaguesCommand();
                    }
                    else
                    {
                        await ExecuteLoadItemsCommand(SelectedSportId);
                    }
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// Runs synchronously and returns an already completed task; an exception is written to
        /// debug output and the busy and loading flags are still reset.
        /// </summary>
        public Task ExecuteLoadItemsCommand(int sportId)
        {
            try
            {
                IsBusy = true;
                VisibleLoad = true;
                LoadingMessage = TranslationsStatic.LoadingTrans;
                SelectedSportId = sportId;

                // Data is emptied first, so each load replaces the previous leagues rather than
                // appending to them.
                Data.Clear();

                if(sportId > -1)
                {
                    var items = DataStore.GetItems(SelectedSportId, true);
                    Data.AddRange(items, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

                    // Football, sport ID 25 and tennis get one group per distinct TM value, in
                    // order of first appearance; every other sport gets a single group holding all
                    // leagues.
                    if(SelectedSportId == (int)EnumSport.Football || SelectedSportId == 25 || SelectedSportId == (int)EnumSport.Tennis)
                    {
                        var groups = Data.GroupBy(c => c.TM)
                                 .Select(c => c.ToList())
                                 .ToList();
                        GroupLeagues.Clear();
                        foreach (var group in groups)
                            GroupLeagues.Add(new Grouping<string, Liga>(string.Empty, group));
                    }
                    else
                    {
                        var list = Data.ToList();
                        GroupLeagues.Clear();
                        GroupLeagues.Add(new Grouping<string, Liga>(string.Empty, list));
                    }
                }
                else
                {
                    var liga = DataStore.GetItemsTopLeagues();
                    Data.AddRange(liga, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                    GroupLeagues.Clear();
                    GroupLeagues.Add(new Grouping<string, Liga>(string.Empty, Data));
                }    

                VisibleLoad = false;
                IsBusy = false;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
                VisibleLoad = false;
                IsBusy = false;
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Does the same top-leagues load as the negative-ID branch of ExecuteLoadItemsCommand, but
        /// leaves IsBusy to the caller and has no exception handling.
        /// </summary>
        public Task ExecuteTopLEaguesCommand()
        {
            Data.Clear();
            VisibleLoad = true;
            LoadingMessage = TranslationsStatic.LoadingTrans;

            var items = DataStore.GetItemsTopLeagues();
            Data.AddRange(items, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
            GroupLeagues.Clear();
            GroupLeagues.Add(new Grouping<string, Liga>(string.Empty, Data));

            VisibleLoad = false;

            return Task.CompletedTask;
        }
    }
}
