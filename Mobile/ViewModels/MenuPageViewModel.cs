/*
 * Backs the side menu. It exposes translated labels, a fixed list of menu entries, and login state
 * read from App.CurrentUser. The user-related properties are computed on every read, so refreshUI
 * raises change notifications for them whenever the current user changes, both at construction and
 * after logout. Logout removes the stored "CurrentUser" application property and replaces
 * App.CurrentUser with a new Bo2User before refreshing.
 */
using MobileCommon;
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Views;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class MenuPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Each label property calls CheckGetTranslation on every read with its own key.
        /// </summary>
        public string VouchersTrans => TranslationsStatic.CheckGetTranslation("Mobile.Vouchers");
        public string MyBetsTrans => TranslationsStatic.CheckGetTranslation("Mobile.MyBets");
        public string BetsTrans => TranslationsStatic.CheckGetTranslation("Mobile.Bets"); 
        public string BettingTrans => TranslationsStatic.CheckGetTranslation("Mobile.Betting");
        public string LogoutTrans => TranslationsStatic.CheckGetTranslation("Mobile.Logout");
        public string LoginTrans => TranslationsStatic.CheckGetTranslation("Mobile.LoginTitle");
        public string CheckBetSlipStatusTrans => TranslationsStatic.CheckGetTranslation("Mobile.CheckBetSlipStatus");
        public string TiketTrans => TranslationsStatic.CheckGetTranslation("Mobile.Ticket");
        
        Page PrevPage { get; set; }

        public List<HomeMenuItem> MenuItems { get; set; }

        /// <summary>
        /// A guest has the empty id, so the login button shows only then; the logout check is its
        /// exact inverse.
        /// </summary>
        public bool ShowLogInButton => App.CurrentUser.id == Guid.Empty;
        public bool ShowLogOutButton => App.CurrentUser.id != Guid.Empty;
        public string CurrentUserName => App.CurrentUser.name;
        /// <summary>
        /// First and last name are joined with one space.
        /// </summary>
        public string CurrentUserFullName => $"{App.CurrentUser.firstname} {App.CurrentUser.lastname}";

        public ICommand NavigateToLogInCommand { get; }
        public ICommand LogoutCommand { get; }
        public ICommand OpenFaceBookCommand { get; }
        public ICommand OpenTwitterCommand { get; }
        public ICommand OpenInstagramCommand { get; }

        /// <summary>
        /// Raises change notifications for the computed user properties. This is needed because
        /// none of them has a backing field that could raise a notification on its own.
        /// </summary>
        public void refreshUI()
        {
            OnPropertyChanged(nameof(ShowLogInButton));
            OnPropertyChanged(nameof(ShowLogOutButton));
            OnPropertyChanged(nameof(CurrentUserFullName));
            OnPropertyChanged(nameof(CurrentUserName));
        }

        public MenuPageViewModel()
        {
            refreshUI();

            // Titles are read once here, so a later language change does not reach these entries.
            // "Live" is a literal string, and every entry uses the same "Img_defaultmenu" icon
            // resource.
            MenuItems = new List<HomeMenuItem>
            {
                new HomeMenuItem { Id = MenuItemType.BettingMasterPage, Title = BetsTrans, Icon = Application.Current.Resources["Img_defaultmenu"] as string },
                new HomeMenuItem { Id = MenuItemType.MyBetsPage, Title = MyBetsTrans, Icon = Application.Current.Resources["Img_defaultmenu"] as string },
                new HomeMenuItem { Id = MenuItemType.VoucherPage, Title = VouchersTrans, Icon = Application.Current.Resources["Img_defaultmenu"] as string },
                new HomeMenuItem { Id = MenuItemType.BetsPage, Title = TiketTrans, Icon = Application.Current.Resources["Img_defaultmenu"] as string },
                new HomeMenuItem { Id = MenuItemType.BetslipCheckStatusPage, Title = CheckBetSlipStatusTrans, Icon = Application.Current.Resources["Img_defaultmenu"] as string },
                new HomeMenuItem { Id = MenuItemType.LiveAllMatchesBySport, Title = "Live", Icon = Application.Current.Resources["Img_defaultmenu"] as string }
            };

            NavigateToLogInCommand = new Command(async () =>
            {
                return;
            });
            
            // The stored user is removed from Application.Current.Properties as well, so it is not
            // reloaded from there. The login and logout button checks then follow the id of the
            // new Bo2User.
            LogoutCommand = new Command(async () =>
            {
                Application.Current.Properties.Remove("CurrentUser");
                App.CurrentUser = new Bo2User();
                PrevPage = new BettingMasterPage();
                refreshUI();
            });
        }
    }
}
