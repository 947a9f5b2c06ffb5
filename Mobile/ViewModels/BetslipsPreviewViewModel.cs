/*
 * Provides a bet slip preview screen with six hard-coded entries that show the same match under
 * different outcome strings, along with a command that takes an entry out of the list.
 */
using Mobile.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    class BetslipsPreviewViewModel : BaseViewModel
    {
        public Command<Betslip> RemoveItem { get; set; }
        /// <summary>
        /// Being an ObservableCollection, changes to Data appear in a bound list without a manual
        /// refresh.
        /// </summary>
        public ObservableCollection<Models.Betslip> Data { get; set; }
        public BetslipsPreviewViewModel()
        {
            Title = "BET SLIP # 2449";
            Data = new ObservableCollection<Models.Betslip>()
            {
                new Betslip() {Name1 = "Gornik Leczna", Name2 = "Wisla Pulawy", Outcome="WON"},
                new Betslip() {Name1 = "Gornik Leczna", Name2 = "Wisla Pulawy", Outcome="LOST"},
                new Betslip() {Name1 = "Gornik Leczna", Name2 = "Wisla Pulawy", Outcome="OPEN"},
                new Betslip() {Name1 = "Gornik Leczna", Name2 = "Wisla Pulawy", Outcome="VOID"},
                new Betslip() {Name1 = "Gornik Leczna", Name2 = "Wisla Pulawy", Outcome="LOST"},
                new Betslip() {Name1 = "Gornik Leczna", Name2 = "Wisla Pulawy", Outcome="WON"},
            };
            // When the item is not in Data, Remove returns false and nothing changes.
            RemoveItem = new Command<Betslip>((item => Data.Remove(item)));
        }
    }
}
