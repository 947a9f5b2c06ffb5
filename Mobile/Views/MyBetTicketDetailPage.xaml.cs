/*
 * Shows one bet ticket's pairs. The constructor builds the view model from the given item, each
 * appearance reloads the pairs, and a tap copies them into the current ticket and returns to the
 * betting page.
 */
using Mobile.Helpers;
using Mobile.ViewModels;
using MobileCommon;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyBetTicketDetailPage : ContentPage
    {
        MyBetTicketDetailViewModel viewModel;
        public MyBetTicketDetailPage(TiketTmplMin item)
        {
            InitializeComponent();
            // The template must be set before the binding context so rows are built from it.
            ticketPairsList.ItemTemplate = new DataTemplate(new TicketRowTemplate().LoadDataTemplate);
            BindingContext = viewModel = new MyBetTicketDetailViewModel(item);
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Registered on each appearance so a network change can trigger the view model's
            // refresh command.
            CheckNetHelper.SetPropertiesOnNetChangeV2(viewModel.RefreshCommand, this);
            await viewModel.LoadTiketParoviExecute();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await viewModel.AddPairsFromSelectedTemporaryTicketToTicket();
            // Sends the updated pair count so the "ShellCounter" subscribers can refresh after the
            // pairs are copied.
            MessagingCenter.Send<string>(TicketSelectedDataViewModel.TiketJsStatic.BrPar.ToString(), "ShellCounter");
            await Shell.Current.GoToAsync("//BettingMasterPage");
        }
    }
}
