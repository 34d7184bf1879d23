/*
 * Builds keyed groups from a flat sequence: items are sorted by their own comparison, each is
 * routed to the ItemGroup for its key, and the finished groups become this collection's entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace App
{
    public class ItemGroupCollection<TValue, TKey> : ObservableCollection<ItemGroup<TValue, TKey>> where TValue : IComparable<TValue>
    {
        public ItemGroupCollection()
        {
        }

        public ItemGroupCollection(IEnumerable<TValue> items, Func<TValue, TKey> keyProperty)
        {
            if (items != null)
            {
                var dictionary = new Dictionary<TKey, ItemGroup<TValue, TKey>>();

                // Sorting first leaves each group's items in ascending order; e.g. items 3, 1, 2
                // keyed by i % 2 give group 1 = [1, 3] and group 0 = [2].
                foreach (var item in items.OrderBy(i => i))
                {
                    var key = keyProperty.Invoke(item);

                    if (!dictionary.ContainsKey(key))
                    {
                        dictionary.Add(key, new ItemGroup<TValue, TKey>(key));
                    }

                    dictionary[key].Add(item);
                }

                foreach (var group in dictionary.Values)
                {
                    this.Add(group);
                }
            }
            else
            {
                throw new ArgumentException("Sequence cannot be null.");
            }
        }
    }
}
