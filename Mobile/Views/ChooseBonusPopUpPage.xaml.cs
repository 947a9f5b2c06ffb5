using Mobile.ContentViews;
using Mobile.Models;
using Mobile.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    /// <summary>
    /// Lists the bonuses the user may take. A tapped bonus opens PopUpActivateBonus with its
    /// description, where the user confirms it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseBonusPopUpPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private readonly ChooseBonusPopUpViewModel vm;

        /// <summary>
        /// For the registered route; the list stays empty.
        /// </summary>
        public ChooseBonusPopUpPage()
        {
            InitializeComponent();
            BindingContext = vm = new ChooseBonusPopUpViewModel();
        }

        public ChooseBonusPopUpPage(List<BonusDTO> bonuses)
        {
            InitializeComponent();
            BindingContext = vm = new ChooseBonusPopUpViewModel(bonuses ?? new List<BonusDTO>());
        }

        private async void Bonus_Tapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is BonusDTO bonus)
            {
                vm.SelectedBonus = bonus;
                string description = await vm.DataStoreBonuses.GetBonusDescription(bonus.DescriptionKey, App.Language);
                await PopupNavigation.Instance.PushAsync(new PopUpActivateBonus(description, bonus));
            }
        }

        private async void Close_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }
    }
}
