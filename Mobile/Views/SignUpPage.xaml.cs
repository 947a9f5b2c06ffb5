/*
 * Validates a sign-up popup form and, when every check passes, asks the view model to create the
 * user. SignUpBtn clears all field borders, then marks each missing or invalid input in red while
 * tracking problems in filled, pushing picker and date choices into viewModel as it reads them.
 * Password match and the email check run only when filled stays zero. The text returned by
 * ExecuteAddItemCommand decides whether AppShell replaces the main page or the text is shown in
 * ErrorText.
 */
using Mobile.Helpers;
using Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public SignUpPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Click handler for the submit button. Every frame border is reset first, so red marks
        /// from an earlier attempt disappear before the current problems are marked.
        /// </summary>
        async void SignUpBtn(object sender, System.EventArgs e)
        {

            fUsername.BorderColor = Color.Transparent;
            fSubmitPassword.BorderColor = Color.Transparent;
            fEmail.BorderColor = Color.Transparent;
            fCity.BorderColor = Color.Transparent;
            fCountry.BorderColor = Color.Transparent;
            fFirstName.BorderColor = Color.Transparent;
            fPassword.BorderColor = Color.Transparent;
            fSubmitPassword.BorderColor = Color.Transparent;
            fAddress.BorderColor = Color.Transparent;
            fidcNumber.BorderColor = Color.Transparent;
            fSurname.BorderColor = Color.Transparent;
            fPostalCode.BorderColor = Color.Transparent;
            fPhone.BorderColor = Color.Transparent;
            fPersonalNumber.BorderColor = Color.Transparent;
            fDateOfBirth.BorderColor = Color.Transparent;
            fCardForDelivery.BorderColor = Color.Transparent;
            // Only whether this is above zero matters. Pickers and the date add one each, while
            // empty text fields set it to 1, so the final value is not a true count.
            int filled = 0;
            // The delivery-card picker is required only for this one App.CompanyName value. For
            // any other value it is neither checked nor passed to the view model.
            if (App.CompanyName == "JallaVel")
            {
                // SelectedIndex is -1 when nothing is chosen. The item text, not the index, is
                // handed to the view model.
                if (cardForDelivery.SelectedIndex != -1)
                {
                    String selectedWord = cardForDelivery.Items[cardForDelivery.SelectedIndex];
                    viewModel.ExecuteSetCityID(selectedWord);
                }
                else
                {
                    fCardForDelivery.BorderColor = Color.Red;
                    filled++;
                }
            }
            if (countryPiker.SelectedIndex != -1)
            {
                String selectedWord = countryPiker.Items[countryPiker.SelectedIndex];
                viewModel.ExecuteSetCountryAndCountryID(selectedWord);
            }
            else
            {
                fCountry.BorderColor = Color.Red;
                filled++;
            }
            // A birth date later than this moment eighteen years ago is rejected. For example, a
            // date seventeen years back fails.
            DateTime check = DateTime.Now.AddYears(-18);
            if (dp.Date > check)
            {
                fDateOfBirth.BorderColor = Color.Red;
                filled++;
            }
            // The date is stored even when it failed the check above, formatted with the device
            // culture's short date pattern.
            viewModel.DateOfBirth = dp.Date.ToShortDateString();
            // A date left at today counts as one more problem. Such a date also fails the
            // eighteen-year check, so it adds two.
            if (dp.Date == DateTime.Today)
            {
                filled++;
            }
            if (String.IsNullOrEmpty(Username.Text))
            {
                filled=1;
                fUsername.BorderColor = Color.Red;
            }
            if (String.IsNullOrEmpty(Email.Text))
            {
                filled = 1;
                fEmail.BorderColor = Color.Red;
            }
            if (String.IsNullOrEmpty(City.Text))
            {
                filled = 1;
                fCity.BorderColor = Color.Red;
            }
            if (String.IsNullOrEmpty(FirstName.Text))
            {
                filled = 1;
                fFirstName.BorderColor = Color.Red;
            }
            if (String.IsNullOrEmpty(Password.Text))
            {
                filled = 1;
                fPassword.BorderColor = Color.Red;
            }
            if (String.IsNullOrEmpty(SubmitPassword.Text))
            {
                filled = 1;
                fSubmitPassword.BorderColor = Color.Red;
            }
            if (String.IsNullOrEmpty(Address.Text))
            {
                filled = 1;
                fAddress.BorderColor = Color.Red;
            }

            if (String.IsNullOrEmpty(PostalCode.Text))
            {
                filled = 1;
                fPostalCode.BorderColor = Color.Red;
            }
            if (String.IsNullOrEmpty(Phone.Text))
            {
                filled = 1;
                fPhone.BorderColor = Color.Red;
            }
            if (String.IsNullOrEmpty(idcNumber.Text))
            {
                filled = 1;
                fidcNumber.BorderColor = Color.Red;
            }
            if (String.IsNullOrEmpty(PersonalNumber.Text))
            {
                filled = 1;
                fPersonalNumber.BorderColor = Color.Red;
            }
            if (String.IsNullOrEmpty(Surname.Text))
            {
                filled = 1;
                fSurname.BorderColor = Color.Red;
            }

            // Empty fields take priority, so the password and email checks run only on a fully
            // filled form.
            if (filled > 0)
            {
                ErrorText.BackgroundColor = Color.Red;
                ErrorText.Text = viewModel.FieldsAreReequiredText;

            }
            else if (Password.Text != SubmitPassword.Text)
            {
                ErrorText.BackgroundColor = Color.Red;
                ErrorText.Text = viewModel.ErrorDifferentPasswords;
                fSubmitPassword.BorderColor = Color.Red;
                fPassword.BorderColor = Color.Red;
            }
            else if (!Email.Text.Contains("@"))
            {
                ErrorText.BackgroundColor = Color.Red;
                ErrorText.Text = viewModel.ErrorValidenEmail;
                fEmail.BorderColor = Color.Red;
            }
            else
            {
                // The view model performs the creation and returns a message. Only the exact
                // string compared below leads to navigation, and any other text is shown in
                // ErrorText as-is.
                String errorText = await viewModel.ExecuteAddItemCommand();
                if (errorText == "Uspesno kreiran user")
                {
                    // The popup is popped before MainPage is replaced. The alert is then shown on
                    // the new AppShell, with the name read from App.CurrentUser.
                    App.firstRunStartPage = true;
                    await Navigation.PopPopupAsync();                    
                    Application.Current.MainPage = new AppShell();
                    await Application.Current.MainPage.DisplayAlert("", TranslationsStatic.UspnoKreiranjeKorisnik + "   " + App.CurrentUser.name, "OK");

                }
                else
                {
                    ErrorText.BackgroundColor = Color.Red;
                    ErrorText.Text = errorText;
                }
            }
        }
    }
}
