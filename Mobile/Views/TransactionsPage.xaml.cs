/*
 * Binds the page to a new TransactionsViewModel and executes its load command whenever the page
 * appears.
 */
using Mobile.ViewModels;
using Xamarin.Forms;

namespace Mobile.Views
{
    public partial class TransactionsPage : ContentPage
    {
        TransactionsViewModel viewModel;
        public TransactionsPage()
        {
            InitializeComponent();
            BindingContext = viewModel = new TransactionsViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not just the first, with no command parameter.
            viewModel.LoadItemsCommand.Execute(null);
        }
    }
}
