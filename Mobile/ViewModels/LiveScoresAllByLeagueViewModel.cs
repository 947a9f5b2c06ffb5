/*
 * Backs the livescores screen by loading all sports and their leagues for today or a chosen date
 * through the IDataStoreLivescores service. It then narrows the data to one sport's leagues, one
 * league's pairs, or all pairs of a sport grouped under string keys.
 * ExecuteLoadItemsCommandOnStart and ExecuteSelectedDate fill SportIds and select its first sport.
 * The later calls take a sport id, usually one chosen from that list. The Get calls read whatever
 * the store holds after AllOnStart or SelectedDatePairs has run.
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
    public class LiveScoresAllByLeagueViewModel : BaseViewModel
    {
        private bool _selectedDateIsToday;
        public bool SelectedDateIsToday
        {
            get => _selectedDateIsToday;
            set => SetProperty(ref _selectedDateIsToday, value);
        }

        private bool _visibleEmptyLabel;
        public bool VisibleEmptyLabel
        {
            get => _visibleEmptyLabel;
            set => SetProperty(ref _visibleEmptyLabel, value);
        }
        private bool _visibleAllLabel;
        public bool VisibleAllLabel
        {
            get => _visibleAllLabel;
            set => SetProperty(ref _visibleAllLabel, value);
        }
        private int _selectedSportId;
        public int SelectedSportId
        {
            get
            {
                return _selectedSportId;
            }
            set
            {
                SetProperty(ref _selectedSportId, value);
            }
        }
        private string _leagueTitle;
        public string LeagueTitle
        {
            get => _leagueTitle;
            set => SetProperty(ref _leagueTitle, value);
        }

        /// <summary>
        /// Resolved from DependencyService on every access rather than cached.
        /// </summary>
        public IDataStoreLivescores DataStore => Xamarin.Forms.DependencyService.Get<IDataStoreLivescores>();
        /// <summary>
        /// Each get builds a new Command whose action starts ExecuteLoadItemsCommandOnStart without
        /// awaiting it, so the returned bool is discarded.
        /// </summary>
        public ICommand ExecuteLoadItemsCommand
        {
            get
            {
                return new Command(() =>
                {
                    ExecuteLoadItemsCommandOnStart();
                });
            }
        }


        private ObservableCollection<Grouping<string, LivescorePair>> _livescorePairsSelectedGrouped;
        public ObservableCollection<Grouping<string, LivescorePair>> LivescorePairsSelectedGrouped
        {
            get => _livescorePairsSelectedGrouped;
            set => SetProperty(ref _livescorePairsSelectedGrouped, value);
        }

        public ObservableCollection<Grouping<string, LivescorePair>> GroupLivescorePairs { get; set; }

        private string _sportName;
        public string SportName
        {
            get => _sportName;
            set => SetProperty(ref _sportName, value);
        }
        private ObservableCollection<Sport> _sportIds;
        public ObservableCollection<Sport> SportIds
        {
            get => _sportIds;
            set => SetProperty(ref _sportIds, value);
        }

        private Sport _selectedSport;
        public Sport SelectedSport
        {
            get => _selectedSport;
            set => SetProperty(ref _selectedSport, value);
        }
        /// <summary>
        /// MaxDate and DateSelected are plain auto-properties and raise no change notification.
        /// ExecuteAllLeaguesPairs reads DateSelected to set SelectedDateIsToday.
        /// </summary>
        public DateTime MaxDate { get; set; }
        public DateTime DateSelected { get; set; }

        private ObservableCollection<LivescoreLeague> _selectedLeaguesName;
        public ObservableCollection<LivescoreLeague> SelectedLeaguesName
        {
            get { return _selectedLeaguesName; }
            set => SetProperty(ref _selectedLeaguesName, value);
        }
        private ObservableCollection<LivescorePair> _selectedLivescoreLeaguePairs;
        public ObservableCollection<LivescorePair> SelectedLivescoreLeaguePairs
        {
            get => _selectedLivescoreLeaguePairs;
            set => SetProperty(ref _selectedLivescoreLeaguePairs, value);
        }

        /// <summary>
        /// Collections are created up front so bindings and the Clear calls in the load methods
        /// never meet null. MaxDate is today plus 30 days, so on the 1st of a 31-day month it is
        /// the 31st.
        /// </summary>
        public LiveScoresAllByLeagueViewModel()
        {
            MaxDate = DateTime.Today.AddDays(30);
            DateSelected = DateTime.Today;
            SportIds = new ObservableCollection<Sport>();
            SelectedLeaguesName = new ObservableCollection<LivescoreLeague>();
            SelectedLivescoreLeaguePairs = new ObservableCollection<LivescorePair>();
            GroupLivescorePairs = new ObservableCollection<Grouping<string, LivescorePair>>();
            SelectedSport = new Sport();
        }

        /// <summary>
        /// Always returns true, because any exception from the store or from reading the first
        /// sport is swallowed and finally clears IsBusy and VisibleLoad either way. Leagues are
        /// fetched for the first sport, and that same sport becomes SelectedSport, so the two
        /// match.
        /// </summary>
        public async Task<bool> ExecuteLoadItemsCommandOnStart()
        {
            try
            {
                VisibleLoad = true;
                IsBusy = true;
                SelectedDateIsToday = true;
                VisibleEmptyLabel = false;
                VisibleAllLabel = true;
                LoadingMessage = TranslationsStatic.LoadingTrans;
                Title = CalculateDayOrDateMobile.CalculateDayOrDate(DateTime.Today.ToString());
                await DataStore.AllOnStart();

                var sports = DataStore.GetAllSports();
                var firstSport = sports.FirstOrDefault().SID;
                
                var leagues = DataStore.GetAllLeaguesNameForSelectedSport(firstSport);
                // Clear empties the instance the view is still bound to before the property is
                // pointed at a new collection.
                SportIds.Clear();
                SportIds = new ObservableCollection<Sport>(sports);
                SelectedSport = SportIds.FirstOrDefault();
                SelectedSportId = SelectedSport.SID;
                SelectedLeaguesName = new ObservableCollection<LivescoreLeague>(leagues);
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
                VisibleLoad = false;
            }
            return true;
        }
        /// <summary>
        /// Counts ExecuteLeaguesName requests; only the UI callback whose number still equals this
        /// counter applies its result.
        /// </summary>
        private int _leaguesNameRequest;
        /// <summary>
        /// Loads leagues on a worker thread and sets the bound properties on the UI thread,
        /// keeping only the result of the latest request.
        /// </summary>
        public void ExecuteLeaguesName(int selectedSport)
        {
            int request = System.Threading.Interlocked.Increment(ref _leaguesNameRequest);
            IsBusy = true;
            // The store query runs on a thread-pool thread, while the bound properties are set
            // only inside BeginInvokeOnMainThread.
            Task.Run(() =>
            {
                IEnumerable<LivescoreLeague> leagues = DataStore.GetAllLeaguesNameForSelectedSport(selectedSport);
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Suppose sport 1 and then sport 2 are picked quickly, giving requests 1 and
                    // 2. If sport 1's leagues arrive last, 1 no longer equals the counter, so they
                    // are dropped and sport 2's leagues stay shown. IsBusy stays true until the
                    // latest request's callback runs, because stale callbacks return before
                    // clearing it.
                    if (request != System.Threading.Volatile.Read(ref _leaguesNameRequest))
                        return;
                    SelectedSportId = selectedSport;
                    SelectedLeaguesName = new ObservableCollection<LivescoreLeague>(leagues);
                    SelectedSport = SportIds.FirstOrDefault(x => x.SID == selectedSport);
                    IsBusy = false;
                });
            });

        }
        /// <summary>
        /// Runs the store query synchronously on the caller's thread and replaces the whole pairs
        /// collection.
        /// </summary>
        public void ExecuteLeaguesPairs(string selectedLeague, int selectedSport)
        {
            LeagueTitle = selectedLeague;
            SelectedLivescoreLeaguePairs = DataStore.GetAllPairsByLeague(selectedLeague, selectedSport);
        }
        /// <summary>
        /// SportName is the upper-cased name from App.Broker in App.Language. IsOnlyLive 0 loads
        /// every pair of the sport and always returns true. Any other value loads only pairs with
        /// live scores and returns false when the store gives null. For example,
        /// ExecuteAllLeaguesPairs(5, 1) with no live data leaves LivescorePairsSelectedGrouped null
        /// and returns false.
        /// </summary>
        public bool ExecuteAllLeaguesPairs(int selectedSport, int IsOnlyLive = 0)
        {
            SelectedSportId = selectedSport;
            SportName = App.Broker.GetSportNaziv(selectedSport, App.Language).ToUpper();
            // Compares only the date part, so any time on today's date counts as today.
            if (DateSelected.Date == DateTime.Today)
            {
                SelectedDateIsToday = true;
            }
            else
            {
                SelectedDateIsToday = false;
            }

            if (IsOnlyLive == 0)
            {
                LivescorePairsSelectedGrouped = DataStore.GetAllPairsBySelectedSport(selectedSport);
                return true;
            }
            else
            {
                LivescorePairsSelectedGrouped = DataStore.GetAllPairsBySelectedSportOnlyLiveScore(selectedSport);
                if (LivescorePairsSelectedGrouped != null)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Returns false when the store has no sports for the date, after emptying SportIds and
        /// SelectedLeaguesName; VisibleLoad is cleared on both return paths. IsBusy is not touched
        /// here.
        /// </summary>
        public async Task<bool> ExecuteSelectedDate(DateTime date)
        {
            VisibleLoad = true;
            // Set to false for any date, so even passing today's date leaves it false.
            SelectedDateIsToday = false;
            LoadingMessage = TranslationsStatic.LoadingTrans;
            Title = CalculateDayOrDateMobile.CalculateDayOrDate(date.ToString());
            await DataStore.SelectedDatePairs(date);
            var sports = DataStore.GetAllSports();
            if (sports != null && sports.Count() != 0)
            {
                var firstSport = sports.FirstOrDefault().SID;
                var leagues = DataStore.GetAllLeaguesNameForSelectedSport(firstSport);
                SportIds.Clear();
                SportIds = new ObservableCollection<Sport>(sports);
                SelectedSport = SportIds.FirstOrDefault();
                SelectedSportId = SelectedSport.SID;
                SelectedLeaguesName = new ObservableCollection<LivescoreLeague>(leagues);
                VisibleLoad = false;
                return true;
            }
            else
            {
                SportIds.Clear();
                SelectedLeaguesName.Clear();
                VisibleLoad = false;
                return false;
            }
        }
    }
}
