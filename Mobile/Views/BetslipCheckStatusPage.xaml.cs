/*
 * Checks a betslip's status from a Xamarin.Forms page bound to its own view model. It refreshes
 * network-dependent state each time it appears, validates the typed ticket code before asking the
 * view model to check it, and toggles the page and a no-network element when connectivity changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Mobile.Models;
using Mobile.Helpers;
using Mobile.ViewModels;
using Plugin.Connectivity.Abstractions;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BetslipCheckStatusPage : ContentPage
    {
        BetslipCheckStatusViewModel viewModel;
        public BetslipCheckStatusPage()
        {
            InitializeComponent();
            // The same instance is kept in the field so the click handler calls the bound view
            // model.
            BindingContext = viewModel = new BetslipCheckStatusViewModel();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CheckNetHelper.SetPropertiesOnNetChangeV2(null, this);

        }


        private async void btnPopupCheckStatus_Clicked(object o, EventArgs e)
        {
           
            // Null or empty text, or text containing any space, is rejected with an alert instead
            // of calling the view model.
            if ( (this.entryCheckTicket.Text != null) && (this.entryCheckTicket.Text.Length > 0) && !(this.entryCheckTicket.Text.Contains(" ")) )
            {
                 await  viewModel.ExecuteCheckSTatusCommand();
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(TranslationsStatic.Poraka, TranslationsStatic.TiketSoVneseniotKodNePostoi, "OK");
            }
        }
        /// <summary>
        /// Disabling the whole page blocks its input while offline; reconnecting re-enables it and
        /// hides the indicator.
        /// </summary>
        void DiseableIfThereIsNoInternet(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.IsConnected)
            {
                this.IsEnabled = true;
                this.noNetwork.IsVisible = false;
            }
            else
            {
                this.IsEnabled = false;
                this.noNetwork.IsVisible = true;
            }
        }


    }


}
