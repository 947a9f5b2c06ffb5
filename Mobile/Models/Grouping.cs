/*
 * Observable collection carrying a key, filled once from items at construction.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Mobile.Models
{
    public class Grouping<K, T> : ObservableCollection<T>
    {
        public K Key { get; private set; }

        public Grouping(K key, IEnumerable<T> items)
        {
            Key = key;
            // Adding to Items raises no CollectionChanged; null items throws.
            foreach (var item in items)
                this.Items.Add(item);
        }
    }
}
