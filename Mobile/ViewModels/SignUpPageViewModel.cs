/*
 * Collects the sign-up form's values through bindable properties, supplies translated labels and
 * fixed country and city lists, and registers the user through a data store resolved from
 * DependencyService. The constructor fills CountriesList, and fills CitiesDeliveryList only when
 * the language ID is "4"; ExecuteSetCountryAndCountryID and ExecuteSetCityID then map a chosen
 * display text back to its numeric key. AddItemCommand runs ExecuteAddItemCommand, which copies
 * the form into a RegisterModel, adds casino-only fields when App.IsCasinoEnabled is set, sends
 * it, and logs in with the same credentials on the exact success reply. IsBusy blocks a second
 * submission while one is running.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading.Tasks;
using Mobile.Services;
using System.Windows.Input;
using Mobile.Helpers;
using System.ComponentModel;
using System.Linq;
using Mobile.Models;
using Rg.Plugins.Popup.Extensions;
using static Xamarin.Essentials.Permissions;

namespace Mobile.ViewModels
{
    /// <summary>
    /// Form values live in private fields behind properties that notify through BaseViewModel's
    /// SetProperty; the ID properties set by the picker handlers are plain auto-properties and
    /// notify nothing.
    /// </summary>
    public class SignUpPageVIewModel : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Snapshot of App.IsCasinoEnabled taken in the constructor for binding;
        /// ExecuteAddItemCommand reads App.IsCasinoEnabled directly, so the two can differ if the
        /// App value changes after construction.
        /// </summary>
        bool _isCasinoEnabled;
        public SignUpPageVIewModel()
        {
            // Sets a global flag on App as a side effect of building this view model; nothing in
            // this class reads it.
            App.firstRunStartPage = true;
            IsCasinoEnabled = App.IsCasinoEnabled;
            // The lambda awaits ExecuteAddItemCommand and drops the reply string, so code that
            // needs the server's answer must call ExecuteAddItemCommand itself.
            AddItemCommand = new Command(async () => await ExecuteAddItemCommand());
            // Built once per view model; ExecuteSetCountryAndCountryID searches this list, so it
            // has to exist before a country is chosen.
            CountriesList = GetCountries();
            // Only language ID "4" gets a delivery city list; for any other ID CitiesDeliveryList
            // stays null, and ExecuteSetCityID would throw NullReferenceException if called.
            if(App.LanguageID == "4")
            {
                CitiesDeliveryList = GetCitiesSr();
            }
        }
        /// <summary>
        /// Resolved from DependencyService on every access rather than kept in a field; an
        /// implementation for RegisterModel must be registered before ExecuteAddItemCommand runs,
        /// and the same holds for DataStoreLogin.
        /// </summary>
        public IDataStoreSignUp<RegisterModel> DataStore => DependencyService.Get<IDataStoreSignUp<RegisterModel>>();
        public IDataStoreLogin DataStoreLogin => DependencyService.Get<IDataStoreLogin>();

        public string PrifakjamUsloviText => TranslationsStatic.CheckGetTranslation("regPotvrdaZaNad18godinu").Replace("<a target=\"_blank\" href=\"/default.aspx?LCID=134\">", "").Replace("{CompanyName}", App.CompanyName).Replace("</a>", "");
        /// <summary>
        /// Fills three placeholders from App values; a placeholder missing from the translation is
        /// simply not replaced, and text without placeholders passes through unchanged.
        /// </summary>
        public string SeSoglasuvamZaLicniPodatociText => TranslationsStatic.CheckGetTranslation("regSoglasnostZaLicniPodatoci").Replace("{CompanyName}", App.CompanyName).Replace("{ClubName}", App.ClubName).Replace("{Country}", App.Country);
        /// <summary>
        /// These expression-bodied labels call CheckGetTranslation on each read and raise no
        /// PropertyChanged, so a view sees a new value only when it reads the property again.
        /// </summary>
        public string NisamFunkcionerText => TranslationsStatic.CheckGetTranslation("IsNotPublicOfficial");
        public string DaliSteFuncionerText => TranslationsStatic.CheckGetTranslation("IsPublicOfficial");
        public string FieldsAreReequiredText => TranslationsStatic.CheckGetTranslation("PolinjataSeZadolzitelni");
        /// <summary>
        /// Only a label for the view; this class never compares Password with SubmitPassword.
        /// </summary>
        public string ErrorDifferentPasswords => TranslationsStatic.CheckGetTranslation("regLozinkiteNeSeidenticni");
        public string ErrorValidenEmail => TranslationsStatic.CheckGetTranslation("ValidacijaEmail");
        public string DrzavaText => TranslationsStatic.CheckGetTranslation("regDrzava");
        public string GradText => TranslationsStatic.CheckGetTranslation("regGrad");
        public string EpostaText => TranslationsStatic.CheckGetTranslation("regEmail");
        public string LicnaKartaText => TranslationsStatic.CheckGetTranslation("regLicnaKarta");
        public string LozinkaText => TranslationsStatic.CheckGetTranslation("regLozinka");
        public string MobTelefonText => TranslationsStatic.CheckGetTranslation("regMobilenTelefon");
        public string PostenskiBrojText => TranslationsStatic.CheckGetTranslation("regPostenskiBroj");
        public string MaticenBrojText => TranslationsStatic.CheckGetTranslation("SSN");
        public string ImeText => TranslationsStatic.CheckGetTranslation("FirstName");
        public string PrezimeText => TranslationsStatic.CheckGetTranslation("LastName");
        public string TitulaText => TranslationsStatic.CheckGetTranslation("regTitula");
        public string AdresaText => TranslationsStatic.CheckGetTranslation("regUlica");
        public string KorisnickoImeText => TranslationsStatic.CheckGetTranslation("LMKorisnickoIme");
        public string LokacijaZaDostavaText => TranslationsStatic.CheckGetTranslation("SelectCardToDelivery");
        public string PotvrdaLozinkaText => TranslationsStatic.CheckGetTranslation("EPPotvrdiLozinka");
        public string RodendenText => TranslationsStatic.CheckGetTranslation("EPDatumNaRagjanje");
        public string SozdadiKorisnikText => TranslationsStatic.CheckGetTranslation("regSozdadiKorisni");
        public string GospodinText => TranslationsStatic.CheckGetTranslation("EP_G_din");
        public string GospogaText => TranslationsStatic.CheckGetTranslation("EP_G_gjica");
        /// <summary>
        /// Unlike the labels above, this one notifies, so a view can hide or show casino-only
        /// inputs when it is set.
        /// </summary>
        public bool IsCasinoEnabled { get => _isCasinoEnabled; set => SetProperty(ref _isCasinoEnabled, value); }


        /// <summary>
        /// Plain auto-properties filled in the constructor; replacing either list later does not
        /// notify bound controls.
        /// </summary>
        public List<Country> CountriesList { get; set; }
        public List<City> CitiesDeliveryList { get; set; }
    
        public Command AddItemCommand { get; set; }
        /// <summary>
        /// Sent to the server as RegisterModel.Title; it starts as "0" and raises no change
        /// notification.
        /// </summary>
        public string Gender { get; set; } = "0";

        string firstName;
        string surname;
        string email;
        string username;
        string password;
        string submitPassword;
        /// <summary>
        /// Kept as a string and passed to RegisterModel unchanged, with no parsing or range check
        /// here.
        /// </summary>
        string dateOfBirth;
        string country;
        string city;
        string address;
        string phone;
        string idcNumber;
        string personalNumber;
        string postalCode;
        /// <summary>
        /// Two independent flags; the code here does not keep them opposite, and both are sent
        /// exactly as set when casino mode is on.
        /// </summary>
        bool _isPublicOfficial;
        bool _isNotPublicOfficial;
        bool _potvrdaZaNad18godini;
        bool _soglasnostZaLicniPodatoci;
        string lokacijaZaDostava;

        /// <summary>
        /// FirstName and Surname go to RegisterModel's Name and SureName fields.
        /// </summary>
        public string FirstName
        {
            get => firstName;
            set => SetProperty(ref firstName, value);
        }

        public string Surname
        {
            get => surname;
            set => SetProperty(ref surname, value);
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
        /// <summary>
        /// Sent as ConfirmPassword; any match against Password has to happen outside this class.
        /// </summary>
        public string SubmitPassword
        {
            get => submitPassword;
            set => SetProperty(ref submitPassword, value);
        }

        public string DateOfBirth
        {
            get => dateOfBirth;
            set => SetProperty(ref dateOfBirth, value);
        }

        /// <summary>
        /// Holds the display text only; the numeric id sent as countryId comes from CountryId,
        /// which only ExecuteSetCountryAndCountryID sets, so assigning Country alone leaves
        /// CountryId as it was.
        /// </summary>
        public string Country {
            get => country;
            set => SetProperty(ref country, value);
        }

        /// <summary>
        /// CityToDelivery, CityID and CountryId have private setters and change only through the
        /// two handlers below.
        /// </summary>
        public string CityToDelivery { get; private set; }
        public string CityID { get; private set; }

        public string CountryId { get; private set; }

        /// <summary>
        /// Looks up the exact, case-sensitive display text in CountriesList: "Croatia (Hrvatska)"
        /// gives CountryId "61". Text not in the list makes FirstOrDefault return null and reading
        /// Key throws NullReferenceException after Country has already been assigned.
        /// </summary>
        internal void ExecuteSetCountryAndCountryID(string countryText)
        {
            Country = countryText;
            CountryId = CountriesList.FirstOrDefault(x => x.Value == countryText).Key.ToString();
        }
        /// <summary>
        /// Same lookup against CitiesDeliveryList: "BOR 2" gives CityID "59". The list must be
        /// filled, which happens only for language ID "4", and the text must match a Value exactly,
        /// or the call throws; CityToDelivery is assigned first, so it keeps the text even when the
        /// lookup fails.
        /// </summary>
        internal void ExecuteSetCityID(string cityText)
        {
            CityToDelivery = cityText;
            CityID = CitiesDeliveryList.FirstOrDefault(x => x.Value == cityText).Key.ToString();
        }

        /// <summary>
        /// Free-text city sent as RegisterModel.City; it is separate from the delivery city, which
        /// goes out as SelectCardToDelivery from CityID.
        /// </summary>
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

        /// <summary>
        /// IdcNumber is sent as IdNumber and PersonalNumber as Embg.
        /// </summary>
        public string IdcNumber
        {
            get => idcNumber;
            set => SetProperty(ref idcNumber, value);
        }

        public string PersonalNumber
        {
            get => personalNumber;
            set => SetProperty(ref personalNumber, value);
        }
        public string PostalCode
        {
            get => postalCode;
            set => SetProperty(ref postalCode, value);
        }
        public bool IsPublicOfficial
        {
            get => _isPublicOfficial;
            set => SetProperty(ref _isPublicOfficial, value);
        }
        public bool IsNotPublicOfficial
        {
            get => _isNotPublicOfficial;
            set => SetProperty(ref _isNotPublicOfficial, value);
        }
        /// <summary>
        /// Both consent flags are sent on every submission, whether or not casino mode is on.
        /// </summary>
        public bool PotvrdaZaNad18godini
        {
            get => _potvrdaZaNad18godini;
            set => SetProperty(ref _potvrdaZaNad18godini, value);
        }
        public bool SoglasnostZaLicniPodatoci
        {
            get => _soglasnostZaLicniPodatoci;
            set => SetProperty(ref _soglasnostZaLicniPodatoci, value);
        }
        /// <summary>
        /// Not copied into RegisterModel; the delivery choice reaches the server only through
        /// CityID.
        /// </summary>
        public string LokacijaZaDostava
        {
            get => lokacijaZaDostava;
            set => SetProperty(ref lokacijaZaDostava, value);
        }

        /// <summary>
        /// Computed from the clock on every read; the setter discards any value, so bindings cannot
        /// change it.
        /// </summary>
        public DateTime Today18 { get => DateTime.Now.AddYears(-18); set { } }

        /// <summary>
        /// Builds a new list on each call; the Values are the exact strings
        /// ExecuteSetCountryAndCountryID compares against, so changing one changes what callers
        /// must pass.
        /// </summary>
        public List<Country> GetCountries()
        {
            return new List<Country>()
                {
                    new Country()
                    {   
                        Key = 29,
                        Value = "Bosnia & Herzegovina (Bosna i Hercegovina)"
                    },
                    new Country()
                    {
                        Key = 36,
                        Value = "Bulgaria (България)"
                    },
                    new Country()
                    {
                        Key = 153,
                        Value = "Montenegro (Crna Gora)"
                    },
                    new Country()
                    {
                        Key = 61,
                        Value = "Croatia (Hrvatska)"
                    },
                    new Country()
                    {
                        Key = 136,
                        Value = "Macedonia (Република Македонија)"
                    },
                    new Country()
                    {
                        Key = 195,
                        Value = "Serbia (Србија)"
                    },
                };
        }
        /// <summary>
        /// Returns a new six-entry list keyed 1 to 6 on each call.
        /// </summary>
        public List<City> GetCities()
        {
            return new List<City>()
                {
                    new City()
                    {
                        Key = 1,
                        Value = "Skopje"
                    },
                    new City()
                    {
                        Key = 2,
                        Value = "Ohrid"
                    },
                    new City()
                    {
                        Key = 3,
                        Value = "Struga"
                    },
                    new City()
                    {
                        Key = 4,
                        Value = "Tetovo"
                    },
                    new City()
                    {
                        Key = 5,
                        Value = "Kumanovo"
                    },
                    new City()
                    {
                        Key = 6,
                        Value = "Strumica"
                    }
                };
        }
        
        /// <summary>
        /// Builds a new list on each call, in the order written rather than sorted by key. Keys
        /// repeat: 66 and 68 each appear under two names, so the mapping is reliable only from name
        /// to key, which is the direction ExecuteSetCityID uses.
        /// </summary>
        public List<City> GetCitiesSr()
        {
            return new List<City>() 
            {
                new City()
                {
                    Key = 28,
                    Value = "ALEKSINAC"
                },
                new City()
                {
                    Key = 9,
                    Value = "ARILJE"
                },
                new City()
                {
                    Key = 18,
                    Value = "BAJINA BASTA"
                },
                new City()
                {
                    Key = 41,
                    Value = "BOR"
                },
                new City()
                {
                    Key = 59,
                    Value = "BOR 2"
                },
                new City()
                {
                    Key = 2,
                    Value = "CACAK 1"
                },
                new City()
                {
                    Key = 3,
                    Value = "CACAK 2"
                },
                new City()
                {
                    Key = 52,
                    Value = "CACAK 4"
                },
                new City()
                {
                    Key = 57,
                    Value = "CACAK 5"
                },
                new City()
                {
                    Key = 63,
                    Value = "CACAK 6"
                },
                new City()
                {
                    Key = 64,
                    Value = "CACAK 7"
                },
                new City()
                {
                    Key = 67,
                    Value = "CACAK 8"
                },
                new City()
                {
                    Key = 70,
                    Value = "CACAK 9"
                },
                new City()
                {
                    Key = 35,
                    Value = "G.MILANOVAC"
                },
                new City()
                {
                    Key = 5,
                    Value = "GUCA"
                },
                new City()
                {
                    Key = 7,
                    Value = "IVANJICA 1"
                },
                new City()
                {
                    Key = 48,
                    Value = "IVANJICA 2"
                },
                new City()
                {
                    Key = 8,
                    Value = "IVANJICA 3"
                },
                new City()
                {
                    Key = 39,
                    Value = "JAGODINA"
                },
                new City()
                {
                    Key = 53,
                    Value = "JAGODINA 2"
                },
                new City()
                {
                    Key = 83,
                    Value = "JAGODINA 3"
                },
                new City()
                {
                    Key = 29,
                    Value = "KNJAZEVAC"
                },
                new City()
                {
                    Key = 60,
                    Value = "KNJAZEVAC 2"
                },
                new City()
                {
                    Key = 16,
                    Value = "KOSJERIC"
                },
                new City()
                {
                    Key = 36,
                    Value = "KRAGUJEVAC 1"
                },
                new City()
                {
                    Key = 37,
                    Value = "KRAGUJEVAC 2"
                },
                new City()
                {
                    Key = 47,
                    Value = "KRAGUJEVAC 3"
                },
                new City()
                {
                    Key = 66,
                    Value = "KRAGUJEVAC 4"
                },
                new City()
                {
                    Key = 68,
                    Value = "KRAGUJEVAC 5"
                },
                new City()
                {
                    Key = 78,
                    Value = "KRAGUJEVAC 6"
                },
                new City()
                {
                    Key = 79,
                    Value = "KRAGUJEVAC 7"
                },
                new City()
                {
                    Key = 84,
                    Value = "KRAGUJEVAC 8"
                },
                new City()
                {
                    Key = 10,
                    Value = "KRALJEVO 1"
                },
                new City()
                {
                    Key = 11,
                    Value = "KRALJEVO 2"
                },
                new City()
                {
                    Key = 45,
                    Value = "KRALJEVO 3"
                },
                new City()
                {
                    Key = 66,
                    Value = "KRALJEVO 4"
                },
                new City()
                {
                    Key = 68,
                    Value = "KRALJEVO 5"
                },
                new City()
                {
                    Key = 77,
                    Value = "KRALJEVO 6"
                },
                new City()
                {
                    Key = 80,
                    Value = "KRALJEVO 7"
                },
                new City()
                {
                    Key = 25,
                    Value = "KRUPANJ"
                },
                new City()
                {
                    Key = 54,
                    Value = "LJESKOVAC 1"
                },
                new City()
                {
                    Key = 55,
                    Value = "LJESKOVAC 2"
                },
                new City()
                {
                    Key = 61,
                    Value = "LJESKOVAC 3"
                },
                new City()
                {
                    Key = 26,
                    Value = "LIPNICKI SOR"
                },
                new City()
                {
                    Key = 34,
                    Value = "LJIG"
                },
                new City()
                {
                    Key = 24,
                    Value = "LJUBOVIJA"
                },
                new City()
                {
                    Key = 58,
                    Value = "LOZNICA 1"
                },
                new City()
                {
                    Key = 73,
                    Value = "LOZNICA 2"
                },
                new City()
                {
                    Key = 74,
                    Value = "LOZNICA 3"
                },
                new City()
                {
                    Key = 6,
                    Value = "LUCANI"
                },
                new City()
                {
                    Key = 22,
                    Value = "MALI ZVORNIK"
                },
                new City()
                {
                    Key = 21,
                    Value = "OSECINA"
                },
                new City()
                {
                    Key = 75,
                    Value = "PARACIN 1"
                },
                new City()
                {
                    Key = 17,
                    Value = "POZEGA"
                },
                new City()
                {
                    Key = 19,
                    Value = "PRIBOJ"
                },
                new City()
                {
                    Key = 27,
                    Value = "PROKUPLJE"
                },
                new City()
                {
                    Key = 40,
                    Value = "PROKUPLJE 2"
                },
                new City()
                {
                    Key = 14,
                    Value = "RASKA"
                },
                new City()
                {
                    Key = 31,
                    Value = "SVILAJNAC"
                },
                new City()
                {
                    Key = 12,
                    Value = "TRSTENIK"
                },
                new City()
                {
                    Key = 15,
                    Value = "UZICE"
                },
                new City()
                {
                    Key = 69,
                    Value = "UZICE 2"
                },
                new City()
                {
                    Key = 20,
                    Value = "VALJEVO"
                },
                new City()
                {
                    Key = 38,
                    Value = "VALJEVO 2"
                },
                new City()
                {
                    Key = 51,
                    Value = "VALJEVO 3"
                },
                new City()
                {
                    Key = 62,
                    Value = "VALJEVO 4"
                },
                new City()
                {
                    Key = 72,
                    Value = "VALJEVO 5"
                },
                new City()
                {
                    Key = 32,
                    Value = "VELIKA PLANA 1"
                },
                new City()
                {
                    Key = 33,
                    Value = "VELIKA PLANA 2"
                },
                new City()
                {
                    Key = 56,
                    Value = "VRANJE 1"
                },
                new City()
                {
                    Key = 65,
                    Value = "VRANJE 2"
                },
                new City()
                {
                    Key = 71,
                    Value = "VRANJE 3"
                },
                new City()
                {
                    Key = 30,
                    Value = "ZAJECAR"
                },
                new City()
                {
                    Key = 44,
                    Value = "ZAJECAR 2"
                },
                new City()
                {
                    Key = 49,
                    Value = "ZAJECAR 3"
                },
                new City()
                {
                    Key = -500,
                    Value = "Kucna adresа"
                }
            };
        }

    /// <summary>
    /// Returns the server's reply, or "0" when a submission is already running or anything throws;
    /// the caller gets the same "0" in both cases.
    /// </summary>
    public async Task<string> ExecuteAddItemCommand()
    {
        // Re-entry guard: a second call while IsBusy is true returns "0" at once, sends nothing
        // and leaves IsBusy as it is.
        if (IsBusy)
            return "0";
        IsBusy = true;
        try
        {
            // ToString on PersonalNumber, PostalCode and Phone throws NullReferenceException when
            // the field was never filled; the catch below turns that into "0" before any request
            // is sent. CaptchaInput and the newsletter flag are always sent as null and false.
            var newItem = new RegisterModel
            {
                Username = this.Username,
                Email = this.Email,
                Name = FirstName,
                SureName = Surname,
                Address = Address,
                City = this.City,
                Country = this.Country,
                countryId = this.CountryId, 
                DateOfBirth = this.DateOfBirth,
                IdNumber = IdcNumber,
                Embg = this.PersonalNumber.ToString(),
                PostalCode = this.PostalCode.ToString(),
                Password = this.Password,
                ConfirmPassword = this.SubmitPassword,
                PhoneNumber=this.Phone.ToString(),
                PotvrdaZaNad18godini = this.PotvrdaZaNad18godini,
                SoglasnostZaLicniPodatoci = this.SoglasnostZaLicniPodatoci,
                CaptchaInput = null,
                SubscribedToNewsLetter = false,
                Title = this.Gender
            };
            // Reads App.IsCasinoEnabled, not this class's property; when it is off, the official
            // flags and delivery city are not set on the model here, and CityID is null if no
            // delivery city was chosen.
            if (App.IsCasinoEnabled)
            {
                newItem.IsPublicOfficial = this.IsPublicOfficial;
                newItem.IsNotPublicOfficial = this.IsNotPublicOfficial;
                newItem.SelectCardToDelivery = this.CityID;
            }
            // Any exception from SignUp, or from the Login below, is caught and reported as "0".
            string reply=await DataStore.SignUp(newItem);
            // Exact, case-sensitive comparison with the server's success text; any other reply
            // skips the login and is returned unchanged.
            if (reply== "Uspesno kreiran user")
            {
                // Logs in with the credentials just registered; the Login result is not checked,
                // and the sign-up reply is returned either way.
                await DataStoreLogin.Login(this.Username, this.Password);
            }

            return reply;
        }
           catch (Exception)
            {
                // Every exception collapses to "0" and its message is dropped.
                return "0";
            }
            finally
            {
                // Runs on every path after IsBusy was set, so a failure does not leave the form
                // locked.
                IsBusy = false;
            }
    }
        /// <summary>
        /// Assigns through the DateOfBirth property so the change is notified like a binding write;
        /// the string is stored as given, with no format check.
        /// </summary>
        public void SetDateOfBirth(string dob)
        {
            DateOfBirth = dob;
        }
    public ICommand SignUpCommand
    {
        get
        {
            return new Command(async () =>
            {
            });
        }
    }
    }
}
