/*
 * Code-behind for a Xamarin.Forms page: tapping a ticket row opens a detail page for that ticket,
 * and which detail page opens depends on App.IsOnlineBettingEnabled. Each time the page
 * disappears, a full garbage collection is forced.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using Mobile.Services;
using Mobile.ViewModels;

namespace Mobile.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BetsPage : ContentPage {
        
        public BetsPage() {
            this.InitializeComponent();
        }
		
		protected override void OnAppearing()
		{
			base.OnAppearing();
			
		}
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Forces a blocking collection of all generations every time the page leaves view.
			GC.Collect(2, GCCollectionMode.Forced);
		}

		async void TicketDetail_Clicked_sl(object sender, EventArgs e)
		{
			var item = sender as StackLayout;
			// The ticket comes from the CommandParameter of the row's first gesture recognizer,
			// which must be a TapGestureRecognizer.
			var tap = (TapGestureRecognizer)item.GestureRecognizers[0];
			var ticket = tap.CommandParameter.ToString();
			var ticket_b = tap.CommandParameter;

            if (item.IsEnabled)
            {
                // Disabling the row until the push finishes keeps repeated taps from opening more
                // than one detail page.
                item.IsEnabled = false;

                if (App.IsOnlineBettingEnabled == false)
                {
                    await Navigation.PushAsync(new TicketDetailskarticka(ticket_b));
                }
                else
                {
                    await Navigation.PushAsync(new BetsTicketDetailPage(ticket_b));
                }

                item.IsEnabled = true;
			}
		}

        private void OnPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (Picker)sender;
            var selectedIndex = picker.SelectedIndex;

        }
    }
}
