/*
 * Copies any sequence into a new ObservableCollection so that list pages can bind to it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SyvaNix.Helpers
{
    public static class CollectionExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
        {
            return new ObservableCollection<T>(items);
        }
    }
}
