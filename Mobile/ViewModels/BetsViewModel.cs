/*
 * Loads the user's bet slips from the bets data store and exposes them as a bindable collection,
 * with display strings filled in from each slip's status. The constructor queues a first load on
 * the main thread, and RefreshCommand reruns the same ExecuteOnlineTicketsLoadCommand, so both
 * paths share Data, IsBusy and IsEmptySource. App.IsOnlineBettingEnabled is read on every load and
 * decides which store call supplies the slips.
 */
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using Mobile.Views;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class BetsViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from DependencyService on each access rather than stored, so every load asks
        /// the container again.
        /// </summary>
        public IDataStoreMyBets<MyBet> DataStore => DependencyService.Get<IDataStoreMyBets<MyBet>>();
        public ObservableCollection<MyBet> Data { get; set; }

        public BetsViewModel()
        {
            Title = TranslationsStatic.BetSlipsTrans;
            Data = new ObservableCollection<MyBet>();
            // Posting the async load to the main thread keeps Data's collection-changed events on
            // the UI thread; the constructor returns before the load finishes.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await ExecuteOnlineTicketsLoadCommand();
            });
        }

        /// <summary>
        /// A new AsyncCommand is built each time the property is read.
        /// </summary>
        public ICommand RefreshCommand =>
          new AsyncCommand(async () =>
          {
              await ExecuteOnlineTicketsLoadCommand();
          });

        /// <summary>
        /// Data is cleared first, so a failed load leaves the list empty. Any exception is
        /// swallowed; IsBusy is then reset.
        /// </summary>
        public async Task ExecuteOnlineTicketsLoadCommand()
        {
            try
            {
                IsBusy = true;
                Data.Clear();
                IEnumerable<MyBet> bets;
                // The flag picks between two store calls, each passed true; either result is
                // handled the same way below.
                if (App.IsOnlineBettingEnabled)
                {
                    bets = await DataStore.GetItemsOnlineBetsAsync(true);
                }
                else
                {
                    bets = await DataStore.GetItemsKartickaAsync(true);
                }

                // In this class only this branch writes IsEmptySource, and a later non-empty load
                // does not set it back here.
                if (bets.Count() == 0)
                {
                    IsEmptySource = true;
                }
                // Type is matched exactly and case-sensitively; a bet whose Type matches no branch
                // is still added, with no display fields set by this loop. Example: Type DOBITEN,
                // Stake 10 and Winnings 25 give TranslateStake StakeTrans + ": 10" and PosWinnings
                // WinningsTicket + ": 25".
                foreach (var p in bets)
                {
                    if (p.Type == "PROMASEN")
                    {
                        p.TranslateType = TranslationsStatic.LostTrans;
                        p.TranslateStake = TranslationsStatic.StakeTrans + ": " + p.Stake.ToString();
                        p.PosWinnings = TranslationsStatic.PossibleWinMax + ": " + p.Winnings.ToString();
                    }
                    else if (p.Type == "DOBITEN")
                    {
                        p.TranslateType = TranslationsStatic.WinningsTrans;
                        p.TranslateStake = TranslationsStatic.StakeTrans + ": " + p.Stake.ToString();
                        p.PosWinnings = TranslationsStatic.WinningsTicket + ": " + p.Winnings.ToString();
                    }
                    else if (p.Type == "ISPLATEN")
                    {
                        // Unlike the other branches, ISPLATEN leaves PosWinnings as it was.
                        p.TranslateType = TranslationsStatic.CashoutTrans;
                        p.TranslateStake = TranslationsStatic.StakeTrans + ": " + p.Stake.ToString();
                    }
                    else if (p.Type == "NACEKANJE")
                    {
                        p.TranslateType = TranslationsStatic.NewTrans;
                        p.TranslateStake = TranslationsStatic.StakeTrans + ": " + p.Stake.ToString();
                        p.PosWinnings = TranslationsStatic.PossibleWinMax + ": " + p.Winnings.ToString();
                    }
                    else if (p.Type == "TOBECONFIRMED")
                    {

                        p.TranslateType = TranslationsStatic.TobeConfirmed;
                        p.TranslateStake = TranslationsStatic.StakeTrans + ": " + p.Stake.ToString();
                        p.PosWinnings = TranslationsStatic.PossibleWinMax + ": " + p.Winnings.ToString();
                    }
                    else if (p.Type == "REJECTED")
                    {
                        p.TranslateType = TranslationsStatic.Rejected;
                        p.TranslateStake = TranslationsStatic.StakeTrans + ": " + p.Stake.ToString();
                        // REJECTED, STONIRAN and CASHOUT label the amount with the Withdrawal text
                        // rather than a possible-win text.
                        p.PosWinnings = TranslationsStatic.Withdrawal + ": " + p.Winnings.ToString();

                    }
                    else if (p.Type == "STONIRAN")
                    {
                        p.TranslateType = TranslationsStatic.STORNIRAN;
                        p.TranslateStake = TranslationsStatic.StakeTrans + ": " + p.Stake.ToString();
                        p.PosWinnings = TranslationsStatic.Withdrawal + ": " + p.Winnings.ToString();

                    }
                    else if (p.Type == "NOV")
                    {
                        p.TranslateType = TranslationsStatic.NOV;
                        p.TranslateStake = TranslationsStatic.StakeTrans + ": " + p.Stake.ToString();
                        p.PosWinnings = TranslationsStatic.PossibleWinMax + ": " + p.Winnings.ToString();
                    }
                    else if (p.Type == "CASHOUT")
                    {
                        p.TranslateType = TranslationsStatic.Cashout;
                        p.TranslateStake = TranslationsStatic.StakeTrans + ": " + p.Stake.ToString();
                        p.PosWinnings = TranslationsStatic.Withdrawal + ": " + p.Winnings.ToString();

                    }
                    // Bets are added one at a time, so bound lists update per item.
                    Data.Add(p);
                }
                IsBusy = false;
            }
            catch (Exception)
            {
                IsBusy = false;
            }
        }
    }
}
