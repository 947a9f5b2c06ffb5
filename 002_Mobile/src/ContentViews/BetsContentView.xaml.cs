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
            StackLayout button = sender as StackLayout;
            // The row's first recognizer carries the tapped item, bound as CommandParameter to the
            // whole row.
            TapGestureRecognizer tapGestureRecognizer = button.GestureRecognizers[0] as TapGestureRecognizer;
            object TicketGuid = tapGestureRecognizer.CommandParameter;
            // Disabling the row until PushAsync completes stops a repeated tap from pushing the
            // details page twice.
            if (button.IsEnabled)
            {
                button.IsEnabled = false;
                await Navigation.PushAsync(new BetsTicketDetailPage(TicketGuid));
                button.IsEnabled = true;
            }
        }
    }
}
