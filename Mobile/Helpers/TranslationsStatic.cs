/*
 * Exposes localized UI text as static properties that look up the shared App.Trans dictionary.
 * Every property except SlClub goes through CheckGetTranslation, directly or through another
 * property. CheckGetTranslation returns the stored text, or a four-dash placeholder when the
 * dictionary is null or lacks the key. Nothing is cached: each read does a fresh lookup, so
 * replacing or refilling App.Trans changes what the next read returns without touching this class.
 * Some properties uppercase or join lookups, Zacuvaj picks its key by App.LanguageID, and
 * GetCitiesSr returns a fixed City list that does not depend on translations.
 */
using Mobile.ViewModels;
using System;
using System.Collections.Generic;

namespace Mobile.Helpers
{
    /// <summary>
    /// Keeps no state of its own; every result depends on App.Trans at read time, plus
    /// App.LanguageID for Zacuvaj and App.CompanyName for SlClub.
    /// </summary>
    public static class TranslationsStatic
    {
        /// <summary>
        /// The property name never takes part in the lookup, only the key string passed here, so
        /// Telefon reads the "Phone" entry and MaticenBroj reads "SSN".
        /// </summary>
        public static string CheckGetTranslation(string translationKey)
        {
            // The null test has to come first so that reads made while App.Trans is still null
            // return the placeholder instead of throwing. The key test and the indexer are two
            // separate lookups, so a missing key returns "----" and never reaches the indexer.
            if (App.Trans != null && App.Trans.ContainsKey(translationKey))
                return App.Trans[translationKey];
            else return "----";
        }
        /// <summary>
        /// The expression-bodied, block-bodied and get-only forms used below all behave the same:
        /// each read performs its own lookup with no caching.
        /// </summary>
        public static string WelcomeTrans => CheckGetTranslation("Mobile.Welcome");
        public static string UserNameTrans => CheckGetTranslation("Mobile.UserName");
        public static string PasswordTrans => CheckGetTranslation("Mobile.Password");
        public static string LoginFailed => CheckGetTranslation("Mobile.LoginFailed");
        public static string ForgotPasswordTrans => CheckGetTranslation("Mobile.ForgotPassword");
        /// <summary>
        /// Keys follow no single prefix scheme: some carry "Mobile.", others are bare or use other
        /// prefixes. When adding an entry, copy the dictionary key exactly.
        /// </summary>
        public static string LoadingTrans => CheckGetTranslation("Loading");
        public static string LMRegistrirajSe => CheckGetTranslation("LMRegistrirajSe");
        /// <summary>
        /// Denes, Utre, Vcera and the weekday properties read keys equal to their own names;
        /// further down, key and property name often differ.
        /// </summary>
        public static string Denes { get { return CheckGetTranslation("Denes"); } }
        public static string Utre { get { return CheckGetTranslation("Utre"); } }
        public static string Vcera { get { return CheckGetTranslation("Vcera"); } }
        public static string Monday { get { return CheckGetTranslation("Monday"); } }
        public static string Tuesday { get { return CheckGetTranslation("Tuesday"); } }
        public static string Wednesday { get { return CheckGetTranslation("Wednesday"); } }
        public static string Thursday { get { return CheckGetTranslation("Thursday"); } }
        public static string Friday { get { return CheckGetTranslation("Friday"); } }
        public static string Saturday { get { return CheckGetTranslation("Saturday"); } }
        public static string Sunday { get { return CheckGetTranslation("Sunday"); } }
        public static string Casa { get { return CheckGetTranslation("Casa"); } }
        public static string OBThreeWay { get { return CheckGetTranslation("OBThreeWay"); } }
        public static string Najigrani { get { return CheckGetTranslation("Najigrani"); } }
        public static string PopularniLigi { get { return CheckGetTranslation("PopularniLigi"); } }
        /// <summary>
        /// MTPoeni is also the second half of GamesPoints and SetsPoints, so changing its key
        /// changes those combined labels too.
        /// </summary>
        public static string MTPoeni { get { return CheckGetTranslation("MTPoeni"); } }
        public static string Goals => CheckGetTranslation("sportGoals");
        public static string Games => CheckGetTranslation("sportTGames");
        public static string Sets => CheckGetTranslation("RZ_Sets");
        public static string PrvSet => CheckGetTranslation("OIgraPrvSet");
        /// <summary>
        /// Joins two lookups with a slash. With App.Trans null the result is "----/----", and with
        /// only "sportTGames" missing it is "----/" followed by the points text.
        /// </summary>
        public static string GamesPoints => (Games + "/" + MTPoeni);
        public static string SetsPoints => (Sets + "/" + MTPoeni);
        public static string Teams { get => CheckGetTranslation("Teams"); }
        public static string Players { get => CheckGetTranslation("Players"); }
        public static string Innings { get => CheckGetTranslation("RZ_Innings"); }
        /// <summary>
        /// Shares the "rezStatusHT" key with Poluvreme further down, so both always return
        /// identical text.
        /// </summary>
        public static string Poluvreminja { get => CheckGetTranslation("rezStatusHT"); }
        public static string PrvaTretina { get => CheckGetTranslation("rezStatus1T"); }
        public static string PrvIning { get => CheckGetTranslation("rezPrvIning"); }
        public static string PrvoPoluvreme { get => CheckGetTranslation("rezStatus1H"); }
        /// <summary>
        /// NOV reads the same "msNOV" key but returns it uppercased.
        /// </summary>
        public static string NewTrans { get => CheckGetTranslation("msNOV"); }
        public static string WinningsTrans { get => CheckGetTranslation("msDOBITEN"); }
        /// <summary>
        /// StakeTrans and Deposit both read "OBPayment", so they always show the same text. Giving
        /// one of them its own wording needs a new key, not an edited dictionary entry.
        /// </summary>
        public static string StakeTrans { get => CheckGetTranslation("OBPayment"); }
        public static string CashoutTrans { get => CheckGetTranslation("Mobile.CashOut"); }
        public static string Pending { get => CheckGetTranslation("Pending"); }
        /// <summary>
        /// BetsTrans and BettingTrans share "homeOblozuvanje", and LiveBettingTrans and
        /// LiveBetTrans likewise share "homeOblozuvanjeZivo".
        /// </summary>
        public static string BetsTrans { get => CheckGetTranslation("homeOblozuvanje"); }
        public static string LostTrans { get => CheckGetTranslation("msPROMASEN"); }
        public static string WinningsTicket { get => CheckGetTranslation("OBTiket_Winnings"); }
        public static string VouchersTrans { get => CheckGetTranslation("MTVauceri"); }
        public static string BettingTrans { get => CheckGetTranslation("homeOblozuvanje"); }
        public static string LiveBettingTrans { get => CheckGetTranslation("homeOblozuvanjeZivo"); }
        public static string RezultatiTrans { get => CheckGetTranslation("homeRezultati"); }
        public static string LogoutTrans { get => CheckGetTranslation("OdlogirajSe"); }
        public static string LoginTrans { get => CheckGetTranslation("OBLogin"); }
        public static string CheckBetSlipStatusTrans { get => CheckGetTranslation("DefaultProveriTiket"); }
        public static string TiketTrans { get => CheckGetTranslation("OBSlip"); }
        /// <summary>
        /// TiketsTrans and BetSlipsTrans share "MSMoiTiketi". TempTicketsTrans, MyBetsTrans and
        /// PrivremeniTrans share "homePrivremeniTiketi", and only PrivremeniTrans uppercases it.
        /// </summary>
        public static string TiketsTrans { get => CheckGetTranslation("MSMoiTiketi"); }
        public static string TempTicketsTrans { get => CheckGetTranslation("homePrivremeniTiketi"); }
        public static string PetDoDvanaesetTrans { get => CheckGetTranslation("PetDoDvanaeset"); }
        public static string LiveBetTrans { get => CheckGetTranslation("homeOblozuvanjeZivo"); }
        public static string AmountTrans { get => CheckGetTranslation("MTIznos"); }
        public static string SuccessTrans { get => CheckGetTranslation("OBSuccess"); }
        public static string NoVouchersTrans { get => CheckGetTranslation("OB_NoVauchers"); }
        /// <summary>
        /// PosssibleWinnTrans and PossibleWinningsTrans read the same "OBPossibleWinnings" key and
        /// return the same string.
        /// </summary>
        public static string PosssibleWinnTrans { get => CheckGetTranslation("OBPossibleWinnings"); }
        public static string BetSlipsTrans { get => CheckGetTranslation("MSMoiTiketi"); }
        public static string PossibleWinningsTrans { get => CheckGetTranslation("OBPossibleWinnings"); }
        public static string SystemTrans { get => CheckGetTranslation("OBSystem"); }
        public static string BankerBetsTrans { get => CheckGetTranslation("MTFiks"); }
        public static string MTKvota => CheckGetTranslation("MTKvota");
        public static string OBBonus => CheckGetTranslation("OBBonus");
        public static string MinDobivka => CheckGetTranslation("MTMinDobivka");
        public static string MaxDobivka => CheckGetTranslation("MTMaksDobivka");
        public static string Kombinacii => CheckGetTranslation("Combinations");
        public static string MyBetsTrans { get => CheckGetTranslation("homePrivremeniTiketi"); }
        /// <summary>
        /// ToUpper runs on whatever the lookup returned. The "----" placeholder comes back
        /// unchanged. Casing follows the current culture's rules, so the same translation can
        /// uppercase differently from one device culture to another.
        /// </summary>
        public static string vsSiteUpper => CheckGetTranslation("vsSite").ToUpper();
        public static string vsSite => CheckGetTranslation("vsSite");
        /// <summary>
        /// Only the uppercase form of "RZ_League" is exposed, unlike vsSite, which is available in
        /// both forms above.
        /// </summary>
        public static string LeaugeTrans => CheckGetTranslation("RZ_League").ToUpper();
        public static string EndGameTrans => CheckGetTranslation("lbFEndGame");
        public static string NemaElementiZaPrikaz => CheckGetTranslation("Admin_NemaElementiZaPrikaz");
        public static string MojProfil => CheckGetTranslation("DetaliZaKorisnikot");
        public static string Deposit => CheckGetTranslation("OBPayment");
        public static string Withdrawal => CheckGetTranslation("MTIsplata");
        /// <summary>
        /// TobeConfirmed and ToBeConfirmed differ only in the case of one letter and read different
        /// keys: this one uppercases "TobeConfirmed", while ToBeConfirmed returns "msToBeConfirmed"
        /// as stored.
        /// </summary>
        public static string TobeConfirmed => CheckGetTranslation("TobeConfirmed").ToUpper();
        /// <summary>
        /// Cashout reads the "Cashout" key and uppercases it, while CashoutTrans reads
        /// "Mobile.CashOut" unchanged, so the two can show different words.
        /// </summary>
        public static string Cashout => CheckGetTranslation("Cashout").ToUpper();
        public static string STORNIRAN => CheckGetTranslation("msSTORNIRAN").ToUpper();
        public static string Rejected => CheckGetTranslation("msRejected").ToUpper();
        public static string NOV => CheckGetTranslation("msNOV").ToUpper();
        public static string PossibleWinMax => CheckGetTranslation("PossibleWinMax");
        public static string MakeDeposit => CheckGetTranslation("MakeDeposit");
        public static string VasTekovenBalans => CheckGetTranslation("VasTekovenBalans");
        public static string VnesiDepositSuma => CheckGetTranslation("VnesiDepositSuma");
        public static string Uplati => CheckGetTranslation("OBUplati");
        /// <summary>
        /// The registration field labels here mostly read "reg"-prefixed keys; Telefon,
        /// MaticenBroj, PostenskiBroj and DostavaZaKartica use keys with other names.
        /// </summary>
        public static string Ime => CheckGetTranslation("regIme");
        public static string Prezime => CheckGetTranslation("regPrezime");
        public static string Adresa => CheckGetTranslation("regUlica");
        public static string DatumNaRagjanje => CheckGetTranslation("regDatumaNaRagjanje");
        public static string Drzava => CheckGetTranslation("regDrzava");
        public static string Eposta => CheckGetTranslation("regEmail");
        public static string Grad => CheckGetTranslation("regGrad");
        public static string KorisnickoIme => CheckGetTranslation("regKorisnickoIme");
        public static string LicnaKarta => CheckGetTranslation("regLicnaKarta");
        public static string Telefon => CheckGetTranslation("Phone");
        public static string MaticenBroj => CheckGetTranslation("SSN");
        public static string PostenskiBroj => CheckGetTranslation("EPPostenskiBroj");
        public static string DostavaZaKartica => CheckGetTranslation("SelectCardToDelivery");
        public static string VneseteKorektnaSuma => CheckGetTranslation("OBEnterTheCorrectAmount");
        /// <summary>
        /// OBTheMinimumStakeIs and MinStakesTrans read the same key and return identical text.
        /// </summary>
        public static string OBTheMinimumStakeIs => CheckGetTranslation("OBTheMinimumStakeIs");
        public static string MaxStakeIs => CheckGetTranslation("TiketMaxUplata");
        public static string SaveSystemBeforeUpload => CheckGetTranslation("SaveSystemBeforeUpload");
        public static string ToBeConfirmed => CheckGetTranslation("msToBeConfirmed");
        public static string TicketPendingAuthMobileTemp => CheckGetTranslation("msTicketPendingAuthMobileTemp");
        public static string PlsSelectBetsTrans => CheckGetTranslation("VeMolimeIzbereteTipovi");
        public static string BetMethodTrans => CheckGetTranslation("BetMethod");
        /// <summary>
        /// PlaceBetTrans is the uppercased form of the same "OBUplati" entry that Uplati returns
        /// unchanged.
        /// </summary>
        public static string PlaceBetTrans => CheckGetTranslation("OBUplati").ToUpper();
        public static string OnlineTrans => CheckGetTranslation("Online").ToUpper();
        public static string AcceptOddsChangesTrans => CheckGetTranslation("OBApprove").ToUpper();
        public static string ErrorTrans => CheckGetTranslation("Error");
        public static string ChooseSystemTrans => CheckGetTranslation("ChooseSystem");
        public static string AtLeastOneTrans => CheckGetTranslation("OBChooseAtLeastOneGame");
        public static string MinStakesTrans => CheckGetTranslation("OBTheMinimumStakeIs");
        public static string PrivremeniTrans => CheckGetTranslation("homePrivremeniTiketi").ToUpper();
        /// <summary>
        /// VaucheriTrans is VouchersTrans in upper case, and SuccessPaid is SuccessTrans in upper
        /// case; each pair reads one key.
        /// </summary>
        public static string VaucheriTrans => CheckGetTranslation("MTVauceri").ToUpper();
        public static string SuccessPaid => CheckGetTranslation("OBSuccess").ToUpper();
        public static string PendingTicket => CheckGetTranslation("PendingTickets").ToUpper();
        public static string Inbox => CheckGetTranslation("Inbox").ToUpper();
        public static string Sent => CheckGetTranslation("Sent").ToUpper();
        public static string Send => CheckGetTranslation("Send").ToUpper();
        public static string Compose => CheckGetTranslation("Compose").ToUpper();
        public static string EnterMessage => CheckGetTranslation("Enter_Message");
        public static string Predmeti => CheckGetTranslation("Subject");
        public static string Text => CheckGetTranslation("Text");
        public static string Poraki => CheckGetTranslation("MTPoraki");
        /// <summary>
        /// The empty setter accepts assignments and discards them. The getter keeps reading
        /// App.Trans, so an assigned value is never returned. This holds for each property with set
        /// { } down to TiketSoVneseniotKodNePostoi.
        /// </summary>
        public static string NoInternet { get => CheckGetTranslation("NoConnection"); set { } }
        public static string MobileRefresh { get => CheckGetTranslation("MobileRefresh"); set { } }
        public static string Vtoropol { get => CheckGetTranslation("lbSHDetail"); set { } }
        /// <summary>
        /// Same "rezStatusHT" key as Poluvreminja; the setter is the only difference.
        /// </summary>
        public static string Poluvreme { get => CheckGetTranslation("rezStatusHT"); set { } }
        public static string Prodolzenie { get => CheckGetTranslation("lbEP_Detail"); set { } }
        public static string Cetvrtina { get => CheckGetTranslation("rezStatusQr"); set { } }
        public static string Tretina { get => CheckGetTranslation("rezStatusTr"); set { } }
        public static string Isplata { get => CheckGetTranslation("Payout"); set { } }
        /// <summary>
        /// Prefixes a fixed numeral to Casa, and the numeral itself is not translated. If the
        /// "Casa" key is missing, ThreeCasa returns "3 ----" and TwelveCasa returns "12 ----".
        /// </summary>
        public static string ThreeCasa { get => ("3 ") + Casa; set { } }
        public static string SixCasa { get => ("6 ") + Casa; set { } }
        public static string NineCasa { get => ("9 ") + Casa; set { } }
        public static string TwelveCasa { get => ("12 ") + Casa; set { } }
        public static string UspnoKreiranjeKorisnik { get => CheckGetTranslation("UspnoKreiranjeKorisnik"); set { } }
        public static string NemaPodatoci { get => CheckGetTranslation("EmptyDataText"); set { } }
        public static string TiketPrecekorenLimitNaSingl { get => CheckGetTranslation("TiketPrecekorenLimitNaSingl"); set { } }
        /// <summary>
        /// The key is a long sentence-like identifier and has to match the dictionary entry
        /// character for character, or the placeholder is shown.
        /// </summary>
        public static string TiketSoVneseniotKodNePostoi { get => CheckGetTranslation("ProveriTiketTheTicketWithThisPinDoesNotExistMakeSureThatYouHaveEnteredTheCorrectPin"); set { } }
        public static string Poraka => CheckGetTranslation("MTPoraka");
        public static string CodeTrans => CheckGetTranslation("OKod");
        public static string VneseteGoKodot => CheckGetTranslation("ProveriTiketEnterTheCodeFromPicture");
        public static string ObideteSePovtorno => CheckGetTranslation("OBTicketErrorPleaseTryAgain");
        public static string IzberiSistem => CheckGetTranslation("ChooseOptionInSystem");
        public static string Isprateno => CheckGetTranslation("Is_Shipped");
        /// <summary>
        /// Same "lbFEndGame" key as EndGameTrans, so both labels always match.
        /// </summary>
        public static string lbGameClose_Detail => CheckGetTranslation("lbFEndGame");
        public static string Momentni => CheckGetTranslation("Momentni").ToUpper();
        public static string lbQ1_END => CheckGetTranslation("lbQ1_END");
        public static string lbQ2_END => CheckGetTranslation("lbQ2_END");
        public static string lbQ3_END => CheckGetTranslation("lbQ3_END");
        public static string lbP1_END => CheckGetTranslation("lbP1_END");
        public static string lbP2_END => CheckGetTranslation("lbP2_END");
        public static string lbP3_END => CheckGetTranslation("lbP3_END");
        public static string DoubleChance => CheckGetTranslation("DoubleChance");
        public static string vaVkupnoGolovi => CheckGetTranslation("vaVkupnoGolovi");
        public static string Oblozuvanje_GG => CheckGetTranslation("Oblozuvanje_GG");
        public static string vaVkupnoPoeni => CheckGetTranslation("vaVkupnoPoeni");
        public static string lbQ1Detail => CheckGetTranslation("lbQ1Detail"); //Prv kvart
        public static string sportPointsORG => CheckGetTranslation("sportPointsORG");
        public static string HTMobileGroup => CheckGetTranslation("HTMobileGroup");
        public static string RZ_Thirds => CheckGetTranslation("RZ_Thirds"); //treta
        public static string Handicaps => CheckGetTranslation("Mobile.Handicaps");
        public static string FirstEightDigitPINTrans => CheckGetTranslation("Mobile.FirstEightDigitPIN");
        public static string AddSystemTrans => CheckGetTranslation("Mobile.AddSystem");
        public static string DeleteAllTrans => CheckGetTranslation("Mobile.DeleteAll");
        /// <summary>
        /// Uppercased, unlike the neighbouring "Mobile."-prefixed entries, which return text
        /// exactly as stored.
        /// </summary>
        public static string OfferByDateTrans => CheckGetTranslation("Mobile.OfferByDate").ToUpper();
        public static string IssuedOnTrans => CheckGetTranslation("Mobile.IssuedOn");
        public static string ValidUntillTrans => CheckGetTranslation("Mobile.ValidUntill");
        public static string Ticket_NotEnoughBalance => CheckGetTranslation("Ticket_NotEnoughBalance");
        public static string AktivacijaBonus => CheckGetTranslation("AktivacijaBonus");
        public static string Yes => CheckGetTranslation("Yes");
        public static string No => CheckGetTranslation("No");
        public static string ProverkaBonus => CheckGetTranslation("ProverkaBonus");
        public static string BonusToUserMessageBody => CheckGetTranslation("BonusToUserMessageBody");
        public static string UpdateOurApp => CheckGetTranslation("UpdateOurApp");
        public static string InstallNow => CheckGetTranslation("InstallNow");
        public static string Postpone => CheckGetTranslation("Postpone");
        public static string BonusSelectedNone => CheckGetTranslation("BonusSelectedNone");
        public static string BonusSelection_Message => CheckGetTranslation("BonusSelection_Message");
        public static string BonusSelection_None => CheckGetTranslation("BonusSelection_None");
        public static string Prepusti => CheckGetTranslation("Prepusti");
        public static string Casino_Live => CheckGetTranslation("Casino_Live").ToUpper();
        public static string Admin_Zatvori => CheckGetTranslation("Admin_Zatvori");
        public static string UseFreeBets => CheckGetTranslation("UseFreeBets");
        public static string OBKladionica => CheckGetTranslation("OBKladionica");
        public static string UseVoucher => CheckGetTranslation("UseVoucher");
        public static string SelectTheVoucher => CheckGetTranslation("SelectTheVoucher");
        public static string Invalid_Voucher => CheckGetTranslation("Invalid_Voucher");
        public static string OB_SiteNatprevariSeZapocnati => CheckGetTranslation("OB_SiteNatprevariSeZapocnati");

