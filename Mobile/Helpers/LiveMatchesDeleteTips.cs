/*
 * Clears tip selection in the local database and on the in-memory live pairs held by
 * App.LiveService. Both methods walk the same three levels: dictionary entries, their groups of
 * pairs, then each pair's Tipovi list. Both return true only when the live dictionary has entries,
 * so false means there was nothing in memory to update.
 */
using Mobile.LiveModels;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Mobile.Helpers
{
    public static class LiveMatchesDeleteTips
    {
        /// <summary>
        /// The database rows are removed first and regardless of the outcome; the return value
        /// reports only whether in-memory live pairs existed.
        /// </summary>
        public static async Task<bool> RemoveAllSelectedTipsFromAllLivePairs()
        {
            await App.database.RemoveAllSelectedTips();
            if (App.LiveService.DictionaryBySportPairsGrouped.Count() > 0)
            {
                foreach (var kvp in App.LiveService.DictionaryBySportPairsGrouped)
                {
                    var grouping_live_pairs = kvp.Value;
                    foreach (var pairs_all in grouping_live_pairs)
                    {
                        foreach (var pair in pairs_all)
                        {
                            if (pair.Tipovi != null)
                            {
                                foreach (var tipovi in pair.Tipovi)
                                {
                                    tipovi.IsSelected = false;
                                }
                            }
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deselects every tip of each live pair whose ParId equals parId, and returns true
        /// whenever the dictionary is non-empty, even if no pair matched.
        /// </summary>
        public static bool RemoveOneTipFromAllLivePairs(int parId, int tipid, decimal border)
        {
            if (App.LiveService.DictionaryBySportPairsGrouped.Count() > 0)
            {
                foreach (var kvp in App.LiveService.DictionaryBySportPairsGrouped)
                {
                    var grouping_live_pairs = kvp.Value;
                    foreach (var pairs_all in grouping_live_pairs)
                    {
                        foreach (var pair in pairs_all)
                        {
                            if (pair.Tipovi != null)
                            {
                                foreach (var tipovi in pair.Tipovi)
                                {
                                    if (parId == pair.ParId)
                                    {
                                        tipovi.IsSelected = false;
                                    }
                                }
                            }
                        }
                    }
                }
                return true;
            }
            return false;
        }
    }
}
