/*
 * Observable collection with a key, filled once from the given items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Mobile.Models
{
    public class GroupingList<K, T> : ObservableCollection<T>
    {
        public K Key { get; private set; }

        public GroupingList(K key, IEnumerable<T> items)
        {
            Key = key;
            // Adding to Items raises no CollectionChanged; null items throws.
            foreach (var item in items)
                this.Items.Add(item);
        }
    }
}
