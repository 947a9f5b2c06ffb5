/*
 * Asks the APIV2Url backend whether a ticket, identified by its code, is winning, and passes
 * App.Language as "jazik". A non-success status yields an empty ProverkaKodResult. Network and
 * JSON errors propagate, because nothing here catches them.
 */
using MobileCommon;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Mobile.Services
{
    public class BetslipCheckStatusDataStore : IDataCheckStatusTicket
    {
        HttpClient client;

        public BetslipCheckStatusDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.APIV2Url ?? ""}");
        }

        public async Task<ProverkaKodResult> GetActualStatusTicket(string ticketCode)
        {
            // The leading "/" makes the path absolute, so it resolves against the host root and
            // replaces any path segment in the base address.
            var response = await client.GetAsync($"/Tickets/IsTicketWinning?ticketCode={ticketCode}&jazik={App.Language}");
            if (response.IsSuccessStatusCode)
            {
                var result = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<ProverkaKodResult>(result);
            }
            else
            {
                return new ProverkaKodResult();
            }

        }

    }
}
