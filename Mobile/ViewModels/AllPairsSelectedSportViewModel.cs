/*
 * Loads the pairs for one sport within a given hours window from the injected data store, or a
 * combined list when the sport ID is -1. It builds a localized page title and groups the pairs by
 * their LN value into GroupPairCoefficients for display. The SID of the first pair decides which
 * tip labels the column headers show and the layout code in ThreeTwoOneWayOrOverUnder.
 * RefreshCommand reruns the load with the SportID and Hours stored by the last call, so
 * ExecuteLoadItemsCommand must run once before a refresh repeats a real request.
 * ExecuteSelectetdTips hands the current pairs to PairHelper when the page resumes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Mobile.Enums;
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
	public class AllPairsSelectedSportViewModel : BaseViewModel
    {
        private int _sportID;
        private int _hours;
        /// <summary>
        /// Resolved through DependencyService on every access rather than held in a field.
        /// </summary>
        public IDataStoreGetListByIDSport<Pair> DataStoreParovi => DependencyService.Get<IDataStoreGetListByIDSport<Pair>>();

        private System.Collections.ObjectModel.ObservableCollection<Pair> dataPairs;
        public int SportID
        {
            get => _sportID;
            set => SetProperty(ref _sportID, value);
        }

        public int Hours
        {
            get => _hours;
            set => SetProperty(ref _hours, value);
        }

        public System.Collections.ObjectModel.ObservableCollection<Pair> DataPairs
        {
            get => dataPairs;
            set => SetProperty(ref dataPairs, value);
        }
        /// <summary>
        /// Each read of this property builds a new Command. Setting IsBusy also hides the shell
        /// while the reload runs, through the BaseViewModel setter.
        /// </summary>
        public ICommand RefreshCommand => new Command(async () =>
        {
            IsBusy = true;
            await ExecuteLoadItemsCommand(SportID, Hours);
            IsBusy = false;
        });

        /// <summary>
        /// Gets one group per distinct LN value, keyed by the upper-cased LN. It is cleared and
        /// refilled only when a load returns pairs, so an empty result leaves the previous groups
        /// in place.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Grouping<string, Pair>> GroupPairCoefficients { get; set; }

        /// <summary>
        /// The three Position*Tip setters raise PropertyChanged on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        private string _positionOneTip;
        public string PositionOneTip
        {
            get
            {
                return _positionOneTip;
            }
            set
            {
                if (_positionOneTip != value)
                {
                    _positionOneTip = value;
                }
                OnPropertyChanged(nameof(PositionOneTip));
            }
        }

        private string _positionTwoTip;
        public string PositionTwoTip
        {
            get
            {
                return _positionTwoTip;
            }
            set
            {
                if (_positionTwoTip != value)
                {
                    _positionTwoTip = value;
                }
                OnPropertyChanged(nameof(PositionTwoTip));
            }
        }

        private string _positionThreeTip;
        public string PositionThreeTip
        {
            get
            {
                return _positionThreeTip;
            }
            set
            {
                if (_positionThreeTip != value)
                {
                    _positionThreeTip = value;
                }
                OnPropertyChanged(nameof(PositionThreeTip));
            }
        }
        /// <summary>
        /// Layout code set by ExecuteLoadItemsCommand: 0 for the 1/X/2 labels, 1 for the two labels
        /// 1 and 2, 2 for the single label "1" (SID 25), and 3 for Basketball or Handball leagues
        /// whose LN contains "Player". It is a plain auto-property, so changing it raises no
        /// notification.
        /// </summary>
        public int ThreeTwoOneWayOrOverUnder { get; set; }

        public AllPairsSelectedSportViewModel()
        {
            DataPairs = new System.Collections.ObjectModel.ObservableCollection<Pair>();
            GroupPairCoefficients = new System.Collections.ObjectModel.ObservableCollection<Grouping<string, Pair>>();
        }

        /// <summary>
        /// Returns true only when the store returns at least one pair. It returns false on an empty
        /// result or on any exception, and VisibleLoad is reset to false on each path. DataPairs is
        /// cleared first, so the old list disappears while the fetch runs.
        /// </summary>
        public async Task<bool> ExecuteLoadItemsCommand(int sportId, int hours)
        {
            try
            {
                VisibleLoad = true;
                DataPairs.Clear();
                var dataPairs = await DataStoreParovi.GetAllSportsPairsAsync(sportId, hours);
                // Stored so RefreshCommand can repeat this exact request.
                SportID = sportId;
                Hours = hours;
                // Hours 48 and 24 use the upper-cased Utre and Denes texts, and 100 uses
                // vsSiteUpper. Any other value is written as the number followed by Casa, so hours
                // 12 gives "12 {Casa} {name}". A sportId of -1 puts PopularniLigi where the sport
                // name would go.
                if (sportId != -1)
                {
                    var name = App.Broker.GetSportNaziv(sportId, App.Language);
                    
                    if (hours == 48)
                    {
                        Title = $"{TranslationsStatic.Utre.ToUpper()} {name}";
                    }
                    else if (hours == 24)
                    {
                        Title = $"{TranslationsStatic.Denes.ToUpper()} {name}";
                    }
                    else if (hours == 100)
                    {
                        Title = $"{TranslationsStatic.vsSiteUpper} {name}";
                    }
                    else
                    {
                        Title = $"{hours.ToString()} {TranslationsStatic.Casa} {name}";
                    }
                }
                else
                {
                    if (hours == 48)
                    {
                        Title = $"{TranslationsStatic.Utre.ToUpper()} {TranslationsStatic.PopularniLigi}"; 
                    }
                    else if (hours == 24)
                    {
                        Title = $"{TranslationsStatic.Denes.ToUpper()} {TranslationsStatic.PopularniLigi}"; 
                    }
                    else if (hours == 100)
                    {
                        Title = $"{TranslationsStatic.vsSiteUpper} {TranslationsStatic.PopularniLigi}"; 
                    }
                    else
                    {
                        Title = $"{hours.ToString()} {TranslationsStatic.Casa} {TranslationsStatic.PopularniLigi}";  
                    }
                }
                // Assigning a new collection raises a single DataPairs change through SetProperty.
                DataPairs = new System.Collections.ObjectModel.ObservableCollection<Pair>(dataPairs);

                if (DataPairs.Any())
                {
                    // GroupBy keeps the order in which each LN first appears, so the groups follow
                    // the order of the store's list.
                    List<List<Pair>> tempgroup = DataPairs.GroupBy(pair => pair.LN).Select(grp => grp.ToList()).ToList();
                    GroupPairCoefficients.Clear();

                    // Only the first pair's SID sets the layout for the whole list. A mixed-sport
                    // result, such as the one for sportId -1, is laid out for whichever sport
                    // comes first.
                    var par = tempgroup.FirstOrDefault().FirstOrDefault();
                    // These sports get two labels: "1" and "2" go in positions two and three, and
                    // position one is null.
                    if (par.SID == (int)EnumSport.Tennis || par.SID == (int)EnumSport.Volleyball || par.SID == (int)EnumSport.Baseball || par.SID == 43 || par.SID == (int)EnumSport.TableTennis)
                    {
                        ThreeTwoOneWayOrOverUnder = 1;
                        PositionOneTip = null;
                        PositionTwoTip = "1";
                        PositionThreeTip = "2";
                    }
                    else if (par.SID == 25)
                    {
                        ThreeTwoOneWayOrOverUnder = 2;
                        PositionOneTip = null;
                        PositionTwoTip = null;
                        PositionThreeTip = "1";
                    }
                    else if (par.SID == (int)EnumSport.Basketball || par.SID == (int)EnumSport.Handball)
                    {
                        // A "Player" league sets layout 3 and assigns no tip labels, so the labels
                        // from an earlier load stay as they were.
                        if (par.LN.Contains("Player"))
                        {
                            ThreeTwoOneWayOrOverUnder = 3;
                        }
                        else
                        {
                            PositionOneTip = "1";
                            PositionTwoTip = "X";
                            PositionThreeTip = "2";
                            ThreeTwoOneWayOrOverUnder = 0;
                        }
                    }
                    else
                    {
                        PositionOneTip = "1";
                        PositionTwoTip = "X";
                        PositionThreeTip = "2";
                        ThreeTwoOneWayOrOverUnder = 0;
                    }
                    foreach (var item in tempgroup)
                    {
                        // GroupBy never yields an empty group, so item[0] always exists and
                        // supplies the group header.
                        var header = item[0].LN.ToUpper();
                        GroupPairCoefficients.Add(new Grouping<string, Pair>(header, item));
                    }

                    VisibleLoad = false;
                    return true;
                }
                else
                {
                    VisibleLoad = false;
                    return false;
                }
            }
            catch (Exception)
            {
                VisibleLoad = false;
            }
            return false;
        }

        /// <summary>
        /// As an async void method, it cannot be awaited by callers, and an exception from
        /// PairHelper does not come back to them. It passes a snapshot list of DataPairs.
        /// </summary>
        public async void ExecuteSelectetdTips()
        {
            await PairHelper.SelectAndDeselectOnResume(DataPairs.ToList());
        }
    }
}
