/*
 * Checks a bet slip's status from the code the user enters and shows the outcome in an alert on
 * the main page. Translated labels are looked up each time they are read. The check stops with a
 * prompt when no code is given; otherwise it asks the status service and shows either the
 * service's message or a generic retry text.
 */
using MobileCommon;
using Mobile.Helpers;
using Mobile.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Mobile.Views;

namespace Mobile.ViewModels
{
    class BetslipCheckStatusViewModel : BaseViewModel
    {
        /// <summary>
        /// Every read resolves the service again through DependencyService.
        /// </summary>
        public IDataCheckStatusTicket Data => DependencyService.Get<Mobile.Services.IDataCheckStatusTicket>();

        /// <summary>
        /// Because these properties are expression-bodied, the translation lookup runs on every
        /// read rather than being cached.
        /// </summary>
        public string CheckBetSlipStatusTrans => TranslationsStatic.CheckGetTranslation("Mobile.CheckBetSlipStatus");
        public string FirstEightDigitPINTrans => TranslationsStatic.CheckGetTranslation("Mobile.FirstEightDigitPIN");
        public string CodeTrans => TranslationsStatic.CheckGetTranslation("Mobile.Code");

        public string Poraka => TranslationsStatic.CheckGetTranslation("MTPoraka");
        public string VneseteGoKodot => TranslationsStatic.CheckGetTranslation("ProveriTiketEnterTheCodeFromPicture");
        public string ObideteSePovtorno => TranslationsStatic.CheckGetTranslation("OBTicketErrorPleaseTryAgain");
        

        private string _status;
        public string Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value); }
        }

        private string betslipNum;
        public string BetslipNum
        {
            get { return betslipNum; }
            set { SetProperty(ref betslipNum, value); }
        }

        public BetslipCheckStatusViewModel()
        {
            // Title is set only once here, so unlike the label properties it does not pick up a
            // translation that changes later.
            Title = CheckBetSlipStatusTrans;
          
        }


        public async Task ExecuteCheckSTatusCommand()
        {
            // Both null and an empty string stop here before any service call, but a code made
            // only of whitespace passes through.
            if (String.IsNullOrEmpty(BetslipNum))
            {
                await Application.Current.MainPage.DisplayAlert(Poraka, VneseteGoKodot, "OK");
            }
            else
            {
                // Exceptions from the service are not caught here and propagate to the caller.
                var result = await Data.GetActualStatusTicket(BetslipNum);

                if (result.Success)
                {
                    // The service's message text is shown as it is, without translation.
                    await Application.Current.MainPage.DisplayAlert(Poraka, result.message, "OK");
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert(Poraka, ObideteSePovtorno, "OK");
                }
            }

        }

    }
}
