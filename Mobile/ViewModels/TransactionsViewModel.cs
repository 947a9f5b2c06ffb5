/*
 * Shows the user's transactions one page of 20 at a time, with previous and next paging and a game
 * filter. The commands share page, size and total. Prev and Next move the page and reload through
 * ExecuteLoadItemsCommand, which refills Data and stores the server total that bounds the last
 * page. FilterData is what the view shows: Data itself under "ALL", and otherwise a filtered copy
 * rebuilt when the option changes and after each load.
 */
using Mobile.Services;
using MobileCommon;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class TransactionsViewModel : BaseViewModel
    {
        /// <summary>
        /// Paging starts on page 1 with Prev disabled and Next enabled.
        /// </summary>
        public TransactionsViewModel()
        {
            Title = "TRANSACTIONS";
            DropDownOptions = new ObservableCollection<string>
            {
                "ALL",
                "WINNING TICKET",
                "BET PLACED",
                "CASINO TRANSACTION ROLLBACK",
                "CANCELED WINNING BET SLIP"
            };

            CurrentPage = page;

            Data = new ObservableCollection<Transaction>();
            // Loads the current page; page and size are read when the command runs, not when it is
            // created.
            LoadItemsCommand = new Xamarin.Forms.Command(async () => await ExecuteLoadItemsCommand(this.page, this.size));
            // FilterData starts as the same collection as Data, so under the default view each
            // Clear and Add shows up directly.
            FilterData = Data;
            PrevButtonCommand = new Xamarin.Forms.Command(async () =>
            {
                // A tap while a page is loading is ignored, as the load would drop it.
                if (IsBusy)
                    return;
                // On page 1 Prev is only disabled, and page 1 is loaded again.
                if (page == 1)
                    this.PrevIsEnabled = false;
                else
                {
                    page = page - 1;
                    this.PrevIsEnabled = true;
                    this.NextIsEnabled = true;
                    this.CurrentPage = page;
                }

                await ExecuteLoadItemsCommand(page, size);
            });
            NextButtonCommand = new Xamarin.Forms.Command(async () =>
            {
                if (IsBusy)
                    return;
                // The last page is the ceiling of total / size, for example 41 items at 20 per
                // page give 3 pages.
                if (page == (total + size - 1) / size)
                    this.NextIsEnabled = false;
                else
                {
                    // Otherwise the page advances; Next is turned back on only by Prev.
                    page = page + 1;
                    this.PrevIsEnabled = true;
                    this.CurrentPage = page;
                }
                await ExecuteLoadItemsCommand(page, size);
            });
        }

        /// <summary>
        /// IsBusy keeps loads from overlapping. Data is cleared before the request and any
        /// exception is caught, so a failed load leaves Data empty and total unchanged.
        /// </summary>
        private async Task ExecuteLoadItemsCommand(int page, int size)
        {
            if (IsBusy)
            { return; }

            IsBusy = true;
            try
            {
                Data.Clear();
                var items = new PagedListViewModel<Transaction>();

                items = await DataStore.GetItemsAsync(page, size, true);
                var trnsList = items.PagedList;
                // The server total is kept for the last-page check in NextButtonCommand.
                total = items.Total;
                foreach (var item in trnsList)
                {
                    Data.Add(item);
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // A named filter is applied again to the page just loaded.
                if (optionSelected != null && optionSelected != "ALL")
                    FilterData = new ObservableCollection<Transaction>(Data.Where(i => i.Game.ToLower().Contains(optionSelected.ToLower())));
                IsBusy = false;
            }
        }

        #region ObservableProperties

        private ObservableCollection<Transaction> filterData;

        private Command _loadItemsCommand;

        #endregion ObservableProperties

        #region Properties

        public ObservableCollection<Transaction> Data { get; set; }

        public ObservableCollection<Transaction> FilterData
        {
            get => filterData;
            set => SetProperty(ref filterData, value);
        }

        public ObservableCollection<string> DropDownOptions { get; set; }

        public Command LoadItemsCommand { get; set; }

        private bool _prevIsEnabled = false;

        public bool PrevIsEnabled
        {
            get => _prevIsEnabled;
            set => SetProperty(ref _prevIsEnabled, value);
        }

        private bool _nextIsEnabled = true;

        public bool NextIsEnabled
        {
            get => _nextIsEnabled;
            set => SetProperty(ref _nextIsEnabled, value);
        }

        public ICommand PrevButtonCommand { get; }
        public ICommand NextButtonCommand { get; }
        #endregion Properties
        #region Fields

        public IDataStorePagedRead DataStore = new TransactionsDateStore();
        private string optionSelected;
        /// <summary>
        /// total is the item count reported by the last load; page is 1-based and size stays at 20.
        /// </summary>
        private int total;
        private int page = 1;
        private int size = 20;
        private int _currentPage;

        #endregion Fields

        public string OptionSelected
        {
            get => optionSelected;
            set
            {
                // A named filter keeps transactions whose Game contains the option,
                // case-insensitively. It builds a snapshot of the current page only; each page
                // load applies it again.
                if (SetProperty(ref optionSelected, value))
                {
                    // call filter function to edit ui
                    if (optionSelected == "ALL")
                        FilterData = Data;
                    else
                        FilterData = new ObservableCollection<Transaction>(Data.Where(i => i.Game.ToLower().Contains(optionSelected.ToLower())));
                }
            }
        }

        /// <summary>
        /// Mirrors page for binding; the constructor and the Prev and Next commands set it when the
        /// page changes.
        /// </summary>
        public int CurrentPage
        {
            get => _currentPage;
            set => SetProperty(ref _currentPage, value);
        }
    }
}
