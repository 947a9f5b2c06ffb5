/*
 * Shows a page whose tapped ticket grids open a MyBetTicketDetailPage and whose image buttons pass
 * their ticket to vm.EcexuteDeleteItem; every appearance sets vm.IsRefreshing.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Mobile.ViewModels;
using Mobile.Helpers;
using MobileCommon;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyBetsPage : ContentPage
    {
        public MyBetsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            vm.IsRefreshing = true;
        }

        async void TicketDetail_Clicked(object sender, EventArgs e)
        {
            TappedEventArgs tap = e as TappedEventArgs;
            Grid grid = sender as Grid;

            // A tap whose parameter is not a TiketTmplMin is ignored.
            TiketTmplMin ticket = tap.Parameter as TiketTmplMin;
            if(ticket != null)
            {
                if (grid.IsEnabled)
                {
                    // The grid stays disabled until PushAsync completes, so repeated taps cannot
                    // push the detail page more than once.
                    grid.IsEnabled = false;
                    await Navigation.PushAsync(new MyBetTicketDetailPage(ticket));
                    grid.IsEnabled = true;
                }
            }  
        }

        async void ImageButton_Clicked(object sender, EventArgs e)
        {
            ImageButton imgBtn = sender as ImageButton;
            if(imgBtn != null)
            {
                TiketTmplMin ticket = imgBtn.CommandParameter as TiketTmplMin;
                // The ticket is null when CommandParameter is not a TiketTmplMin, and it is passed
                // on as is.
                await vm.EcexuteDeleteItem(ticket);

            }

        }
    }
}
