/*
 * Shows one match and lets the user pick its odds for a ticket. Shell query parameters fill
 * MatchId, SifraID and ParName, and OnAppearing converts them to integers to load the match
 * through the view model. Tapping an odd toggles it in the local database, then adds or removes it
 * from the ticket if TicketSelectedDataViewModel accepts it, and broadcasts the pair count.
 * Choosing a filter header passes it to the view model and clears the list's selection.
 */
using Mobile.Models;
using Mobile.ViewModels;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(MatchId), "matchId")]
    [QueryProperty(nameof(SifraID), "sifraId")]
    [QueryProperty(nameof(ParName), "parName")]
    public partial class MatchDetailsPage : ContentPage
    {
        public string MatchId { get; set; }
        public string SifraID { get; set; }
        public string ParName { get; set; }
        public string ID { get; set; }

        private MatchDetailsViewModel viewModel;

        public MatchDetailsPage()
        {
            InitializeComponent();

            viewModel = new MatchDetailsViewModel();
            BindingContext = viewModel;
            viewModel.FilterInt = 0;

        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            App.firstRunStartPage = false;

            // Convert.ToInt32 turns a null parameter into 0 and throws FormatException on
            // non-numeric text.
            await viewModel.ExecuteLoadItemCommand(Convert.ToInt32(MatchId), Convert.ToInt32(SifraID), ParName);
        }

        async void kvotaTapped(object sender, EventArgs e)
        {
            var tappedEventArg = e as TappedEventArgs;


              // An odd shown as "-" is not offered, so the tap is ignored.
              if ((sender as Frame).FindByName<Label>("Odd").Text == "-") return;

              int selectedTipId = Convert.ToInt32(tappedEventArg.Parameter);
              int selectedParId = Convert.ToInt32(MatchId);


              Par selectedPar = viewModel.DataPar;
              // The tap parameter must match a TID in the loaded groups, because selectedTip is
              // dereferenced on the next line.
              Tipovi selectedTip = selectedPar.TGroups.SelectMany(t => t.T).FirstOrDefault(t => t.TID == selectedTipId);
              SelectedTipLocale stl = new SelectedTipLocale { ParId = selectedParId, TipId = selectedTipId, Border = selectedTip.G };
              bool result = await App.database.SelectAndDeselct(stl);
              // IsSelected flips only when the database call succeeds, so the on-screen flag
              // follows the stored selection.
              if (result) 
              {
                    selectedTip.IsSelected = !selectedTip.IsSelected;
              }

                // The odds string is parsed with the invariant culture, so "1.85" reads as 1.85
                // whatever the device locale.
                if (TicketSelectedDataViewModel.IsOddSelectable(selectedParId, selectedTipId, null, Convert.ToDecimal(selectedTip.K, CultureInfo.InvariantCulture)))
                {
                    TipMin tipMin = new TipMin
                    {
                        Sifra = selectedPar.S,
                        ParId = selectedPar.PID,
                        ParNaziv = selectedPar.PN,
                        Granica = selectedTip.G,
                        IgraNaziv = selectedTip.IN,
                        Kvota = Convert.ToDecimal(selectedTip.K, CultureInfo.InvariantCulture),
                        TipPecati = selectedTip.TPGDisplay,
                        isTipSelected = selectedTip.IsSelected,
                        TipId = selectedTip.TID,
                        BegginingTime = selectedPar.DI,
                        LeagueName = selectedPar.LN,
                        isLive = "0"
                    };
                    TicketSelectedDataViewModel.AddOrRemoveFromTicketList(tipMin);


                }
                // This is sent after every tap that gets past the "-" check, even when the odd was
                // not added, carrying the current pair count on "ShellCounter".
                MessagingCenter.Send<string>(TicketSelectedDataViewModel.TiketJsStatic.BrPar.ToString(), "ShellCounter");
    }

    void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {

            if (cwFilter.SelectedItem != null)
            {
                FilterHeader previousFilter = e.PreviousSelection.FirstOrDefault() as FilterHeader;
                FilterHeader selectedFilter = e.CurrentSelection.FirstOrDefault() as FilterHeader;
                // An empty current selection falls back to the previous header.
                if(selectedFilter == null)
                    viewModel.ExecuteFilterHeader(previousFilter);
                else
                    viewModel.ExecuteFilterHeader(selectedFilter);
            }
            // Clearing lets the same header be tapped again. The change event this raises finds
            // SelectedItem null and does nothing.
            cwFilter.SelectedItem = null;
            });
        }

    }
}
