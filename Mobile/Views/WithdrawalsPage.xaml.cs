/*
 * Shows withdrawals through a WithdrawalsViewModel that is created with the page and set as its
 * binding context.
 */
using Xamarin.Forms;
using Mobile.Models;
using Mobile.Helpers;
using Mobile.ViewModels;


namespace Mobile.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class WithdrawalsPage : ContentPage
    {
        private WithdrawalsViewModel viewModel;

        public WithdrawalsPage()
        {
            InitializeComponent();
            BindingContext = viewModel = new WithdrawalsViewModel();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including returns from other pages, so the load repeats
            // each time.
            viewModel.LoadItemsCommand.Execute(null);
        }
    }
}
