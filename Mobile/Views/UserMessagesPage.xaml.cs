/*
 * Code-behind for a messages page with a received tab and a sent tab, working through the `vm`
 * view model. Each time the page appears it reloads the list for `vm.SelectedTabIndex`, and the
 * two tab tap handlers reload the sent list for parameter "1" and the received list otherwise.
 * Tapping a message while online marks it read if needed, then opens its details page. Sending
 * posts the entry text with the picker's selected index, shows a confirmation, clears the entry
 * and refreshes the sent list when that tab is showing.
 */
using Mobile.Helpers;
using Mobile.Models;
using Mobile.ViewModels;
using Newtonsoft.Json;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserMessagesPage : ContentPage
    {
        public UserMessagesPage()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Index 0 is the received tab, and its picker is reset to the first entry before the
            // received items load.
            if (vm.SelectedTabIndex == 0)
            {
                vm.SelectFirstPickerIndex();
                await vm.ExecuteLoadRecievedItemsCommand();
            } else
            {
                await vm.ExecuteLoadSentItemsCommand();

            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
           {
               // The parameter is compared as a string, so a value of "1" selects the sent list
               // and any other value falls through to the received list.
               var itemNumber = ((e as TappedEventArgs).Parameter).ToString();
               if (itemNumber == "1")
               {
                   await vm.ExecuteLoadSentItemsCommand();
               }
               else
               {
                   await vm.ExecuteLoadRecievedItemsCommand();
               }
           });
        }

        private async void ButtonMatchDetails_ClickedAsync(object sender, EventArgs e)
        {
            if (App.IsOnline)
            {
                var tappedEventArgs = e as TappedEventArgs;
                MessageDtoMobile message = tappedEventArgs.Parameter as MessageDtoMobile;
                // The mark-as-read call is made only for unread messages, so opening a message
                // that was already read sends no extra request.
                if(!message.Procitana)
                {
                   await vm.ExecuteMarkAsReadMessage(message.ID);
                }
               
                await Navigation.PushAsync(new MessegeDetailsPage(message));
            }
        }

        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            string textToSend = entryText.Text;
            
            // The message is sent only when the text is not "" and both platform send buttons are
            // enabled.
            if (textToSend != "" && buttonSend.IsEnabled && buttonSendios.IsEnabled)
            {
                if (App.IsOnline)
                {
                    var isSendSucess = await vm.ExecuteSendMessageCommand(textToSend, picker.SelectedIndex);
                    if (isSendSucess)
                    {
                        await Application.Current.MainPage.DisplayAlert(TranslationsStatic.Poraka, TranslationsStatic.Isprateno, "OK");
                        entryText.Text = "";
                            // Only the sent list is reloaded, and only while its tab is showing,
                            // so the new message appears there.
                            if (vm.SelectedTabIndex == 1)
                        {
                            await vm.ExecuteLoadSentItemsCommand();
                        }
                    }
                }
                else
                {
                    await Shell.Current.GoToAsync("NoInternetPage");
                }
            }
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // The tab number is read from the command parameter of the tapped Frame's first
            // gesture recognizer, before the work is handed to the main thread.
            TapGestureRecognizer tapGestureRecognizer = (sender as Frame).GestureRecognizers[0] as TapGestureRecognizer;
            var itemNumber = ((tapGestureRecognizer as TapGestureRecognizer).CommandParameter).ToString();
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (itemNumber == "1")
                {
                    await vm.ExecuteLoadSentItemsCommand();
                }
                else
                {
                    await vm.ExecuteLoadRecievedItemsCommand();
                }
            });
        }
    }
}
