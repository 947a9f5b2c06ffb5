/*
 * Loads one match through a store resolved with DependencyService and turns its TGroups into
 * filter headers and grouped tips for display. ExecuteLoadItemCommand must run first, because it
 * sets DataPar, which FilterTipoviID reads. It builds one header for id 0 and one for each
 * distinct non-zero IWGID, and names each header from App.Broker.igriWebGrupi. Choosing a header
 * through ExecuteFilterHeader marks that header and rebuilds grpTipovi from either all groups or
 * only those the chosen entry lists. parId is static, so every instance shares the id of the last
 * load.
 */
using MobileCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using MvvmHelpers;
using Xamarin.Forms;
using Mobile.Models;
using Mobile.Services;
using Mobile.Helpers;
using Application = Xamarin.Forms.Application;
using Rg.Plugins.Popup.Extensions;

namespace Mobile.ViewModels
{
    /// <summary>
    /// Lets Shell navigation set the Pair property from a query parameter of the same name.
    /// </summary>
    [QueryProperty(nameof(Pair), nameof(Pair))]
    public class MatchDetailsViewModel : BaseViewModel
    {
        /// <summary>
        /// Static, so it holds the id from the most recent ExecuteLoadItemCommand on any instance.
        /// </summary>
        public static int parId;
        private int _filterInt;
        private Pair _pair;
        private FilterHeader _selectedFilter;
        private ObservableRangeCollection<FilterHeader> _filterHeader;
        private ObservableRangeCollection<GroupingList<string, Tipovi>> _grpTipovi;

        /// <summary>
        /// Resolved again through DependencyService on every read; nothing is cached in the view
        /// model.
        /// </summary>
        public IDataStoreMatchdetails<Par> DataStore => DependencyService.Get<IDataStoreMatchdetails<Par>>();

        public int FilterInt { get { return _filterInt; } set { SetProperty(ref _filterInt, value); } }
        public Pair Pair
        {
            get { return _pair; }
            set { SetProperty(ref _pair, value); }
        }

        /// <summary>
        /// A plain auto-property, so its setter raises no notification; ExecuteLoadItemCommand
        /// raises it by hand after assigning.
        /// </summary>
        public Par DataPar { get; set; }

        public FilterHeader SelectedFilter
        {
            get { return _selectedFilter; }
            set { SetProperty(ref _selectedFilter, value); }
        }

        public ObservableRangeCollection<FilterHeader> FilterHeader
        {
            get { return _filterHeader; }
            set { SetProperty(ref _filterHeader, value); }
        }

        public ObservableRangeCollection<GroupingList<string, Tipovi>> grpTipovi 
        {
            get { return _grpTipovi; }
            set { SetProperty(ref _grpTipovi, value); }
        }

        public MatchDetailsViewModel()
        {
            Title = "";
            FilterHeader = new ObservableRangeCollection<FilterHeader>();
            FilterInt = 0;
            grpTipovi = new ObservableRangeCollection<GroupingList<string, Tipovi>>();
        }
        
