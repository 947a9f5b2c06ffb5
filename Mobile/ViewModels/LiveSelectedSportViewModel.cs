/*
 * Shows the live pairs of one sport in grouped form and turns a tap on an odd into a ticket
 * change. ExecuteLoadItemsCommand takes the grouping for a sport id from
 * App.LiveService.DictionaryBySportPairsGrouped. ExecuteClickedButton then searches that same
 * grouping for the tapped pair and toggles the tip's selection through App.database. It passes the
 * built TipMin to TicketSelectedDataViewModel. ExecuteClickedButton therefore iterates
 * LivePairsSelectedSportGrouped and needs it to have been set first.
 */
using Mobile.Helpers;
using Mobile.LiveModels;
using Mobile.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class LiveSelectedSportViewModel : BaseViewModel
    {
        private ObservableCollection<Grouping<string, LivePair>> _livePairsSelectedSportGrouped;
        public ICommand ButtonClickedCommand { get; set; }

        public ObservableCollection<LiveParoviWithHeader> PairsWithHeaders { get; set; }
        public ObservableCollection<LivePair> LivePairs { get; set; }

        public ObservableCollection<Grouping<string, LivePair>> LivePairsSelectedSportGrouped
        {
            get => _livePairsSelectedSportGrouped;
            set => SetProperty(ref _livePairsSelectedSportGrouped, value);
        }


        private KeyValuePair<int, ObservableCollection<Grouping<string, LivePair>>> _keyValueSelectedSportGrouped;
        private Dictionary<int, ObservableCollection<Grouping<string, LivePair>>> _dictionaryBySelectedSportGrouped;
        public int SportID { get; set; }

        public KeyValuePair<int, ObservableCollection<Grouping<string, LivePair>>> KeyValueSelectedSportGrouped
        {
            get => _keyValueSelectedSportGrouped;
            set => SetProperty(ref _keyValueSelectedSportGrouped, value);
        }

        public Dictionary<int, ObservableCollection<Grouping<string, LivePair>>> DictionaryBySelectedSportGrouped
        {
            get => _dictionaryBySelectedSportGrouped;
            set => SetProperty(ref _dictionaryBySelectedSportGrouped, value);
        }


        public LiveSelectedSportViewModel()
        {

            LivePairs = new ObservableCollection<LivePair>();
            PairsWithHeaders = new ObservableCollection<LiveParoviWithHeader>();
        }

        private int _sportId;

        public int SportId
        {
            get => _sportId;
            set => SetProperty(ref _sportId, value);
        }

        public Task ExecuteLoadItemsCommand(int sportId)
        {
            try
            {
                VisibleLoad = true;
                IsBusy = true;
                


                SportID = sportId;
                LoadingMessage = TranslationsStatic.LoadingTrans;

                // Where(...).FirstOrDefault on a dictionary yields a default KeyValuePair with a
                // null Value when the sport id is absent. The check below then keeps whatever
                // grouping was shown before.
                KeyValueSelectedSportGrouped = App.LiveService.DictionaryBySportPairsGrouped.Where(x => x.Key == sportId).FirstOrDefault();
                PairsWithHeaders.Clear();
                if (KeyValueSelectedSportGrouped.Value != null)
                {
                    LivePairsSelectedSportGrouped = KeyValueSelectedSportGrouped.Value;
                }

            IsBusy = false;
                VisibleLoad = false;
            }
            catch (Exception)
            {
            }
            



            return Task.CompletedTask;
        }
        /// <summary>
        /// Ignores null tips and tips whose K is 0. The pair is found by ParId across every group;
        /// if none matches, lp remains a new empty LivePair.
        /// </summary>
        public async Task ExecuteClickedButton(LiveTipovi lt)
        {
            TipMin tM = new TipMin();
            LivePair lp = new LivePair();
            if (lt != null && lt.K != 0)
            {
                int parId = lt.PID;
                int tipId = lt.TID;
                foreach (var grouping in LivePairsSelectedSportGrouped)
                {
                    foreach (var livePair in grouping)
                    {
                        // There is no break, so if a ParId appears in more than one group the last
                        // match wins.
                        if (livePair.ParId == parId)
                        {
                            lp = livePair;
                        }
                    }
                }

                // New tips are accepted only while BrPar is at most 49, but an already selected
                // tip passes anyway so it can be removed. For example, with BrPar 50, tapping an
                // unselected tip does nothing, while tapping a selected one goes on to deselect
                // it.
                if (TicketSelectedDataViewModel.TiketJsStatic.BrPar <= 49 || lp.Tipovi.FirstOrDefault((x) => x.TID == tipId).IsSelected)
                {
                    tM.Kvota = Convert.ToDecimal(lp.Tipovi.FirstOrDefault((x) => x.TID == tipId).K, CultureInfo.InvariantCulture);

                    tM.TezOrder = 1;
                    tM.Sifra = lp.Sifra;
                    tM.TipPecati = App.Broker.GetTipNaziv(tipId, App.Language);
                    tM.isLive = "1";
                    tM.ParId = parId;
                    tM.ParNaziv = lp.ParNaziv;
                    tM.Granica = 0.00M;
                    tM.IgraNaziv = TranslationsStatic.OBThreeWay;
                    tM.TipId = tipId;
                    tM.BegginingTime = lp.PocetokDate;
                    tM.LeagueName = lp.LigaNaziv;

                    SelectedTipLocale select = new SelectedTipLocale()
                    {
                        ParId = parId,
                        IsLive = true,
                        Border = 0M,
                        TipId = tipId,
                    };


                    // The in-memory IsSelected flag is flipped only when the database call returns
                    // true. Otherwise tM.isTipSelected keeps its default, and the ticket list is
                    // still updated below.
                    if (await App.database.SelectAndDeselct(select))
                    {
                        lp.Tipovi.FirstOrDefault((x) => x.TID == tipId).IsSelected = !lp.Tipovi.FirstOrDefault((x) => x.TID == tipId).IsSelected;
                        tM.isTipSelected = lp.Tipovi.FirstOrDefault((x) => x.TID == tipId).IsSelected;
                    }
                    TicketSelectedDataViewModel.AddOrRemoveFromTicketList(tM);
                    // Sends the pair count, as a string, under the ShellCounter message after the
                    // ticket list has been updated.
                    MessagingCenter.Send<string>(TicketSelectedDataViewModel.TiketJsStatic.BrPar.ToString(), "ShellCounter");



                }

            }

        }

    }
}
