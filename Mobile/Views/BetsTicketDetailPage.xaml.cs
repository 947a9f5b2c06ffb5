/*
 * Shows one bet ticket's details through a view model built from the given id. While the page is
 * visible, each stopwatch message refreshes the result when online betting is enabled. For a
 * processing or validated ticket with no cashout under way or marked successful, it also refreshes
 * the cashout offer. Tapping the cashout area runs the cashout command.
 */
using Mobile.Models;
using Mobile.ViewModels;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BetsTicketDetailPage : ContentPage
    {
        BetsTicketDetailViewModel viewModel;

        public BetsTicketDetailPage(object id)
        {
            InitializeComponent();

            BindingContext = viewModel = new BetsTicketDetailViewModel(id);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Subscribing here and unsubscribing in OnDisappearing stops stopwatch messages from
            // driving the view model while the page is off screen.
            MessagingCenter.Subscribe<string>(this, App.STOPWATCH_CALL, async (obj) =>
            {
                if(App.IsOnlineBettingEnabled)
                    await viewModel.RezultatRepeater();
                // The enabled flag is read again after the awaited result refresh, so turning it
                // off during that await skips the cashout refresh.
                if (App.IsOnlineBettingEnabled)
                    if (viewModel.Data.StatusInt == (int)SportRadar.DAL.Enums.TicketStateEnum.Processing || viewModel.Data.StatusInt == (int)SportRadar.DAL.Enums.TicketStateEnum.Validated)
                        if (!viewModel.CashoutActivity && !viewModel.CashoutSuccessEnabledLabel)
                            await viewModel.CashoutRepeater();

            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<String>(this, App.STOPWATCH_CALL);

            GC.Collect(2, GCCollectionMode.Forced);
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            var btn = sender as Button;
            _ = btn.BindingContext;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var layout = sender as StackLayout;
            if (layout.IsEnabled == false)
                return;
            await viewModel.ExecuteCashoutCommand();
        }
    }
}
