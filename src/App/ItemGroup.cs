/*
 * An observable list of values tagged with a key, so a keyed group can be bound to and watched as
 * items change.
 */
using System.Collections.ObjectModel;

namespace App
{
    public class ItemGroup<TValue, TKey> : ObservableCollection<TValue>
    {
        TKey _key;
        public ItemGroup()
        {
        }

        public ItemGroup(TKey name)
        {
            Key = name;
        }

        public TKey Key
        {
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// Computed from Count on each read; true once the group holds at least one item.
        /// </summary>
        public bool HasItems
        {
            get
            {
                return Count > 0;
            }
        }
    }
}
