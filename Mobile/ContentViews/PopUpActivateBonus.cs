/*
 * Popup page that asks the user to confirm a bonus: the two-argument constructor shows the
 * description and stores the bonus, Yes saves it through SetBonus, and No closes the popup without
 * saving.
 */
using Mobile.Models;
using Mobile.ViewModels;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpActivateBonus : Rg.Plugins.Popup.Pages.PopupPage
    {
    
        public PopUpActivateBonus()
        {
            InitializeComponent();
        }

        public PopUpActivateBonus(string descriptionBonis, BonusDTO bdto)
        {
            InitializeComponent();
            labeText.Text = descriptionBonis;
            vm.SelectedBonus = bdto;
        }
        private async void Yes_Clicked(object sender, EventArgs e)
        {
            await vm.DataStoreBonuses.SetBonus(vm.SelectedBonus);
            // Runs only after SetBonus completes, and closes every open popup rather than just
            // this one.
            await Navigation.PopAllPopupAsync();
        }

        private async void No_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }
    }
}
