/*
 * Page that binds to a view model built from the given id and, only while shown, listens for
 * stopwatch messages, awaiting RezultatRepeater when the app language id is "1". Subscribing on
 * appearing and unsubscribing on disappearing ties the handler to visibility.
 */
using Mobile.Models;
using Mobile.ViewModels;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TicketDetailskarticka : ContentPage
    {
        private BetsTicketDetailViewModel viewModel;      
        public TicketDetailskarticka(object id)
        {          
            InitializeComponent();          
            // The field and BindingContext hold the same instance, so the message handler acts on
            // the bound model.
            BindingContext = viewModel = new BetsTicketDetailViewModel(id);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Subscribe<string>(this, App.STOPWATCH_CALL, async obj =>
            {
                if (App.LanguageID == "1")
                    await viewModel.RezultatRepeater();
            });
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<string>(this, App.STOPWATCH_CALL);
            // Forces a blocking full collection each time the page disappears.
            GC.Collect(2, GCCollectionMode.Forced);       
        }
    }
}
