/*
 * Lists the user's temporary tickets, newest first by UplatenNa. A load deletes expired local
 * tickets and reads the codes of the ones that remain. It sends those codes with App.Language to
 * the server and filters the reply on whether a "jwt" application property exists. Without it,
 * only tickets whose Kod matches a local code are shown, each marked IsLocale. With it, every
 * returned ticket is shown. Deleting removes the matching local ticket by code and the server
 * ticket by id, then sets IsRefreshing.
 */
using MobileCommon;
using HtmlAgilityPack;
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using Mobile.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class MyBetsViewModel : BaseViewModel
    {
        private bool _isRefreshing;

        public ObservableCollection<TiketTmplMin> TiketTempList { get; set; }

        public IDataStoreGetTiketTiketParoviTmpl DataStore => DependencyService.Get<IDataStoreGetTiketTiketParoviTmpl>();
        public string IconMenu => Application.Current.Resources["Img_defaultmenu"] as string;

        /// <summary>
        /// The setter always raises a notification, even when the value does not change.
        /// </summary>
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        public MyBetsViewModel()
        {
            Title = TranslationsStatic.MyBetsTrans;
            TiketTempList = new ObservableCollection<TiketTmplMin>(); 
        }

        /// <summary>
        /// The local ticket is found by comparing NameOrCode with the ticket's Kod, while the
        /// server request carries TiketId. Nothing is deleted locally when no code matches.
        /// </summary>
        internal async Task EcexuteDeleteItem(TiketTmplMin ttm)
        {
            TempTicketsRequest trequest = new TempTicketsRequest();

            trequest.jazik = App.Language;
            trequest.tempIdMods = new List<int>();
            trequest.tempIdMods.Add(ttm.TiketId);
          
            var localTicket = (await App.database.GetTikets()).FirstOrDefault(x => x.NameOrCode == ttm.Kod);
            
            if (localTicket != null)
            {
                await App.database.DeleteTiket(localTicket);
            }

            await DataStore.DeleteTiketTmplByUserId(trequest);

            IsRefreshing = true;
        }

        public ICommand RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsRefreshing = true;
                    await ExecuteLoadItemsCommand();
                    IsRefreshing = false;
                });
            }
        }

        /// <summary>
        /// The list is cleared first, so if the load fails it stays empty. IsBusy is cleared on
        /// both paths.
        /// </summary>
        public async Task ExecuteLoadItemsCommand()
        {
            try
            {           
                IsBusy = true;

                Title = TranslationsStatic.TempTicketsTrans;
                TiketTempList.Clear();
                await App.database.DeleteExpired();


                List<TiketLocale> locallyStores = await App.database.GetTikets();
                List<int> ticketIdModes = new List<int>();

                foreach (var item in locallyStores)
                {
                    // A NameOrCode that is not an integer makes Convert.ToInt32 throw, which ends
                    // the load in the catch below.
                    ticketIdModes.Add(Convert.ToInt32(item.NameOrCode));
                }

                var request = new TempTicketsRequest();
                request.jazik = App.Language;
                request.tempIdMods = new List<int>();
                request.tempIdMods = ticketIdModes;

                var TempTiketsInRange = await DataStore.GetTiketTmplByUserId(request);

                foreach (var item in TempTiketsInRange.OrderByDescending(x => x.UplatenNa))
                {
                    // Example: local codes 12 and 15, no "jwt" key, and server tickets with Kod 12
                    // and 20. Only 12 is added, flagged IsLocale. With a "jwt" key, both are added
                    // and neither is flagged.
                    if (ticketIdModes.Contains(Convert.ToInt32(item.Kod)) && !Application.Current.Properties.ContainsKey("jwt"))
                    {
                        item.IsLocale = true;
                        TiketTempList.Add(item);
                    }
                    else if(Application.Current.Properties.ContainsKey("jwt"))
                    {
                        TiketTempList.Add(item);
                    }
                }

                // IsEmptySource is only ever set to true here, never back to false.
                if (TiketTempList.Count == 0)
                {
                    IsEmptySource = true;
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
                IsBusy = false;
            }
        }
    }
}
