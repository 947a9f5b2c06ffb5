/*
 * Page code-behind that makes its own BetslipPreviewViewModel the binding context and sends button
 * clicks to that view model's RemoveItem command.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Mobile.ViewModels;
using Mobile.Models;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BetslipsPreviewPage : ContentPage
    {
        private BetslipPreviewViewModel viewModel;

        public BetslipsPreviewPage()
        {
            InitializeComponent();

            // The viewModel field lets the click handler reach the command without casting
            // BindingContext.
            BindingContext = viewModel = new BetslipPreviewViewModel();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            var btn = sender as Button;
            // The clicked button's BindingContext is the betslip passed on for removal.
            var item = btn.BindingContext as Betslip;
            viewModel.RemoveItem.Execute(item);
        }
    }
}
