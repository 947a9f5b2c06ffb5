/*
 * Serves fixed in-memory sample data through many data-store interfaces. Sport items form the only
 * list that can be added to, updated or deleted; every other list is filled once in the
 * constructor and only read afterwards. The non-Sport members are implemented explicitly, so they
 * are reachable only through a reference typed as that interface. The assembly Dependency
 * attribute registers the class with Xamarin.Forms DependencyService. Every method completes
 * synchronously through Task.FromResult, and nothing here reaches the network or disk.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Mobile.Models;
using Mobile.Services;
using System.Linq;
using MobileCommon;

[assembly: Xamarin.Forms.Dependency(typeof(MockDataStore))]
namespace Mobile.Services
{
    public class MockDataStore : IDataStore<Sport>, IDataStoreSetPostavki<Sport>, IDataStoreSetPostavki<Voucher>,
        IDataStoreSetPostavki<UserProfile>, IDataStoreSetPostavki<TipGame>, IDataStoreSetPostavki<PrematchMatchDetail>,
        IDataStoreSetPostavki<LiveMatchDetail>, IDataStoreSetPostavki<Promotions>, IDataStoreUserRead<UserProfile>, IDataStoreSetPostavki<Withdrawal>, IDataStoreSetPostavki<MyBet>, IDataStoreSetPostavki<Tiket>, IDataStoreSetPostavki<AccountSetting>
    {
        /// <summary>
        /// Starts empty, so Sport lookups return null until AddItemAsync has run; it is the only
        /// list any method changes.
        /// </summary>
        private List<Sport> items = new List<Sport>();
        List<Voucher> vouchers;
        List<TipGame> matchDetails;
        List<PrematchMatchDetail> prematchMatches;
        List<LiveMatchDetail> liveMatches;
        List<Promotions> promotions;
        List<UserProfile> userProfiles;
        List<Withdrawal> withdrawals;
        List<MyBet> myBets;
        List<Tiket> tikets;
        List<AccountSetting> settings;

        public  MockDataStore()
        {
            // Every voucher gets the same amount from caifra, and CreatedDate and VaznostSerija
            // both hold the time the store was constructed.
            var caifra = 1500;
            vouchers = new List<Voucher>()
            {
                new Voucher() { SerijaVaucherID =1,CreatedDate=DateTime.Now,IznosVaucer=caifra,VaznostSerija=DateTime.Now,WVTipNaziv="test"},
                new Voucher() { SerijaVaucherID =2,CreatedDate=DateTime.Now,IznosVaucer=caifra,VaznostSerija=DateTime.Now,WVTipNaziv="test2"},
                new Voucher() { SerijaVaucherID =3,CreatedDate=DateTime.Now,IznosVaucer=caifra,VaznostSerija=DateTime.Now,WVTipNaziv="test3"},
                new Voucher() { SerijaVaucherID =4,CreatedDate=DateTime.Now,IznosVaucer=caifra,VaznostSerija=DateTime.Now,WVTipNaziv="test4"},
                new Voucher() { SerijaVaucherID =5,CreatedDate=DateTime.Now,IznosVaucer=caifra,VaznostSerija=DateTime.Now,WVTipNaziv="test5"},
                new Voucher() { SerijaVaucherID =6,CreatedDate=DateTime.Now,IznosVaucer=caifra,VaznostSerija=DateTime.Now,WVTipNaziv="test6"},
                new Voucher() { SerijaVaucherID =7,CreatedDate=DateTime.Now,IznosVaucer=caifra,VaznostSerija=DateTime.Now,WVTipNaziv="test7"},
                new Voucher() { SerijaVaucherID =8,CreatedDate=DateTime.Now,IznosVaucer=caifra,VaznostSerija=DateTime.Now,WVTipNaziv="test8"},
                new Voucher() { SerijaVaucherID =9,CreatedDate=DateTime.Now,IznosVaucer=caifra,VaznostSerija=DateTime.Now,WVTipNaziv="test9"},
                new Voucher() { SerijaVaucherID =10,CreatedDate=DateTime.Now,IznosVaucer=caifra,VaznostSerija=DateTime.Now,WVTipNaziv="test10"},
                new Voucher() { SerijaVaucherID =11,CreatedDate=DateTime.Now,IznosVaucer=caifra,VaznostSerija=DateTime.Now,WVTipNaziv="test11"},
            };
            // IDs run 1 to 20 without gaps, so TipGame lookups succeed only for those ids; Tip and
            // Amount repeat in a three-entry cycle for 1 to 18, and entries 19 and 20 are both
            // "x".
            matchDetails = new List<TipGame>()
            {
                new TipGame(){ID = 1, Tip = "1",Amount=1.91},
                 new TipGame(){ID = 2, Tip = "x",Amount=3.40},
                new TipGame(){ID = 3, Tip = "2",Amount=3.75},
                  new TipGame(){ID = 4, Tip = "1",Amount=1.91},
                 new TipGame(){ID =5, Tip = "x",Amount=3.40},
                new TipGame(){ID =6, Tip = "2",Amount=3.75},
                  new TipGame(){ID = 7, Tip = "1",Amount=1.91},
                 new TipGame(){ID =8, Tip = "x",Amount=3.40},
                new TipGame(){ID = 9, Tip = "2",Amount=3.75},
                  new TipGame(){ID =10, Tip = "1",Amount=1.91},
                 new TipGame(){ID =11, Tip = "x",Amount=3.40},
                new TipGame(){ID = 12, Tip = "2",Amount=3.75},
                  new TipGame(){ID = 13, Tip = "1",Amount=1.91},
                 new TipGame(){ID = 14, Tip = "x",Amount=3.40},
                new TipGame(){ID = 15, Tip = "2",Amount=3.75},
                  new TipGame(){ID = 16, Tip = "1",Amount=1.91},
                 new TipGame(){ID = 17, Tip = "x",Amount=3.40},
                new TipGame(){ID = 18, Tip = "2",Amount=3.75},
                
                new TipGame(){ID =19, Tip = "x",Amount=3.40},
                 new TipGame(){ID =20, Tip = "x",Amount=3.40},
            };
            // The prematch, live, promotion, withdrawal, ticket and setting lists each hold IDs 1
            // to 6 with only a Name set, so their lookups return null for any other id.
            prematchMatches = new List<PrematchMatchDetail>()
            {
                new PrematchMatchDetail { ID = 1, Name = "Test"},
                new PrematchMatchDetail { ID = 2, Name = "Test2"},
                new PrematchMatchDetail { ID = 3, Name = "Test3"},
                new PrematchMatchDetail { ID = 4, Name = "Test4"},
                new PrematchMatchDetail { ID = 5, Name = "Test5"},
                new PrematchMatchDetail { ID = 6, Name = "Test6"},

            };
            liveMatches = new List<LiveMatchDetail>()
            {
                new LiveMatchDetail { ID = 1, Name = "Test"},
                new LiveMatchDetail { ID = 2, Name = "Test2"},
                new LiveMatchDetail { ID = 3, Name = "Test3"},
                new LiveMatchDetail { ID = 4, Name = "Test4"},
                new LiveMatchDetail { ID = 5, Name = "Test5"},
                new LiveMatchDetail { ID = 6, Name = "Test6"},

            };
            promotions = new List<Promotions>()
            {
                new Promotions { ID = 1, Name = "Test"},
                new Promotions { ID = 2, Name = "Test2"},
                new Promotions { ID = 3, Name = "Test3"},
                new Promotions { ID = 4, Name = "Test4"},
                new Promotions { ID = 5, Name = "Test5"},
                new Promotions { ID = 6, Name = "Test6"},

            };
            userProfiles = new List<UserProfile>();
            // Profiles are built in a separate list and then copied into userProfiles by the loop
            // below, leaving a single-entry list.
            var mockUserProfile = new List<UserProfile>
            {
                new UserProfile
                {
                    // This Guid is the only key for which the Guid-based profile lookup returns a
                    // profile.
                    ID = Guid.Parse("1369A6BD-B69F-4E90-8D7D-030E07FDCB59"),
                    Firstname = "Test1",
                    Address = "Test1",
                    City = "Test1",
                    Country = "Test1",
                    DateOfBirth = "05/05/1967",
                    Email = "Test1",
                    Password = "Test1",
                    PhoneNumber =  345645634,
                    Username = "Test1"
                }
            };
            foreach (var profile in mockUserProfile)
            {
                userProfiles.Add(profile);
            }
            withdrawals = new List<Withdrawal>()
            {
                new Withdrawal { ID = 1, Name = "Test"},
                new Withdrawal { ID = 2, Name = "Test2"},
                new Withdrawal { ID = 3, Name = "Test3"},
                new Withdrawal { ID = 4, Name = "Test4"},
                new Withdrawal { ID = 5, Name = "Test5"},
                new Withdrawal { ID = 6, Name = "Test6"},

            };
            // These entries set no ID; Winnings is assigned only on the CASHOUT and PENDING
            // APPROVAL entries, while the LOST entries leave it unset.
            myBets = new List<MyBet>()
            {
                new MyBet { Type = "LOST",DateOfBet = DateTime.Now, Stake = 20},
                new MyBet {  Type = "CASHOUT",DateOfBet = DateTime.Now, Stake = 20,Winnings = 120},
               new MyBet {  Type = "PENDING APPROVAL",DateOfBet = DateTime.Now, Stake = 20,Winnings = 120},
                new MyBet { Type = "LOST",DateOfBet = DateTime.Now, Stake = 20},
                new MyBet { Type = "LOST",DateOfBet = DateTime.Now, Stake = 20},
                new MyBet { Type = "LOST", DateOfBet = DateTime.Now, Stake = 20},
                  new MyBet {  Type = "CASHOUT",DateOfBet = DateTime.Now, Stake = 20,Winnings = 120},
                 new MyBet {  Type = "CASHOUT",DateOfBet = DateTime.Now, Stake = 20,Winnings = 120},
                
            };
            tikets = new List<Tiket>()
            {
                new Tiket { ID = 1, Name = "Test"},
                new Tiket { ID = 2, Name = "Test2"},
                new Tiket { ID = 3, Name = "Test3"},
                new Tiket { ID = 4, Name = "Test4"},
                new Tiket { ID = 5, Name = "Test5"},
                new Tiket { ID = 6, Name = "Test6"},

            };
            settings = new List<AccountSetting>()
            {
                new AccountSetting { ID = 1, Name = "Test"},
                new AccountSetting { ID = 2, Name = "Test2"},
                new AccountSetting { ID = 3, Name = "Test3"},
                new AccountSetting { ID = 4, Name = "Test4"},
                new AccountSetting { ID = 5, Name = "Test5"},
                new AccountSetting { ID = 6, Name = "Test6"},

            };
        }

        /// <summary>
        /// Appends without checking SID, so two entries can share an SID; the result is true in
        /// every case.
        /// </summary>
        public async Task<bool> AddItemAsync(Sport item)
        {
            items.Add(item);

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Removes the first entry with the same SID and then appends, so an updated item moves to
        /// the end of the list; when no SID matches, the item is still appended and true is
        /// returned.
        /// </summary>
        public async Task<bool> UpdateItemAsync(Sport item)
        {
            var oldItem = items.Where((Sport arg) => arg.SID == item.SID).FirstOrDefault();
            items.Remove(oldItem);
            items.Add(item);

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Only the first entry with that SID is removed, and true comes back even when nothing
        /// matched.
        /// </summary>
        public async Task<bool> DeleteItemAsync(int id)
        {
            var oldItem = items.Where((Sport arg) => arg.SID == id).FirstOrDefault();
            items.Remove(oldItem);

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Returns null when no SID matches, which includes every call made before any
        /// AddItemAsync.
        /// </summary>
        public async Task<Sport> GetItemAsync(int id)
        {
            return await Task.FromResult(items.FirstOrDefault(s => s.SID == id));
        }

        /// <summary>
        /// forceRefresh is ignored, and the backing list itself is returned rather than a copy, so
        /// later adds and deletes show through it.
        /// </summary>
        public async Task<IEnumerable<Sport>> GetItemsAsync(bool forceRefresh = false)
        {
            return await Task.FromResult(items);
        }

       

        /// <summary>
        /// Ignores id and returns the first voucher, the one with SerijaVaucherID 1, for any
        /// argument.
        /// </summary>
        async Task<Voucher> IDataStoreSetPostavki<Voucher>.GetItemAsync(int id)
        {
            return await Task.FromResult(vouchers.FirstOrDefault());
        }

        /// <summary>
        /// Like every list getter in this class, forceRefresh has no effect and the constructor's
        /// list is returned as is.
        /// </summary>
        async Task<IEnumerable<Voucher>> IDataStoreSetPostavki<Voucher>.GetItemsAsync(bool forceRefresh)
        {
            return await Task.FromResult(vouchers);
        }

        /// <summary>
        /// Matches on ID, so any id outside 1 to 20 yields null.
        /// </summary>
        async Task<TipGame> IDataStoreSetPostavki<TipGame>.GetItemAsync(int id)
        {
            return await Task.FromResult(matchDetails.FirstOrDefault(s => s.ID == id));
        }

        async Task<IEnumerable<TipGame>> IDataStoreSetPostavki<TipGame>.GetItemsAsync(bool forceRefresh)
        {
            return await Task.FromResult(matchDetails);
        }

        /// <summary>
        /// Uses the same ID match as the TipGame lookup, but over six entries, so only ids 1 to 6
        /// return an item.
        /// </summary>
        async Task<PrematchMatchDetail> IDataStoreSetPostavki<PrematchMatchDetail>.GetItemAsync(int id)
        {
            return await Task.FromResult(prematchMatches.FirstOrDefault(s => s.ID == id));
        }

        async Task<IEnumerable<PrematchMatchDetail>> IDataStoreSetPostavki<PrematchMatchDetail>.GetItemsAsync(bool forceRefresh)
        {
            return await Task.FromResult(prematchMatches);
        }

        async Task<LiveMatchDetail> IDataStoreSetPostavki<LiveMatchDetail>.GetItemAsync(int id)
        {
            return await Task.FromResult(liveMatches.FirstOrDefault(s => s.ID == id));
        }

        async Task<IEnumerable<LiveMatchDetail>> IDataStoreSetPostavki<LiveMatchDetail>.GetItemsAsync(bool forceRefresh)
        {
            return await Task.FromResult(liveMatches);
        }

        async Task<Promotions> IDataStoreSetPostavki<Promotions>.GetItemAsync(int id)
        {
            return await Task.FromResult(promotions.FirstOrDefault(s => s.ID == id));
        }

        async Task<IEnumerable<Promotions>> IDataStoreSetPostavki<Promotions>.GetItemsAsync(bool forceRefresh)
        {
            return await Task.FromResult(promotions);
        }

        /// <summary>
        /// Matches on the Guid ID, so any Guid other than the one set in the constructor gives
        /// null.
        /// </summary>
        async Task<UserProfile> IDataStoreUserRead<UserProfile>.GetItemAsync(Guid id)
        {
            return await Task.FromResult(userProfiles.FirstOrDefault(s => s.ID == id));
        }

        async Task<IEnumerable<UserProfile>> IDataStoreSetPostavki<UserProfile>.GetItemsAsync(bool forceRefresh)
        {
            return await Task.FromResult(userProfiles);
        }

        async Task<Withdrawal> IDataStoreSetPostavki<Withdrawal>.GetItemAsync(int id)
        {
            return await Task.FromResult(withdrawals.FirstOrDefault(s => s.ID == id));
        }

        async Task<IEnumerable<Withdrawal>> IDataStoreSetPostavki<Withdrawal>.GetItemsAsync(bool forceRefresh)
        {
            return await Task.FromResult(withdrawals);
        }

        /// <summary>
        /// Ignores id and returns the first bet, a LOST entry, since these entries set no ID to
        /// match on.
        /// </summary>
        async Task<MyBet> IDataStoreSetPostavki<MyBet>.GetItemAsync(int id)
        {
            return await Task.FromResult(myBets.FirstOrDefault());
        }

        async Task<IEnumerable<MyBet>> IDataStoreSetPostavki<MyBet>.GetItemsAsync(bool forceRefresh)
        {
            return await Task.FromResult(myBets);
        }

        async Task<Tiket> IDataStoreSetPostavki<Tiket>.GetItemAsync(int id)
        {
            return await Task.FromResult(tikets.FirstOrDefault(s => s.ID == id));
        }

        async Task<IEnumerable<Tiket>> IDataStoreSetPostavki<Tiket>.GetItemsAsync(bool forceRefresh)
        {
            return await Task.FromResult(tikets);
        }
        async Task<AccountSetting> IDataStoreSetPostavki<AccountSetting>.GetItemAsync(int id)
        {
            return await Task.FromResult(settings.FirstOrDefault(s => s.ID == id));
        }

        async Task<IEnumerable<AccountSetting>> IDataStoreSetPostavki<AccountSetting>.GetItemsAsync(bool forceRefresh)
        {
            return await Task.FromResult(settings);
        }

        /// <summary>
        /// The int-keyed profile lookup always throws NotSupportedException; profiles can only be
        /// fetched by Guid through IDataStoreUserRead.
        /// </summary>
        Task<UserProfile> IDataStoreSetPostavki<UserProfile>.GetItemAsync(int id)
        {
            throw new NotSupportedException();
        }
    }
}
