/*
 * Declares the narrow contracts through which screens reach data, and one store class often takes
 * on several at once, as UserDataStore does with five. MyBetsDataStore, TiketDataStore,
 * TransactionsDateStore and UserDataStore implement theirs over BackendDataStore's HTTP client,
 * which carries the stored session token. ParoviDataStore and SportoviDataStore instead read the
 * offer already held by App.Broker. The betslip gets its IDataStoreLogin through
 * DependencyService.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Mobile.Enums;
using Mobile.LiveModels;
using Mobile.Models;
using MobileCommon;

namespace Mobile.Services
{
    public interface IDataStore<T>
    {
        Task<T> GetItemAsync(int id);
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
    }

    /// <summary>
    /// Has the same members as IDataStore&lt;T&gt;, so one class could satisfy both with a single
    /// pair of methods.
    /// </summary>
    public interface IDataStoreSetPostavki<T>
    {
        Task<T> GetItemAsync(int id);
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
    }

    public interface IDataStoreUserRead<T>
    {
        Task<T> GetItemAsync(Guid id);
    }

    public interface IDataStoreLogin
    {
        Task<AuthResult> Login(string username, string password);
        Task<bool> SetNotificationsToken();
        Task<string> UriTokenGet();
        Task<bool> IsLogedUser();
        /// <summary>
        /// After a ticket is placed, the betslip sends a non-empty result on MessagingCenter as
        /// "Ballance"; a null or empty result is not sent.
        /// </summary>
        Task<string> GetBallance();
        void LogoutUser();
        Task RemoveNotificationFirebaseToken();
        Task<bool> ForgotPassword(string email);
    }

    public interface IDataCheckStatusTicket
    {
        Task<ProverkaKodResult> GetActualStatusTicket(string ticketCode);
    }

    public interface IDataStoreBonuses
    {
        Task<List<BonusDTO>> GetAvailableBonuses(Guid usernameGuid);
        Task<bool> CheckForBonus(Guid usernameGuid);
        Task<bool> SetBonus(BonusDTO bdto);
        Task<string> GetBonusDescription(string key, string language);
    }

    public interface IDataCasino
    {
        Task<List<KeyValuePair<string, string>>> GetAllCasinoTitlesWithurlLinks(string language);
    }

    public interface IDataStoreDeposit<T>
    {
    }

    public interface IDataTranslationsStore
    {
        Task<bool> GetTranslations();
        Task GetBetO2Formater();
        Task SetInitialSettings();
    }

    public interface IDataStoreSetVouchers
    {
    }

    public interface IDataStoreGetListByIDLigi<T>
    {
        IEnumerable<T> GetItems(int id, bool forceRefresh = false);
        IEnumerable<T> GetItemsTopLeagues();
    }

    public interface IDataGetAllLiveMatchesBySport<T>
    {
        Task<bool> PullChanges();
    }

    public interface IDataGetAll<T>
    {
        Task<IEnumerable<T>> GetAllItems();
        Task<T> GetItem();
    }

    public interface IDataStoreLivescores
    {
        Task<bool> SelectedDatePairs(DateTime date);
        Task<bool> AllOnStart();
        Task<bool> PullOddsChanges();
        IEnumerable<LivescoreLeague> GetAllLeaguesNameForSelectedSport(int selectedSport);
        ObservableCollection<Grouping<string, LivescorePair>> GetAllPairsBySelectedSport(int selectedSport);
        ObservableCollection<LivescorePair> GetAllPairsByLeague(string selectedLeague, int selectedSport);
        IEnumerable<Sport> GetAllSports();
        ObservableCollection<Grouping<string, LivescorePair>> GetAllPairsBySelectedSportOnlyLiveScore(int selectedSport);
    }

    public interface IDataStoreMatchdetails<T>
    {
        Task<T> GetItemMatchDetailsAsync(int id, int sifraID, string parName);
    }

    public interface IDataSportovi<T>
    {
        /// <summary>
        /// SportoviDataStore keeps its first result and reloads only when forceRefresh is true or
        /// nothing is held; it returns null when the broker throws.
        /// </summary>
        IEnumerable<T> GetItems(bool forceRefresh);
    }

    public interface IDataStoreGetListByIDSport<T>
    {
        /// <summary>
        /// ParoviDataStore sends hours as the broker's filter text and answers an empty list when
        /// the broker throws.
        /// </summary>
        Task<IEnumerable<T>> GetAllSportsPairsAsync(int sportId, int hours);
    }

    public interface IDataStoreGetListByID<T>
    {
        /// <summary>
        /// ParoviDataStore reads id as a league id and does not use forceRefresh.
        /// </summary>
        Task<IEnumerable<T>> GetItemsAsync(int id, bool forceRefresh);
        /// <summary>
        /// ParoviDataStore does not catch here, so broker errors reach the caller.
        /// </summary>
        Task<Tipovi> GetItemsTipoviByTipID(int parId, int tipId);
    }

    public interface IDataGetAllPromoted<T>
    {
        Task<IEnumerable<T>> GetAllPromotedItems();
    }

    public interface IDataStoreCalculateUpload
    {
        /// <summary>
        /// TiketDataStore answers null on a failed status, on an exception or on a cancellation
        /// through ct.
        /// </summary>
        Task<TiketCalculateResult> CalculateAsync(TiketJS tiket, CancellationToken ct);
        Task<TiketUploadResult> UploadAsync(TiketJS tiket);
    }

    public interface IDataStoreGetTiketTiketParoviTmpl
    {
        Task<IEnumerable<TiketTmplMin>> GetTiketTmplByUserId(TempTicketsRequest req);
        /// <summary>
        /// Returns nothing either way, because TiketDataStore swallows errors and discards the
        /// reply.
        /// </summary>
        Task DeleteTiketTmplByUserId(TempTicketsRequest req);
        Task<TiketParoviTmplMinViewModel> GetTiketParoviTmplByTiketId(int tiketId);
    }

    public interface IDataStoreMyBets<T>
    {
        /// <summary>
        /// MyBetsDataStore reads both lists from api/Tiket/MyTickets, the card list with card=true,
        /// ignores forceRefresh and answers an empty list on failure.
        /// </summary>
        Task<IEnumerable<T>> GetItemsOnlineBetsAsync(bool forceRefresh);
        Task<IEnumerable<T>> GetItemsKartickaAsync(bool forceRefresh);
    }

    public interface IDataStoreTicketDetails
    {
        Task<TicketOnlineDetail> GetTiketOnlineItemAsync(int id);
        /// <summary>
        /// MyBetsDataStore answers an empty list on a failed status but lets exceptions through.
        /// </summary>
        Task<IEnumerable<LivescoreShortModel>> GetMomentalniLivescoreDetailTicket(int cmt = 0);
        Task<BetTicketDetailsKarticka> GetTiketItemDetailsKartickaAsync(int id);
        /// <summary>
        /// A 0 from MyBetsDataStore covers a failed call as well as a real answer of 0.
        /// </summary>
        Task<decimal> CashoutAsync(int id);
        Task<CashoutProcess> CashoutSubmitAsync(int id, decimal value, string language);
    }

    public interface IDataStoreSetPostavkiUser<T>
    {
        Task<T> GetItemAsync(string username);
    }

    public interface IDataStoreSignUp<T>
    {
        /// <summary>
        /// UserDataStore answers the server's reply text, or "0" on any failure.
        /// </summary>
        Task<string> SignUp(T model);
    }

    public interface IDataStoreUserMesseges
    {
        Task<ReceivedMessagesDTO> GetItemsReceivedAsync();
        Task<ReceivedMessagesDTO> GetItemsSentAsync();
        Task MarkAsReadMessage(int messageId, Guid userId);
        Task<object> SendMessageToAdmin(Guid userId, string text, string subject, string userIdText, object attachment);
    }

    public interface IDataSocialNetwork
    {
        /// <summary>
        /// UserDataStore has no fallback here: a failed status gives null.
        /// </summary>
        Task<IList<string>> GetSocialNetworkLinks();
    }

    public interface IDataUserBans
    {
        Task<UserBansResult> CheckForUserBans(string banType);
    }

    public interface IDataStorePagedRead
    {
        /// <summary>
        /// TransactionsDateStore puts page and pageSize into the query and ignores forceRefresh; a
        /// failed status gives null.
        /// </summary>
        Task<PagedListViewModel<Transaction>> GetItemsAsync(int page, int pageSize, bool forceRefresh);
    }

    public interface INotificationInterface
    {
        bool registeredForNotifications();
    }

    public interface IAppVersionProvider
    {
        string GetAppVersion();
        string GetAppBuildNumber();
    }

    public interface IUpdateService
    {
        Task DownloadAndInstallApkAsync(VersionApkInfo info);
    }
}
