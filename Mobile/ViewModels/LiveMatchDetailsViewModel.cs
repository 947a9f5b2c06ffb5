/*
 * Drives the detail page of one live match. It pulls the match from
 * App.LivePairMatchDetailsService, marks the odds the user has saved locally, and turns the odds
 * into titled groups narrowed by a chosen web group. It also builds the page's header controls in
 * code. ExecuteLoadItemsCommand is the entry point: it refreshes Data, creates a fresh
 * AllFiltersDetails, calls BuildGroupedCollection, then fills the caller's two StackLayouts with
 * the filter bar from FilterHeadersGrid and the statistics panel from StitisticsDetails. A chip
 * tap sets SelectedIdFilter and Filter and rebuilds chips and groups on the main thread.
 * StitisticsDetails creates the labels once, binds them to "Data.*" paths and hands them to one
 * sport-specific grid builder chosen by Data.SportShort.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MobileCommon;
using MvvmHelpers;
using Xamarin.Forms;
using Mobile.Helpers;
using Mobile.LiveModels;
using Mobile.Models;

namespace Mobile.ViewModels
{
    /// <summary>
    /// View model for the match detail page. Its property setters raise OnPropertyChanged with the
    /// property name, so bindings such as "Data.Host" or "DataGroupedNew" refresh when a value is
    /// replaced. IsBusy, Title, VisibleLoad and LoadingMessage are used here but not declared in
    /// this class.
    /// </summary>
    public class LiveMatchDetailsViewModel : BaseViewModel
    {

        /// <summary>
        /// Backing field for Data. The selection loop and BuildGroupedCollection read data.Odds
        /// through this field. Assigning the field directly instead of the property would skip the
        /// "Data" notification and leave "Data.*" bindings showing old values.
        /// </summary>
        private Mobile.LiveModels.LivePairMatchDetails data;
        /// <summary>
        /// Current match snapshot. The setter raises "Data", so every control bound with a "Data.X"
        /// path re-reads its value. ExecuteLoadItemsCommand reassigns it from the service after
        /// each fetch.
        /// </summary>
        public Mobile.LiveModels.LivePairMatchDetails Data { get { return data; } set { data = value; OnPropertyChanged("Data"); } }

        private int i;

        /// <summary>
        /// Id of the filter chip drawn as selected. 0 is the chip built from
        /// TranslationsStatic.vsSiteUpper, which BuildGroupedCollection adds first. Other values
        /// are group ids from App.Broker.igriWebGrupi.
        /// </summary>
        public int SelectedIdFilter = 0;

        private ObservableRangeCollection<Tuple<string, ObservableRangeCollection<LiveOddMatchDetails>>> _dataGroupedNew;
        /// <summary>
        /// Groups shown on the page. Item1 is the header text and Item2 holds the odds of one
        /// IgraWebIdGranica value in TipOrderNumber order. BuildGroupedCollection clears and
        /// refills this same instance, so a view bound to it once keeps receiving updates.
        /// </summary>
        public ObservableRangeCollection<Tuple<string, ObservableRangeCollection<LiveOddMatchDetails>>> DataGroupedNew { get { return _dataGroupedNew; } set { _dataGroupedNew = value; OnPropertyChanged("DataGroupedNew"); } }

        /// <summary>
        /// Id of the group whose IgriIds restrict the odds; 0 means no restriction. In this class
        /// the tap handler sets it to the same value as SelectedIdFilter, and
        /// BuildGroupedCollection reads it when filtering.
        /// </summary>
        public int Filter = 0;

        private int _id;
        /// <summary>
        /// Pair id of the match, set in the constructor from Data.ParId. ExecuteLoadItemsCommand
        /// does not read it and works from its own id argument instead.
        /// </summary>
        public int Id { get { return _id; } set { _id = value; OnPropertyChanged("Id"); } }

        /// <summary>
        /// Integer sport id that ExecuteLoadItemsCommand derives from Data.SportShort.
        /// BuildGroupedCollection passes it to HeaderFiltersMatchDetailAdjust so filter names can
        /// differ by sport. It stays 0 until the first load.
        /// </summary>
        public int SportId { get; set; }

        /// <summary>
        /// Re-entry guard for filter taps: true means a tap may start a rebuild. The tap handler
        /// sets it to false while it works and back to true when done.
        /// </summary>
        public bool IsBusyFilter { get; set; } = true;
        private bool isBettingStatusOpen { get; set; }
        /// <summary>
        /// Whether betting is open. The StatusName setter assigns it, keeping it the opposite of
        /// IsLockedVisible for the three status texts it recognises.
        /// </summary>
        public bool IsBettingStatusOpen { get { return isBettingStatusOpen; } set { isBettingStatusOpen = value; OnPropertyChanged("IsBettingStatusOpen"); } }

        private ObservableRangeCollection<HeaderFilterMatchDetail> allFiltersDetails { get; set; }
        /// <summary>
        /// Chips for the horizontal filter bar. ExecuteLoadItemsCommand replaces the instance
        /// before FilterHeadersGrid binds ItemsSource to it, and BuildGroupedCollection clears and
        /// refills that same instance on every rebuild. Replacing it without building a new bar
        /// would leave the bar showing the old collection.
        /// </summary>
        public ObservableRangeCollection<HeaderFilterMatchDetail> AllFiltersDetails { get { return allFiltersDetails; } set { allFiltersDetails = value; OnPropertyChanged("AllFiltersDetails"); } }

        private bool isLockedVisible { get; set; }
        /// <summary>
        /// Whether the lock indicator is shown. In this class only the StatusName setter assigns
        /// it.
        /// </summary>
        public bool IsLockedVisible { get { return isLockedVisible; } set { isLockedVisible = value; OnPropertyChanged("IsLockedVisible"); } }
        private string statusName { get; set; }
        /// <summary>
        /// Maps the server status text to the two flags. "Open" gives IsLockedVisible false and
        /// IsBettingStatusOpen true; "Closed" and "Locked" both give true and false. Any other
        /// text, null included, leaves both flags unchanged but still raises all three
        /// notifications. The comparisons are exact and case-sensitive.
        /// </summary>
        public string StatusName
        {
            get { return statusName; }
            set
            {
                statusName = value;
                if (statusName=="Open")
                {
                    this.IsLockedVisible = false;
                    this.IsBettingStatusOpen = true;
                }
                if (statusName == "Closed")
                {
                    this.IsLockedVisible = true;
                    this.IsBettingStatusOpen = false;
                }

                if (statusName == "Locked")
                {
                    this.IsLockedVisible = true;
                    this.IsBettingStatusOpen = false;
                }
                // These notifications run for every value. For text that matches none of the three
                // cases they are the only change signals raised.
                OnPropertyChanged("StatusName");
                OnPropertyChanged("IsBettingStatusOpen");
                OnPropertyChanged("IsLockedVisible");

            }
        }

        private string ligaNaziv { get; set; }
        /// <summary>
        /// League name copied from Data.LigaNaziv on each load. ExecuteLoadItemsCommand also puts
        /// the same value into Title.
        /// </summary>
        public string LigaNaziv
        {
            get { return ligaNaziv; }
            set
            {
                ligaNaziv = value;
                OnPropertyChanged("LigaNaziv");
            }
        }

        /// <summary>
        /// Takes whatever match the service currently holds, so bindings have data before the first
        /// load. App.LivePairMatchDetailsService.LivePar must already be set, because Data.ParId is
        /// read immediately and a null match throws here.
        /// </summary>
        public LiveMatchDetailsViewModel()
        {
            // Created before Data is set so the grouped list exists when the page first binds.
            // After this, BuildGroupedCollection only clears and refills it.
            DataGroupedNew = new ObservableRangeCollection<Tuple<string, ObservableRangeCollection<LiveOddMatchDetails>>>();
            Data = App.LivePairMatchDetailsService.LivePar;
            Id = Data.ParId;
        }

        /// <summary>
        /// Full reload for match id, and the order of the steps matters. The fetch must finish
        /// before Data is read again, and SportId must be set before grouping uses it.
        /// AllFiltersDetails must be replaced before both BuildGroupedCollection and
        /// FilterHeadersGrid run, so that both share one collection. The filter and
        /// matchDetailStatistics layouts are emptied and given new controls on every call.
        /// </summary>
        public async Task ExecuteLoadItemsCommand(int id, int f, StackLayout filter, StackLayout matchDetailStatistics)
        {
            // The loading indicator and IsBusy are raised before any await and lowered only after
            // the controls are rebuilt.
            VisibleLoad = true;
            IsBusy = true;
            LoadingMessage = TranslationsStatic.LoadingTrans;
            // Refreshes LivePar on the service for this id. The next line reads that result, so
            // the await has to complete first.
            await App.LivePairMatchDetailsService.ExecuteAsync(id);
            Data = App.LivePairMatchDetailsService.LivePar;
            // Converts the short code, such as "F" or "T", with FromShortSportToIntSportID. The
            // result feeds HeaderFiltersMatchDetailAdjust during grouping.
            SportId = Mobile.Helpers.FromShortSportToIntSportID.ConvertSportShortToInt(Data.SportShort);


            // Tips the user has saved locally. Every odd below is compared against all of them.
            var lokalniOmiljeniTipIDivi = await App.database.GetAllSelectedTips();
            // Resets IsSelected on every odd, then sets it again. An odd is selected when some
            // saved tip has ParId equal to id, the same TipId, and Border equal to Granica.
            // Example: with id 7, a saved tip (ParId 7, TipId 3, Border 2.5) selects the odd with
            // TipId 3 and Granica 2.5, but not the one with Granica 3.5. The work grows with the
            // number of odds times the number of saved tips.
            foreach (var x in data.Odds)
            {
                x.IsSelected = false;
                foreach (var m in lokalniOmiljeniTipIDivi)
                {
                    if (m.ParId == id)
                    {
                        if (m.TipId == x.TipId)
                        {
                            if (m.Border == x.Granica)
                            {
                                x.IsSelected = true;
                            }
                        }
                    }

                }

            }

            // Title and LigaNaziv both come from Data.LigaNaziv. StatusName goes through its
            // setter so the lock and betting flags follow the new status.
            Title = Data.LigaNaziv;
            this.LigaNaziv = Data.LigaNaziv;
            this.StatusName = Data.StatusName;
            var iis = Data.IsBettingStatusOpen;

            // A new chip collection for each load; the filter bar built below is bound to this
            // instance.
            AllFiltersDetails = new ObservableRangeCollection<HeaderFilterMatchDetail>();

            // Queues the chip and group rebuild on the main thread. The bar attached next is bound
            // to the same AllFiltersDetails, so chips added later still appear through collection
            // notifications.
            BuildGroupedCollection();


            // Builds a new filter bar bound to AllFiltersDetails on every load rather than reusing
            // the old one.
            var collectionView=FilterHeadersGrid();

            // Clearing before each Add keeps exactly one bar and one statistics panel in each host
            // layout across repeated loads.
            filter.Children.Clear();
            filter.Children.Add(collectionView);
            matchDetailStatistics.Children.Clear();
            matchDetailStatistics.Children.Add(StitisticsDetails());

            IsBusy = false;
            VisibleLoad = false;

        }

        /// <summary>
        /// Builds the horizontal chip bar. Each item is a Label whose Text and BackgroundColor bind
        /// to Name and BackgroundColor of a HeaderFilterMatchDetail, so the highlight follows the
        /// colours BuildGroupedCollection assigns. KeepItemsInView asks the view to hold the
        /// visible items in place while the chips are cleared and re-added.
        /// </summary>
        public CollectionView FilterHeadersGrid()
        {
            return new CollectionView
            {
                ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepItemsInView,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal),
                ItemsSource = AllFiltersDetails,
                ItemTemplate = new DataTemplate(() =>
                {

                    // Margin spaces the chips apart, and the vertical padding makes the tap area
                    // taller than the text.
                    var headerLabel = new Label
                    {
                        Margin=new Thickness(10,0,10,0),
                        Padding = new Thickness(0, 15, 0, 15),
                        Style = (Style)Application.Current.Resources["labelSmallFont"],
                        
                    };

                    // Name is already upper-cased by BuildGroupedCollection, except for the first
                    // chip's translation text.
                    headerLabel.SetBinding(Label.TextProperty, "Name");
                    headerLabel.VerticalTextAlignment = TextAlignment.Center;
                    headerLabel.HorizontalTextAlignment = TextAlignment.Center;

                    headerLabel.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
                    headerLabel.TextColor = (Color)Application.Current.Resources["Primary"];
                    // NoWrap keeps each chip name on one line; the bar scrolls sideways instead of
                    // wrapping.
                    headerLabel.LineBreakMode = LineBreakMode.NoWrap;

                    var tap = new TapGestureRecognizer();
                    tap.NumberOfTapsRequired = 1;

                    // Binding CommandParameter to Id places the chip id in
                    // TappedEventArgs.Parameter. That is how the handler knows which chip was
                    // tapped without needing a command.
                    tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Id");
                    tap.Tapped += (sender, e) => TapGestureRecognizer_Tapped(sender, e);

                    headerLabel.GestureRecognizers.Add(tap);

                    return headerLabel;
                }),


            };
        }

        /// <summary>
        /// Builds a single chip Label with the same bindings and tap wiring as the template in
        /// FilterHeadersGrid, but with tail truncation instead of NoWrap. It returns the Label
        /// itself, not a DataTemplate.
        /// </summary>
        private object CreateDataTemplate()
        {
            //u templateu je postavljena boja na background isto da bi bilo obojeno selektovan filter koji je trenutno primjenjen

            var headerLabel = new Label
            {
                Margin = new Thickness(10, 0, 10, 0),
                Padding = new Thickness(0, 15, 0, 15),
                Style = (Style)Application.Current.Resources["labelSmallFont"],

            };

            headerLabel.SetBinding(Label.TextProperty, "Name");
            headerLabel.VerticalTextAlignment = TextAlignment.Center;
            headerLabel.HorizontalTextAlignment = TextAlignment.Center;

            headerLabel.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
            headerLabel.TextColor = (Color)Application.Current.Resources["Primary"];
            headerLabel.LineBreakMode = LineBreakMode.TailTruncation;

            var tap = new TapGestureRecognizer();
            tap.NumberOfTapsRequired = 1;
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Id");
            tap.Tapped += (sender, e) => TapGestureRecognizer_Tapped(sender, e);

            headerLabel.GestureRecognizers.Add(tap);
            return headerLabel;
        }

        /// <summary>
        /// Handles a chip tap. It reads the chip id from the tap parameter, makes it both the
        /// highlighted chip and the active filter, and rebuilds. Example: tapping the chip with Id
        /// 12 sets SelectedIdFilter and Filter to 12, so only odds whose IgraWebId appears in group
        /// 12's IgriIds remain. Tapping Id 0 shows every odd again.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The guard is cleared and restored around a call that only queues work. It therefore
            // covers this synchronous block, not the time the queued rebuild takes.
            if (IsBusyFilter)
            {
                IsBusyFilter = false;
                // Parameter holds the bound Id. Convert.ToInt32 accepts it boxed as an int or as a
                // numeric string, and a null parameter becomes 0, the chip for all odds.
                var filterId = Convert.ToInt32(((TappedEventArgs)e).Parameter);
                // Both fields get the same id: SelectedIdFilter decides which chip is coloured,
                // and Filter decides which odds stay.
                SelectedIdFilter = filterId;
                Filter = filterId;
                BuildGroupedCollection();
                IsBusyFilter = true;
            }
        }

        /// <summary>
        /// Rebuilds both the chip list and the odd groups from data.Odds, SelectedIdFilter and
        /// Filter inside one main-thread callback, because both collections are bound to views. The
        /// task from Device.InvokeOnMainThreadAsync is not awaited, so callers continue before the
        /// rebuild is guaranteed to have run. Steps: rebuild chips from the groups present in the
        /// odds, narrow the odds by Filter, group them by IgraWebIdGranica, then set PercentCell by
        /// group size.
        /// </summary>
        public void BuildGroupedCollection()
        {
            Device.InvokeOnMainThreadAsync(() =>
            {
                //aktivne upravo one ponude koje treba da se iscrtavaju, u skuadlu s filterom..
                var selectedIetemsNew = data.Odds.Select(x => x);
                // Chips are rebuilt from scratch each time so the highlight always matches the
                // current SelectedIdFilter. With no odds at all the list stays empty, including
                // the id 0 chip.
                AllFiltersDetails.Clear();
                if (selectedIetemsNew.Count() != 0)
                {
                    // The id 0 chip comes first. It takes the OddButtonSelected resource colour
                    // when no group is selected and is transparent otherwise.
                    if (SelectedIdFilter == 0)
                    {
                        AllFiltersDetails.Add(new HeaderFilterMatchDetail() { BackgroundColor = (Color)Application.Current.Resources["OddButtonSelected"], Id = 0, Name = TranslationsStatic.vsSiteUpper });
                    }
                    else
                    {
                        AllFiltersDetails.Add(new HeaderFilterMatchDetail() { BackgroundColor = Color.Transparent, Id = 0, Name = TranslationsStatic.vsSiteUpper });
                    }
                    //lista igriWebGrupaId za sve aktivne stavke ove utakmice..
                    List<int> existingIgriWebGrupiIds = selectedIetemsNew
                          .Select(x => x.IgraWebGrupaId)
                          .Distinct()
                          .ToList();
                    //lista igriGrupiIgriIDs id+igriWebGrupNaziv;..

                    var filtersToFilterOn = App.Broker.igriWebGrupi
                            .Where(x => existingIgriWebGrupiIds.Contains(x.Id))
                            .Select(x => x.Id + "," + x.IgraWebGrupaNaziv)
                            .ToList();

                    // Each "id,name" string is split back into a key and a name, using only the
                    // first two pieces. Dictionary.Add throws if App.Broker.igriWebGrupi holds two
                    // matching entries with the same Id.
                    var dicFilters1 = new Dictionary<int, string>();
                    foreach (var item in filtersToFilterOn)
                    {
                        int key = int.Parse(item.Split(',')[0]);
                        string value = item.Split(',')[1];
                        dicFilters1.Add(key, value);
                    }
                    //adjustuje se lista i dictionary koji se koristi na MatchDetailPageu za header filters..
                    Mobile.Helpers.HeaderFiltersMatchDetailAdjust.ChangeFilterNamesForAnySport(SportId, dicFilters1);

                    // Adds one chip for each group that has at least one odd in this match, using
                    // the adjusted name in upper case. Only the chip whose key equals
                    // SelectedIdFilter gets the selected colour. Example: odds in groups 3 and 8
                    // with SelectedIdFilter 8 give chips 0, 3 and 8, with only 8 highlighted.
                    foreach (var item in dicFilters1)
                    {
                        if (item.Key == SelectedIdFilter)
                        {
                            AllFiltersDetails.Add(new HeaderFilterMatchDetail() { BackgroundColor = (Color)Application.Current.Resources["OddButtonSelected"], Id = item.Key, Name = item.Value.ToUpper() });
                        }
                        else
                        {
                            AllFiltersDetails.Add(new HeaderFilterMatchDetail() { BackgroundColor = Color.Transparent, Id = item.Key, Name = item.Value.ToUpper() });
                        }
                    }
                }

                // Filter 0 keeps every odd. Any other value keeps only odds whose IgraWebId, as a
                // string, is listed in that group's comma-separated IgriIds. Example: IgriIds
                // "4,9" keeps the odds with IgraWebId 4 or 9.
                if (Filter != 0)
                {

                    // Filter must match an Id in App.Broker.igriWebGrupi. Otherwise FirstOrDefault
                    // yields null and reading IgriIds throws.
                    string igriIds = App.Broker.igriWebGrupi.FirstOrDefault(x => x.Id == Filter).IgriIds;

                    // Matching compares exact strings, so each id text in IgriIds must equal
                    // Convert.ToString of the IgraWebId.
                    List<string> listIgraWebIds = igriIds.Split(',').ToList();
                    // selectedIetemsNew remains a deferred query over data.Odds. Every Count,
                    // Where and loop below enumerates it again.
                    selectedIetemsNew = selectedIetemsNew.Where(x => listIgraWebIds.Contains(Convert.ToString(x.IgraWebId)));
                }

                // Cleared and refilled in place, so the bound list sees reset and add
                // notifications rather than a new instance.
                this.DataGroupedNew.Clear();

                // Sorting by IgraWebOrderNumber, then Granica, then TipOrderNumber, and then
                // applying DistinctBy on IgraWebIdGranica, keeps the first odd for each
                // IgraWebIdGranica value. That odd stands for its group, giving one group per
                // value in that sort order.
                foreach (LiveOddMatchDetails item in selectedIetemsNew.OrderBy(x => x.IgraWebOrderNumber).ThenBy(x => x.Granica).ThenBy(x => x.TipOrderNumber).DistinctBy(x=>x.IgraWebIdGranica))
                {
                    //broj ponuda s istim igriID-granica..
                    if (selectedIetemsNew.Where(x => x.IgraWebId == item.IgraWebId).DistinctBy(x => x.Granica).Count() > 1)
                    {
                        // A group holds every odd that shares its representative's
                        // IgraWebIdGranica, ordered by TipOrderNumber. When one IgraWebId appears
                        // with more than one Granica, the title adds the Granica in brackets so
                        // the groups can be told apart. Example: IgraWebNaziv "Total" with Granica
                        // 2.5 and 3.5 gives "Total[2.5]" and "Total[3.5]"; with only 2.5 present
                        // the title is just "Total".
                        ObservableRangeCollection<LiveOddMatchDetails> myobservableCollection = new ObservableRangeCollection<LiveOddMatchDetails>(selectedIetemsNew.Where(x => x.IgraWebIdGranica == item.IgraWebIdGranica).OrderBy(x => x.TipOrderNumber));
                        this.DataGroupedNew.Add(new Tuple<string, ObservableRangeCollection<LiveOddMatchDetails>>(item.IgraWebNaziv + "[" + item.Granica + "]", myobservableCollection));
                    }
                    else
                    {
                        ObservableRangeCollection<LiveOddMatchDetails> myobservableCollection = new ObservableRangeCollection<LiveOddMatchDetails>(selectedIetemsNew.Where(x => x.IgraWebIdGranica == item.IgraWebIdGranica).OrderBy(x => x.TipOrderNumber));
                        // With a single Granica for this IgraWebId, the title is IgraWebNaziv
                        // alone.
                        this.DataGroupedNew.Add(new Tuple<string, ObservableRangeCollection<LiveOddMatchDetails>>(item.IgraWebNaziv, myobservableCollection));
                    }
                }

                // Sets PercentCell from the group size: one odd gets "100%", two get "49.8%" each,
                // and three or more get "33%" each. Example: a group of three tips sets all three
                // to "33%". No group is empty, because each one contains at least its
                // representative odd.
                foreach (var item in DataGroupedNew)
                {
                    if (item.Item2.Count == 1)
                    {
                        foreach (var item1 in item.Item2)
                        {
                            item1.PercentCell = "100%";

                        }
                    }


                    if (item.Item2.Count == 2)
                    {
                        foreach (var item1 in item.Item2)
                        {
                            item1.PercentCell = "49.8%";

                        }
                    }


                    if (item.Item2.Count > 2)
                    {
                        foreach (var item1 in item.Item2)
                        {
                            item1.PercentCell = "33%";

                        }
                    }

                }
                // Raised after the in-place changes so bindings on the DataGroupedNew property
                // itself re-read it too.
                OnPropertyChanged("DataGroupedNew");
            });
        }


        /// <summary>
        /// Builds the statistics panel. It creates one Label or Image for each possible statistic,
        /// seeds Text from the current Data and binds each to the matching "Data.*" path. It then
        /// passes only the pieces one sport needs to a builder chosen by Data.SportShort. A view
        /// can belong to only one parent layout, so the switch adds exactly one builder's grid.
        /// Unknown codes fall back to the football layout.
        /// </summary>
        public StackLayout StitisticsDetails()
        {
            // informacije o meču, tim1: golovi, korneri, zuti kartoni itd..
            var StackLayoutDetails = new StackLayout()
            {
                HeightRequest = 110,
                Padding = 0,
                Margin = 0
            };

            // Team names truncate at the tail so a long name does not push the stat columns out of
            // its row.
            Label Host = new Label() { Text = Data.Host, HorizontalTextAlignment = TextAlignment.Start};
            Host.Style = (Style)Application.Current.Resources["TeamNameLiveDetail"];
            Host.LineBreakMode = LineBreakMode.TailTruncation;
            Host.Padding = new Thickness(0, 5, 0, 0);
            Host.HorizontalOptions = LayoutOptions.StartAndExpand;
            Host.VerticalOptions = LayoutOptions.Center;

            Label Visitor = new Label() { Text = Data.Visitor, HorizontalTextAlignment = TextAlignment.Start};
            Visitor.Style = (Style)Application.Current.Resources["TeamNameLiveDetail"];
            Visitor.LineBreakMode = LineBreakMode.TailTruncation;
            Visitor.Padding = new Thickness(0, 0, 0, 5);
            Visitor.HorizontalOptions = LayoutOptions.StartAndExpand;
            Visitor.VerticalOptions = LayoutOptions.EndAndExpand;


            // ActualMinuteAndPeriod shows Data.ActualMinuteOfPlay and ActualPeriod shows
            // Data.ActualPeriod. Some builders place only one of them, and the tennis, table
            // tennis and volleyball builders place neither.
            Label ActualMinuteAndPeriod = new Label() { Text = Data.ActualMinuteOfPlay , HorizontalTextAlignment = TextAlignment.Start};
            ActualMinuteAndPeriod.Style = (Style)Application.Current.Resources["StatsMatchStatus"];
            ActualMinuteAndPeriod.LineBreakMode = LineBreakMode.TailTruncation;
            ActualMinuteAndPeriod.VerticalOptions = LayoutOptions.Center;


            Label ActualPeriod = new Label() { Text = Data.ActualPeriod, HorizontalTextAlignment = TextAlignment.Start};
            ActualPeriod.Style = (Style)Application.Current.Resources["StatsMatchStatus"];
            ActualPeriod.LineBreakMode = LineBreakMode.TailTruncation;
            ActualPeriod.HorizontalOptions = LayoutOptions.Center;
            ActualPeriod.VerticalOptions = LayoutOptions.Center;

            // Per-team counters get a fixed width of 30 so they line up with the fixed-width stat
            // columns of the football grid.
            Label CornersHost = new Label() { Text = Data.CornersHost, HorizontalTextAlignment = TextAlignment.Center };
            CornersHost.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            CornersHost.HorizontalOptions = LayoutOptions.Center;
            CornersHost.VerticalOptions = LayoutOptions.Center;
            CornersHost.WidthRequest = 30;
            Label CornersVisitor = new Label() { Text = Data.CornersVisitor, HorizontalTextAlignment = TextAlignment.Center};
            CornersVisitor.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            CornersVisitor.HorizontalOptions = LayoutOptions.Center;
            CornersVisitor.VerticalOptions = LayoutOptions.Center;
            CornersVisitor.WidthRequest = 30;

            Label YellowCardsHost = new Label() { Text = Data.YellowCardstHost, HorizontalTextAlignment = TextAlignment.Center};
            YellowCardsHost.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            YellowCardsHost.HorizontalOptions = LayoutOptions.Center;
            YellowCardsHost.VerticalOptions = LayoutOptions.Center;
            YellowCardsHost.WidthRequest = 30;
            Label YellowCardsVisitor = new Label() { Text = Data.YellowCardstVisitor, HorizontalTextAlignment = TextAlignment.Center};
            YellowCardsVisitor.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            YellowCardsVisitor.HorizontalOptions = LayoutOptions.Center;
            YellowCardsVisitor.VerticalOptions = LayoutOptions.Center;
            YellowCardsVisitor.WidthRequest = 30;

            Label RedCardsHost = new Label() { Text = Data.RedCardstHost, HorizontalTextAlignment = TextAlignment.Center};
            RedCardsHost.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            RedCardsHost.HorizontalOptions = LayoutOptions.EndAndExpand;
            RedCardsHost.VerticalOptions = LayoutOptions.Center;
            RedCardsHost.WidthRequest = 30;
            Label RedCardsVisitor = new Label() { Text = Data.RedCardstVisitor, HorizontalTextAlignment = TextAlignment.Center};
            RedCardsVisitor.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            RedCardsVisitor.HorizontalOptions = LayoutOptions.EndAndExpand;
            RedCardsVisitor.VerticalOptions = LayoutOptions.Center;
            RedCardsVisitor.WidthRequest = 30;

            // Result labels use the accent style. The football, futsal, handball and volleyball
            // builders set this same style again on the result labels they place.
            Label GameResultHost = new Label() { Text = Data.GameResultHost, HorizontalTextAlignment = TextAlignment.Start };
            GameResultHost.Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"];
            GameResultHost.HorizontalOptions = LayoutOptions.Center;
            GameResultHost.VerticalOptions = LayoutOptions.Center;

            Label GameResultVisitor = new Label() { Text = Data.GameResultVisitor, HorizontalTextAlignment = TextAlignment.Start};
            GameResultVisitor.Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"];
            GameResultVisitor.HorizontalOptions = LayoutOptions.Center;
            GameResultVisitor.VerticalOptions = LayoutOptions.Center;

            Label SetResultHost = new Label() { Text = Data.SetResultHost, HorizontalTextAlignment = TextAlignment.Start};
            SetResultHost.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            SetResultHost.HorizontalOptions = LayoutOptions.Center;
            SetResultHost.VerticalOptions = LayoutOptions.Center;
            Label SetResultVisitor = new Label() { Text = Data.SetResultVisitor, HorizontalTextAlignment = TextAlignment.Start};
            SetResultVisitor.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            SetResultVisitor.HorizontalOptions = LayoutOptions.Center;
            SetResultVisitor.VerticalOptions = LayoutOptions.Center;

            // Point totals are used by the basketball, American football, tennis and baseball
            // layouts.
            Label PointResultHost = new Label() { Text = Data.PointResultHost };
            PointResultHost.HorizontalOptions = LayoutOptions.Center;
            PointResultHost.VerticalOptions = LayoutOptions.Center;
            PointResultHost.HorizontalTextAlignment = TextAlignment.Center;
            PointResultHost.Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"];
            Label PointResultVisitor = new Label() { Text = Data.PointResultVisitor };
            PointResultVisitor.HorizontalOptions = LayoutOptions.Center;
            PointResultVisitor.VerticalOptions = LayoutOptions.Center;
            PointResultVisitor.HorizontalTextAlignment = TextAlignment.Center;
            PointResultVisitor.Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"];

            // First-half scores fill the "HT" column in the football, futsal and handball layouts.
            Label FirstHalfHost = new Label { Text = Data.FirstHalfHost, HorizontalTextAlignment = TextAlignment.Center};
            FirstHalfHost.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            FirstHalfHost.HorizontalOptions = LayoutOptions.Center;
            FirstHalfHost.VerticalOptions = LayoutOptions.Center;
            FirstHalfHost.WidthRequest = 30;
            Label FirstHalfVisitor = new Label() { Text = Data.FirstHalfVisitor, HorizontalTextAlignment = TextAlignment.Center};
            FirstHalfVisitor.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            FirstHalfVisitor.HorizontalOptions = LayoutOptions.Center;
            FirstHalfVisitor.VerticalOptions = LayoutOptions.Center;
            FirstHalfVisitor.WidthRequest = 30;

            // Static icons for the football column headings. SoccerBall takes its source from
            // App.Img_SoccerBall and is also placed by the futsal and handball builders.
            Image cornerFlag = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                Source = "Sl_corner_flag.png",
                Margin = new Thickness(7)
            };
            Image yellowCardFlag = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                Source = "yellow_card.webp",
                Margin = new Thickness(7)
            };
            Image redCardFlag = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                Source = "red_card.webp",
                Margin = new Thickness(7)
            };
            Image SoccerBall = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                Source = App.Img_SoccerBall,
                Margin = new Thickness(7)
            };

            // Serve indicators whose Source binds to Data.HostServeIcon and Data.VisitorServeIcon,
            // so the icon changes with the data. Only the tennis, table tennis and volleyball
            // builders place them.
            Image HostServe = new Image
            {

                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 10,
                WidthRequest = 10,
                Margin = new Thickness(0, 5, 0, 0)
            };

            HostServe.SetBinding(Image.SourceProperty, "Data.HostServeIcon");

            Image VisitorServe = new Image
            {

                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 10,
                WidthRequest = 10,
                Margin = new Thickness(0, 0, 0, 0)

            };

            VisitorServe.SetBinding(Image.SourceProperty, "Data.VisitorServeIcon");

            var gamePointResultsObservableCollectionHost = new ObservableCollection<Label>();
            var gamePointResultsObservableCollectionVisitor = new ObservableCollection<Label>();

            // These bindings take over the Text values seeded above. With this view model as
            // binding context, each new Data assignment refreshes them through the "Data"
            // notification.
            Host.SetBinding(Label.TextProperty, "Data.Host");
            Visitor.SetBinding(Label.TextProperty, "Data.Visitor");
            CornersHost.SetBinding(Label.TextProperty, "Data.CornersHost");
            CornersVisitor.SetBinding(Label.TextProperty, "Data.CornersVisitor");
            YellowCardsHost.SetBinding(Label.TextProperty, "Data.YellowCardstHost");
            YellowCardsVisitor.SetBinding(Label.TextProperty, "Data.YellowCardstVisitor");
            RedCardsHost.SetBinding(Label.TextProperty, "Data.RedCardstHost");
            RedCardsVisitor.SetBinding(Label.TextProperty, "Data.RedCardstVisitor");
            GameResultHost.SetBinding(Label.TextProperty, "Data.GameResultHost");
            GameResultVisitor.SetBinding(Label.TextProperty, "Data.GameResultVisitor");
            SetResultHost.SetBinding(Label.TextProperty, "Data.SetResultHost");
            SetResultVisitor.SetBinding(Label.TextProperty, "Data.SetResultVisitor");
            PointResultHost.SetBinding(Label.TextProperty, "Data.PointResultHost");
            PointResultVisitor.SetBinding(Label.TextProperty, "Data.PointResultVisitor");
            FirstHalfHost.SetBinding(Label.TextProperty, "Data.FirstHalfHost");
            FirstHalfVisitor.SetBinding(Label.TextProperty, "Data.FirstHalfVisitor");
            ActualMinuteAndPeriod.SetBinding(Label.TextProperty, "Data.ActualMinuteOfPlay");
            ActualPeriod.SetBinding(Label.TextProperty, "Data.ActualPeriod");

            // Shared period list for the "B", "WP", "T", "V", "AF" and "IH" layouts. ItemsSource
            // starts as the current Data.ResultsByPeriod and is then bound to the
            // "Data.ResultsByPeriod" path, so a new Data brings a new list. Each item is a narrow
            // two-row grid with ResultHost on top and ResultVisitor below.
            var PeriodPointResultCollectionView = new CollectionView()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical),
                ItemsSource = Data.ResultsByPeriod,
                ItemTemplate = new DataTemplate(() =>
                {
                    // Both labels span all five star columns, so the columns only divide the 30
                    // width. The two equal star rows split the height between host and visitor.
                    var grid = new Grid
                    {
                        WidthRequest = 30,
                        RowSpacing = 0,
                        ColumnSpacing = 0,
                        Padding = 0,
                        Margin = 0,
                        RowDefinitions =
            {
                new RowDefinition {Height=new GridLength(5, GridUnitType.Star)},
                new RowDefinition { Height = new GridLength(5, GridUnitType.Star) },
            },
                        ColumnDefinitions =
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },

            }
                    };

                    var valueZero = new Label
                    {

                        TextColor = (Color)Application.Current.Resources["Primary"],
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                    };

                    // The top value binds to ResultHost and the bottom one to ResultVisitor of
                    // each ResultsByPeriod item.
                    valueZero.SetBinding(Label.TextProperty, "ResultHost");
                    var valueOne = new Label
                    {

                        TextColor = (Color)Application.Current.Resources["Primary"],
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                    };

                    valueOne.SetBinding(Label.TextProperty, "ResultVisitor");



                    grid.Children.Add(valueZero, 0, 0);
                    Grid.SetColumnSpan(valueZero, 5);
                    grid.Children.Add(valueOne, 0, 1);
                    Grid.SetColumnSpan(valueOne, 5);

                    return grid;
                })
            };

            // Binding after construction replaces the seeded ItemsSource whenever Data changes,
            // because the path runs through the Data property.
            PeriodPointResultCollectionView.SetBinding(ItemsView.ItemsSourceProperty, "Data.ResultsByPeriod");


            // Picks one layout from Data.SportShort. "B" and "WP" share the basketball grid, and
            // any code not listed falls back to the football grid, the same as "F".
            switch (Data.SportShort)
            {
                case "F":
                    StackLayoutDetails.Children.Add(StatisticsHeaderFootball(Host, Visitor, CornersHost, CornersVisitor, GameResultHost, GameResultVisitor, YellowCardsHost, YellowCardsVisitor, RedCardsHost, RedCardsVisitor, FirstHalfHost, FirstHalfVisitor, cornerFlag, yellowCardFlag, redCardFlag, SoccerBall, ActualMinuteAndPeriod));
                    break;
                case "B":
                    StackLayoutDetails.Children.Add(StatisticsHeaderBasketball(Host, Visitor, PointResultHost, PointResultVisitor, ActualMinuteAndPeriod, ActualPeriod, PeriodPointResultCollectionView));
                    break;
                case "WP":
                    StackLayoutDetails.Children.Add(StatisticsHeaderBasketball(Host, Visitor, PointResultHost, PointResultVisitor, ActualMinuteAndPeriod, ActualPeriod, PeriodPointResultCollectionView));
                    break;
                // Tennis passes the shared period list together with the serve icons. Table tennis
                // gets no list argument and builds its own seven-column period list.
                case "T":
                    StackLayoutDetails.Children.Add(StatisticsHeaderTennis(Host, Visitor, PointResultHost, PointResultVisitor, HostServe, VisitorServe, PeriodPointResultCollectionView));
                    break;
                case "TT":
                    StackLayoutDetails.Children.Add(StatisticsHeaderTableTennis(Host, Visitor, SetResultHost, SetResultVisitor, HostServe, VisitorServe));
                    break;
                case "V":
                    StackLayoutDetails.Children.Add(StatisticsHeaderVolleyBall(Host, Visitor, SetResultHost, SetResultVisitor, HostServe, VisitorServe, PeriodPointResultCollectionView));
                    break;
                // Handball and futsal get identical arguments: first-half score, game score, ball
                // icon and minute.
                case "H":
                    StackLayoutDetails.Children.Add(StatisticsHeaderHandball(Host, Visitor, GameResultHost, GameResultVisitor, FirstHalfHost, FirstHalfVisitor, SoccerBall, ActualMinuteAndPeriod));
                    break;
                case "BB":
                    StackLayoutDetails.Children.Add(StatisticsHeaderBaseball(Host, Visitor, PointResultHost, PointResultVisitor, ActualPeriod));
                    break;
                case "AF":
                    StackLayoutDetails.Children.Add(StatisticsHeaderAmericanFootball(Host, Visitor, PointResultHost, PointResultVisitor, ActualMinuteAndPeriod, ActualPeriod, PeriodPointResultCollectionView));
                    break;
                case "IH":
                    StackLayoutDetails.Children.Add(StatisticsHeaderIceHockey(Host, Visitor, GameResultHost, GameResultVisitor, ActualMinuteAndPeriod, PeriodPointResultCollectionView));
                    break;
                case "FU":
                    StackLayoutDetails.Children.Add(StatisticsHeaderFutsal(Host, Visitor, GameResultHost, GameResultVisitor, FirstHalfHost, FirstHalfVisitor, SoccerBall, ActualMinuteAndPeriod));
                    break;
                default:
                    StackLayoutDetails.Children.Add(StatisticsHeaderFootball(Host, Visitor, CornersHost, CornersVisitor, GameResultHost, GameResultVisitor, YellowCardsHost, YellowCardsVisitor, RedCardsHost, RedCardsVisitor, FirstHalfHost, FirstHalfVisitor, cornerFlag, yellowCardFlag, redCardFlag, SoccerBall, ActualMinuteAndPeriod));
                    break;
            }

            return StackLayoutDetails;

        }

        /// <summary>
        /// Football layout with six columns (a flexible name column, then 35, 30, 30, 30 and 35)
        /// and four rows: headings, a thin divider, host and visitor. Corners sit in column 1 under
        /// the corner flag, yellow and red cards in columns 2 and 3, the half-time score in column
        /// 4 under "HT", and the game score in column 5 under the ball icon. The minute label heads
        /// the name column.
        /// </summary>
        public Grid StatisticsHeaderFootball(Label Host, Label Visitor, Label CornersHost, Label CornersVisitor, Label GameResultHost,
            Label GameResultVisitor, Label YellowCardsHost, Label YellowCardsVisitor, Label RedCardsHost, Label RedCardsVisitor,
            Label FirstHalfHost, Label FirstHalfVisitor, Image cornerFlag, Image yellowCardFlag, Image redCardFlag, Image SoccerBall,Label ActualMinuteAndPeriod)
        {
            //za fudbal..
            var grid = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["MatchDetailHeader"],
                HeightRequest = 110,
                Margin = 0,
                Padding = new Thickness(15, 5, 15, 5),
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height=new GridLength(2.5, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },

                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition {  Width = new GridLength(35)},
                    new ColumnDefinition {  Width = new GridLength(30) },
                    new ColumnDefinition {  Width = new GridLength(30) },
                    new ColumnDefinition {  Width = new GridLength(30) },
                    new ColumnDefinition {  Width = new GridLength(35) },

                }
            };

             // The half-time heading is the literal text "HT", not a translation.
             Label Half = new Label { Text = "HT"  , HorizontalTextAlignment = TextAlignment.Center };

            Half.HorizontalOptions = LayoutOptions.Center;
            Half.VerticalOptions = LayoutOptions.Center;

            Half.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Half.WidthRequest = 30;

            grid.Children.Add(ActualMinuteAndPeriod, 0, 0);
            grid.Children.Add(cornerFlag, 1, 0);
            grid.Children.Add(yellowCardFlag, 2, 0);
            grid.Children.Add(redCardFlag, 3, 0);
            grid.Children.Add(Half, 4, 0);
            grid.Children.Add(SoccerBall, 5, 0);

            // Divider line in the 0.1-star row; spanning all six columns draws it across the full
            // width.
            var headerHolder = new BoxView() { WidthRequest = 1, Color = (Color)Application.Current.Resources["Primary"] };
            grid.Children.Add(headerHolder, 0, 1);
            Grid.SetColumnSpan(headerHolder, 6);
            grid.Children.Add(Host, 0, 2);
            grid.Children.Add(Visitor, 0, 3);
            grid.Children.Add(CornersHost, 1, 2);
            grid.Children.Add(CornersVisitor, 1, 3);
            grid.Children.Add(YellowCardsHost, 2, 2);
            grid.Children.Add(YellowCardsVisitor, 2, 3);
            grid.Children.Add(RedCardsHost, 3, 2);
            grid.Children.Add(RedCardsVisitor, 3, 3);
            // The game score is restyled with the accent style before placement; StitisticsDetails
            // had already set the same style.
            GameResultHost.Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"];
            GameResultVisitor.Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"];
            grid.Children.Add(FirstHalfHost, 4, 2);
            grid.Children.Add(FirstHalfVisitor, 4, 3);
            grid.Children.Add(GameResultHost, 5, 2);
            grid.Children.Add(GameResultVisitor, 5, 3);

            return grid;


        }
        /// <summary>
        /// Futsal layout: a name column plus two fixed columns, the first-half score (35) under
        /// "HT" and the game score (40) under the ball icon. The minute label heads the name
        /// column, and the divider spans all three columns.
        /// </summary>
        public Grid StatisticsHeaderFutsal(Label Host, Label Visitor, Label GameResultHost, Label GameResultVisitor,
           Label FirstHalfHost, Label FirstHalfVisitor, Image SoccerBall, Label ActualMinuteAndPeriod)
        {
            var grid = new Grid
            {

                BackgroundColor = (Color)Application.Current.Resources["MatchDetailHeader"],
                HeightRequest = 110,
                Margin = 0,
                Padding = new Thickness(15, 5, 15, 5),
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height=new GridLength(2.5, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },

                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition {  Width = new GridLength(35)},
                    new ColumnDefinition {  Width = new GridLength(40) }

                }
            };

            Label Half = new Label { Text = "HT", HorizontalTextAlignment = TextAlignment.Center };

            Half.HorizontalOptions = LayoutOptions.Center;
            Half.VerticalOptions = LayoutOptions.Center;

            Half.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Half.WidthRequest = 30;

            grid.Children.Add(ActualMinuteAndPeriod, 0, 0);
            grid.Children.Add(Half, 1, 0);
            grid.Children.Add(SoccerBall, 2, 0);

            var headerHolder = new BoxView() { WidthRequest = 1, Color = (Color)Application.Current.Resources["Primary"] };
            grid.Children.Add(headerHolder, 0, 1);
            Grid.SetColumnSpan(headerHolder, 3);
            grid.Children.Add(Host, 0, 2);
            grid.Children.Add(Visitor, 0, 3);

            GameResultHost.Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"];
            GameResultVisitor.Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"];
            grid.Children.Add(FirstHalfHost, 1, 2);
            grid.Children.Add(FirstHalfVisitor, 1, 3);
            grid.Children.Add(GameResultHost, 2, 2);
            grid.Children.Add(GameResultVisitor, 2, 3);

            return grid;
        }

        /// <summary>
        /// Basketball layout, also used for "WP". Column 0 holds the minute and team names, column
        /// 1 has a near-zero star width and holds ActualPeriod, and columns 2 to 6 hold the
        /// headings 1-4 and "+". The period list spans those five columns over both team rows.
        /// Point totals go in column index 7.
        /// </summary>
        public Grid StatisticsHeaderBasketball(Label Host, Label Visitor, Label PointResultHost, Label PointResultVisitor, Label ActualMinuteAndPeriod, Label ActualPeriod, CollectionView collectionView)
        {

            var grid = new Grid
            {

                BackgroundColor = (Color)Application.Current.Resources["MatchDetailHeader"],
                HeightRequest = 110,
                Padding = new Thickness(15, 5, 15, 5),
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height=new GridLength(2.5, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition {  Width = new GridLength(0.001, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(40) },

               }
            };
            var headerHolder = new BoxView() { WidthRequest = 1, Color = (Color)Application.Current.Resources["Primary"] };
            grid.Children.Add(headerHolder, 0, 1);
            Grid.SetColumnSpan(headerHolder, 8);

            // Period headings are the literal numbers 1 to 4, followed by "+".
            Label Quarter1 = new Label { Text = "1", HorizontalTextAlignment = TextAlignment.Center };
            Quarter1.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Quarter1.HorizontalOptions = LayoutOptions.Center;
            Quarter1.VerticalOptions = LayoutOptions.Center;

            Label Quarter2 = new Label { Text = "2", HorizontalTextAlignment = TextAlignment.Center };
            Quarter2.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Quarter2.HorizontalOptions = LayoutOptions.Center;
            Quarter2.VerticalOptions = LayoutOptions.Center;

            Label Quarter3 = new Label { Text = "3", HorizontalTextAlignment = TextAlignment.Center };
            Quarter3.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Quarter3.HorizontalOptions = LayoutOptions.Center;
            Quarter3.VerticalOptions = LayoutOptions.Center;

            Label Quarter4 = new Label { Text = "4", HorizontalTextAlignment = TextAlignment.Center };
            Quarter4.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Quarter4.HorizontalOptions = LayoutOptions.Center;
            Quarter4.VerticalOptions = LayoutOptions.Center;

            Label Overtime = new Label { Text = "+", HorizontalTextAlignment = TextAlignment.Center };
            Overtime.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Overtime.HorizontalOptions = LayoutOptions.Center;
            Overtime.VerticalOptions = LayoutOptions.Center;


            grid.Children.Add(ActualMinuteAndPeriod, 0, 0);
            // A left padding of -50 moves the period text leftward, because its own column has
            // almost no width.
            ActualPeriod.Padding = new Thickness(-50,0,0,0);
            grid.Children.Add(ActualPeriod, 1, 0);
            grid.Children.Add(Quarter1, 2, 0);
            grid.Children.Add(Quarter2, 3, 0);
            grid.Children.Add(Quarter3, 4, 0);
            grid.Children.Add(Quarter4, 5, 0);
            grid.Children.Add(Overtime, 6, 0);
            grid.Children.Add(Host, 0, 2);
            grid.Children.Add(Visitor, 0, 3);

            // The period list spans columns 2-6 and rows 2-3, below the five headings.
            grid.Children.Add(collectionView, 2, 2);
            Grid.SetColumnSpan(collectionView, 5);
            Grid.SetRowSpan(collectionView, 2);

            grid.Children.Add(PointResultHost, 7, 2);
            grid.Children.Add(PointResultVisitor, 7, 3);

            return grid;

        }
        /// <summary>
        /// Builds the same grid, headings and placements as the basketball layout, separately, for
        /// "AF".
        /// </summary>
        public Grid StatisticsHeaderAmericanFootball(Label Host, Label Visitor, Label PointResultHost, Label PointResultVisitor, Label ActualMinuteAndPeriod, Label ActualPeriod, CollectionView collectionView)
        {
            var grid = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["MatchDetailHeader"],
                HeightRequest = 110,
                Padding = new Thickness(15, 5, 15, 5),
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height=new GridLength(2.5, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition {  Width = new GridLength(0.001, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(40)},

                }
            };
            var headerHolder = new BoxView() { WidthRequest = 1, Color = (Color)Application.Current.Resources["Primary"] };
            grid.Children.Add(headerHolder, 0, 1);
            Grid.SetColumnSpan(headerHolder, 8);

            Label Quarter1 = new Label { Text = "1", HorizontalTextAlignment = TextAlignment.Center };
            Quarter1.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Quarter1.HorizontalOptions = LayoutOptions.Center;
            Quarter1.VerticalOptions = LayoutOptions.Center;

            Label Quarter2 = new Label { Text = "2", HorizontalTextAlignment = TextAlignment.Center };
            Quarter2.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Quarter2.HorizontalOptions = LayoutOptions.Center;
            Quarter2.VerticalOptions = LayoutOptions.Center;

            Label Quarter3 = new Label { Text = "3", HorizontalTextAlignment = TextAlignment.Center };
            Quarter3.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Quarter3.HorizontalOptions = LayoutOptions.Center;
            Quarter3.VerticalOptions = LayoutOptions.Center;

            Label Quarter4 = new Label { Text = "4", HorizontalTextAlignment = TextAlignment.Center };
            Quarter4.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Quarter4.HorizontalOptions = LayoutOptions.Center;
            Quarter4.VerticalOptions = LayoutOptions.Center;

            Label Overtime = new Label { Text = "+", HorizontalTextAlignment = TextAlignment.Center };
            Overtime.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Overtime.HorizontalOptions = LayoutOptions.Center;
            Overtime.VerticalOptions = LayoutOptions.Center;


            grid.Children.Add(ActualMinuteAndPeriod, 0, 0);
            ActualPeriod.Padding = new Thickness(-50, 0, 0, 0);
            grid.Children.Add(ActualPeriod, 1, 0);
            grid.Children.Add(Quarter1, 2, 0);
            grid.Children.Add(Quarter2, 3, 0);
            grid.Children.Add(Quarter3, 4, 0);
            grid.Children.Add(Quarter4, 5, 0);
            grid.Children.Add(Overtime, 6, 0);
            grid.Children.Add(Host, 0, 2);
            grid.Children.Add(Visitor, 0, 3);

            grid.Children.Add(collectionView, 2, 2);
            Grid.SetColumnSpan(collectionView, 5);
            Grid.SetRowSpan(collectionView, 2);

            grid.Children.Add(PointResultHost, 7, 2);
            grid.Children.Add(PointResultVisitor, 7, 3);

            return grid;

        }
        /// <summary>
        /// Tennis layout: a 20-wide serve-icon column, the name column, five 30-wide set columns
        /// headed 1-5, and a 35-wide column for PointResult. The shared period list spans the five
        /// set columns over both team rows. No minute or period label is shown.
        /// </summary>
        public Grid StatisticsHeaderTennis(Label Host, Label Visitor, Label PointResultHost, Label PointResultVisitor, Image ImageHostServe, Image ImageVisitorServe, CollectionView collectionView)
        {
            var grid = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["MatchDetailHeader"],
                HeightRequest = 110,
                Padding = new Thickness(15, 5, 15, 5),
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height=new GridLength(2.5, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },

                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(35) },

                }
            };

            Label Set1 = new Label { Text = "1", HorizontalTextAlignment = TextAlignment.Center };
            Set1.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Set1.HorizontalOptions = LayoutOptions.Center;
            Set1.VerticalOptions = LayoutOptions.Center;

            Label Set2 = new Label { Text = "2", HorizontalTextAlignment = TextAlignment.Center };
            Set2.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Set2.HorizontalOptions = LayoutOptions.Center;
            Set2.VerticalOptions = LayoutOptions.Center;

            Label Set3 = new Label { Text = "3", HorizontalTextAlignment = TextAlignment.Center };
            Set3.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Set3.HorizontalOptions = LayoutOptions.Center;
            Set3.VerticalOptions = LayoutOptions.Center;

            Label Set4 = new Label { Text = "4", HorizontalTextAlignment = TextAlignment.Center };
            Set4.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Set4.HorizontalOptions = LayoutOptions.Center;
            Set4.VerticalOptions = LayoutOptions.Center;

            Label Set5 = new Label { Text = "5", HorizontalTextAlignment = TextAlignment.Center };
            Set5.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Set5.HorizontalOptions = LayoutOptions.Center;
            Set5.VerticalOptions = LayoutOptions.Center;

            grid.Children.Add(Set1, 2, 0);
            grid.Children.Add(Set2, 3, 0);
            grid.Children.Add(Set3, 4, 0);
            grid.Children.Add(Set4, 5, 0);
            grid.Children.Add(Set5, 6, 0);

            var headerHolder = new BoxView() { WidthRequest = 1, Color = (Color)Application.Current.Resources["Primary"] };
            grid.Children.Add(headerHolder, 0, 1);
            Grid.SetColumnSpan(headerHolder, 8);

            // Serve icons sit to the left of each team name in the host and visitor rows.
            grid.Children.Add(ImageHostServe, 0, 2);
            grid.Children.Add(ImageVisitorServe, 0, 3);

            grid.Children.Add(Host, 1, 2);
            grid.Children.Add(Visitor, 1, 3);

            grid.Children.Add(collectionView, 2, 2);
            Grid.SetColumnSpan(collectionView, 5);
            Grid.SetRowSpan(collectionView, 2);

            grid.Children.Add(PointResultHost, 7, 2);
            grid.Children.Add(PointResultVisitor, 7, 3);

            return grid;
        }





        /// <summary>
        /// Table tennis layout: a serve column, a name column, seven 25-wide set columns headed
        /// 1-7, and a 30-wide column for SetResult. It builds its own period list whose item grid
        /// is 25 wide to match the set columns.
        /// </summary>
        public Grid StatisticsHeaderTableTennis(Label Host, Label Visitor, Label SetResultHost, Label SetResultVisitor, Image ImageHostServe, Image ImageVisitorServe)
        {
            var grid = new Grid
            {

                BackgroundColor = (Color)Application.Current.Resources["MatchDetailHeader"],
                HeightRequest = 110,
                Padding = new Thickness(15, 5, 15, 5),
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height=new GridLength(2.5, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },

                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(25) },
                    new ColumnDefinition { Width = new GridLength(25) },
                    new ColumnDefinition { Width = new GridLength(25) },
                    new ColumnDefinition { Width = new GridLength(25) },
                    new ColumnDefinition { Width = new GridLength(25) },
                    new ColumnDefinition { Width = new GridLength(25) },
                    new ColumnDefinition { Width = new GridLength(25) },
                    new ColumnDefinition { Width = new GridLength(30) },

                }
            };

            // These set headings get only the style and keep the default layout options.
            Label Set1 = new Label { Text = "1", HorizontalTextAlignment = TextAlignment.Center };
            Set1.Style = (Style)Application.Current.Resources["StatsLiveDetail"];

            Label Set2 = new Label { Text = "2", HorizontalTextAlignment = TextAlignment.Center };
            Set2.Style = (Style)Application.Current.Resources["StatsLiveDetail"];

            Label Set3 = new Label { Text = "3", HorizontalTextAlignment = TextAlignment.Center };
            Set3.Style = (Style)Application.Current.Resources["StatsLiveDetail"];

            Label Set4 = new Label { Text = "4", HorizontalTextAlignment = TextAlignment.Center };
            Set4.Style = (Style)Application.Current.Resources["StatsLiveDetail"];

            Label Set5 = new Label { Text = "5", HorizontalTextAlignment = TextAlignment.Center };
            Set5.Style = (Style)Application.Current.Resources["StatsLiveDetail"];

            Label Set6 = new Label { Text = "6", HorizontalTextAlignment = TextAlignment.Center };
            Set6.Style = (Style)Application.Current.Resources["StatsLiveDetail"];

            Label Set7 = new Label { Text = "7", HorizontalTextAlignment = TextAlignment.Center };
            Set7.Style = (Style)Application.Current.Resources["StatsLiveDetail"];

            grid.Children.Add(Set1, 2, 0);
            grid.Children.Add(Set2, 3, 0);
            grid.Children.Add(Set3, 4, 0);
            grid.Children.Add(Set4, 5, 0);
            grid.Children.Add(Set5, 6, 0);
            grid.Children.Add(Set6, 7, 0);
            grid.Children.Add(Set7, 8, 0);

            var headerHolder = new BoxView() { WidthRequest = 1, Color = (Color)Application.Current.Resources["Primary"] };
            grid.Children.Add(headerHolder, 0, 1);
            Grid.SetColumnSpan(headerHolder, 10);

            grid.Children.Add(ImageHostServe, 0, 2);
            grid.Children.Add(ImageVisitorServe, 0, 3);

            grid.Children.Add(Host, 1, 2);
            grid.Children.Add(Visitor, 1, 3);

            // Local period list: ItemsSource starts as Data.ResultsByPeriod and is bound to the
            // "Data.ResultsByPeriod" path below, the same as the shared list.
            CollectionView SetPointResultCollectionView = new CollectionView()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical),
                ItemsSource = Data.ResultsByPeriod,
                ItemTemplate = new DataTemplate(() =>
                {
                    // Seven star columns, with both values spanning all seven, inside a 25-wide
                    // item.
                    var grid = new Grid
                    {
                        WidthRequest = 25,
                        RowSpacing = 0,
                        ColumnSpacing = 0,
                        RowDefinitions =
            {
                new RowDefinition {Height=new GridLength(5, GridUnitType.Star)},
                new RowDefinition { Height = new GridLength(5, GridUnitType.Star) },
            },
                        ColumnDefinitions =
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            }
                    };

                    var valueZero = new Label
                    {

                        TextColor = (Color)Application.Current.Resources["Primary"],
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                    };

                    valueZero.SetBinding(Label.TextProperty, "ResultHost");
                    // Visitor values use white text, while host values use the Primary resource
                    // colour.
                    var valueOne = new Label
                    {

                        TextColor = Color.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                    };

                    valueOne.SetBinding(Label.TextProperty, "ResultVisitor");


                    grid.Children.Add(valueZero, 0, 0);
                    Grid.SetColumnSpan(valueZero, 7);
                    grid.Children.Add(valueOne, 0, 1);
                    Grid.SetColumnSpan(valueOne, 7);

                    return grid;
                })
            };

            SetPointResultCollectionView.SetBinding(ItemsView.ItemsSourceProperty, "Data.ResultsByPeriod");
            grid.Children.Add(SetPointResultCollectionView, 2, 2);
            Grid.SetColumnSpan(SetPointResultCollectionView, 7);
            Grid.SetRowSpan(SetPointResultCollectionView, 2);

            // Set totals are recoloured with the Accent resource through TextColor; the
            // StatsLiveDetail style set in StitisticsDetails stays.
            SetResultHost.TextColor = (Color)Application.Current.Resources["Accent"];
            SetResultVisitor.TextColor = (Color)Application.Current.Resources["Accent"];

            // Set totals go in the last column, index 9, to the right of the seven set columns.
            grid.Children.Add(SetResultHost, 9, 2);
            grid.Children.Add(SetResultVisitor, 9, 3);

            return grid;
        }

        /// <summary>
        /// Baseball layout: a name column, eleven 20-wide columns holding the headings 1-9, "+" and
        /// "R.", and a divider across all twelve columns. Its own period list uses 20-wide item
        /// grids, and PointResult sits in column 11 under "R.".
        /// </summary>
        public Grid StatisticsHeaderBaseball(Label Host, Label Visitor, Label PointResultHost, Label PointResultVisitor,Label ActualPeriod)
        {
            var grid = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["MatchDetailHeader"],
                HeightRequest = 110,
                Padding = new Thickness(15, 5, 15, 5),
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height=new GridLength(2.5, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },

                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = new GridLength(20) },

                }
            };

            Label Inning1 = new Label { Text = "1", HorizontalTextAlignment = TextAlignment.Center };
            Inning1.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Inning1.HorizontalOptions = LayoutOptions.Center;
            Inning1.VerticalOptions = LayoutOptions.Center;

            Label Inning2 = new Label { Text = "2", HorizontalTextAlignment = TextAlignment.Center };
            Inning2.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Inning2.HorizontalOptions = LayoutOptions.Center;
            Inning2.VerticalOptions = LayoutOptions.Center;

            Label Inning3 = new Label { Text = "3", HorizontalTextAlignment = TextAlignment.Center };
            Inning3.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Inning3.HorizontalOptions = LayoutOptions.Center;
            Inning3.VerticalOptions = LayoutOptions.Center;

            Label Inning4 = new Label { Text = "4", HorizontalTextAlignment = TextAlignment.Center };
            Inning4.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Inning4.HorizontalOptions = LayoutOptions.Center;
            Inning4.VerticalOptions = LayoutOptions.Center;

            Label Inning5 = new Label { Text = "5", HorizontalTextAlignment = TextAlignment.Center };
            Inning5.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Inning5.HorizontalOptions = LayoutOptions.Center;
            Inning5.VerticalOptions = LayoutOptions.Center;

            Label Inning6 = new Label { Text = "6", HorizontalTextAlignment = TextAlignment.Center };
            Inning6.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Inning6.HorizontalOptions = LayoutOptions.Center;
            Inning6.VerticalOptions = LayoutOptions.Center;

            Label Inning7 = new Label { Text = "7", HorizontalTextAlignment = TextAlignment.Center };
            Inning7.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Inning7.HorizontalOptions = LayoutOptions.Center;
            Inning7.VerticalOptions = LayoutOptions.Center;

            Label Inning8 = new Label { Text = "8", HorizontalTextAlignment = TextAlignment.Center };
            Inning8.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Inning8.HorizontalOptions = LayoutOptions.Center;
            Inning8.VerticalOptions = LayoutOptions.Center;

            Label Inning9 = new Label { Text = "9", HorizontalTextAlignment = TextAlignment.Center };
            Inning9.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Inning9.HorizontalOptions = LayoutOptions.Center;
            Inning9.VerticalOptions = LayoutOptions.Center;

            Label Overtime = new Label { Text = "+", HorizontalTextAlignment = TextAlignment.Center };
            Overtime.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Overtime.HorizontalOptions = LayoutOptions.Center;
            Overtime.VerticalOptions = LayoutOptions.Center;

            // "R." uses the accent style, like the totals beneath it.
            Label R = new Label { Text = "R.", HorizontalTextAlignment = TextAlignment.Center };
            R.Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"];
            R.HorizontalOptions = LayoutOptions.Center;
            R.VerticalOptions = LayoutOptions.Center;

            grid.Children.Add(Inning1, 1, 0);
            grid.Children.Add(Inning2, 2, 0);
            grid.Children.Add(Inning3, 3, 0);
            grid.Children.Add(Inning4, 4, 0);
            grid.Children.Add(Inning5, 5, 0);
            grid.Children.Add(Inning6, 6, 0);
            grid.Children.Add(Inning7, 7, 0);
            grid.Children.Add(Inning8, 8, 0);
            grid.Children.Add(Inning9, 9, 0);
            grid.Children.Add(Overtime, 10, 0);
            grid.Children.Add(R, 11, 0);

            grid.Children.Add(Host, 0, 2);
            grid.Children.Add(Visitor, 0, 3);

            var headerHolder = new BoxView() { WidthRequest = 1, Color = (Color)Application.Current.Resources["Primary"] };
            grid.Children.Add(headerHolder, 0, 1);
            Grid.SetColumnSpan(headerHolder, 12);

            // Unlike the other lists, ItemsSource here is set once from the current Data and is
            // not bound to the "Data.ResultsByPeriod" path.
            CollectionView inningObservableCollectionView = new CollectionView()
            {

                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical),
                ItemsSource = Data.ResultsByPeriod,
                ItemTemplate = new DataTemplate(() =>
                {
                    var grid = new Grid
                    {
                        WidthRequest = 20,
                        RowSpacing = 0,
                        ColumnSpacing = 0,
                        RowDefinitions =
            {
                new RowDefinition {Height=new GridLength(5, GridUnitType.Star)},
                new RowDefinition { Height = new GridLength(5, GridUnitType.Star) },
            },
                        ColumnDefinitions =
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            }
                    };

                    var valueZero = new Label
                    {
                        Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"],
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    };

                    valueZero.SetBinding(Label.TextProperty, "ResultHost");
                    var valueOne = new Label
                    {
                        Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"],
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    };

                    valueOne.SetBinding(Label.TextProperty, "ResultVisitor");



                    grid.Children.Add(valueZero, 0, 0);
                    Grid.SetColumnSpan(valueZero, 10);
                    grid.Children.Add(valueOne, 0, 1);
                    Grid.SetColumnSpan(valueOne, 10);

                    return grid;
                })
            };

            // The inning list spans ten columns, from inning 1 through "+", leaving column 11 for
            // the totals.
            grid.Children.Add(inningObservableCollectionView, 1, 2);
            Grid.SetColumnSpan(inningObservableCollectionView, 10);
            Grid.SetRowSpan(inningObservableCollectionView, 2);

            grid.Children.Add(PointResultHost, 11, 2);
            grid.Children.Add(PointResultVisitor, 11, 3);

            return grid;
        }

        /// <summary>
        /// Volleyball layout: a serve column, a name column, a 0.75-star column, then four 30-wide
        /// columns and one 35-wide column. The headings 1-5 occupy columns 2-6, and an empty accent
        /// label heads column 7. The shared period list spans columns 2-6, and SetResult sits in
        /// column 7.
        /// </summary>
        public Grid StatisticsHeaderVolleyBall(Label Host, Label Visitor, Label SetResultHost, Label SetResultVisitor, Image ImageHostServe, Image ImageVisitorServe, CollectionView collectionView)
        {
            var grid = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["MatchDetailHeader"],
                HeightRequest = 110,
                Padding = new Thickness(15, 5, 15, 5),
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height=new GridLength(2.5, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },

                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.75, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(35) },

                }
            };

            Label Set1 = new Label { Text = "1", HorizontalTextAlignment = TextAlignment.Center };
            Set1.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Set1.HorizontalOptions = LayoutOptions.Center;
            Set1.VerticalOptions = LayoutOptions.Center;

            Label Set2 = new Label { Text = "2", HorizontalTextAlignment = TextAlignment.Center };
            Set2.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Set2.HorizontalOptions = LayoutOptions.Center;
            Set2.VerticalOptions = LayoutOptions.Center;

            Label Set3 = new Label { Text = "3", HorizontalTextAlignment = TextAlignment.Center };
            Set3.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Set3.HorizontalOptions = LayoutOptions.Center;
            Set3.VerticalOptions = LayoutOptions.Center;

            Label Set4 = new Label { Text = "4", HorizontalTextAlignment = TextAlignment.Center };
            Set4.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Set4.HorizontalOptions = LayoutOptions.Center;
            Set4.VerticalOptions = LayoutOptions.Center;

            Label Set5 = new Label { Text = "5", HorizontalTextAlignment = TextAlignment.Center };
            Set5.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Set5.HorizontalOptions = LayoutOptions.Center;
            Set5.VerticalOptions = LayoutOptions.Center;

            // SetsTotal has no text; it only fills the heading cell above the set totals with the
            // accent style.
            Label SetsTotal = new Label() { HorizontalTextAlignment = TextAlignment.Center };
            SetsTotal.Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"];
            SetsTotal.HorizontalOptions = LayoutOptions.Center;
            SetsTotal.VerticalOptions = LayoutOptions.Center;

            grid.Children.Add(Set1, 2, 0);
            grid.Children.Add(Set2, 3, 0);
            grid.Children.Add(Set3, 4, 0);
            grid.Children.Add(Set4, 5, 0);
            grid.Children.Add(Set5, 6, 0);
            grid.Children.Add(SetsTotal, 7, 0);

            var headerHolder = new BoxView() { WidthRequest = 1, Color = (Color)Application.Current.Resources["Primary"] };
            grid.Children.Add(headerHolder, 0, 1);
            Grid.SetColumnSpan(headerHolder, 8);

            grid.Children.Add(ImageHostServe, 0, 2);
            grid.Children.Add(ImageVisitorServe, 0, 3);

            grid.Children.Add(Host, 1, 2);
            grid.Children.Add(Visitor, 1, 3);

            grid.Children.Add(collectionView, 2, 2);
            Grid.SetColumnSpan(collectionView, 5);
            Grid.SetRowSpan(collectionView, 2);


            // Set totals take the accent style, replacing the StatsLiveDetail style set in
            // StitisticsDetails.
            SetResultHost.Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"];
            SetResultVisitor.Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"];

            grid.Children.Add(SetResultHost, 7, 2);
            grid.Children.Add(SetResultVisitor, 7, 3);

            return grid;
        }

        /// <summary>
        /// Ice hockey layout: a name column, four 30-wide columns headed 1, 2, 3 and "+", and a
        /// 35-wide column for GameResult under an empty accent label. The shared period list spans
        /// the four period columns over both team rows, and the minute label heads the name column.
        /// </summary>
        public Grid StatisticsHeaderIceHockey(Label Host, Label Visitor, Label GameResultHost, Label GameResultVisitor, Label ActualMinuteAndPeriod, CollectionView collectionView)
        {
            var grid = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["MatchDetailHeader"],
                HeightRequest = 110,
                Padding = new Thickness(15, 5, 15, 5),
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height=new GridLength(2.5, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },

                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(30) },
                    new ColumnDefinition { Width = new GridLength(35) },

                }
            };
            var headerHolder = new BoxView() { WidthRequest = 1, Color = (Color)Application.Current.Resources["Primary"] };
            grid.Children.Add(headerHolder, 0, 1);
            Grid.SetColumnSpan(headerHolder, 6);

            grid.Children.Add(Host, 0, 2);
            grid.Children.Add(Visitor, 0, 3);

            Label Period1 = new Label { Text = "1", HorizontalTextAlignment = TextAlignment.Center };
            Period1.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Period1.HorizontalOptions = LayoutOptions.Center;
            Period1.VerticalOptions = LayoutOptions.Center;

            Label Period2 = new Label { Text = "2", HorizontalTextAlignment = TextAlignment.Center };
            Period2.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Period2.HorizontalOptions = LayoutOptions.Center;
            Period2.VerticalOptions = LayoutOptions.Center;

            Label Period3 = new Label { Text = "3", HorizontalTextAlignment = TextAlignment.Center };
            Period3.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Period3.HorizontalOptions = LayoutOptions.Center;
            Period3.VerticalOptions = LayoutOptions.Center;

            Label Overtime = new Label { Text = "+", HorizontalTextAlignment = TextAlignment.Center };
            Overtime.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            Overtime.HorizontalOptions = LayoutOptions.Center;
            Overtime.VerticalOptions = LayoutOptions.Center;

            Label G = new Label() { HorizontalTextAlignment = TextAlignment.Center };
            G.Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"];
            G.HorizontalOptions = LayoutOptions.Center;
            G.VerticalOptions = LayoutOptions.Center;

            grid.Children.Add(ActualMinuteAndPeriod, 0, 0);
            grid.Children.Add(Period1, 1, 0);
            grid.Children.Add(Period2, 2, 0);
            grid.Children.Add(Period3, 3, 0);
            grid.Children.Add(Overtime, 4, 0);
            grid.Children.Add(G, 5, 0);


            // The period list starts at column 1 and spans four columns, so it sits under the
            // headings 1, 2, 3 and "+".
            grid.Children.Add(collectionView, 1, 2);
            Grid.SetColumnSpan(collectionView, 4);
            Grid.SetRowSpan(collectionView, 2);

            grid.Children.Add(GameResultHost, 5, 2);
            grid.Children.Add(GameResultVisitor, 5, 3);

            return grid;
        }

        /// <summary>
        /// Handball layout, matching the futsal one: a name column, the first-half score (35) under
        /// "HT", and the game score (40) under the ball icon, with the minute label heading the
        /// name column.
        /// </summary>
        public Grid StatisticsHeaderHandball(Label Host, Label Visitor, Label GameResultHost, Label GameResultVisitor,
           Label FirstHalfHost, Label FirstHalfVisitor, Image SoccerBall, Label ActualMinuteAndPeriod)
        {
            var grid = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["MatchDetailHeader"],
                HeightRequest = 110,
                Padding = new Thickness(15, 5, 15, 5),
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height=new GridLength(2.5, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },

                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition {  Width = new GridLength(35)},
                    new ColumnDefinition {  Width = new GridLength(40) }

                }
            };

            Label Half = new Label { Text = "HT", HorizontalTextAlignment = TextAlignment.Center };

            Half.HorizontalOptions = LayoutOptions.Center;
            Half.VerticalOptions = LayoutOptions.Center;

            Half.Style = (Style)Application.Current.Resources["StatsLiveDetail"];
            // The "HT" heading here requests width 40, while football and futsal use 30 for the
            // same heading.
            Half.WidthRequest = 40;

            grid.Children.Add(ActualMinuteAndPeriod, 0, 0);
            grid.Children.Add(Half, 1, 0);
            grid.Children.Add(SoccerBall, 2, 0);

            var headerHolder = new BoxView() { WidthRequest = 1, Color = (Color)Application.Current.Resources["Primary"] };
            grid.Children.Add(headerHolder, 0, 1);
            Grid.SetColumnSpan(headerHolder, 3);
            grid.Children.Add(Host, 0, 2);
            grid.Children.Add(Visitor, 0, 3);
            grid.Children.Add(FirstHalfHost, 1, 2);
            grid.Children.Add(FirstHalfVisitor, 1, 3);

            // The game score takes the accent style before it is placed in the last column under
            // the ball icon.
            GameResultHost.Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"];
            GameResultVisitor.Style = (Style)Application.Current.Resources["StatsLiveDetailAccent"];
            grid.Children.Add(GameResultHost, 2, 2);
            grid.Children.Add(GameResultVisitor, 2, 3);

            return grid;
        }


    }
}
