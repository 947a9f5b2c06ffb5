/*
 * Loads the user's bets from a store resolved through DependencyService and fills the bound Data
 * collection, setting each bet's display labels on the way. The constructor creates the empty
 * collection first and then queues the first load on the main thread, so bindings have a
 * collection before any items arrive. App.IsOnlineBettingEnabled picks which store call supplies
 * the bets. Each load empties Data, raises VisibleLoad and IsBusy, relabels and adds the items one
 * by one, and lowers both flags at the end.
 */
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class BetsContentViewViewModel : BaseViewModel
    {
        public BetsContentViewViewModel()
        {
            Data = new ObservableCollection<MyBet>();
            // The load is queued rather than awaited, so the constructor returns before any bets
            // arrive, and the method catches its own exceptions inside the queued call.
            Device.BeginInvokeOnMainThread(async () => { await ExecuteLoadItemsCommandBets(); });
        }

        /// <summary>
        /// Being expression-bodied, every read calls DependencyService.Get again, so both store
        /// calls in one load resolve the service separately.
        /// </summary>
        public IDataStoreMyBets<MyBet> DataStoreBets => DependencyService.Get<IDataStoreMyBets<MyBet>>();
        public ObservableCollection<MyBet> Data { get; set; }

        /// <summary>
        /// If a store call or the labelling loop throws, the catch clears IsBusy and
        /// VisibleLoad and Data keeps whatever was added before the failure.
        /// </summary>
        public async System.Threading.Tasks.Task ExecuteLoadItemsCommandBets()
        {
            try
            {
                VisibleLoad= true;
                IsBusy = true;

                // Clearing before the fetch keeps a repeat load from appending a second copy of
                // every bet; bound views show an empty list while the store call is awaited.
                Data.Clear();

                List<MyBet> ticketData = new List<MyBet>();


                // The flag is read on every load, so a change to it takes effect on the next call
                // of this method.
                if (!(App.IsOnlineBettingEnabled))
                {
                    ticketData = (await DataStoreBets.GetItemsKartickaAsync(false)).ToList();
                }
                else
                {
                    ticketData = (await DataStoreBets.GetItemsOnlineBetsAsync(false)).ToList();
                }

                // IsEmptySource is only ever set to true here, and only when the store returns no
                // bets at all.
                if (ticketData.Count() == 0)
                {
                    IsEmptySource = true;
                }

                // Types are matched as exact, case-sensitive strings. A bet whose Type matches
                // none of the branches keeps whatever labels it already had and is still added.
                // The ISPLATEN branch sets no PosWinnings, so those bets keep their existing
                // value.
                foreach (var item in ticketData)
                {
                    if (item.Type == "PROMASEN")
                    {
                        item.TranslateType = TranslationsStatic.LostTrans;
                        // The labels are the translation text followed by ": " and the raw value,
                        // so a stake of 5 reads as the stake label, then ": 5".
                        item.TranslateStake = TranslationsStatic.StakeTrans + ": " + item.Stake.ToString();
                        item.PosWinnings = TranslationsStatic.PossibleWinMax + ": " + item.Winnings.ToString();
                    }
                    else if (item.Type == "DOBITEN")
                    {
                        item.TranslateType = TranslationsStatic.WinningsTrans;
                        item.TranslateStake = TranslationsStatic.StakeTrans + ": " + item.Stake.ToString();
                        item.PosWinnings = TranslationsStatic.WinningsTicket + ": " + item.Winnings.ToString();
                    }
                    else if (item.Type == "ISPLATEN")
                    {
                        item.TranslateType = TranslationsStatic.CashoutTrans;
                        item.TranslateStake = TranslationsStatic.StakeTrans + ": " + item.Stake.ToString();
                    }
                    else if (item.Type == "NACEKANJE")
                    {
                        item.TranslateType = TranslationsStatic.NewTrans;
                        item.TranslateStake = TranslationsStatic.StakeTrans + ": " + item.Stake.ToString();
                        item.PosWinnings = TranslationsStatic.PossibleWinMax + ": " + item.Winnings.ToString();
                    }
                    else if (item.Type == "TOBECONFIRMED")
                    {
                        item.TranslateType = TranslationsStatic.TobeConfirmed;
                        item.TranslateStake = TranslationsStatic.StakeTrans + ": " + item.Stake.ToString();
                        item.PosWinnings = TranslationsStatic.PossibleWinMax + ": " + item.Winnings.ToString();
                    }
                    else if (item.Type == "REJECTED")
                    {
                        item.TranslateType = TranslationsStatic.Rejected;
                        item.TranslateStake = TranslationsStatic.StakeTrans + ": " + item.Stake.ToString();
                        item.PosWinnings = TranslationsStatic.Withdrawal + ": " + item.Winnings.ToString();
                    }
                    else if (item.Type == "STONIRAN")
                    {
                        item.TranslateType = TranslationsStatic.STORNIRAN;
                        item.TranslateStake = TranslationsStatic.StakeTrans + ": " + item.Stake.ToString();
                        item.PosWinnings = TranslationsStatic.Withdrawal + ": " + item.Winnings.ToString();
                    }
                    else if (item.Type == "NOV")
                    {
                        item.TranslateType = TranslationsStatic.NOV;
                        item.TranslateStake = TranslationsStatic.StakeTrans + ": " + item.Stake.ToString();
                        item.PosWinnings = TranslationsStatic.PossibleWinMax + ": " + item.Winnings.ToString();
                    }
                    else if (item.Type == "CASHOUT")
                    {
                        item.TranslateType = TranslationsStatic.Cashout;
                        item.TranslateStake = TranslationsStatic.StakeTrans + ": " + item.Stake.ToString();
                        item.PosWinnings = TranslationsStatic.Withdrawal + ": " + item.Winnings.ToString();
                    }
                    // Data is an ObservableCollection, and this loop runs on the UI thread
                    // because the load is started there.
                    Data.Add(item);
                }
                // The flags drop only after every item has been added, so the loading indicator
                // stays up until the list is complete.
                IsBusy = false;
                VisibleLoad = false;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
                IsBusy = false;
                VisibleLoad = false;
            }
        }

    }
}
