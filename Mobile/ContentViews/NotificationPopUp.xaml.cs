/*
 * Shows a notification in a popup page: the parameterized constructor copies the title, text,
 * company, image and link onto vm and picks the close label, the button pops every open popup, and
 * a tap opens the stored link in the browser.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPopUp : PopupPage
    {
        public NotificationPopUp()
        {
            InitializeComponent();
        }

        public NotificationPopUp(string naslov,string text,string company, string imageNotification, string redirectToUrl )
        {
            InitializeComponent();

            vm.Text = text;
            vm.Naslov = naslov;
            vm.Company = company;
            vm.ImageNotification = imageNotification;
            vm.RedirectUrlToWeb = redirectToUrl;

            // Falls back to "Close" when the translation is null or equals "----".
            if(Helpers.TranslationsStatic.Admin_Zatvori == null || Helpers.TranslationsStatic.Admin_Zatvori == "----" ) vm.CloseButtonText = "Close"; else vm.CloseButtonText = Helpers.TranslationsStatic.Admin_Zatvori;
        }


        async private void Button_Clicked_1(object sender, EventArgs e)
        {
            // PopAllAsync(true) closes every popup on the stack with animation, not just this one;
            // the count check skips it when none are open.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAllAsync(true);
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
           
            // A null or empty link makes the tap do nothing.
            if (vm.RedirectUrlToWeb != null && vm.RedirectUrlToWeb != "")
            {
                try
                {
                    // Any exception from opening the browser is swallowed, so the popup stays open
                    // with no error shown.
                    await Xamarin.Essentials.Browser.OpenAsync(vm.RedirectUrlToWeb);
                }
                catch (Exception)
                {
                    
                }

            }

        }
    }
}
