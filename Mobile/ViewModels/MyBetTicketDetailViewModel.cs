/*
 * Shows the pairs of one saved ticket template and can copy that ticket's pairs onto the current
 * bet slip. LoadTiketParoviExecute fetches the pairs by TiketId and maps them into Data. Until it
 * runs, Data is an empty TiketViewModel. AddPairsFromSelectedTemporaryTicketToTicket takes the
 * pairs that start after App.MkTIme and handles each in turn. It first removes any selection the
 * slip and the local database already hold for that pair, then adds the pair's tips back through
 * AddTipsFromTemporary. Each tip goes both to the static TicketSelectedDataViewModel list and to
 * App.database.
 */
using MobileCommon;
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using Mobile.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class MyBetTicketDetailViewModel : BaseViewModel
    {
        private TiketViewModel _data;
        public IDataStoreGetTiketTiketParoviTmpl DataStore => DependencyService.Get<IDataStoreGetTiketTiketParoviTmpl>();

        public TiketTmplMin TiketTmplMin { get; set; }

        public TiketViewModel Data
        {
            get { return _data; }
            set { SetProperty(ref _data, value); }
        }

        public MyBetTicketDetailViewModel(TiketTmplMin item)
        {
            TiketTmplMin = item;
            // The title is fixed at construction from TiketId.
            Title = "BET SLIP # " + item.TiketId;
            // Gives bindings an object to read before the first load.
            this.Data = new TiketViewModel();
        }

        /// <summary>
        /// The getter builds a new Command on every read.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // LoadTiketParoviExecute also clears IsBusy in its finally block, so the flag
                    // is cleared even when the load fails.
                    IsBusy = true;

                    await LoadTiketParoviExecute();

                    IsBusy = false;
                });
            }
        }

        internal async Task AddPairsFromSelectedTemporaryTicketToTicket()
        {
            try
            {
                // Only pairs whose DatumNaIgranje is later than App.MkTIme are copied; pairs that
                // have already started are left out.
                var parsExeptExpired = this.Data.TiketParovi.Where(x => x.DatumNaIgranje  >  App.MkTIme());

                if (!parsExeptExpired.Any())
                {
                    // When every pair has started, an alert is shown and the slip is left
                    // untouched.
                    await Application.Current.MainPage.DisplayAlert(TranslationsStatic.Poraka, TranslationsStatic.OB_SiteNatprevariSeZapocnati, "OK");
                    return;
                }


                foreach (var item in parsExeptExpired)
                {
                    // The slip is keyed by PID, which is matched here against the pair's ParID.
                    var selectedTip = TicketSelectedDataViewModel.TiketJsStatic.tiketParovi.FirstOrDefault(x => x.PID == item.ParID);

                    if (selectedTip != null)
                    {
                        // The pair is removed from the slip and from local storage before its tips
                        // are added again below.
                        TicketSelectedDataViewModel.RemoveFromTicketList(item.ParID);
                        var selectedFavorits = (await App.database.AllFromSelectedPar(item.ParID)).ToList();

                        foreach (var s in selectedFavorits)
                        {
                            await App.database.RemoveSelectedTip(s);
                        }
                    }

                    await AddTipsFromTemporary(item);
                }
            }
            catch (Exception)
            {

            }
        }

        public async Task LoadTiketParoviExecute()
        {
            try
            {   
                // Failures here are swallowed below, leaving Data as it was.
                var t = await DataStore.GetTiketParoviTmplByTiketId(TiketTmplMin.TiketId);
                this.Data.SistemStr = TranslationsStatic.SystemTrans;
                // Data is replaced with a new TiketViewModel built from Fiks, Sistem and the
                // fetched pair rows.
                this.Data = MapperMobileLocalesToTiketViewModel.Mapper(t.Fiks, t.Sistem, new ObservableCollection<TiketParoviTmplMin>(t.TiketParoviTmpl));
                OnPropertyChanged(nameof(Data));
            }
            catch (Exception)
            { }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds up to three TipMin entries from one ticket row. Sifra, start time and league come
        /// from the broker's copy of the pair, while name, limit, game name, odds and print text
        /// come from the row. Each tip is added to the slip list and stored through
        /// SelectAndDeselct as a SelectedTipLocale keyed by pair, tip and limit.
        /// </summary>
        public async Task AddTipsFromTemporary(TiketParoviViewModel item)
        {
            var parFromAllPairs = App.Broker.GetSelectedPar(item.ParID);

            // The first tip is always added. isLive is "0" for every tip built here.
            TipMin tip1 = new TipMin()
            {
                Sifra = parFromAllPairs.Sifra,
                ParId = item.ParID,
                ParNaziv = item.NazivNaPar,
                Granica = item.granica1,
                IgraNaziv = item.IgriWebNaziv1,
                Kvota = Convert.ToDecimal(item.Kvota1),
                TipPecati = item.TipPecati1,
                isTipSelected = true,
                TipId = item.Tip1ID,
                BegginingTime = parFromAllPairs.DatumNaIgranje,
                LeagueName = parFromAllPairs.LigaNaziv,
                isLive = "0"
            };

            TicketSelectedDataViewModel.AddOrRemoveFromTicketList(tip1);

            SelectedTipLocale pairTip1 = new SelectedTipLocale()
            {
                ParId = tip1.ParId,
                TipId = tip1.TipId,
                Border = tip1.Granica
            };

            await App.database.SelectAndDeselct(pairTip1);

            // Only the exact empty string skips this tip. A null name is not equal to
            // string.Empty, so a null still adds it.
            if (item.IgriWebNaziv2 != string.Empty)
            {
                TipMin tip2 = new TipMin()
                {
                    Sifra = parFromAllPairs.Sifra,
                    ParId = item.ParID,
                    ParNaziv = item.NazivNaPar,
                    Granica = item.granica2,
                    IgraNaziv = item.IgriWebNaziv2,
                    Kvota = Convert.ToDecimal(item.Kvota2),
                    TipPecati = item.TipPecati2,
                    isTipSelected = true,
                    TipId = item.Tip2ID,
                    BegginingTime = parFromAllPairs.DatumNaIgranje,
                    LeagueName = parFromAllPairs.LigaNaziv,
                    isLive = "0"
                };

                TicketSelectedDataViewModel.AddOrRemoveFromTicketList(tip2);


                SelectedTipLocale pairTip2 = new SelectedTipLocale()
                {
                    ParId = tip2.ParId,
                    TipId = item.Tip2ID,
                    Border = tip2.Granica
                };

                await App.database.SelectAndDeselct(pairTip2);
            }

            // Follows the same rule as the second tip, using the third set of fields.
            if (item.IgriWebNaziv3 != string.Empty)
            {
                TipMin tip3 = new TipMin()
                {
                    Sifra = parFromAllPairs.Sifra,
                    ParId = item.ParID,
                    ParNaziv = item.NazivNaPar,
                    Granica = item.granica3,
                    IgraNaziv = item.IgriWebNaziv3,
                    Kvota = Convert.ToDecimal(item.Kvota3),
                    TipPecati = item.TipPecati3,
                    isTipSelected = true,
                    TipId = item.Tip3ID,
                    BegginingTime = parFromAllPairs.DatumNaIgranje,
                    LeagueName = parFromAllPairs.LigaNaziv,
                    isLive = "0"
                };

                TicketSelectedDataViewModel.AddOrRemoveFromTicketList(tip3);


                SelectedTipLocale pairTip3 = new SelectedTipLocale()
                {
                    ParId = tip3.ParId,
                    TipId = item.Tip3ID,  
                    Border = tip3.Granica
                };

                await App.database.SelectAndDeselct(pairTip3);
            }
        }
    }
}
