/*
 * Wraps one SQLite async connection holding tickets, pairs, translations with their revision
 * marker, selected tips, a pair sync record and the device's push credentials. The constructor
 * blocks until the tables are created, so queries can run as soon as an instance exists. Several
 * stores keep a single row by deleting every row before inserting: the translation revision, the
 * pair sync record and the device id and token. SelectAndDeselct toggles tips for a pair, deciding
 * between adding and removing rows from how many tips that pair already holds. ClearDb empties the
 * app tables but keeps the stored device credentials.
 */
using Mobile.Models;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using static SQLite.SQLite3;

namespace Mobile.Data
{
    public class MobileDataBase
    {
        /// <summary>
        /// Every method below reads and writes through this one connection.
        /// </summary>
        readonly SQLiteAsyncConnection _database;
        public MobileDataBase(string dbPath)
        {
            _database = new SQLiteAsyncConnection(dbPath);
            // The async table setup runs on a pool thread and is waited on, so the constructor
            // returns only after it has finished.
            Task.Run(async () => { await CreateTableSql(dbPath); }).Wait();
        }

        /// <summary>
        /// Tables are created in the order listed. If one creation throws, the remaining tables are
        /// skipped and the exception is swallowed, so construction still succeeds.
        /// </summary>
        public async Task CreateTableSql(string dbPath)
        {
            try
            {
                await _database.CreateTableAsync<TiketLocale>();
                await _database.CreateTableAsync<ParoviLocale>();
                await _database.CreateTableAsync<Translations>();
                await _database.CreateTableAsync<TranslationRv>();
                await _database.CreateTableAsync<SelectedTipLocale>();
                await _database.CreateTableAsync<ParoviLocaleSync>();
                await _database.CreateTableAsync<UserFirebase>();
            }
            catch (Exception)
            {
                //ignore
            }
        }
        public async Task<List<TiketLocale>> GetTikets()
        {
            return await _database.Table<TiketLocale>().ToListAsync();
        }
        /// <summary>
        /// Returns the rowid SQLite gave the new row, read with last_insert_rowid on the same
        /// connection, rather than the row count. For example, a new row with rowid 42 returns 42,
        /// not 1. If InsertAsync reports 0 rows, 0 is returned.
        /// </summary>
        public async Task<int> InsertTiket(TiketLocale mobileLocal)
        {
            int res = await _database.InsertAsync(mobileLocal);
            int lastinsertrowid;
            if (res > 0)
                lastinsertrowid = await _database.ExecuteScalarAsync<int>(" SELECT last_insert_rowid()");
            else
                lastinsertrowid = res;
            return lastinsertrowid;
        }
        /// <summary>
        /// DeleteAsync matches the row by the object's primary key, and true means at least one row
        /// was removed.
        /// </summary>
        public async Task<bool> DeleteTiket(TiketLocale mobileLocal)
        {
            int res = await _database.DeleteAsync(mobileLocal);
            if (res == 0)
                return false;
            else return true;
        }
        public async Task<bool> DeleteExpired()
        {
            try
            {
                // The cutoff is two hours before local now, and tickets whose DI is earlier are
                // deleted. For example, at 14:00 a ticket with DI 11:59 is deleted and one with DI
                // 12:30 stays.
                DateTime dtNow = DateTime.Now.AddHours(-2);
                await _database.Table<TiketLocale>().Where(i => i.DI < dtNow).DeleteAsync();
                return true;
            }
            catch (Exception)
            {
                // Any database error is reported as false instead of being thrown.
                return false;
            }
            
        }
        /// <summary>
        /// UserFirebase is not cleared, so the device id and token survive. An exception from any
        /// delete propagates, so true is returned only after all six tables are emptied.
        /// </summary>
        public async Task<bool> ClearDb()
        {
            await _database.DeleteAllAsync<TiketLocale>();
            await _database.DeleteAllAsync<ParoviLocale>();
            await _database.DeleteAllAsync<Translations>();
            await _database.DeleteAllAsync<TranslationRv>();
            await _database.DeleteAllAsync<SelectedTipLocale>();
            await _database.DeleteAllAsync<ParoviLocaleSync>();

            return true;

        }
        public async Task<List<ParoviLocaleSync>> GetParoviLocaleParSync()
        {
            return await _database.Table<ParoviLocaleSync>().ToListAsync();
        }
        /// <summary>
        /// Keeps at most one sync row by emptying the table before the new row is inserted.
        /// </summary>
        public async Task SaveLocaleParSync(ParoviLocaleSync pls)
        {
            await _database.DeleteAllAsync<ParoviLocaleSync>();
            await _database.InsertAsync(pls);
        }
        public async Task DeleteParoviLocaleParSync()
        {
            try
            {
                // A failure while clearing is swallowed, so callers get no signal of it.
                await _database.DeleteAllAsync<ParoviLocaleSync>();
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Replaces the whole translation table with the dictionary's entries in one InsertAllAsync
        /// call and returns the count it reports. The delete runs outside the try, so a failed
        /// delete throws. A failed insert returns 0 after the old rows are already gone.
        /// </summary>
        public async Task<int> InsertAllTranslations(Dictionary<string, string> trans)
        {
            int insertedCount = 0;
            await _database.DeleteAllAsync<Translations>();
          
            List<Translations> tList = new List<Translations>();
            try
            {
                foreach (KeyValuePair<string, string> kvp in trans)
                {
                    tList.Add(new Translations { Key = kvp.Key, Value = kvp.Value});
                }
                insertedCount = await _database.InsertAllAsync(tList);
            }
            catch (Exception)
            {
                insertedCount = 0;
            }
            return insertedCount;
        }
        /// <summary>
        /// Rebuilds the key/value map from the stored rows. Dictionary.Add throws if two rows share
        /// a key.
        /// </summary>
        public async Task<Dictionary<string, string>> GetAllTranslations()
        {
            var list = await _database.Table<Translations>().ToListAsync();
            var dict = new Dictionary<string, string>();
            foreach (var translation in list)
            {
                dict.Add(translation.Key, translation.Value);
            }
            return dict;
        }
        /// <summary>
        /// Stores the revision as the only TranslationRv row and returns InsertAsync's row count,
        /// which is 1 when the insert succeeds.
        /// </summary>
        public async Task<int> SetLastRV(string transRV)
        {
            TranslationRv temp = new TranslationRv();
            temp.LastRV = transRV;
            await _database.DeleteAllAsync<TranslationRv>();
            return await _database.InsertAsync(temp);
        }
        public async Task<string> GetLastRV()
        {
            // With no stored row, or a row whose LastRV is null, the fallback "00" is returned.
            var rv= await _database.Table<TranslationRv>().FirstOrDefaultAsync();
            if (rv == null || rv.LastRV==null)
            {
                return "00";
            }
            return rv.LastRV;
        }
        public async Task AddSelectedTip(SelectedTipLocale stl)
        {
            await _database.InsertAsync(stl);
        }
        public async Task<IEnumerable<SelectedTipLocale>> AllFromSelectedPar(int parId)
        {
            // Filtered by ParId, so an id with no tips yields an empty list.
            return await _database.Table<SelectedTipLocale>().Where(x=>x.ParId==parId).ToListAsync();
        }
        public async Task RemoveSelectedTip(SelectedTipLocale stl)
        {
           await _database.DeleteAsync(stl);
        }
        public async Task<IEnumerable<SelectedTipLocale>> GetAllSelectedTips()
        {
            return await _database.Table<SelectedTipLocale>().ToListAsync();
        }
        public async Task RemoveAllSelectedTips()
        {
            await _database.DeleteAllAsync<SelectedTipLocale>();
        }
        /// <summary>
        /// Returns whether the tip was toggled. A TipId of -1 clears the pair when it holds one,
        /// two or three tips. When the pair already holds three tips, only a request that matches
        /// one of them on both TipId and Border removes that tip; any other request returns false
        /// and adds nothing. In all other cases, a tip that matches exactly is removed, and one
        /// that is missing is added.
        /// </summary>
        public async Task<bool> SelectAndDeselct(SelectedTipLocale selectedTipLocale)
        {
            //ako ima odbrani shemi
            var allSelectedTips = await this.GetAllSelectedTips();
            //ako veke go ima odbraniot par
            var allFromSpecifiedPar = allSelectedTips.Where(x => x.ParId == selectedTipLocale.ParId);

            //SLUCAJ ZA 3 FORMAT 

            if (allFromSpecifiedPar != null && selectedTipLocale.TipId==-1 && allFromSpecifiedPar.Count()==3 )
            {
                // The positions are taken from the in-memory list read above, so deleting rows in
                // the database does not shift the later elements.
                var firstElementWithExistingId = allSelectedTips.Where(x => x.ParId == selectedTipLocale.ParId).FirstOrDefault();
                var secondElementWithExistingId = allSelectedTips.Where(x => x.ParId == selectedTipLocale.ParId).ElementAtOrDefault(1);
                var thirdElementWithExistingId = allSelectedTips.Where(x => x.ParId == selectedTipLocale.ParId).ElementAtOrDefault(2);
                await RemoveSelectedTip(firstElementWithExistingId);
                await RemoveSelectedTip(secondElementWithExistingId);
                await RemoveSelectedTip(thirdElementWithExistingId);
                return true;
            }

            //SLUCAJ ZA 2 FORMAT 

            if (allFromSpecifiedPar != null && selectedTipLocale.TipId == -1 && allFromSpecifiedPar.Count() == 2)
            {
                var firstElementWithExistingId = allSelectedTips.Where(x => x.ParId == selectedTipLocale.ParId).FirstOrDefault();
                var secondElementWithExistingId = allSelectedTips.Where(x => x.ParId == selectedTipLocale.ParId).ElementAtOrDefault(1);
                await RemoveSelectedTip(firstElementWithExistingId);
                await RemoveSelectedTip(secondElementWithExistingId);
                return true;
            }
            //SLUCAJ ZA 1 FORMAT 

            if (allFromSpecifiedPar != null && selectedTipLocale.TipId == -1 && allFromSpecifiedPar.Count() == 1)
            {
                var firstElementWithExistingId = allSelectedTips.Where(x => x.ParId == selectedTipLocale.ParId).FirstOrDefault();
                await RemoveSelectedTip(firstElementWithExistingId);
                return true;
            }

            //pravi check za tipot i odredeniot border

            if (allFromSpecifiedPar != null && allFromSpecifiedPar.Count() == 3) 
            {
                // These lookups cannot return null here, because the pair holds exactly three
                // tips.
                var firstRemove = allFromSpecifiedPar.FirstOrDefault().TipId;
                var secondRemove = allFromSpecifiedPar.ElementAtOrDefault(1).TipId;
                var thirdRemove = allFromSpecifiedPar.ElementAtOrDefault(2).TipId;

                var borderFirst = allFromSpecifiedPar.FirstOrDefault().Border;
                var borderSecond = allFromSpecifiedPar.ElementAtOrDefault(1).Border;
                var borderThird = allFromSpecifiedPar.ElementAtOrDefault(2).Border;


                // A match needs both TipId and Border to be equal. For example, with held tips
                // (1,A), (2,A) and (3,B), a request of (2,B) matches none of them and falls
                // through to return false.
                if (selectedTipLocale.TipId == firstRemove && selectedTipLocale.Border == borderFirst)
                {
                    var toRemove = allSelectedTips.Where(x => x.ParId == selectedTipLocale.ParId && x.TipId == selectedTipLocale.TipId && x.Border == selectedTipLocale.Border).FirstOrDefault();
                    await RemoveSelectedTip(toRemove);
                    return true;
                }
                if (selectedTipLocale.TipId == secondRemove && selectedTipLocale.Border == borderSecond)
                {
                    var toRemove = allSelectedTips.Where(x => x.ParId == selectedTipLocale.ParId && x.TipId == selectedTipLocale.TipId && x.Border == selectedTipLocale.Border).FirstOrDefault();
                    await RemoveSelectedTip(toRemove);
                    return true;
                }

                if (selectedTipLocale.TipId == thirdRemove && selectedTipLocale.Border == borderThird)
                {
                    var toRemove = allSelectedTips.Where(x => x.ParId == selectedTipLocale.ParId && x.TipId == selectedTipLocale.TipId && x.Border == selectedTipLocale.Border).FirstOrDefault();
                    await RemoveSelectedTip(toRemove);
                    return true;
                }
                return false;
            }

            else
            {
                // Toggles on an exact ParId, TipId and Border match. For example, a pair holding
                // (5,X) loses that row when (5,X) is requested, while a request of (6,X) adds a
                // second row.
                var existing = allSelectedTips.Where(x => x.ParId == selectedTipLocale.ParId && x.TipId == selectedTipLocale.TipId && x.Border == selectedTipLocale.Border).FirstOrDefault();
                if (existing == null)
                {
                    await AddSelectedTip(selectedTipLocale);
                }
                else
                {
                    await RemoveSelectedTip(existing);
                }
                return true;
            }
        }
        /// <summary>
        /// Returns false without writing when either value is null or empty. Otherwise it replaces
        /// the single UserFirebase row, and any database error also becomes false.
        /// </summary>
        public async Task<bool> SetDeviceIdAndToken(string deviceId, string token)
        {
            try
            {
                if (String.IsNullOrEmpty(token) || String.IsNullOrEmpty(deviceId))
                {
                    return false;
                }
                else
                {
                    UserFirebase uf = new UserFirebase() { DeviceID = deviceId, Token = token };
                    await _database.DeleteAllAsync<UserFirebase>();
                    await _database.InsertAsync(uf);
                    return true;
                }
            }
            catch (Exception)
            {

                return false;
            }
            
        }
        public async Task<UserFirebase> GetDeviceIdAndToken()
        {
            // Returns null when no credentials row has been stored.
            return await _database.Table<UserFirebase>().FirstOrDefaultAsync();
        }

    }
}
