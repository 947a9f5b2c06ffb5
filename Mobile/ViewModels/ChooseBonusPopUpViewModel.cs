/*
 * Holds the bonuses offered in a choose-bonus popup and the one the user picks.
 */
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class ChooseBonusPopUpViewModel : BaseViewModel
    {
        public IDataStoreBonuses DataStoreBonuses => DependencyService.Get<IDataStoreBonuses>();
        public List<BonusDTO> Bonuses { get; set; }
        public BonusDTO SelectedBonus { get; set; }

        public ChooseBonusPopUpViewModel()
        {

        }

        /// <summary>
        /// Each bonus's ImagePath is rewritten in place, so the caller's objects change too.
        /// Example: a.png becomes App.RegistrationApi + "/Content/bonusimages/a.png".
        /// </summary>
        public ChooseBonusPopUpViewModel(List<BonusDTO> bonusDto)
        {
            foreach (var item in bonusDto)
            {
                item.ImagePath = String.Concat(App.RegistrationApi, "/Content/bonusimages/" ,item.ImagePath);
            }
            Bonuses = bonusDto;
        }
    }
}
