/*
 * Generic keyed-store contract with dictionary-style lookups, an IDictionary view of all entries,
 * and an add-or-update call that takes a key-and-value update function.
 */
using System;
using System.Collections.Generic;

namespace App
{
    public interface IKeyValueStore<TKey, TValue>
    {
        TValue AddOrUpdate(TKey key, TValue addValue, Func<TKey, TValue, TValue> updateValueFactory);
        TValue Store(TKey key, TValue value);
        IDictionary<TKey, TValue> Entries { get; }
        bool ContainsKey(TKey key);
        bool TryGetValue(TKey key, out TValue value);
        TValue Get(TKey key);
    }
}
