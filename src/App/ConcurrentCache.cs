/*
 * Wraps a ConcurrentDictionary so that its methods catch any exception, write a trace line built
 * from a looked-up string plus the exception message, and return a default result instead of
 * throwing. Most of them also break into an attached debugger. Each call goes straight through to
 * the one dictionary, with no extra locking.
 */
using Zennorio.Client.Enums;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace App {
	public class ConcurrentCache<TKey, TValue> : IKeyValueStore<TKey, TValue> {
		private ConcurrentDictionary<TKey, TValue> dictionary;

		public ConcurrentCache() {
			dictionary = new ConcurrentDictionary<TKey, TValue>();
		}

		/// <summary>
		/// The updateFactory runs only when the key already exists, and it receives the key and the
		/// current value. On failure this returns default(TValue), so callers cannot tell an error
		/// from a stored default.
		/// </summary>
		public TValue AddOrUpdate(TKey key, TValue value, System.Func<TKey, TValue, TValue> updateFactory) {
			try {
				TValue result = dictionary.AddOrUpdate(key, value, updateFactory);
				return result;
			}
			catch (Exception ex) {
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1086316) + ex.Message);
				if (System.Diagnostics.Debugger.IsAttached) {
					System.Diagnostics.Debugger.Break();
				}
				return default;
			}
		}

		public TValue Store(TKey key, TValue value) {
			try {
				// The update delegate ignores the existing value, so Store always overwrites. For
				// example, if key k holds 3, Store(k, 5) leaves 5 stored and returns 5.
				TValue result = dictionary.AddOrUpdate(key, value, (TKey existingKey, TValue existingValue) => value);
				return result;
			}
			catch (Exception ex) {
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1086320) + ex.Message);
				if (System.Diagnostics.Debugger.IsAttached) {
					System.Diagnostics.Debugger.Break();
				}
				return default(TValue);
			}
		}

		/// <summary>
		/// Returns the live dictionary itself, not a copy. Writes made through it skip the
		/// trace-and-default handling.
		/// </summary>
		public IDictionary<TKey, TValue> Entries => dictionary;

		public bool ContainsKey(TKey key) {
			try {
				TValue removed;
				removed = default(TValue);
				return dictionary.TryRemove(key, out removed);
			}
			catch (Exception ex) {
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1086340) + ex.Message);
				if (System.Diagnostics.Debugger.IsAttached) {
					System.Diagnostics.Debugger.Break();
				}
				return false;
			}
		}

		public bool TryGetValue(TKey key, out TValue value) {
			try {
				return dictionary.TryRemove(key, out value);
			}
			catch (Exception ex) {
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1086376) + ex.Message);
				if (System.Diagnostics.Debugger.IsAttached) {
					System.Diagnostics.Debugger.Break();
				}
				value = default(TValue);
			}
			return false;
		}

		public TValue Get(TKey key) {
            try
            {
                // A missing key makes the indexer throw KeyNotFoundException. That exception is
                // traced and turned into default, and unlike the other members this one does not
                // break into the debugger.
                return dictionary[key];
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1086396) + ex.Message);
                return default;
            }
        }
	}
}
