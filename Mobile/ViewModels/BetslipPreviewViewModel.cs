/*
 * Backs a bet slip preview screen with a fixed, in-memory list of six entries, each pairing two
 * team names with an outcome string, plus a command that deletes an entry from that list.
 */
using Mobile.Models;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    class BetslipPreviewViewModel : BaseViewModel
    {
        public Command<Betslip> RemoveItem { get; set; }
        /// <summary>
        /// Because the list is observable, adding or removing entries updates any bound list view
        /// without replacing the collection.
        /// </summary>
        public ObservableCollection<Models.Betslip> Data { get; set; }
        public BetslipPreviewViewModel()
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
            // Remove leaves the list unchanged when the item is absent, so a repeated tap on an
            // already removed row does nothing.
            RemoveItem = new Command<Betslip>((item => Data.Remove(item)));
        }
    }
}
