/*
 * Prepares match pairs for the betting screens. Two loaders fill each pair's ListCoefficients and
 * odds fields by fetching one tip at a time from App.Broker, choosing the tips by the pair's
 * ThreeTwoOneWayOrOverUnder code. They differ only in formatting the odds and in the collection
 * type returned. SelectAndDeselectOnResume then re-syncs IsSelected flags on pairs already loaded
 * with the selected tips stored in App.database, so ListCoefficients must be filled first.
 */
using MobileCommon.Helpers;
using Mobile.LiveModels;
using Mobile.Models;
using Mobile.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Mobile.Helpers
{
    public static class PairHelper
    {
        /// <summary>
        /// Mutates the given pairs in place and returns the same list.
        /// </summary>
        public static async Task<List<Models.Pair>> SelectAndDeselectOnResume(List<Pair> items)
        {
            var allSelectedTips = await App.database.GetAllSelectedTips();
            //If Ticket is empty
            if (TicketSelectedDataViewModel.TiketJsStatic.BrPar == 0)
            {
                // When the static ticket holds no pairs, stored selections are removed from the
                // database and every coefficient is deselected, so the screen and the ticket
                // agree.
                await App.database.RemoveAllSelectedTips();
                allSelectedTips = await App.database.GetAllSelectedTips();
                foreach (var item in items)
                {
                    foreach (var tipovi in item.ListCoefficients)
                    {
                        tipovi.IsSelected = false;
                    }
                }
            }
            else {
                //Go trought all pairs
                foreach (var item in items)
                {
                    //Return list of selected coeff
                    var listTiposi = item.ListCoefficients.Where(x => allSelectedTips.Any(y => y.ParId == x.PID && y.TipId == x.TID && y.Border == x.G));

                    //Deselect all coefficients
                    foreach (var tipovi in item.ListCoefficients)
                    {
                        // The Where above is deferred and is evaluated in the loop below, after
                        // this reset; its result is unaffected only because it matches on PID, TID
                        // and border G, not on IsSelected.
                        tipovi.IsSelected = false;
                    }

                    //Select selected coeff
                    foreach (var tipovi1 in listTiposi)
                    {
                        // A coefficient is selected when a stored tip has the same pair ID, tip ID
                        // and border; e.g. stored (ParId 55, TipId 1, Border 0) selects the tip
                        // with PID 55, TID 1, G 0.
                        tipovi1.IsSelected = true;
                    }
                }
            }           
            return items; 
        }

        /// <summary>
        /// Null or empty input yields a new empty list. Each pair gets a fresh ListCoefficients
        /// that replaces any earlier one, and tips are awaited one after another, so a pair with
        /// three tips costs three sequential broker calls.
        /// </summary>
        public static async Task<List<Models.Pair>> AddListCoefficientsOnPairs(IEnumerable<Models.Pair> items)
        {
            if (items == null || items.Count() == 0)
            {
                return new List<Models.Pair>();
            }
            foreach (var item in items)
            {
                //List za parovi
                item.ListCoefficients = new System.Collections.ObjectModel.ObservableCollection<Tipovi>();
                // Codes: 0 loads tips 1, 2 and 10 into K0, K1 and K2; 1 loads tips 1 and 10 into
                // K0 and K2, leaving K1 as it was; 2 loads tip 1 into K0; 3 loads tips 103 and
                // 105. Any other code leaves ListCoefficients empty.
                if (item.ThreeTwoOneWayOrOverUnder != 3)
                {
                    //Three way 
                    if (item.ThreeTwoOneWayOrOverUnder == 0)
                    {
                        Tipovi coeff1 = await App.Broker.GetTipoviByParTipID(item.PID, 1);
                        Tipovi coeff2 = await App.Broker.GetTipoviByParTipID(item.PID, 2);
                        Tipovi coeff3 = await App.Broker.GetTipoviByParTipID(item.PID, 10);

                        item.ListCoefficients.Add(coeff1);
                        item.ListCoefficients.Add(coeff2);
                        item.ListCoefficients.Add(coeff3);

                        item.K0 = coeff1.K;
                        item.K1 = coeff2.K;
                        item.K2 = coeff3.K;
                    }
                    //Two way 
                    if (item.ThreeTwoOneWayOrOverUnder == 1)
                    {
                        Tipovi coeff1 = await App.Broker.GetTipoviByParTipID(item.PID, 1);
                        Tipovi coeff2 = await App.Broker.GetTipoviByParTipID(item.PID, 10);
                        item.ListCoefficients.Add(coeff1);
                        item.ListCoefficients.Add(coeff2);
                        item.K0 = coeff1.K;
                        item.K2 = coeff2.K;
                    }
                    //One way
                    if (item.ThreeTwoOneWayOrOverUnder == 2)
                    {
                        Tipovi coeff1 = await App.Broker.GetTipoviByParTipID(item.PID, 1);
                        item.ListCoefficients.Add(coeff1);
                        item.K0 = coeff1.K;
                    }
                }
                else
                {
                    // Over/under pairs take KOver and KUnder from tips 103 and 105, and the shared
                    // Border from the first tip's Granica.
                    Tipovi coeff1 = await App.Broker.GetTipoviByParTipID(item.PID, 103);
                    Tipovi coeff2 = await App.Broker.GetTipoviByParTipID(item.PID, 105);
                    item.ListCoefficients.Add(coeff1);
                    item.ListCoefficients.Add(coeff2);
                    item.KOver = coeff1.K;
                    item.KUnder = coeff2.K;
                    item.Border = coeff1.Granica;
                }
            }


            return items.ToList();
        }

        /// <summary>
        /// Same tip selection as AddListCoefficientsOnPairs, but the odds pass through
        /// OddsFormatters.FormatQuote with an empty second argument, and the result is an
        /// ObservableCollection.
        /// </summary>
        public static async Task<System.Collections.ObjectModel.ObservableCollection<Models.Pair>> AddListCoefficientsOnPairsOnTopBets(List<Models.Pair> items)
        {
            if (items == null || items.Count() == 0)
            {
                return new System.Collections.ObjectModel.ObservableCollection<Models.Pair>();
            }
            foreach (var item in items)
            {
                //List za parovi
                item.ListCoefficients = new System.Collections.ObjectModel.ObservableCollection<Tipovi>();
                if (item.ThreeTwoOneWayOrOverUnder != 3)
                {
                    //Three way 
                    if (item.ThreeTwoOneWayOrOverUnder == 0)
                    {
                        Tipovi coeff1 = await App.Broker.GetTipoviByParTipID(item.PID, 1);
                        Tipovi coeff2 = await App.Broker.GetTipoviByParTipID(item.PID, 2);
                        Tipovi coeff3 = await App.Broker.GetTipoviByParTipID(item.PID, 10);

                        item.ListCoefficients.Add(coeff1);
                        item.ListCoefficients.Add(coeff2);
                        item.ListCoefficients.Add(coeff3);

                        item.K0 = OddsFormatters.FormatQuote(coeff1.K, "");
                        item.K1 = OddsFormatters.FormatQuote(coeff2.K, "");
                        item.K2 = OddsFormatters.FormatQuote(coeff3.K, "");
                    }
                    //Two way 
                    if (item.ThreeTwoOneWayOrOverUnder == 1)
                    {
                        Tipovi coeff1 = await App.Broker.GetTipoviByParTipID(item.PID, 1);
                        Tipovi coeff2 = await App.Broker.GetTipoviByParTipID(item.PID, 10);
                        item.ListCoefficients.Add(coeff1);
                        item.ListCoefficients.Add(coeff2);
                        item.K0 = OddsFormatters.FormatQuote(coeff1.K, "");
                        item.K2 = OddsFormatters.FormatQuote(coeff2.K, "");
                    }
                    //One way
                    if (item.ThreeTwoOneWayOrOverUnder == 2)
                    {
                        Tipovi coeff1 = await App.Broker.GetTipoviByParTipID(item.PID, 1);
                        item.ListCoefficients.Add(coeff1);
                        item.K0 = OddsFormatters.FormatQuote(coeff1.K, "");
                    }
                }
                else
                {
                    Tipovi coeff1 = await App.Broker.GetTipoviByParTipID(item.PID, 103);
                    Tipovi coeff2 = await App.Broker.GetTipoviByParTipID(item.PID, 105);
                    item.ListCoefficients.Add(coeff1);
                    item.ListCoefficients.Add(coeff2);
                    item.KOver = OddsFormatters.FormatQuote(coeff1.K, "");
                    item.KUnder = OddsFormatters.FormatQuote(coeff2.K, "");
                    item.Border = coeff1.Granica;
                }
            }


            // The returned collection is new, but it holds the same pair objects that were
            // modified above.
            return new System.Collections.ObjectModel.ObservableCollection<Models.Pair>(items);
        }
    }
}
