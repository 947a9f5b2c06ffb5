/*
 * Runs a login popup whose text handlers set the view model's isValid flag on each keystroke. Its
 * buttons close the popup, then open the forgot-password route or the sign-up popup. An eye icon
 * switches password masking on and off. When the page disappears with online betting enabled and a
 * user logged in, it asks the bonus store about an active bonus. If the user confirms the alert,
 * it loads the available bonuses into a chooser popup.
 */
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using Mobile.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogInPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// False while the password is masked; only ShowPassword flips it, alongside the icon.
        /// </summary>
        bool eye = false;

        /// <summary>
        /// Pops from the modal stack, unlike the other close handlers, which pop the popup stack.
        /// </summary>
        async void OnDismissButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }
        public LogInPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Bonus lookup, alert and chooser run in sequence; the list is fetched only after a Yes.
        /// </summary>
        protected override async void OnDisappearing()
        {
            base.OnDisappearing();

            if (App.IsOnlineBettingEnabled && App.IsLoggedUser)
            {
                //provera za aktivan bonus
                bool userHasBonus = await viewModel.DataStoreBonuses.CheckForBonus(App.CurrentUser.id);
                if (userHasBonus)
                {
                    if (await Application.Current.MainPage.DisplayAlert(TranslationsStatic.AktivacijaBonus, TranslationsStatic.ProverkaBonus, TranslationsStatic.Yes, TranslationsStatic.No))
                    {
                        List<BonusDTO> bonuses = await viewModel.DataStoreBonuses.GetAvailableBonuses(App.CurrentUser.id);

                        await PopupNavigation.Instance.PushAsync(new ChooseBonusPopUpPage(bonuses));
                    }
                }
            }
        }

        async void ForgotPasswordButton_Clicked(object sender, EventArgs e)
        {
             Button button = sender as Button;
            // Disabled across both awaits so repeated taps cannot start overlapping navigations.
            button.IsEnabled = false;
            await Navigation.PopPopupAsync(); // the popup would lie over the page, as on the sign-up button
            await Shell.Current.GoToAsync("ForgotPasswordPage");
            button.IsEnabled = true;
        }

        public void UserName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Needs name longer than 1 and password longer than 3; name "ab" with password "abc"
            // gives false here.
            if(UserName.Text.Length > 1 && Password.Text.Length > 3)
            {
                viewModel.isValid = true;
            }
            else
            {
                viewModel.isValid = false;
            }
        }

        public void Password_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Looser rule than the name handler: any name plus a password over 1 character, so
            // "ab"/"abc" typed here gives true.
            if (UserName.Text.Length > 0)
            {
                if(Password.Text.Length > 1)
                {
                     viewModel.isValid = true;
                }
                else
                {
                    viewModel.isValid = false;
                }
                
            }
            else
            {
                viewModel.isValid = false;
            }
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }

        async void Button_Clicked_Sign_Up_Page(object sender, EventArgs e)
        {
            regButton.IsEnabled = false;
            // The login popup is closed before the sign-up popup is pushed.
            await Navigation.PopPopupAsync();
            await PopupNavigation.Instance.PushAsync(new SignUpPage());
            regButton.IsEnabled = true;
        }

        private void ShowPassword(object sender, EventArgs e)
        {
            if (!eye)
            {
                // Android uses the visible/invisible images; other platforms use
                // ShowPass/HidePass.
                if(Device.RuntimePlatform == "Android")
                {
                    ShowHidePass.Source = "invisible.png";
                }
                else
                {
                    ShowHidePass.Source = "HidePass.png";
                }
                Password.IsPassword = false;
                eye = true;
            }
            else
            {
                if (Device.RuntimePlatform == "Android")
                {
                    ShowHidePass.Source = "visible.png";
                }
                else
                {
                    ShowHidePass.Source = "ShowPass.png";
                }
                Password.IsPassword = true;
                eye = false;
            }
        }
    }
}
