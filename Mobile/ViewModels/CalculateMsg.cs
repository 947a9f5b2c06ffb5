/*
 * Turns the static upload and calculate results held by TicketSelectedDataViewModel into a message
 * string and two stake-error flags. SetUpload reads the last upload result. SetCalculate first
 * runs a new calculation, cancelling the token of the previous call. An empty string means there
 * is no error message.
 */
using Mobile.Helpers;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Mobile.ViewModels
{
    public class CalculateMsg : BaseViewModel
    {
        CancellationTokenSource cts;
        public bool IsMinStakeError, IsMaxStakeError;
        public string SetUpload()
        {
            var message = "";
            if (TicketSelectedDataViewModel.TicketUploadRes != null
                && !TicketSelectedDataViewModel.TicketUploadRes.success
                && !string.IsNullOrEmpty(TicketSelectedDataViewModel.TicketUploadRes.msg))
            {
                message = TicketSelectedDataViewModel.TicketUploadRes.msg;

                // SetUpload only ever sets IsMaxStakeError; SetCalculate is what resets it.
                if (message.Contains(TranslationsStatic.TiketPrecekorenLimitNaSingl))
                    IsMaxStakeError = true;

                return message;
            }
            return message;
        }
        public async Task<string> SetCalculate()
        {
            // Cancelling the prior token lets a newer SetCalculate call supersede one still
            // waiting in Calculate.
            if (cts != null)
            {
                cts.Cancel();
            }

            cts = new CancellationTokenSource();

            IsMaxStakeError = false;

            await TicketSelectedDataViewModel.Calculate(cts.Token);
            // Example: minStake 2 with Uplata 1 sets IsMinStakeError, while equal values clear it.
            if (TicketSelectedDataViewModel.TicketClaculateRes.minStake > TicketSelectedDataViewModel.TiketJsStatic.Uplata)
            {
                IsMinStakeError = true;
            }
            else
            {
                IsMinStakeError = false;
            }

            var result = TicketSelectedDataViewModel.TicketClaculateRes.success;
            var message = "";
            if (!result)
            {
                message = TicketSelectedDataViewModel.TicketClaculateRes.msg;
                // A failure message containing the single-limit text sets IsMaxStakeError, which
                // was reset at the start of this call.
                if (message.Contains(TranslationsStatic.TiketPrecekorenLimitNaSingl))
                    IsMaxStakeError = true;
                return message;
            }
            return message;
        }
    }
}
