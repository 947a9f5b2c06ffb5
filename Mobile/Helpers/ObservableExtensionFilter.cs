/*
 * Narrows a livescore collection in place to the pairs whose LID equals the given value, dropping
 * all others.
 */
using Mobile.Models;
using MvvmHelpers;
using System.Collections.Generic;

namespace Mobile.Helpers
{
    public static class ObservableExtensionFilter
    {
        public static void FilterLIvesscore(this ObservableRangeCollection<LivescorePair> LivescoreParovi, int LID)
        {
            System.Collections.ObjectModel.ObservableCollection<LivescorePair> itemsToRemove = new System.Collections.ObjectModel.ObservableCollection<LivescorePair>();

            foreach (var item in LivescoreParovi)
            {
                if (item.LID == LID)
                {
                    itemsToRemove.Add(item);
                }
            }

            // Matches are gathered before Clear because the collection can't change while it is
            // being enumerated; AddRange then restores them in one batch.
            LivescoreParovi.Clear();
            LivescoreParovi.AddRange(itemsToRemove, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
        }
    }
}
