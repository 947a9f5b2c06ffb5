/*
 * Backs the app shell: user name, balances, unread-message badge, ticket counter, login/logout
 * state and social-network commands. The constructor subscribes to the "Ballance" and
 * "ShellCounter" MessagingCenter messages, so other pages update the shell by sending those
 * messages. It then blocks until SetLoggedUser has read the login state. SetLoggedUser and
 * ExecuteLogout move the shell between the logged-in and logged-out states by setting the same
 * group of flags and texts. GetUserBansSetAlertMessage turns the ban check for the current route
 * into a localized alert text, or null when no betting ban applies.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class AppShellViewModel : BaseViewModel
    {
        string _title;
        string _userName;
        bool _isBonusAvailable;
        string _shellCounter;
        string _logInLogOutText;
        string _ballance;
        string _freeBetBallance;
        int _badgeCountMesseges;
        string _messegesTitle;
        bool _isLoggedUser;
        bool _isLogInButtonVisible;
        bool _isFreeBetEnabledShell;
        /// <summary>
        /// Each of these data-store properties resolves its service through DependencyService on
        /// every access.
        /// </summary>
        public IDataStoreBonuses DataStoreBonuses => DependencyService.Get<IDataStoreBonuses>();
        public IDataStoreUserMesseges DataStoreMessages => DependencyService.Get<IDataStoreUserMesseges>();
        public IDataStoreLogin AuthDataStore => DependencyService.Get<IDataStoreLogin>();
        public IDataSocialNetwork DataStoreSocialNetwork => DependencyService.Get<IDataSocialNetwork>();
        public IDataUserBans DataStoreUserBans => DependencyService.Get<IDataUserBans>();
        /// <summary>
        /// Shell title
        /// </summary>
        public string Title
        {
            get => _title;
            // This property hides BaseViewModel.Title. Assignments through this type therefore
            // skip the base title-padding logic and always raise the change.
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Read from the application resources on each access; it yields null when the
        /// "Img_defaultmenu" entry is not a string.
        /// </summary>
        public string IconMenu => Application.Current.Resources["Img_defaultmenu"] as string;
        public string IconLogin => "login_256.webp";

        public Boolean IsCasinoDisabled
        {
            get => App.IsCasinoEnabled == false;
        }
        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }
        public bool IsBonusAvailable
        {
            get => _isBonusAvailable;
            set
            {
                _isBonusAvailable = value;
                OnPropertyChanged(nameof(IsBonusAvailable));
            }
        }

        public string ShellCounter
        {
            get => _shellCounter;
            set
            {
                _shellCounter = value;
                OnPropertyChanged(nameof(ShellCounter));
            }
        }

        public string LogInLogOutText
        {
            get => _logInLogOutText;
            set
            {
                _logInLogOutText = value;
                OnPropertyChanged(nameof(LogInLogOutText));
            }
        }
        
        public string Ballance
        {
            get => _ballance;
            set
            {
                _ballance = value;
                OnPropertyChanged(nameof(Ballance));
            }
        }

        public string FreeBetBallance
        {
            get => _freeBetBallance;
            set
            {
                _freeBetBallance = value;
                OnPropertyChanged(nameof(FreeBetBallance));
            }
        }

        public int BadgeCountMesseges 
        {
            get => _badgeCountMesseges;
            set
            {
                _badgeCountMesseges = value;
                OnPropertyChanged(nameof(BadgeCountMesseges));
            }
        }

        public string MessegesTitle
        {
            get => _messegesTitle;
            set
            {
                _messegesTitle = value;
                OnPropertyChanged(nameof(MessegesTitle));
            }
        }

        public bool IsLoggedUser
        {
            get => _isLoggedUser;
            set
            {
                _isLoggedUser = value;
                OnPropertyChanged(nameof(IsLoggedUser));
            }
        }
        public bool IsLogInButtonVisible
        {
            get => _isLogInButtonVisible;
            set
            {
                _isLogInButtonVisible = value;
                OnPropertyChanged(nameof(IsLogInButtonVisible));
            }
        }

        public bool IsFreeBetEnabledShell
        {
            get => _isFreeBetEnabledShell;
            set
            {
                _isFreeBetEnabledShell = value;
                OnPropertyChanged(nameof(IsFreeBetEnabledShell));
            }
        }

        public ICommand OpenClubCommand { get; }
        public ICommand StayLoggedCommand { get; }
        public ICommand OpenFaceBookCommand { get; }
        /// <summary>
        /// Removes the Firebase notification token before logging the user out, then resets the
        /// user name, texts, balances and free-bet flag. BadgeCountMesseges and MessegesTitle are
        /// left as they are.
        /// </summary>
        internal async Task ExecuteLogout()
        {
            await AuthDataStore.RemoveNotificationFirebaseToken();

            AuthDataStore.LogoutUser();
            IsLoggedUser = false;
            IsLogInButtonVisible = true;
            UserName = "";
            LogInLogOutText = TranslationsStatic.LoginTrans;
            Ballance = null;
            FreeBetBallance = null;
            IsFreeBetEnabledShell = false;
        }

        public ICommand OpenTwitterCommand { get; }

        public ICommand OpenInstagramCommand { get; }

        public AppShellViewModel()
        {
            // A self-assignment; through this type's setter it only raises a Title change.
            Title = Title;

            #region Messaging center
            // Expects a JSON object whose item1 and item2 members are read dynamically as the
            // balance and the free-bet balance. For example, {"item1":"10.00","item2":"2.00"} sets
            // Ballance to "10.00".
            MessagingCenter.Subscribe<string>("Ballance", "Ballance", (a) =>
            {
                dynamic multipleUserBalanceObject = JsonConvert.DeserializeObject(a);
                Ballance = multipleUserBalanceObject.item1;
                FreeBetBallance = multipleUserBalanceObject.item2;
            });
            #endregion
            // Runs SetLoggedUser on the thread pool and blocks the constructor until it finishes,
            // so the login state and texts are set before the counter and commands are set up.
            Task.Run(async () =>
            {
                await SetLoggedUser();
            }).Wait();

            // The initial ticket counter comes from TiketJsStatic.BrPar. A missing ticket or a
            // zero count shows an empty badge text.
            if (TicketSelectedDataViewModel.TiketJsStatic != null && TicketSelectedDataViewModel.TiketJsStatic.BrPar != 0)
            {
                ShellCounter = TicketSelectedDataViewModel.TiketJsStatic.BrPar.ToString();
            }
            else
            {
                ShellCounter = "";
            }

            #region Messaging center
            MessagingCenter.Subscribe<string>("ShellCounter", "ShellCounter", (a) =>
            {
                // Later updates follow the same rule: null or "0" clears the counter, and any
                // other text is shown as it is.
                if (a == null || a == "0")
                {
                    ShellCounter = "";
                }
                else
                {
                    ShellCounter = a;
                }
            });
            #endregion
            // Links are fetched again on each tap. Index 0 opens Facebook, 2 opens Twitter and 1
            // opens Instagram, so the store's list order must match.
            OpenFaceBookCommand = new Command(async () =>
            {
                var links = await DataStoreSocialNetwork.GetSocialNetworkLinks();
                await Launcher.OpenAsync(new Uri(links[0]));
            });

            OpenTwitterCommand = new Command(async () =>
            {
                var links = await DataStoreSocialNetwork.GetSocialNetworkLinks();
                await Launcher.OpenAsync(new Uri(links[2]));
            });

            OpenInstagramCommand = new Command(async () =>
            {
                var links = await DataStoreSocialNetwork.GetSocialNetworkLinks();
                string link = "";
                // When LanguageID is "4", a fixed Instagram address is opened instead of the
                // store's entry, though the links are still fetched first.
                if (App.LanguageID == "4")
                {
                    link = "https://www.instagram.com/jallavelsrbija/";
                }
                else
                {
                    link = links[1];
                }
                await Launcher.OpenAsync(new Uri(link));
            });

            OpenClubCommand = new Command(async () =>
            {
                // The club URL is passed through RedirectToWebpageWithToken.GetToken before
                // launching.
                await Launcher.OpenAsync(await RedirectToWebpageWithToken.GetToken(App.RedirectUrlToKlub));
            });
        }

        /// <summary>
        /// Updates the badge count only; SetLoggedUser rebuilds MessegesTitle from it.
        /// </summary>
        public async Task GetMessegesCount()
        {
            var messages = await DataStoreMessages.GetItemsReceivedAsync();
            BadgeCountMesseges = messages.NotReadMessages;
        }

        /// <summary>
        /// When logged out, shows the login text and button and hides free bet. When logged in, it
        /// sets the logout text, fetches the unread count, takes the user name from
        /// App.CurrentUser, and follows App.IsFreeBetEnabled for free bet. For 3 unread messages,
        /// MessegesTitle becomes Poraki, padding spaces, then "3".
        /// </summary>
        public async Task SetLoggedUser()
        {
            IsLoggedUser = await AuthDataStore.IsLogedUser();
            if (!IsLoggedUser)
            {
                LogInLogOutText = TranslationsStatic.LoginTrans;
                IsLogInButtonVisible = true;
                IsFreeBetEnabledShell = false;
            }
            else
            {
                LogInLogOutText = TranslationsStatic.LogoutTrans;
                IsFreeBetEnabledShell = App.IsFreeBetEnabled;
                await GetMessegesCount();

                UserName = App.CurrentUser.name;

                IsLogInButtonVisible = false;

                if (App.IsFreeBetEnabled == true)
                {
                    IsFreeBetEnabledShell = true;
                }
                if (BadgeCountMesseges > 0)
                {
                    MessegesTitle = TranslationsStatic.Poraki + "             " + BadgeCountMesseges.ToString();
                }
                else
                {
                    MessegesTitle = TranslationsStatic.Poraki;
                }
            }
        }
        
        public async Task<UserBansResult> GetUserBans(string page)
        {
            return await DataStoreUserBans.CheckForUserBans(page);
        }
        
        public async Task<string> GetUserBansSetAlertMessage(string currentRoute)
        {
            // Only the "BettingMasterPage" route checks "BanBetting"; every other route checks
            // "BanLive".
            var banType = currentRoute == "BettingMasterPage" ? "BanBetting" : "BanLive";
            var bans = await GetUserBans(banType);

            if (!bans.HasBettingBan)
            {
                return null;
            }

            // Temporary bans get the betting or live message according to ban type, and other bans
            // get HasBettingBan. In each case "[activeTo]" is replaced with the string form of
            // ActiveTo.
            return (bans.IsTemporaryBan ? (banType == "BanBetting" ? TranslationsStatic.BanBettingMsg : TranslationsStatic.BanLiveMsg) : TranslationsStatic.HasBettingBan).Replace("[activeTo]", bans.ActiveTo.ToString());
        }
    }
}
