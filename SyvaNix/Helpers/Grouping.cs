using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SyvaNix.Helpers
{
    /// <summary>
    /// The items of one group of a grouped list, under their key.
    /// </summary>
    public class Grouping<K, T> : ObservableCollection<T>
    {
        public Grouping(K key, IEnumerable<T> items) : base(items)
        {
            Key = key;
        }

        public K Key { get; }
    }
}
