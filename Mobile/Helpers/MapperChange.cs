/*
 * Turns a saved ticket's pairs into a TiketViewModel with section headers for display. It first
 * builds an ordered header list: a banker group sized by fiks, then one group per '#'-separated
 * system entry, sized by the number after '/'. Each pair then takes one slot of the current
 * header, and only the first pair of each section shows the header text and height. Row heights
 * follow which odds are present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MobileCommon;
using Newtonsoft.Json;

namespace Mobile.Helpers
{
    /// <summary>
    /// Header label plus how many pairs still belong under it; Mapper decrements ElementsCounter as
    /// it places pairs.
    /// </summary>
    public class HeadersItemCounters
    {
        public string HeaderName { get; set; }
        public int ElementsCounter { get; set; }
    }
    public static class MapperMobileLocalesToTiketViewModel
    {
        /// <summary>
        /// Looked up on every access rather than cached.
        /// </summary>
        public static string SystemTrans
        {
            get
            {
                return TranslationsStatic.CheckGetTranslation("Mobile.System");
            }
        }
        public static string BankerBets
        {
            get
            {
                return TranslationsStatic.CheckGetTranslation("Mobile.BankerBets");
            }
        }

        public static TiketViewModel Mapper(Int32 fiks, String system, System.Collections.ObjectModel.ObservableCollection<TiketParoviTmplMin> tiketParoviTmpl)
        {
            List<HeadersItemCounters> headerList = new List<HeadersItemCounters>();
            TiketViewModel tiket = new TiketViewModel();
            tiket.TiketParovi = new System.Collections.ObjectModel.ObservableCollection<TiketParoviViewModel>();

            int fix = fiks;
            bool allKnow = true;
            int counter = 0;

            if (fix != 0)
            {
                headerList.Add(new HeadersItemCounters { HeaderName = BankerBets, ElementsCounter = fix });
            }

            // Example: "2/3#3/4" gives headers "<System> 2/3" with 3 slots and "<System> 3/4" with
            // 4; empty segments, such as one after a trailing '#', are skipped.
            if (system != string.Empty && system != null)
            {         
                var array = system.Split('#');

                foreach (var item in array)
                {
                    if (!String.IsNullOrEmpty(item))
                    {
                        var num = Convert.ToInt32(item.Split('/')[1]);
                        headerList.Add(new HeadersItemCounters { HeaderName = SystemTrans + " " + item, ElementsCounter = num });
                    }
                }
            }

            foreach (var item in tiketParoviTmpl)
            {
                TiketParoviViewModel tiketModel = new TiketParoviViewModel();
                tiketModel.NazivNaPar = item.NazivNaPar;
                tiketModel.DatumNaIgranje = item.DatumNaIgranje;
                // DI reads as the day-or-date text from CalculateDayOrDateMobile followed by the
                // start time, e.g. "<day>, 20:45".
                tiketModel.DI = CalculateDayOrDateMobile.CalculateDayOrDate(item.DatumNaIgranje.ToString()) + ", " + item.DatumNaIgranje.Value.ToString("HH:mm"); ;
                tiketModel.Kvota1 = item.Kvota1;
                tiketModel.Kvota2 = item.Kvota2;
                tiketModel.Kvota3 = item.Kvota3;
                tiketModel.ParID = item.ParId;

                // A missing odd collapses its row to height 0; a present one gets 25.
                if (!tiketModel.Kvota1.HasValue)
                {
                    tiketModel.TiketRowHeight1 = 0;
                }
                    
                if (tiketModel.Kvota1.HasValue)
                {
                    tiketModel.TiketRowHeight1 = 25;
                }
                    
                if (!tiketModel.Kvota2.HasValue)
                {
                    tiketModel.TiketRowHeight2 = 0;
                } else
                {
                    tiketModel.TiketRowHeight2 = 25;
                }
                    
                if (!item.Kvota3.HasValue)
                {
                    tiketModel.TiketRowHeight3 = 0;
                } else
                {
                    tiketModel.TiketRowHeight3 = 25;
                }
                
                // Convert turns a null boundary or tip ID into 0.
                tiketModel.granica1 = Convert.ToDecimal(item.Granica1);
                tiketModel.granica2 = Convert.ToDecimal(item.Granica2);
                tiketModel.granica3 = Convert.ToDecimal(item.Granica3);

                tiketModel.Tip1ID = Convert.ToInt32(item.TipID1);
                tiketModel.Tip2ID = Convert.ToInt32(item.TipID2);
                tiketModel.Tip3ID = Convert.ToInt32(item.TipID3);

                tiketModel.IgriWebNaziv1 = item.IgraNaziv1;
                tiketModel.IgriWebNaziv2 = item.IgraNaziv2;
                tiketModel.IgriWebNaziv3 = item.IgraNaziv3;

                tiketModel.TipPecati1 = item.TipNaziv1;
                tiketModel.TipPecati2 = item.TipNaziv2;
                tiketModel.TipPecati3 = item.TipNaziv3;

                
                // Trace with fiks=2 and system "3/4": headers are [banker:2, system:4]. Pair 1
                // shows the banker header (2→1), pair 2 shows none (1→0), pair 3 finds 0 left,
                // moves to the system header and shows it (4→3), and pairs 4–6 show none.
                if (headerList.ElementAt(counter).ElementsCounter >= 1)
                {
                    // allKnow is true only for the very first pair, so later sections get their
                    // header through the else branch once the previous section runs out.
                    if (allKnow)
                    {
                        tiketModel.SystemHeader = headerList.ElementAt(counter).HeaderName;
                        tiketModel.SystemHeaderShown = true;
                        tiketModel.TiketHeaderHeight = 40;
                        allKnow = false;
                    } else
                    {
                        tiketModel.SystemHeader = "";
                        tiketModel.SystemHeaderShown = false;
                        tiketModel.TiketHeaderHeight = 0;
                    }
                    headerList.ElementAt(counter).ElementsCounter = headerList.ElementAt(counter).ElementsCounter - 1;
                }
                else
                {
                    // Advances to the next header; this pair opens the new section and uses one of
                    // its slots.
                    counter++;
                    tiketModel.SystemHeader = headerList.ElementAt(counter).HeaderName;
                    tiketModel.SystemHeaderShown = true;
                    headerList.ElementAt(counter).ElementsCounter = headerList.ElementAt(counter).ElementsCounter - 1;
                    tiketModel.TiketHeaderHeight = 40;
                }

                tiket.TiketParovi.Add(tiketModel);
            }

            return tiket;
        }


    }
}
