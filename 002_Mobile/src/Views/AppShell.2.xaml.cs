using Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
            // vm is created by the XAML BindingContext element, so this assignment must come after
            // InitializeComponent, which fills the field.
            BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Rechecked on every appearance so the casino flyout follows App.IsCasinoEnabled at
            // runtime instead of only the value set in XAML.
            if (multipleFlyout != null)
            {
                if (App.IsCasinoEnabled)
                {
                    multipleFlyout.IsVisible = true;
                }
                else
                {
                    multipleFlyout.IsVisible = false;
                }
            }
        }

        private async void loginItem_Clicked(object sender, EventArgs e)
        {
            if (!App.IsUserLoggedIn)
            {
                // The "//" prefix makes this an absolute route.
                await Shell.Current.GoToAsync("//LoginPage");
            }
            else
            {
                vm.Logout();

                for (int i = 0; i < Shell.Current.Items.Count - 1; i++)
                {
                    Shell.Current.Items.RemoveAt(i);
                }

                Shell.SetFlyoutBehavior(this, FlyoutBehavior.Flyout);
            }
        }
    }
}
