/*
 * Popup page whose button handler removes the topmost popup from the shared popup navigation
 * stack.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BetslipCheckStatusPopup : PopupPage
    {
        public BetslipCheckStatusPopup()
        {
            InitializeComponent();
        }
        private void Button_Clicked(object sender, EventArgs e)
        {
            // Passing true animates the dismissal, and the returned task isn't awaited, so the
            // handler returns before the popup finishes closing.
            PopupNavigation.Instance.PopAsync(true);
        }
    }

}