        /// <summary>
        /// Rebuilds grpTipovi from DataPar.TGroups, turning each group into a GroupingList keyed by
        /// IN and holding T. Id 0 keeps every group; any other id keeps only the groups named by
        /// that filter.
        /// </summary>
        public void FilterTipoviID(int filterId)
        {
            if (filterId == 0)
            {
                try
                {
                    List<TipoviGroups> grpLista = new List<TipoviGroups>();
                    grpLista = DataPar.TGroups.ToList();
                    List<GroupingList<string, Tipovi>> groups = new List<GroupingList<string, Tipovi>>();

                    foreach (var group in grpLista)
                    {
                        var newGroup = new GroupingList<string, Tipovi>(group.IN, group.T);
                        groups.Add(newGroup);
                    }

                    grpTipovi = new ObservableRangeCollection<GroupingList<string, Tipovi>>(groups);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            else
            {
                // IgriIds is a comma-separated list of IWID values. For example, "3,7" keeps the
                // groups whose IWID is 3 or 7.
                var igraWebIds = App.Broker.igriWebGrupi.FirstOrDefault(x => x.Id == filterId).IgriIds;
                // Split does not trim, so an entry only matches when it is exactly the text of an
                // IWID.
                List<string> listIgraWebIds = igraWebIds.Split(',').ToList();

                List<TipoviGroups> TipoviByGroups = new List<TipoviGroups>();
                // IWID goes through Convert.ToString so it can be compared with the split strings.
                TipoviByGroups = DataPar.TGroups.Where(tg => listIgraWebIds.Contains(Convert.ToString(tg.IWID))).ToList();

                List<GroupingList<string, Tipovi>> groups = new List<GroupingList<string, Tipovi>>();

                foreach (var group in TipoviByGroups)
                {
                    var newGroup = new GroupingList<string, Tipovi>(group.IN, group.T);
                    groups.Add(newGroup);
                }

                // The old collection is emptied before the property moves to a new one, so
                // anything still bound to the old instance also sees it empty.
                grpTipovi.Clear();

                grpTipovi = new ObservableRangeCollection<GroupingList<string, Tipovi>>(groups);
            }
        }

        /// <summary>
        /// Fetches the match, sets Title from LN, and rebuilds FilterHeader with the "all" entry
        /// under key 0 followed by one entry per group id in ascending order. It selects the first
        /// header but does not fill grpTipovi; that happens only when a header is applied.
        /// </summary>
        public async Task ExecuteLoadItemCommand(int id, int sifraID, string parName)
        {
            // The loading overlay is shown only when no other operation has already set IsBusy.
            if (!IsBusy)
            {
                VisibleLoad = true;
                LoadingMessage = TranslationsStatic.LoadingTrans;
            }

            parId = id;

            DataPar = await DataStore.GetItemMatchDetailsAsync(parId, sifraID, parName);

            Title = DataPar.LN; 
            OnPropertyChanged(nameof(DataPar));

            // Example: IWGID values 5, 0, 2, 5 become 2, 5 after Distinct, the filter and the
            // sort. Zero is dropped because key 0 is reserved for the "all" header added below,
            // and adding it twice would throw.
            var filterIds = DataPar.TGroups.Select(x => x.IWGID).Distinct().ToArray().Where(val => val != 0).ToArray();
            Array.Sort(filterIds);

            FilterHeader.Clear();
            
            Dictionary<int, string> headerValues = new Dictionary<int, string>();
            headerValues.Add(0, TranslationsStatic.vsSiteUpper);

            foreach (var item in filterIds)
            {
                headerValues.Add(item, App.Broker.igriWebGrupi.FirstOrDefault(x => x.Id == item).IgraWebGrupaNaziv);
            }

            // The helper receives the sport id and this dictionary before the headers are built,
            // so any change it makes to the entries appears in the headers.
            HeaderFiltersMatchDetailAdjust.ChangeFilterNamesForAnySport(DataPar.SportId, headerValues);

            foreach (var h in headerValues)
            {
                FilterHeader.Add(new FilterHeader()
                {
                    FilterID = h.Key,
                    FilterName = h.Value.ToUpper()
                });
            }

            // On an empty header list this is null.
            SelectedFilter = FilterHeader.FirstOrDefault();
            VisibleLoad = false;
        }

        /// <summary>
        /// Every header is reset to full opacity and a transparent underline. The one whose
        /// FilterID matches gets the "Primary" resource color, so only the underline tells the
        /// selected header apart. The tips are then regrouped for that id.
        /// </summary>
        internal void ExecuteFilterHeader(FilterHeader filterHeader)
        {
            foreach (var header in FilterHeader)
            {
                header.OpacityText = 1;
                header.UnderlineColor = Color.Transparent;

                if (filterHeader.FilterID == header.FilterID)
                {
                    header.OpacityText = 1;
                    header.UnderlineColor = (Color)Application.Current.Resources["Primary"];
                }
            }

            FilterTipoviID(filterHeader.FilterID);
        }
    }
}
