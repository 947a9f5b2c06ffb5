/*
 * Starts the app. The constructor loads theme settings, with environment variables taking
 * precedence over XAML resources, and registers the data stores with DependencyService. It then
 * opens the local database file, creates the broker and live services, and blocks on StartUp
 * before it builds the shell. StartUp starts the stopwatch only after translations load. A
 * five-second device timer turns the running stopwatch into MessagingCenter ticks. Almost all
 * state sits in public static fields, so any page can read or change it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Mobile.Data;
using Mobile.Models;
using Mobile.Services;
using Mobile.Views;
using MobileCommon;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>MessagingCenter name of the poll tick; the timer sends "asd", the live service "0" and "1".</summary>
        public const string STOPWATCH_CALL = "stopwatchCall";

        // Settings: the theme's keys, each overridden by an environment variable of the same name.
        public static string APIBackendUrl, APIV2Url, LiveAllMatchesApi, LiveDetailsMatchApi, RegistrationApi, RedirectUrlToKlub;
        public static string Language, LanguageID, CompanyName, ClubName, Country, ThemePrefix;
        public static string LivescoreApi, LiveOddsByPairsApi, ConnectivityProbeUrl, CardGatewayUrl;
        /// <summary>
        /// Each flag is off unless its setting parses as true (see Switch).
        /// </summary>
        public static bool IsOnlineBettingEnabled, IsFreeBetEnabled, IsCasinoEnabled, IsUserBanEnabled;
        /// <summary>
        /// LoadSettings reads these colours once; Tipovi builds its selected and unselected button
        /// looks from them.
        /// </summary>
        public static Color WhiteBG, OddButton, OddButtonText, OddButtonSelected, OddButtonSelectedText, OddButtonSelectedBorder;
        public static string Img_PopularTrending, Img_SoccerBall;

        /// <summary>
        /// Read fresh on every access. Only full internet access counts, so constrained (captive
        /// portal) or local-only access reads as offline.
        /// </summary>
        public static bool IsOnline => Connectivity.NetworkAccess == NetworkAccess.Internet;
        /// <summary>
        /// isSuccessStartup holds the last GetTranslations result from StartUp and stays false
        /// until a call succeeds.
        /// </summary>
        public static bool isSuccessStartup, IsLoggedUser, IsVouchersMoreThenOne;
        public static bool firstRunMaster = true, firstRunStartPage;
        public static bool PrifakjamPogolemiKvoti, PrifakjamPromenetiKvoti;
        public static int SLID, SPLIDLIvescore, SelectedSportMaster = -2, SelectedSportLiveMatch, SelectedPaymentMethod, unreadMessegaes;
        public static string LASTRVV;

        /// <summary>
        /// Starts as an empty user rather than null, so reads made before login see default values.
        /// </summary>
        public static Bo2User CurrentUser = new Bo2User();
        public static Postavki postavki;
        public static Dictionary<string, string> Trans;
        public static TranslationsResult TransResult;
        public static BetO2CurrencyFormater bo2Formater = new BetO2CurrencyFormater();

        public static MobileDataBase database;
        /// <summary>
        /// The property wraps the same field, so assigning either Database or database changes
        /// both.
        /// </summary>
        public static MobileDataBase Database { get => database; set => database = value; }
        public static DataBroker Broker;
        public static LiveMatchesBySportService LiveService;
        public static LiveOddsByPairsService LiveOddsService;
        public static LiveMatchDetailsService LivePairMatchDetailsService;
        /// <summary>Runs while the app polls; the timer sends STOPWATCH_CALL only while it runs.</summary>
        public static Stopwatch stopWatch = new Stopwatch();

        /// <summary>
        /// Resolved once, when App's static fields are initialised; null when neither zone id is
        /// known on the device.
        /// </summary>
        static readonly TimeZoneInfo mkZone = FindMkZone();

        public App()
        {
            // Must run before LoadSettings, because it loads the XAML resources that Setting and
            // Colour read.
            InitializeComponent();
            LoadSettings();

            // Registered before StartUp, which fetches IDataTranslationsStore from
            // DependencyService. Some classes back several interfaces, for example ParoviDataStore
            // three and UserDataStore five.
            DependencyService.Register<IDataStoreLogin, AuthDateStore>();
            DependencyService.Register<IDataStoreBonuses, BonusDataStore>();
            DependencyService.Register<IDataCasino, CasinoDataStore>();
            DependencyService.Register<IDataCheckStatusTicket, BetslipCheckStatusDataStore>();
            DependencyService.Register<IDataStoreDeposit<bool>, DepositDataStore>();
            DependencyService.Register<IDataTranslationsStore, InitialSettingsDataStore>();
            DependencyService.Register<IDataStoreGetListByIDLigi<Liga>, LeagueDataStore>();
            DependencyService.Register<IDataStoreMatchdetails<Par>, MatchDetailsDataStore>();
            DependencyService.Register<IDataStoreLivescores, LivescoreDataStore>();
            DependencyService.Register<IDataStoreSetPostavki<Voucher>, VauceriDateStore>();
            DependencyService.Register<IDataSportovi<Sport>, SportoviDataStore>();
            DependencyService.Register<IDataStoreGetListByIDSport<Pair>, ParoviDataStore>();
            DependencyService.Register<IDataStoreGetListByID<Pair>, ParoviDataStore>();
            DependencyService.Register<IDataGetAllPromoted<Pair>, ParoviDataStore>();
            DependencyService.Register<IDataStoreCalculateUpload, TiketDataStore>();
            DependencyService.Register<IDataStoreGetTiketTiketParoviTmpl, TiketDataStore>();
            DependencyService.Register<IDataStoreMyBets<MyBet>, MyBetsDataStore>();
            DependencyService.Register<IDataStoreTicketDetails, MyBetsDataStore>();
            DependencyService.Register<IDataStoreUserMesseges, UserDataStore>();
            DependencyService.Register<IDataStoreSetPostavkiUser<UserDetails>, UserDataStore>();
            DependencyService.Register<IDataStoreSignUp<RegisterModel>, UserDataStore>();
            DependencyService.Register<IDataUserBans, UserDataStore>();
            DependencyService.Register<IDataSocialNetwork, UserDataStore>();

            // The file name is fixed, so each launch reopens the same file in the app's data
            // directory.
            database = new MobileDataBase(Path.Combine(FileSystem.AppDataDirectory, "MobileLocaleDb.db3"));
            Broker = new DataBroker();
            LiveService = new LiveMatchesBySportService();
            LiveOddsService = new LiveOddsByPairsService();
            LivePairMatchDetailsService = new LiveMatchDetailsService();

            // Blocks the constructor until StartUp finishes, so translations and settings are
            // loaded (or have failed) before the ticket object and the shell are built. Task.Run
            // lets StartUp's awaits continue on the thread pool while this thread waits.
            Task.Run(StartUp).Wait();
            ViewModels.TicketSelectedDataViewModel.InitializeTicketStaticObject();
            // The callback returns true, so it repeats every 5 seconds for the app's lifetime.
            // Until a StartUp call succeeds the stopwatch is stopped and nothing is sent.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                if (stopWatch.IsRunning)
                    MessagingCenter.Send("asd", STOPWATCH_CALL);
                return true;
            });

            MainPage = new AppShell();
        }

        /// <summary>Translations, betting settings and the currency format; polling starts once they are in. The no-internet page's retry runs it too.</summary>
        public static async Task StartUp()
        {
            var settings = DependencyService.Get<IDataTranslationsStore>();
            // On failure StartUp stops here. No initial settings or formatter are loaded and the
            // stopwatch stays stopped, so no poll ticks arrive until a later call succeeds.
            isSuccessStartup = await settings.GetTranslations();
            if (!isSuccessStartup)
                return;
            await settings.SetInitialSettings();
            // A failure while loading the currency formatter is swallowed, so polling still
            // starts.
            try
            {
                await settings.GetBetO2Formater();
            }
            catch (Exception)
            {
            }
            // Start on a running Stopwatch has no effect, so a second StartUp from the retry page
            // does not reset it.
            stopWatch.Start();
        }

        /// <summary>
        /// async void because the override returns void; it only awaits the version check.
        /// </summary>
        protected override async void OnStart()
        {
            await CheckVersion();
        }

        /// <summary>Opens the update popup when the server offers a newer version; at start and after the no-internet page's retry.</summary>
        public static async Task CheckVersion()
        {
            var check = await new AppVersionProvider().IsNewReleaseAvailable();
            if (check.IsNewRelease)
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new ContentViews.UpdatePopup(check.VersionInfo));
        }

        /// <summary>Now in Macedonian local time, the clock of the offer.</summary>
        public static DateTime MkTIme()
        {
            // With Europe/Skopje found, 12:00 UTC gives 14:00 in July and 13:00 in January.
            // Without a zone it falls back to device local time.
            return mkZone == null ? DateTime.Now : TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, mkZone);
        }

        static TimeZoneInfo FindMkZone()
        {
            // The IANA id is tried first, then the Windows id. FindSystemTimeZoneById throws for
            // an unknown id, so each failure just moves on to the next.
            foreach (var id in new[] { "Europe/Skopje", "Central European Standard Time" })
            {
                try { return TimeZoneInfo.FindSystemTimeZoneById(id); }
                catch (Exception) { }
            }
            return null;
        }

        static string Setting(string key, string fallback = null)
        {
            // Lookup order is environment variable, then app resource, then fallback. A resource
            // present with a null value returns null, not the fallback. LivescoreApi with neither
            // source set returns its default.
            var value = Environment.GetEnvironmentVariable(key);
            if (value != null)
                return value;
            return Current.Resources.TryGetValue(key, out object res) ? res?.ToString() : fallback;
        }

        /// <summary>
        /// True only when the setting parses as a bool and is true, with "true" matched
        /// case-insensitively. A missing value, an empty string or "1" all give false.
        /// </summary>
        static bool Switch(string key) => bool.TryParse(Setting(key), out bool on) && on;

        /// <summary>
        /// There is no environment override and no fallback, so the key must exist in the resources
        /// as a Color or this throws.
        /// </summary>
        static Color Colour(string key) => (Color)Current.Resources[key];

        void LoadSettings()
        {
            APIBackendUrl = Setting("APIBackendUrl");
            APIV2Url = Setting("APIV2URL");
            LiveAllMatchesApi = Setting("LiveAllMatchesApi");
            LiveDetailsMatchApi = Setting("LiveDetailsMatchApi");
            RegistrationApi = Setting("RegistrationApi");
            RedirectUrlToKlub = Setting("RedirectUrlToKlub");
            Language = Setting("Language");
            LanguageID = Setting("LanguageID");
            CompanyName = Setting("ComapanyName");
            ClubName = Setting("ClubName");
            Country = Setting("Country");
            ThemePrefix = Setting("ThemePrefix");
            // These four settings have defaults, used when neither an environment variable nor a
            // resource supplies a value.
            LivescoreApi = Setting("LivescoreApi", "https://dapi.example");
            LiveOddsByPairsApi = Setting("LiveOddsByPairsApi", "https://liveapi.oddsfeed.example");
            ConnectivityProbeUrl = Setting("ConnectivityProbeUrl", "https://api.sportsbook.example");
            CardGatewayUrl = Setting("CardGatewayUrl", "https://bib.eway2pay.com/fim/est3Dgate");
            IsOnlineBettingEnabled = Switch("IsOnlineBettingEnabled");
            IsFreeBetEnabled = Switch("IsFreeBetEnabled");
            IsCasinoEnabled = Switch("IsCasinoEnabled");
            IsUserBanEnabled = Switch("IsUserBanEnabled");
            WhiteBG = Colour("WhiteBG");
            OddButton = Colour("OddButton");
            OddButtonText = Colour("OddButtonText");
            OddButtonSelected = Colour("OddButtonSelected");
            OddButtonSelectedText = Colour("OddButtonSelectedText");
            OddButtonSelectedBorder = Colour("OddButtonSelectedBorder");
            Img_PopularTrending = Setting("Img_PopularTrending");
            Img_SoccerBall = Setting("Img_SoccerBall");
        }
    }
}
