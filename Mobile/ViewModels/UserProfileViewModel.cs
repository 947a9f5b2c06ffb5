/*
 * Loads the signed-in user's profile details and exposes each field as a bindable string for a
 * profile screen. The constructor wires LoadItemuserDetailsCommand and also starts a load at once
 * on a background task. ExecuteLoadItemCommand is guarded by IsBusy, so a call made while a load
 * is running returns at once. It fetches UserDetails by App.CurrentUser.name, copies the fields
 * across and maps the CardToDelivery key to a city name. Failures are swallowed, and IsBusy is
 * cleared in finally.
 */
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using MobileCommon;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;

namespace Mobile.ViewModels
{
    public class UserProfileViewModel : BaseViewModel
    {
        #region Fields

        private string firstname;
        private bool _isCasinoEnabled;
        private string surname;
        private string embg;
        private string idNumber;
        private string email;
        private string username;
        private string password;
        private string dateOfBirth;
        private string country;
        private string city;
        private string address;
        private string phone;
        private string postalCode;
        private string lokacijaZaDostava;
        private ObservableCollection<TabsMyProfile> tabsMyProfile;
        private ObservableCollection<MyBet> dataBet;
        private ObservableCollection<MyBet> filterData;
        private TabsMyProfile selectedTab;
        #endregion

        #region Props
        public string Firstname
        {
            get => firstname;
            set => SetProperty(ref firstname, value);
        }
        public bool IsCasinoEnabled
        {
            get => _isCasinoEnabled;
            set => SetProperty(ref _isCasinoEnabled, value);
        }
        public string Surname
        {
            get => surname;
            set => SetProperty(ref surname, value);
        }
        public string EMBG
        {
            get => embg;
            set => SetProperty(ref embg, value);
        }
        public string IdNumber
        {
            get => idNumber;
            set => SetProperty(ref idNumber, value);
        }
        public string Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }
        public string Username
        {
            get => username;
            set => SetProperty(ref username, value);
        }
        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }
        public string DateOfBirth
        {
            get => dateOfBirth;
            set => SetProperty(ref dateOfBirth, value);
        }
        public string Country
        {
            get => country;
            set => SetProperty(ref country, value);
        }
        public string City
        {
            get => city;
            set => SetProperty(ref city, value);
        }
        public string Address
        {
            get => address;
            set => SetProperty(ref address, value);
        }
        public string Phone
        {
            get => phone;
            set => SetProperty(ref phone, value);
        }

        public string PostalCode
        {
            get => postalCode;
            set => SetProperty(ref postalCode, value);
        }

        public string LokacijaZaDostava
        {
            get => lokacijaZaDostava;
            set => SetProperty(ref lokacijaZaDostava, value);
        }


        public ObservableCollection<TabsMyProfile> TabsMyProfile
        {
            get { return tabsMyProfile; }
            set { SetProperty(ref tabsMyProfile, value); }
        }

        public ObservableCollection<MyBet> DataBet
        {
            get { return dataBet; }
            set { SetProperty(ref dataBet, value); }
        }

        /// <summary>
        /// Resolved from DependencyService on every access and never cached.
        /// </summary>
        public IDataStoreSetPostavkiUser<UserDetails> DataStore => DependencyService.Get<IDataStoreSetPostavkiUser<UserDetails>>();
        public IDataStoreMyBets<MyBet> DataStoreBets => DependencyService.Get<IDataStoreMyBets<MyBet>>();
        /// <summary>
        /// Holds the last non-null details fetched; it keeps its previous value when the fetch
        /// returns null.
        /// </summary>
        private UserDetails UserProfile { get; set; }
        public Command LoadItemBetsCommand { get; set; }
        public Command LoadItemuserDetailsCommand { get; set; }

        public ObservableCollection<MyBet> FilterData
        {
            get { return filterData; }
            set { SetProperty(ref filterData, value); }
        }
        public TabsMyProfile SelectedTab
        {
            get { return selectedTab; }
            set { SetProperty(ref selectedTab, value); }
        }
        #endregion
        public UserProfileViewModel()
        {
            LoadItemuserDetailsCommand = new Command(async () => await ExecuteLoadItemCommand());
            // Task.Run returns before any data arrives, so the properties are filled in later on a
            // background thread.
            Task.Run(async () => await ExecuteLoadItemCommand());
        }

        public async Task ExecuteLoadItemCommand()
        {
            // Drops overlapping loads, for example the command firing while the constructor's load
            // is still running.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // The translated heading is shown while the fetch runs and is then replaced with
                // the user name.
                Title = TranslationsStatic.MojProfil;
                
                UserDetails userProfileDetail = await DataStore.GetItemAsync(App.CurrentUser.name);
                if (userProfileDetail != null)
                {
                    UserProfile = userProfileDetail;
                }

// The casino flag comes from App state, not from the fetched details.
IsCasinoEnabled = App.IsCasinoEnabled;

                Title = userProfileDetail.UserName;
                Firstname = userProfileDetail.Ime;
                Surname = userProfileDetail.Prezime;
                Email = userProfileDetail.Eposta;
                Username = userProfileDetail.UserName;
                Address = userProfileDetail.Ulica;
                Email = userProfileDetail.Eposta;
                Phone = userProfileDetail.Mobilen;
                City = userProfileDetail.Opstina;
                PostalCode = userProfileDetail.PostenskiBroj;
                // The date becomes text through its own ToString(), so it follows that type's
                // default format.
                DateOfBirth = userProfileDetail.DatumNaRagjanje.ToString();
                Country = userProfileDetail.Drzava;
                EMBG = userProfileDetail.Embg;
                IdNumber = userProfileDetail.LicnaKarta;
                // The city list is searched by key against CardToDelivery. When no entry matches,
                // the entry keyed -500 is used instead.
                var loc = TranslationsStatic.GetCitiesSr().FirstOrDefault(x => x.Key == userProfileDetail.CardToDelivery);
                if(loc!=null)
                    LokacijaZaDostava = loc.Value;
                else
                    LokacijaZaDostava = TranslationsStatic.GetCitiesSr().FirstOrDefault(x => x.Key == -500).Value;




            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Cleared in finally so that a failed load doesn't block the next one.
                IsBusy = false;
            }
        }
    }
}
