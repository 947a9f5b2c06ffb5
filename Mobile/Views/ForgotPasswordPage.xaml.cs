using Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        public ForgotPasswordPage()
        {
            InitializeComponent();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs each time the page is shown, not only after construction, so the view model's
            // count is refreshed whenever the user returns here.
            vm.GetParoviCount();
        }


        private async void ResetButton_Clicked(object sender, EventArgs e)
        {

            // Disabled until the navigation task completes so repeated taps can't start several
            // navigations to the same page.
            resetButton.IsEnabled = false;
            await Shell.Current.GoToAsync($"CheckEmailPage");
            resetButton.IsEnabled = true;
        }
        private async void BackToLoginButton_Clicked(object sender, EventArgs e)
        {

            // Same double-tap guard as the reset button, for the login navigation.
            btlButton.IsEnabled = false;
            await Shell.Current.GoToAsync($"LogInPage");
            btlButton.IsEnabled = true;
        }
    }
}
