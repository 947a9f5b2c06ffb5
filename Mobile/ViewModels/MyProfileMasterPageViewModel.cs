/*
 * Drives a profile page with five tabs, numbered 0 to 4: profile, bet slips, vouchers, deposit and
 * withdrawal, each titled with a translation. The first tab is selected at construction.
 * SelectFirstTab can switch to another by comparing the tab number as text. The withdrawal action
 * gets a token link for the wallet withdrawals path and opens it with Launcher, showing the loader
 * while this runs. IsCasinoEnabled copies App.IsCasinoEnabled once, at construction.
 */
using Mobile.Helpers;
using Mobile.Models;
using MobileCommon;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class MyProfileMasterPageViewModel : BaseViewModel
    {
        private ObservableCollection<TabsMyProfile> tabsMyProfile;
        private TabsMyProfile selectedTab;

        public ObservableCollection<TabsMyProfile> TabsMyProfile
        {
            get { return tabsMyProfile; }
            set { SetProperty(ref tabsMyProfile, value); }
        }

        public TabsMyProfile SelectedTab
        {
            get { return selectedTab; }
            set { SetProperty(ref selectedTab, value); }
        }

        public bool IsCasinoEnabled { get; set; }

        public MyProfileMasterPageViewModel()
        {
            Title = TranslationsStatic.MojProfil;
            TabsMyProfile = new ObservableCollection<TabsMyProfile>(ListTabs());
            SelectedTab = TabsMyProfile.FirstOrDefault();
            IsCasinoEnabled = App.IsCasinoEnabled;
        }

        /// <summary>
        /// Each call builds new tab objects with the translations current at that moment.
        /// </summary>
        public List<TabsMyProfile> ListTabs()
        {
            return new List<TabsMyProfile>
            {
                new TabsMyProfile
                {
                    IntTab = 0,
                    NameTab = TranslationsStatic.MojProfil
                },
                new TabsMyProfile
                {
                    IntTab = 1,
                    NameTab = TranslationsStatic.BetSlipsTrans
                },
                new TabsMyProfile
                {
                    IntTab = 2,
                    NameTab = TranslationsStatic.VouchersTrans
                },
                new TabsMyProfile
                {
                    IntTab = 3,
                    NameTab = TranslationsStatic.Deposit
                },
                new TabsMyProfile
                {
                    IntTab = 4,
                    NameTab = TranslationsStatic.Withdrawal
                }
            };
        }

        public void SelectFirstTab(string index)
        {
            // Compares IntTab as a string, so "2" picks the vouchers tab. Any index with no
            // matching tab sets SelectedTab to null.
            SelectedTab = tabsMyProfile.FirstOrDefault(x => x.IntTab.ToString() == index);
        }

        public async Task ExecuteRedirectToWithDrawal()
        {
            // An exception from the token or launch step leaves the loader visible, since no
            // finally resets it.
            VisibleLoad = true;
            var linkUri = await RedirectToWebpageWithToken.GetToken("/Account/WalletWithdrawalsMain");
            await Launcher.OpenAsync(linkUri);
            VisibleLoad = false;
        }
    }
}
