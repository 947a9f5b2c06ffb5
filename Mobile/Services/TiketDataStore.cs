/*
 * Sends the betslip to the backend to be priced or placed, and lists, deletes and opens the
 * temporary tickets, all through the shared authorized client. Every method catches exceptions:
 * the reads answer null or an empty list, and the delete gives no sign of failure.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Mobile.Models;
using MobileCommon;

namespace Mobile.Services
{
    /// <summary>
    /// The betslip's calculation and placement, and the temporary tickets kept by code.
    /// </summary>
    public class TiketDataStore : BackendDataStore, IDataStoreCalculateUpload, IDataStoreGetTiketTiketParoviTmpl
    {
        /// <summary>Null when the server can't be reached or the call is cancelled.</summary>
        public async Task<TiketCalculateResult> CalculateAsync(TiketJS tiket, CancellationToken ct)
        {
            try
            {
                // ct reaches HttpClient, so a cancelled run throws and ends here as null, just as
                // a failed status does.
                return await PostAsync<TiketCalculateResult>("api/Tiket/Calculate", tiket, ct);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<TiketUploadResult> UploadAsync(TiketJS tiket)
        {
            try
            {
                return await PostAsync<TiketUploadResult>("api/Tiket/Upload", tiket);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<IEnumerable<TiketTmplMin>> GetTiketTmplByUserId(TempTicketsRequest req)
        {
            try
            {
                // The list request is a POST that carries req; null from a failed status becomes
                // an empty list.
                return await PostAsync<List<TiketTmplMin>>("api/Tiket/TempTickets", req) ?? new List<TiketTmplMin>();
            }
            catch (Exception)
            {
                return new List<TiketTmplMin>();
            }
        }

        public async Task DeleteTiketTmplByUserId(TempTicketsRequest req)
        {
            try
            {
                // The reply text is discarded, so success and failure look alike to the caller.
                await PostAsync("api/Tiket/TempTicketsDelete", req);
            }
            catch (Exception)
            {
            }
        }

        public async Task<TiketParoviTmplMinViewModel> GetTiketParoviTmplByTiketId(int tiketId)
        {
            try
            {
                // Null both on a failed status and on a thrown error.
                return await GetAsync<TiketParoviTmplMinViewModel>("api/Tiket/TempTicketPairs?tiketId=" + tiketId);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
