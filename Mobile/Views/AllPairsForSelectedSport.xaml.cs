/*
 * Code-behind for a page listing pairs for one sport. On each appearance it parses its route value
 * into a sport id and an hour count. The first appearance passes them to
 * vm.ExecuteLoadItemsCommand; later ones call vm.ExecuteSelectetdTips instead. A tip button
 * toggles that tip in the local database and in the ticket list, then broadcasts the ticket's pair
 * count. A tap opens match details or, when offline, a no-internet page.
 */
using Mobile.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Mobile.Models;
using System.Globalization;


namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(SportId), "sportId")]
    public partial class AllPairsForSelectedSport : ContentPage
    {
        string sportId;
        public string SportId
        {
            get => sportId;
            // The query value arrives URL-encoded, so unescaping turns "5%2C%2024" into "5, 24"
            // before it is split in OnAppearing.
            set => sportId = (Uri.UnescapeDataString(value));
        }
        public int sid;

        /// <summary>
        /// Only the first appearance loads data; it is cleared even when loading returns false, so
        /// a failed load is not retried on a later appearance.
        /// </summary>
        bool firstRun = true;

        public AllPairsForSelectedSport()
        {
            InitializeComponent();
        }

        

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            App.firstRunStartPage = false;
            // Defaults used when no route value was given: 24 hours and sport 0.
            var hoursFromRoute = 24;
            var sportIdFromRoute = 0;
            if (SportId != null)
                
            {
                // The route value is expected as "sportId,hours"; hours is taken from the second
                // part with leading spaces trimmed. A value without a comma or with non-numeric
                // parts throws here, since Convert.ToInt32 and the index are not guarded.
                hoursFromRoute = System.Convert.ToInt32(SportId.Split(',')[1].TrimStart());
                // For "5, 24" this gives sport 5 and 24 hours.
                sportIdFromRoute = System.Convert.ToInt32(SportId.Split(',')[0]);
            }
           
            if (firstRun)
            {

                // A false result shows the empty label and hides the list.
                if (!await vm.ExecuteLoadItemsCommand(sportIdFromRoute, hoursFromRoute))
                {
                    labelEmptyView.IsVisible = true;
                    listView.IsVisible = false;
                }
                firstRun = false;
            }
            else
            {
                vm.ExecuteSelectetdTips();
            }

        }


        async void Button_Clicked(object sender, EventArgs e)
        {

        Button button = sender as Button;

        Tipovi tip = (button).CommandParameter as Tipovi;

            

            // Clicks on a button whose text is "-" do nothing.
            if (button.Text != "-")
            {

                // The tip is looked up again by PID and TID in vm.DataPairs, so IsSelected is
                // flipped on the instance held there.
                Pair selectedPar = vm.DataPairs.FirstOrDefault(p => p.PID == tip.PID);
                Tipovi selectedTip = selectedPar.ListCoefficients.FirstOrDefault(t => t.TID == tip.TID);

                // A tip can be added only while BrPar is 49 or less, but a selected tip can always
                // be removed; with BrPar at 50 an unselected tip is ignored.
                if (Mobile.ViewModels.TicketSelectedDataViewModel.TiketJsStatic.BrPar<=49 || selectedTip.IsSelected)
                {
                    SelectedTipLocale selectedTipLocale = new SelectedTipLocale();
                    selectedTipLocale.ParId = selectedPar.PID;
                    selectedTipLocale.TipId = selectedTip.TID;
                    selectedTipLocale.Border = selectedTip.G;


                    // IsSelected flips only when the database call returns true, yet the ticket
                    // list update below runs either way with the current flag.
                    if (await App.database.SelectAndDeselct(selectedTipLocale))
                    {
                        selectedTip.IsSelected = selectedTip.IsSelected ? false : true;

                    }      

                    // Kvota is parsed with the invariant culture, so "1.85" reads as 1.85 on any
                    // device locale.
                    TicketSelectedDataViewModel.AddOrRemoveFromTicketList(new TipMin()
                    {
                        Sifra = selectedPar.S, ParId = selectedTip.PID, ParNaziv = selectedPar.PN, Granica = selectedTip.G,
                        IgraNaziv = selectedTip.IN,
                        Kvota = Convert.ToDecimal(selectedTip.K, CultureInfo.InvariantCulture), TezOrder = selectedTip.TO,
                        TipPecati = selectedTip.TPGDisplay, isTipSelected = selectedTip.IsSelected, TipId = selectedTip.TID,
                       BegginingTime = selectedPar.DI, LeagueName = selectedPar.LN,isLive = "0"
                    });


                   


                    // Sent after the ticket list change, carrying BrPar as text.
                    MessagingCenter.Send<string>(TicketSelectedDataViewModel.TiketJsStatic.BrPar.ToString(), "ShellCounter");
                   
                }

               

            }


        }

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            int matchId = Convert.ToInt32(((TappedEventArgs)e).Parameter);

            if (App.IsOnline)
            {
                // Navigation is skipped when MatchDetailsPage is already on top, so a second copy
                // is not pushed.
                if (Navigation.NavigationStack.Last().GetType() != typeof(MatchDetailsPage))
                {
                    await Shell.Current.GoToAsync($"MatchDetailsPage?matchId={matchId}");
                    return;
                }
            }
            else
            {
                // The page's route name is passed on as the "page" query value.
                string page = "AllPairsForSelectedSport";
                await Shell.Current.GoToAsync($"NoInternetPage?page={page}");
            }
        }

       

       
    }
}
