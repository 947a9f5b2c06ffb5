/*
 * Loads the sports that have live matches, picks the one to show, and puts a LiveSelectedSportView
 * for it into a host ContentView. ExecuteLoadItemsCommand refreshes everything from the live
 * service, and ExecuteLoadSelectedSportLive switches to a given sport id. Both set the IsTwoWay
 * and IsThreeWay flags so that exactly one is true. Both also read App.SelectedSportLiveMatch to
 * decide which sport the view is built for.
 */
using Mobile.ContentViews;
using Mobile.Enums;
using Mobile.LiveModels;
using Mobile.Models;
using Mobile.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class LiveMatcheBySportViewModel : BaseViewModel
    {
        private bool _isThreeWay;
        public bool IsThreeWay
        {
            get => _isThreeWay;
            set => SetProperty(ref _isThreeWay, value);
        }
        private bool _isTwoWay;
        public bool IsTwoWay
        {
            get => _isTwoWay;
            set => SetProperty(ref _isTwoWay, value);
        }

        private LiveSport _selectedSport;
        public LiveSport SelectedSport
        {
            get =>  _selectedSport;
            set => SetProperty(ref _selectedSport, value);
        }

        private double _opacityUnderline;

        public double OpacityUnderline
        {
            get => _opacityUnderline;
            set => SetProperty(ref _opacityUnderline, value);
        }

        public LiveMatcheBySportViewModel()
        {
            SportList = new ObservableCollection<LiveSport> ();
            Title = Helpers.TranslationsStatic.LiveBetTrans;
        }
        private int _selctedSportID;

        public int SelctedSportID
        {
            get => _selctedSportID;
            set => SetProperty(ref _selctedSportID, value);
        }
        private ObservableCollection<LiveSport> _sportList;

        public ObservableCollection<LiveSport> SportList
        {
            get => _sportList;
            set => SetProperty(ref _sportList, value);
        }
        /// <summary>
        /// VisibleLoad stays true through the await on PullChanges. When the pull fails, SportList,
        /// SelctedSportID and SelectedSport keep their previous values, and the rest of the method
        /// works on those. With the empty list created in the constructor, no view is built.
        /// </summary>
        public async Task ExecuteLoadItemsCommand(ContentView LiveSelectedSport)
        {
            this.VisibleLoad = true;
            bool pull = await App.LiveService.PullChanges();
            if (pull)
            {
                this.SelctedSportID = App.SelectedSportLiveMatch;
                this.SportList = App.LiveService.LivesportsSportIDs;
                // Falls back to the first sport when the remembered id is not in the fresh list,
                // so SelectedSport stays null only if the list is empty.
                SelectedSport = SportList.FirstOrDefault(x => x.SID == App.SelectedSportLiveMatch);
                if (SelectedSport == null)
                {
                    SelectedSport = SportList.FirstOrDefault();
                }

            }




            // Tennis, volleyball, baseball, table tennis and sport id 43 use two-way markets.
            // Every other id gets three-way, including the 0 that SelctedSportID holds if no pull
            // has succeeded yet.
            if (SelctedSportID == (int)EnumSport.Tennis || SelctedSportID == (int)EnumSport.Volleyball || SelctedSportID == (int)EnumSport.Baseball || SelctedSportID==(int)EnumSport.TableTennis || SelctedSportID==43)
            {
                IsTwoWay = true;
                IsThreeWay = false;
            }
            else
            {
                IsTwoWay = false;
                IsThreeWay = true;
            }



            if (SportList != null && SportList.Count > 0)
            {

                // The view is built for App.SelectedSportLiveMatch when that sport is in the list;
                // otherwise the first entry is used below.
                LiveSelectedSport.Content = SportList.Any(x => x.SID == App.SelectedSportLiveMatch)
                    ? new LiveSelectedSportView(App.SelectedSportLiveMatch)
                    : null;




                // Content is null only when the remembered sport is missing from the list; the
                // first entry then drives both SelectedSport and the view.
                if (LiveSelectedSport.Content == null)
                {
                    LiveSport lsFirstOrDefault = SportList.FirstOrDefault();
                    SelectedSport = lsFirstOrDefault;
                    LiveSelectedSport.Content = new LiveSelectedSportView(lsFirstOrDefault.SID);
                }

            }

            this.IsEmptySource = false;
            this.VisibleLoad = false;
        }

        /// <summary>
        /// Returns a task that is already complete while the view is replaced later on the main
        /// thread, so the view may not exist yet when the caller continues. SelectedSport becomes
        /// null when sID is not in SportList.
        /// </summary>
        internal Task ExecuteLoadSelectedSportLive(int sID, ContentView cw)
        {
            IsBusy = true;
            if (sID == (int)EnumSport.Tennis || sID == (int)EnumSport.Volleyball || sID == (int)EnumSport.Baseball || sID == (int)EnumSport.TableTennis || sID == 43)
            {
                IsTwoWay = true;
                IsThreeWay = false;
            }
            else
            {
                IsTwoWay = false;
                IsThreeWay = true;
            }

            SelectedSport = SportList.FirstOrDefault(x => x.SID == sID);

                Device.BeginInvokeOnMainThread(() =>
                {
                            cw.Content = new LiveSelectedSportView(App.SelectedSportLiveMatch);
                });


            GC.Collect(2, GCCollectionMode.Forced);
            IsBusy = false;
            return Task.CompletedTask;
        }
    }
}
