/*
 * Copies any sequence into a new ObservableCollection in enumeration order, so plain list data can
 * feed change-watching bindings.
 */
namespace BatteryStatus
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public static class CollectionExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> enumerableList)
        {
            if (enumerableList != null)
            {
                var observableCollection = new ObservableCollection<T>();
                foreach (var item in enumerableList)
                {
                    observableCollection.Add(item);
                }

                return observableCollection;
            }

            // A null source gives null, not an empty collection, so callers must check.
            return null;
        }
    }
}
