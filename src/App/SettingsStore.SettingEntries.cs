/*
 * Exposes named settings of SettingsStore, each found by turning a numeric key into text with
 * StringTable.GetString and passing that text to the class's Lookup method. Every entry getter
 * here follows one pattern: try the lookup and swallow any exception. If no entry came back or its
 * Name is null, the getter builds a new NamedAmount from a second string-table key, with 0.0 as
 * its second argument. The string properties read Name from their matching entry getter, so every
 * read repeats the lookup. Nothing is cached, so calls may come in any order and share no state
 * beyond what Lookup reads.
 */
using System;
using System.Diagnostics;

namespace App
{
	public partial class SettingsStore
	{
		/// <summary>
		/// Returns the stored entry for key 112998. If the lookup throws, returns null or gives an
		/// entry whose Name is null, it returns a fresh NamedAmount named from key 113009 instead.
		/// </summary>
		public NamedAmount BackupSetting
		{
			get
			{
				// Starts as null so that a lookup that throws leaves it null, and the check below
				// then picks the fallback.
				NamedAmount entry = null;
				// The try covers both the GetString call and the Lookup call, so a failure in
				// either one leads to the fallback.
				try
				{
					// The second argument, false, is passed to Lookup unchanged; what it selects
					// is decided inside Lookup.
					entry = this.Lookup(StringTable.GetString(112998), false);
				}
				catch (Exception)
				{
					// Any exception is absorbed here. Reading Debugger.IsAttached has no effect on
					// the result, so control always goes on to the missing-entry check.
					bool isAttached = Debugger.IsAttached;
				}
				// An entry that exists but has a null Name also counts as missing. A stored entry
				// that reaches the caller therefore always has a non-null Name.
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					// This creates a new object on every read that misses. Two reads return
					// different instances, and nothing written to a fallback is kept.
					entry = new NamedAmount(StringTable.GetString(113009), 0.0);
				}
				// The result is either the found entry or the new fallback, so this getter never
				// returns null.
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting01Entry. The lookup runs again on each access, and on a miss the
		/// result is the text for key 113108.
		/// </summary>
		public string Setting01Value
		{
			get
			{
				return this.Setting01Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 113117. On an exception, a null result or a null Name, it returns a new
		/// entry named from key 113108 with 0.0.
		/// </summary>
		public NamedAmount Setting01Entry
		{
			get
			{
				// Must start as null, because the fallback test below depends on an exception
				// leaving this variable unassigned.
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(113117), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				// Example: Lookup returns an entry whose Name is null, so isMissing is true and
				// that entry is replaced, not returned.
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(113108), 0.0);
				}
				// Never null, so Setting01Value can read Name from it without a null check.
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting02Entry, which is either the stored name for key 114219 or the
		/// fallback text for key 114210.
		/// </summary>
		public string Setting02Value2
		{
			get
			{
				return this.Setting02Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 114219 and falls back to a new entry named from key 114210 with 0.0 when
		/// nothing usable comes back.
		/// </summary>
		public NamedAmount Setting02Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(114219), false);
				}
				catch (Exception)
				{
					// The exception is discarded, and the caller gets the fallback with no sign
					// that the lookup failed.
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(114210), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting03Entry, which repeats the lookup each time it is read.
		/// </summary>
		public string Setting03Value2
		{
			get
			{
				return this.Setting03Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 114312. On a miss or a throw, it returns a new NamedAmount named from key
		/// 114307 with 0.0.
		/// </summary>
		public NamedAmount Setting03Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(114312), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				// Both conditions are needed. Without the Name test, a stored entry with no name
				// would reach Setting03Value2 as a null string.
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(114307), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting04Entry: the stored name for key 114387, or the text for key 114410 when
		/// that entry is missing.
		/// </summary>
		public string Setting04Value2
		{
			get
			{
				return this.Setting04Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 114387. Unlike several other getters, its fallback key, 114410, is
		/// numerically higher than its lookup key.
		/// </summary>
		public NamedAmount Setting04Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(114387), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					// A fresh object with 0.0 as its second value; it is not added back to the
					// store.
					entry = new NamedAmount(StringTable.GetString(114410), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting05Entry, so it goes through the same lookup-and-fallback logic.
		/// </summary>
		public string Setting05Value2
		{
			get
			{
				return this.Setting05Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 114490, with key 114485 as the fallback name.
		/// </summary>
		public NamedAmount Setting05Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(114490), false);
				}
				catch (Exception)
				{
					// Swallows the failure so that reading this setting cannot throw out of this
					// getter.
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(114485), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting06Entry on every access; nothing is cached between reads.
		/// </summary>
		public string Setting06Value2
		{
			get
			{
				return this.Setting06Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 114568. On a miss, it returns a new entry named from key 114563 with 0.0.
		/// </summary>
		public NamedAmount Setting06Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(114568), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				// Taken when the try block threw, when Lookup returned null, or when the returned
				// entry has a null Name.
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(114563), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting07Entry: the stored value for key 113727, or the text for key 113738.
		/// </summary>
		public string Setting07Value2
		{
			get
			{
				return this.Setting07Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 113727 and falls back to a new entry named from key 113738.
		/// </summary>
		public NamedAmount Setting07Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(113727), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(113738), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting08Entry. A stored entry and a fallback for this setting can carry
		/// the same name text.
		/// </summary>
		public string Setting08Value2
		{
			get
			{
				return this.Setting08Entry.Name;
			}
		}

		/// <summary>
		/// Both the lookup and the fallback use key 113752. A miss therefore yields an entry whose
		/// Name is the same text that was used as the lookup key.
		/// </summary>
		public NamedAmount Setting08Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(113752), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					// Same key as the lookup above. With a stored Name of null, the result still
					// has the key text as its name, but its second value is 0.0.
					entry = new NamedAmount(StringTable.GetString(113752), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting09Entry, which on a miss equals the text used to look it up.
		/// </summary>
		public string Setting09Value2
		{
			get
			{
				return this.Setting09Entry.Name;
			}
		}

		/// <summary>
		/// Key 113745 serves as both lookup key and fallback name, so a miss returns the key text
		/// paired with 0.0.
		/// </summary>
		public NamedAmount Setting09Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(113745), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(113745), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting10Entry: the stored name for key 113750, or the text for key 113786.
		/// </summary>
		public string Setting10Value2
		{
			get
			{
				return this.Setting10Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 113750. When nothing usable is found, it returns a new entry named from key
		/// 113786 with 0.0.
		/// </summary>
		public NamedAmount Setting10Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(113750), false);
				}
				catch (Exception)
				{
					// The failure is absorbed and the fallback below takes over.
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(113786), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting11Entry; a miss gives back the lookup key's own text.
		/// </summary>
		public string Setting11Value2
		{
			get
			{
				return this.Setting11Entry.Name;
			}
		}

		/// <summary>
		/// Key 114039 is used for both the lookup and the fallback name.
		/// </summary>
		public NamedAmount Setting11Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(114039), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					// Because this uses the lookup key, the caller cannot tell a missing entry
					// from the name alone; only the 0.0 second value may differ.
					entry = new NamedAmount(StringTable.GetString(114039), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting12Entry, which is freshly resolved on each read.
		/// </summary>
		public string Setting12Value2
		{
			get
			{
				return this.Setting12Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 114049, with key 114073 as the fallback name.
		/// </summary>
		public NamedAmount Setting12Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(114049), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(114073), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting13Entry: the stored name for key 114064, or the text for key 114085.
		/// </summary>
		public string Setting13Value2
		{
			get
			{
				return this.Setting13Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 114064. On an exception, null or a nameless entry, it builds a new entry
		/// from key 114085.
		/// </summary>
		public NamedAmount Setting13Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(114064), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(114085), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting14Entry.
		/// </summary>
		public string Setting14Value2
		{
			get
			{
				return this.Setting14Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 111216, with key 111243 as the fallback name paired with 0.0.
		/// </summary>
		public NamedAmount Setting14Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(111216), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				// Checking entry for null first keeps entry.Name from being read on a null
				// reference.
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(111243), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting15Entry, which on a miss is the lookup key's own text.
		/// </summary>
		public string Setting15Value2
		{
			get
			{
				return this.Setting15Entry.Name;
			}
		}

		/// <summary>
		/// Key 111237 is both the lookup key and the fallback name.
		/// </summary>
		public NamedAmount Setting15Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(111237), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(111237), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting16Entry: the stored name for key 111263, or the text for key 111266.
		/// </summary>
		public string Setting16Value2
		{
			get
			{
				return this.Setting16Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 111263 and falls back to a new entry named from key 111266.
		/// </summary>
		public NamedAmount Setting16Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(111263), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(111266), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting17Entry through its lookup-and-fallback logic.
		/// </summary>
		public string Setting17Value2
		{
			get
			{
				return this.Setting17Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 111473, with key 111514 as the fallback name.
		/// </summary>
		public NamedAmount Setting17Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(111473), false);
				}
				catch (Exception)
				{
					// The exception is dropped; the fallback hides the failure from this
					// property's callers.
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(111514), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting18Entry: the stored name for key 111525, or the text for key 111566.
		/// </summary>
		public string Setting18Value2
		{
			get
			{
				return this.Setting18Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 111525. On a miss, it returns a new NamedAmount named from key 111566 with
		/// 0.0.
		/// </summary>
		public NamedAmount Setting18Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(111525), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(111566), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting19Entry.
		/// </summary>
		public string Setting19Value2
		{
			get
			{
				return this.Setting19Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 111595, with key 111604 as the fallback name.
		/// </summary>
		public NamedAmount Setting19Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(111595), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(111604), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting20Entry: the stored name for key 110609, or the text for key 110650.
		/// </summary>
		public string Setting20Value2
		{
			get
			{
				return this.Setting20Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 110609 and builds a fallback from key 110650 when nothing usable comes
		/// back.
		/// </summary>
		public NamedAmount Setting20Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(110609), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				// Example: Lookup returns null, so the first test is true, the second test is
				// skipped, and the fallback is built.
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(110650), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting21Entry.
		/// </summary>
		public string Setting21Value2
		{
			get
			{
				return this.Setting21Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 110663, with key 110675 as the fallback name.
		/// </summary>
		public NamedAmount Setting21Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(110663), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(110675), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting22Entry: the stored name for key 110702, or the text for key 110711.
		/// </summary>
		public string Setting22Value2
		{
			get
			{
				return this.Setting22Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 110702. On a miss, it returns a new entry named from key 110711 with 0.0.
		/// </summary>
		public NamedAmount Setting22Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(110702), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(110711), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting23Entry.
		/// </summary>
		public string Setting23Value2
		{
			get
			{
				return this.Setting23Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 111006, with key 111037 as the fallback name.
		/// </summary>
		public NamedAmount Setting23Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(111006), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(111037), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting24Entry: the stored name for key 111046, or the text for key 111077.
		/// </summary>
		public string Setting24Value2
		{
			get
			{
				return this.Setting24Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 111046 and falls back to a new entry named from key 111077.
		/// </summary>
		public NamedAmount Setting24Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(111046), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					// A new instance on each missing read; comparing two reads by reference will
					// show them as different.
					entry = new NamedAmount(StringTable.GetString(111077), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting25Entry.
		/// </summary>
		public string Setting25Value2
		{
			get
			{
				return this.Setting25Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 112140, with key 112171 as the fallback name.
		/// </summary>
		public NamedAmount Setting25Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(112140), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(112171), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting26Entry: the stored name for key 112181, or the text for key 112208.
		/// </summary>
		public string Setting26Value2
		{
			get
			{
				return this.Setting26Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 112181. When nothing usable is found, it returns a new entry named from key
		/// 112208 with 0.0.
		/// </summary>
		public NamedAmount Setting26Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(112181), false);
				}
				catch (Exception)
				{
					// Absorbs the failure so that the getter still returns an entry.
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(112208), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting27Entry.
		/// </summary>
		public string Setting27Value2
		{
			get
			{
				return this.Setting27Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 112250, with key 112281 as the fallback name.
		/// </summary>
		public NamedAmount Setting27Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(112250), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(112281), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting28Entry: the stored name for key 112291, or the text for key 112311.
		/// </summary>
		public string Setting28Value2
		{
			get
			{
				return this.Setting28Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 112291 and falls back to a new entry named from key 112311.
		/// </summary>
		public NamedAmount Setting28Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(112291), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(112311), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting29Entry.
		/// </summary>
		public string Setting29Value2
		{
			get
			{
				return this.Setting29Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 112349, with key 112378 as the fallback name.
		/// </summary>
		public NamedAmount Setting29Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(112349), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(112378), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting30Entry: the stored name for key 111755, or the text for key 111791.
		/// </summary>
		public string Setting30Value2
		{
			get
			{
				return this.Setting30Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 111755. On a miss, it returns a new entry named from key 111791 with 0.0.
		/// </summary>
		public NamedAmount Setting30Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(111755), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(111791), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting31Entry.
		/// </summary>
		public string Setting31Value2
		{
			get
			{
				return this.Setting31Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 111813, with key 111830 as the fallback name.
		/// </summary>
		public NamedAmount Setting31Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(111813), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(111830), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting32Entry: the stored name for key 111887, or the text for key 111894.
		/// </summary>
		public string Setting32Value2
		{
			get
			{
				return this.Setting32Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 111887 and falls back to a new entry named from key 111894.
		/// </summary>
		public NamedAmount Setting32Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(111887), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(111894), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting33Entry.
		/// </summary>
		public string Setting33Value2
		{
			get
			{
				return this.Setting33Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 111928, with key 111939 as the fallback name.
		/// </summary>
		public NamedAmount Setting33Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(111928), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(111939), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting34Entry: the stored name for key 111957, or the text for key 111996.
		/// </summary>
		public string Setting34Value2
		{
			get
			{
				return this.Setting34Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 111957. On a miss, it returns a new entry named from key 111996 with 0.0.
		/// </summary>
		public NamedAmount Setting34Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(111957), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(111996), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting35Entry.
		/// </summary>
		public string Setting35Value2
		{
			get
			{
				return this.Setting35Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 112014, with key 112041 as the fallback name.
		/// </summary>
		public NamedAmount Setting35Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(112014), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(112041), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting36Entry: the stored name for key 112059, or the text for key 112066.
		/// </summary>
		public string Setting36Value2
		{
			get
			{
				return this.Setting36Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 112059 and falls back to a new entry named from key 112066.
		/// </summary>
		public NamedAmount Setting36Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(112059), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(112066), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting37Entry.
		/// </summary>
		public string Setting37Value2
		{
			get
			{
				return this.Setting37Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 112084, with key 112127 as the fallback name.
		/// </summary>
		public NamedAmount Setting37Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(112084), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(112127), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting38Entry: the stored name for key 100865, or the text for key 100904.
		/// </summary>
		public string Setting38Value2
		{
			get
			{
				return this.Setting38Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 100865. On a miss, it returns a new entry named from key 100904 with 0.0.
		/// </summary>
		public NamedAmount Setting38Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(100865), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(100904), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting39Entry.
		/// </summary>
		public string Setting39Value2
		{
			get
			{
				return this.Setting39Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 100922, with key 100933 as the fallback name.
		/// </summary>
		public NamedAmount Setting39Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(100922), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(100933), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting40Entry: the stored name for key 100951, or the text for key 100990.
		/// </summary>
		public string Setting40Value2
		{
			get
			{
				return this.Setting40Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 100951 and falls back to a new entry named from key 100990.
		/// </summary>
		public NamedAmount Setting40Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(100951), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(100990), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting41Entry.
		/// </summary>
		public string Setting41Value2
		{
			get
			{
				return this.Setting41Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 100992, with key 101034 as the fallback name.
		/// </summary>
		public NamedAmount Setting41Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(100992), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(101034), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting42Entry; on a miss this equals the lookup key's text.
		/// </summary>
		public string Setting42Value2
		{
			get
			{
				return this.Setting42Entry.Name;
			}
		}

		/// <summary>
		/// Key 101055 is used for both the lookup and the fallback name.
		/// </summary>
		public NamedAmount Setting42Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(101055), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(101055), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting43Entry: the stored name for key 101066, or the text for key 101074.
		/// </summary>
		public string Setting43Value2
		{
			get
			{
				return this.Setting43Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 101066 and falls back to a new entry named from key 101074.
		/// </summary>
		public NamedAmount Setting43Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(101066), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(101074), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting44Entry; on a miss this equals the lookup key's text.
		/// </summary>
		public string Setting44Value2
		{
			get
			{
				return this.Setting44Entry.Name;
			}
		}

		/// <summary>
		/// Key 101370 is both the lookup key and the fallback name.
		/// </summary>
		public NamedAmount Setting44Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(101370), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(101370), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting45Entry: the stored name for key 100360, or the text for key 100377.
		/// </summary>
		public string Setting45Value2
		{
			get
			{
				return this.Setting45Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 100360, with key 100377 as the fallback name.
		/// </summary>
		public NamedAmount Setting45Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(100360), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(100377), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting46Entry.
		/// </summary>
		public string Setting46Value2
		{
			get
			{
				return this.Setting46Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 100393. On a miss, it returns a new entry named from key 100403 with 0.0.
		/// </summary>
		public NamedAmount Setting46Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(100393), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(100403), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting47Entry: the stored name for key 100567, or the text for key 100599.
		/// </summary>
		public string Setting47Value2
		{
			get
			{
				return this.Setting47Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 100567 and falls back to a new entry named from key 100599.
		/// </summary>
		public NamedAmount Setting47Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(100567), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(100599), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting48Entry.
		/// </summary>
		public string Setting48Value2
		{
			get
			{
				return this.Setting48Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 100625, with key 100657 as the fallback name.
		/// </summary>
		public NamedAmount Setting48Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(100625), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(100657), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting49Entry: the stored name for key 100698, or the text for key 100730.
		/// </summary>
		public string Setting49Value2
		{
			get
			{
				return this.Setting49Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 100698. On a miss, it returns a new entry named from key 100730 with 0.0.
		/// </summary>
		public NamedAmount Setting49Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(100698), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(100730), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting50Entry.
		/// </summary>
		public string Setting50Value2
		{
			get
			{
				return this.Setting50Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 100743, with key 100775 as the fallback name.
		/// </summary>
		public NamedAmount Setting50Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(100743), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(100775), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting51Entry: the stored name for key 100800, or the text for key 100832.
		/// </summary>
		public string Setting51Value2
		{
			get
			{
				return this.Setting51Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 100800 and falls back to a new entry named from key 100832.
		/// </summary>
		public NamedAmount Setting51Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(100800), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(100832), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting52Entry.
		/// </summary>
		public string Setting52Value2
		{
			get
			{
				return this.Setting52Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 101901, with key 101933 as the fallback name.
		/// </summary>
		public NamedAmount Setting52Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(101901), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(101933), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting53Entry: the stored name for key 101942, or the text for key 101978.
		/// </summary>
		public string Setting53Value2
		{
			get
			{
				return this.Setting53Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 101942. On a miss, it returns a new entry named from key 101978 with 0.0.
		/// </summary>
		public NamedAmount Setting53Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(101942), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(101978), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting54Entry.
		/// </summary>
		public string Setting54Value2
		{
			get
			{
				return this.Setting54Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 101985, with key 102030 as the fallback name.
		/// </summary>
		public NamedAmount Setting54Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(101985), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(102030), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting55Entry: the stored name for key 102277, or the text for key 102328.
		/// </summary>
		public string Setting55Value2
		{
			get
			{
				return this.Setting55Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 102277 and falls back to a new entry named from key 102328.
		/// </summary>
		public NamedAmount Setting55Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(102277), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(102328), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting56Entry.
		/// </summary>
		public string Setting56Value2
		{
			get
			{
				return this.Setting56Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 102336, with key 102375 as the fallback name.
		/// </summary>
		public NamedAmount Setting56Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(102336), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(102375), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting57Entry: the stored name for key 101376, or the text for key 101415.
		/// </summary>
		public string Setting57Value2
		{
			get
			{
				return this.Setting57Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 101376. On a miss, it returns a new entry named from key 101415 with 0.0.
		/// </summary>
		public NamedAmount Setting57Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(101376), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(101415), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting58Entry.
		/// </summary>
		public string Setting58Value2
		{
			get
			{
				return this.Setting58Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 101440, with key 101479 as the fallback name.
		/// </summary>
		public NamedAmount Setting58Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(101440), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(101479), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting59Entry: the stored name for key 101504, or the text for key 101528.
		/// </summary>
		public string Setting59Value2
		{
			get
			{
				return this.Setting59Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 101504 and falls back to a new entry named from key 101528.
		/// </summary>
		public NamedAmount Setting59Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(101504), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(101528), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting60Entry.
		/// </summary>
		public string Setting60Value2
		{
			get
			{
				return this.Setting60Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 101523, with key 101540 as the fallback name. Its lookup key is lower than
		/// Setting59Entry's fallback key, so neighbouring settings do not follow key order.
		/// </summary>
		public NamedAmount Setting60Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(101523), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(101540), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting61Entry: the stored name for key 101749, or the text for key 101772.
		/// </summary>
		public string Setting61Value2
		{
			get
			{
				return this.Setting61Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 101749. On a miss, it returns a new entry named from key 101772 with 0.0.
		/// </summary>
		public NamedAmount Setting61Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(101749), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(101772), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting62Entry.
		/// </summary>
		public string Setting62Value2
		{
			get
			{
				return this.Setting62Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 101766, with key 101783 as the fallback name.
		/// </summary>
		public NamedAmount Setting62Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(101766), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(101783), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting63Entry: the stored name for key 101799, or the text for key 101825.
		/// </summary>
		public string Setting63Value2
		{
			get
			{
				return this.Setting63Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 101799 and falls back to a new entry named from key 101825.
		/// </summary>
		public NamedAmount Setting63Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(101799), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(101825), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting64Entry.
		/// </summary>
		public string Setting64Value2
		{
			get
			{
				return this.Setting64Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 99127, with key 99143 as the fallback name.
		/// </summary>
		public NamedAmount Setting64Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(99127), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(99143), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting65Entry: the stored name for key 99158, or the text for key 99196.
		/// </summary>
		public string Setting65Value2
		{
			get
			{
				return this.Setting65Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 99158. On a miss, it returns a new entry named from key 99196 with 0.0.
		/// </summary>
		public NamedAmount Setting65Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(99158), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(99196), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting66Entry.
		/// </summary>
		public string Setting66Value2
		{
			get
			{
				return this.Setting66Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 99223, with key 99251 as the fallback name.
		/// </summary>
		public NamedAmount Setting66Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(99223), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(99251), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting67Entry: the stored name for key 99271, or the text for key 99299.
		/// </summary>
		public string Setting67Value2
		{
			get
			{
				return this.Setting67Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 99271 and falls back to a new entry named from key 99299.
		/// </summary>
		public NamedAmount Setting67Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(99271), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(99299), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting68Entry.
		/// </summary>
		public string Setting68Value2
		{
			get
			{
				return this.Setting68Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 99319 but falls back to key 98323, which is numerically lower than the
		/// lookup key.
		/// </summary>
		public NamedAmount Setting68Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(99319), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(98323), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting69Entry: the stored name for key 98343, or the text for key 98371.
		/// </summary>
		public string Setting69Value2
		{
			get
			{
				return this.Setting69Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 98343. On a miss, it returns a new entry named from key 98371 with 0.0.
		/// </summary>
		public NamedAmount Setting69Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(98343), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(98371), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting70Entry.
		/// </summary>
		public string Setting70Value2
		{
			get
			{
				return this.Setting70Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 98391, with key 98419 as the fallback name.
		/// </summary>
		public NamedAmount Setting70Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(98391), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(98419), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting71Entry; on a miss this equals the lookup key's text.
		/// </summary>
		public string Setting71Value2
		{
			get
			{
				return this.Setting71Entry.Name;
			}
		}

		/// <summary>
		/// Key 98439 is used for both the lookup and the fallback name.
		/// </summary>
		public NamedAmount Setting71Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(98439), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(98439), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting72Entry: the stored name for key 98448, or the text for key 98470.
		/// </summary>
		public string Setting72Value2
		{
			get
			{
				return this.Setting72Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 98448 and falls back to a new entry named from key 98470.
		/// </summary>
		public NamedAmount Setting72Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(98448), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(98470), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting73Entry; on a miss this equals the lookup key's text.
		/// </summary>
		public string Setting73Value2
		{
			get
			{
				return this.Setting73Entry.Name;
			}
		}

		/// <summary>
		/// Key 98756 is both the lookup key and the fallback name.
		/// </summary>
		public NamedAmount Setting73Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(98756), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(98756), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting74Entry: the stored name for key 98768, or the text for key 98799.
		/// </summary>
		public string Setting74Value2
		{
			get
			{
				return this.Setting74Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 98768. On a miss, it returns a new entry named from key 98799 with 0.0.
		/// </summary>
		public NamedAmount Setting74Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(98768), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(98799), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting75Entry.
		/// </summary>
		public string Setting75Value2
		{
			get
			{
				return this.Setting75Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 98813, with key 99845 as the fallback name.
		/// </summary>
		public NamedAmount Setting75Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(98813), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(99845), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name of Setting76Entry: the stored name for key 100178, or the text for key 100208.
		/// </summary>
		public string Setting76Value2
		{
			get
			{
				return this.Setting76Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 100178 and falls back to a new entry named from key 100208.
		/// </summary>
		public NamedAmount Setting76Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(100178), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(100208), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting77Entry.
		/// </summary>
		public string Setting77Value2
		{
			get
			{
				return this.Setting77Entry.Name;
			}
		}

		/// <summary>
		/// Looks up key 100252. On an exception, a null result or a null Name, it returns a new
		/// entry named from key 100282 with 0.0.
		/// </summary>
		public NamedAmount Setting77Entry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(100252), false);
				}
				catch (Exception)
				{
					bool isAttached = Debugger.IsAttached;
				}
				bool isMissing = entry == null || entry.Name == null;
				if (isMissing)
				{
					entry = new NamedAmount(StringTable.GetString(100282), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from Setting78Entry, which is not defined in this file, so its lookup and
		/// fallback rules are set there.
		/// </summary>
		public string Setting78Value2
		{
			get
			{
				return this.Setting78Entry.Name;
			}
		}
	}
}
