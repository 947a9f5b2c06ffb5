/*
 * Opens a ticket detail page when a bet row is tapped. The bet comes from the CommandParameter of
 * the row's first gesture recognizer, and the row stays disabled while the page is pushed.
 */
using MobileCommon;
using Mobile.Enums;
using Mobile.Services;
using Mobile.ViewModels;
using Mobile.Views;
using MvvmHelpers;
using Rg.Plugins.Popup.Services;
using Plugin.InputKit.Shared.Controls;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BetsContentView : ContentView
    {
        public BetsContentView()
        {
            InitializeComponent();
           
        }

        async void TicketDetail_Clicked_sl(object sender, EventArgs e)
        {
            StackLayout row = sender as StackLayout;
            TapGestureRecognizer tapGestureRecognizer = row.GestureRecognizers[0] as TapGestureRecognizer;
            object bet = tapGestureRecognizer.CommandParameter;
            if (row.IsEnabled)
            {
                // Disabling the row during the awaited push ignores repeated taps, which would
                // otherwise push duplicate pages.
                row.IsEnabled = false;
                await Navigation.PushAsync(new BetsTicketDetailPage(bet));
                row.IsEnabled = true;
            }
        }
    }
}
