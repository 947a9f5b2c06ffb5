/*
 * Loads its XAML layout and, on a button click, awaits ExecuteWebPay on vm.
 */
using Mobile.Helpers;
using Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepositContentView : ContentView
    {
        public DepositContentView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Because the handler is async void, an exception from the await goes to the UI context,
        /// not to a caller.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {
            await vm.ExecuteWebPay();
        }
    }
}