        /// <summary>
        /// The deactivation and ban messages below are plain lookups with no uppercasing or
        /// joining.
        /// </summary>
        public static string DeactivatedAccount => CheckGetTranslation("DeactivatedAccount");

        public static string HasBettingBan => CheckGetTranslation("HasBettingBan");

        public static string BanBettingMsg => CheckGetTranslation("BanBettingMsg");

        public static string BanLiveMsg => CheckGetTranslation("BanLiveMsg");
        /// <summary>
        /// The only property whose key depends on App.LanguageID. Both branches uppercase their
        /// result, so the placeholder comes back as "----" either way.
        /// </summary>
        public static string Zacuvaj
        {
            get
            {
                // Uses ordinal string equality with "1", so a null LanguageID or any other value,
                // such as "01" or " 1", takes the else branch.
                if (App.LanguageID == "1")
                {
                    return CheckGetTranslation("OBSnimi").ToUpper();
                }
                else
                {
                    // Every LanguageID other than exactly "1" reads "Mobile.PlaceBet" here.
                    return CheckGetTranslation("Mobile.PlaceBet").ToUpper();
                }
            }
        }

        /// <summary>
        /// Does not use CheckGetTranslation, so it never falls back to "----". If App.CompanyName
        /// is null, the result is " CLUB", because string concatenation treats null as empty.
        /// </summary>
        public static string SlClub => App.CompanyName + " CLUB";


