/*
 * Switches the profile page between a bets grid and a user details scroll view on taps carrying
 * "1" or "0", running the matching load command each time. Ticket taps from a stack layout or
 * image button push a ticket detail page built from the sender's command parameter, disabling the
 * sender until navigation finishes.
 */
namespace Mobile.Views
{
    using System;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfilePage : ContentPage
    {
        public UserProfilePage()
        {
            this.InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The parameter is compared as text, so "1" shows the bets grid and reloads bets.
            if ((e as TappedEventArgs).Parameter.ToString() == "1")
            {
                this.GridMyBets.IsVisible = true;
                this.ScrollUser.IsVisible = false;

                this.vm.LoadItemBetsCommand.Execute(true);
            }

            TappedEventArgs args = e as TappedEventArgs;
            if (args.Parameter.ToString() == "0")
            {
                this.GridMyBets.IsVisible = false;
                this.ScrollUser.IsVisible = true;

                this.vm.LoadItemuserDetailsCommand.Execute(true);
            }
        }

        private async void TicketDetail_Clicked_sl(object sender, EventArgs e)
        {
            StackLayout layout = sender as StackLayout;

            // Only the first gesture recognizer's CommandParameter supplies the ticket data.
            TapGestureRecognizer gestureRecognizer = (TapGestureRecognizer)layout.GestureRecognizers[0];

            string data = gestureRecognizer.CommandParameter.ToString();

            if (layout.IsEnabled)
            {
                // Disabling during PushAsync ignores repeat taps, so one tap pushes one detail
                // page.
                layout.IsEnabled = false;
                await this.Navigation.PushAsync(new BetsTicketDetailPage(data));
                layout.IsEnabled = true;
            }
        }

        private async void TicketDetail_Clicked(object sender, EventArgs e)
        {
            ImageButton button = sender as ImageButton;

            string data = button.CommandParameter.ToString();

            if (button.IsEnabled)
            {
                // Same guard as the stack layout handler, keyed on the button's own state.
                button.IsEnabled = false;
                await this.Navigation.PushAsync(new BetsTicketDetailPage(data));
                button.IsEnabled = true;
            }
        }
    }
}
