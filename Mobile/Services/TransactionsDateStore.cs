using System.Threading.Tasks;
using MobileCommon;

namespace Mobile.Services
{
    /// <summary>
    /// The user's transactions, a page at a time.
    /// </summary>
    public class TransactionsDateStore : BackendDataStore, IDataStorePagedRead
    {
        public Task<PagedListViewModel<Transaction>> GetItemsAsync(int page, int pageSize, bool forceRefresh)
        {
            return GetAsync<PagedListViewModel<Transaction>>($"api/User/Transactions?page={page}&pageSize={pageSize}");
        }
    }
}