        /// <summary>
        /// Builds a new list on each call, so a caller can sort or edit its copy without affecting
        /// later calls. Entries keep the order written here, not Key order, so code that needs key
        /// order must sort the list. The last entry has key -500, the only negative key in the
        /// list.
        /// </summary>
        public static List<City> GetCitiesSr()
        {
            // Display names are fixed text and are not looked up in App.Trans, so they stay the
            // same under every LanguageID.
            return new List<City>
            {
                    new City { Key = 28, Value = "ALEKSINAC" },
                    new City { Key = 9, Value = "ARILJE" },
                    new City { Key = 18, Value = "BAJINA BASTA" },
                    new City { Key = 41, Value = "BOR" },
                    new City { Key = 59, Value = "BOR 2" },
                    new City { Key = 2, Value = "CACAK 1" },
                    new City { Key = 3, Value = "CACAK 2" },
                    new City { Key = 52, Value = "CACAK 4" },
                    new City { Key = 57, Value = "CACAK 5" },
                    new City { Key = 63, Value = "CACAK 6" },
                    new City { Key = 64, Value = "CACAK 7" },
                    new City { Key = 67, Value = "CACAK 8" },
                    new City { Key = 70, Value = "CACAK 9" },
                    new City { Key = 35, Value = "G.MILANOVAC" },
                    new City { Key = 5, Value = "GUCA" },
                    new City { Key = 7, Value = "IVANJICA 1" },
                    new City { Key = 48, Value = "IVANJICA 2" },
                    new City { Key = 8, Value = "IVANJICA 3" },
                    new City { Key = 39, Value = "JAGODINA" },
                    new City { Key = 53, Value = "JAGODINA 2" },
                    new City { Key = 83, Value = "JAGODINA 3" },
                    new City { Key = 29, Value = "KNJAZEVAC" },
                    new City { Key = 60, Value = "KNJAZEVAC 2" },
                    new City { Key = 16, Value = "KOSJERIC" },
                    new City { Key = 36, Value = "KRAGUJEVAC 1" },
                    new City { Key = 37, Value = "KRAGUJEVAC 2" },
                    new City { Key = 47, Value = "KRAGUJEVAC 3" },
                    new City { Key = 66, Value = "KRAGUJEVAC 4" },
                    new City { Key = 68, Value = "KRAGUJEVAC 5" },
                    new City { Key = 78, Value = "KRAGUJEVAC 6" },
                    new City { Key = 79, Value = "KRAGUJEVAC 7" },
                    new City { Key = 84, Value = "KRAGUJEVAC 8" },
                    new City { Key = 10, Value = "KRALJEVO 1" },
                    new City { Key = 11, Value = "KRALJEVO 2" },
                    new City { Key = 45, Value = "KRALJEVO 3" },
                    new City { Key = 66, Value = "KRALJEVO 4" },
                    new City { Key = 68, Value = "KRALJEVO 5" },
                    new City { Key = 77, Value = "KRALJEVO 6" },
                    new City { Key = 80, Value = "KRALJEVO 7" },
                    new City { Key = 25, Value = "KRUPANJ" },
                    new City { Key = 54, Value = "LJESKOVAC 1" },
                    new City { Key = 55, Value = "LJESKOVAC 2" },
                    new City { Key = 61, Value = "LJESKOVAC 3" },
                    new City { Key = 26, Value = "LIPNICKI SOR" },
                    new City { Key = 34, Value = "LJIG" },
                    new City { Key = 24, Value = "LJUBOVIJA" },
                    new City { Key = 58, Value = "LOZNICA 1" },
                    new City { Key = 73, Value = "LOZNICA 2" },
                    new City { Key = 74, Value = "LOZNICA 3" },
                    new City { Key = 6, Value = "LUCANI" },
                    new City { Key = 22, Value = "MALI ZVORNIK" },
                    new City { Key = 21, Value = "OSECINA" },
                    new City { Key = 75, Value = "PARACIN 1" },
                    new City { Key = 17, Value = "POZEGA" },
                    new City { Key = 19, Value = "PRIBOJ" },
                    new City { Key = 27, Value = "PROKUPLJE" },
                    new City { Key = 40, Value = "PROKUPLJE 2" },
                    new City { Key = 14, Value = "RASKA" },
                    new City { Key = 31, Value = "SVILAJNAC" },
                    new City { Key = 12, Value = "TRSTENIK" },
                    new City { Key = 15, Value = "UZICE" },
                    new City { Key = 69, Value = "UZICE 2" },
                    new City { Key = 20, Value = "VALJEVO" },
                    new City { Key = 38, Value = "VALJEVO 2" },
                    new City { Key = 51, Value = "VALJEVO 3" },
                    new City { Key = 62, Value = "VALJEVO 4" },
                    new City { Key = 72, Value = "VALJEVO 5" },
                    new City { Key = 32, Value = "VELIKA PLANA 1" },
                    new City { Key = 33, Value = "VELIKA PLANA 2" },
                    new City { Key = 56, Value = "VRANJE 1" },
                    new City { Key = 65, Value = "VRANJE 2" },
                    new City { Key = 71, Value = "VRANJE 3" },
                    new City { Key = 30, Value = "ZAJECAR" },
                    new City { Key = 44, Value = "ZAJECAR 2" },
                    new City { Key = 49, Value = "ZAJECAR 3" },
                    new City { Key = -500, Value = "Kucna adresа" }
             };
        }

    }
}
