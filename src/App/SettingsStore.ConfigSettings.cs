/*
 * Exposes a long run of read-only settings on SettingsStore. Each setting is resolved on every
 * read by passing a string-table key to Lookup. If the lookup throws, returns null or returns an
 * entry whose Name is null, the setting falls back to a new NamedAmount with amount 0.0. Each
 * ConfigValue property is a string view that reads Name from its paired ConfigSetting property, so
 * it repeats the whole lookup each time it is read. Nothing is cached between reads, so results
 * follow whatever StringTable and Lookup return at the moment of the call.
 */
using System;

namespace App
{
	public partial class SettingsStore
	{
		/// <summary>
		/// Resolves one setting through Lookup and never returns null. Every failure path ends in a
		/// freshly built NamedAmount with amount 0.0, so callers can dereference the result without
		/// a check.
		/// </summary>
		public NamedAmount ConfigSetting012
		{
			get
			{
				// Starts as null so that an exception from StringTable.GetString or Lookup leaves
				// the variable in the same state as a lookup that found nothing. Both cases then
				// reach the fallback below.
				NamedAmount entry = null;
				// The key fetch and the Lookup call both sit inside the try, so a failure in
				// either one is handled the same way.
				try
				{
					// The key is fetched from StringTable by index on every read. The second
					// argument to Lookup is false in every property of this file.
					entry = this.Lookup(StringTable.GetString(33792), false);
				}
				catch (Exception)
				{
					// The caught exception is discarded, and reading Debugger.IsAttached here does
					// not touch entry. Control therefore falls through to the null check with
					// entry still null.
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				// This one null-conditional test covers three cases: Lookup threw, Lookup returned
				// null, or it returned an entry with a null Name. For example, an entry with a
				// null Name and an amount of 5.0 is dropped, and the 0.0 fallback is returned in
				// its place.
				if (entry?.Name == null)
				{
					// The fallback name comes from a different string-table index than the lookup
					// key, so the default name callers see need not match the key that was
					// searched for.
					entry = new NamedAmount(StringTable.GetString(33823), 0.0);
				}
				// At this point entry is either the looked-up entry with a non-null Name or the
				// new fallback; it is never null.
				return entry;
			}
		}

		/// <summary>
		/// Reads Name through ConfigSetting022, which cannot return null, so this getter cannot
		/// fail on a null entry. Each read still repeats the full lookup.
		/// </summary>
		public string ConfigValue022
		{
			get
			{
				return this.ConfigSetting022.Name;
			}
		}

		/// <summary>
		/// Resolves its setting the same way as ConfigSetting012, with its own key and fallback
		/// indexes. A lookup hit is returned as-is, including its amount.
		/// </summary>
		public NamedAmount ConfigSetting022
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(33837), false);
				}
				catch (Exception)
				{
					// Because the exception is swallowed here, callers cannot tell a lookup that
					// threw from a setting that is simply absent.
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					// The amount is 0.0 whenever this branch runs, whatever amount a found entry
					// with a null Name carried.
					entry = new NamedAmount(StringTable.GetString(33828), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reading this property twice performs two lookups. A caller needing both Name and amount
		/// should read ConfigSetting032 once and use both fields of that one object.
		/// </summary>
		public string ConfigValue032
		{
			get
			{
				return this.ConfigSetting032.Name;
			}
		}

		/// <summary>
		/// Same lookup-then-fallback shape. The result reflects the state of Lookup at the moment
		/// of the read, not at construction of the store.
		/// </summary>
		public NamedAmount ConfigSetting032
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(33854), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					// As in the earlier properties, the fallback name index differs from the
					// lookup index.
					entry = new NamedAmount(StringTable.GetString(33863), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns a Name that is non-null whenever Lookup succeeded with a named entry; on
		/// fallback, the Name is whatever StringTable returns for the default index.
		/// </summary>
		public string ConfigValue042
		{
			get
			{
				return this.ConfigSetting042.Name;
			}
		}

		/// <summary>
		/// Each read builds a new fallback object when the lookup misses, so two misses give two
		/// distinct NamedAmount instances with equal contents.
		/// </summary>
		public NamedAmount ConfigSetting042
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(33902), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					// The fallback is created per call, never stored, so changing its amount
					// affects only the caller that received it.
					entry = new NamedAmount(StringTable.GetString(33919), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// A string view over ConfigSetting052 that adds no handling of its own.
		/// </summary>
		public string ConfigValue052
		{
			get
			{
				return this.ConfigSetting052.Name;
			}
		}

		/// <summary>
		/// Lookup failures are absorbed inside this getter and never reach the caller as
		/// exceptions, except for any exception thrown while building the fallback.
		/// </summary>
		public NamedAmount ConfigSetting052
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(33935), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(33951), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from the matching setting below, which always supplies a non-null object.
		/// </summary>
		public string ConfigValue062
		{
			get
			{
				return this.ConfigSetting062.Name;
			}
		}

		/// <summary>
		/// Follows the same order: fetch the key, try the lookup, then substitute a 0.0 entry if no
		/// usable Name came back.
		/// </summary>
		public NamedAmount ConfigSetting062
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(33966), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(33982), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Each read calls StringTable twice on a miss: once for the key and once for the fallback
		/// name.
		/// </summary>
		public string ConfigValue072
		{
			get
			{
				return this.ConfigSetting072.Name;
			}
		}

		/// <summary>
		/// A hit costs one StringTable fetch and one Lookup call; a miss adds the fallback fetch
		/// and an allocation.
		/// </summary>
		public NamedAmount ConfigSetting072
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(33985), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34008), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting082; see that getter for how the fallback name is chosen.
		/// </summary>
		public string ConfigValue082
		{
			get
			{
				return this.ConfigSetting082.Name;
			}
		}

		/// <summary>
		/// Here the lookup key and the fallback name use the same index, 34002. When the setting is
		/// absent, the returned Name is built from the same string-table entry as the key, with
		/// amount 0.0.
		/// </summary>
		public NamedAmount ConfigSetting082
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34002), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					// Same index as the lookup key above, so Name on a miss matches the key text
					// fetched on this read.
					entry = new NamedAmount(StringTable.GetString(34002), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting092 on every access, with no caching.
		/// </summary>
		public string ConfigValue092
		{
			get
			{
				return this.ConfigSetting092.Name;
			}
		}

		/// <summary>
		/// Uses distinct indexes for key and fallback, unlike ConfigSetting082 just above.
		/// </summary>
		public NamedAmount ConfigSetting092
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34030), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34042), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view that inherits the never-null guarantee of ConfigSetting102.
		/// </summary>
		public string ConfigValue102
		{
			get
			{
				return this.ConfigSetting102.Name;
			}
		}

		/// <summary>
		/// The null test on Name, not only on entry, means a stored entry without a name is treated
		/// as missing.
		/// </summary>
		public NamedAmount ConfigSetting102
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34057), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34073), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Re-runs the lookup for ConfigSetting112 each time it is read.
		/// </summary>
		public string ConfigValue112
		{
			get
			{
				return this.ConfigSetting112.Name;
			}
		}

		/// <summary>
		/// Key and fallback indexes differ, so a miss yields a default name unrelated to the lookup
		/// key's text.
		/// </summary>
		public NamedAmount ConfigSetting112
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34088), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34100), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting122.
		/// </summary>
		public string ConfigValue122
		{
			get
			{
				return this.ConfigSetting122.Name;
			}
		}

		/// <summary>
		/// Key and fallback share index 34132, so on a miss the entry is named by the key's own
		/// string with amount 0.0.
		/// </summary>
		public NamedAmount ConfigSetting122
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34132), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34132), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting132 and repeats its lookup.
		/// </summary>
		public string ConfigValue132
		{
			get
			{
				return this.ConfigSetting132.Name;
			}
		}

		/// <summary>
		/// The fallback index 34151 is lower than the key index 34159; the order of indexes carries
		/// no meaning in this code.
		/// </summary>
		public NamedAmount ConfigSetting132
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34159), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34151), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting142.
		/// </summary>
		public string ConfigValue142
		{
			get
			{
				return this.ConfigSetting142.Name;
			}
		}

		/// <summary>
		/// From here, many settings reuse the lookup index for the fallback, so a miss returns an
		/// entry whose Name is built from the key string and whose amount is 0.0.
		/// </summary>
		public NamedAmount ConfigSetting142
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34174), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34174), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Each access runs ConfigSetting152 in full.
		/// </summary>
		public string ConfigValue152
		{
			get
			{
				return this.ConfigSetting152.Name;
			}
		}

		/// <summary>
		/// Shares its key and fallback index, like ConfigSetting142.
		/// </summary>
		public NamedAmount ConfigSetting152
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34185), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34185), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting162.
		/// </summary>
		public string ConfigValue162
		{
			get
			{
				return this.ConfigSetting162.Name;
			}
		}

		/// <summary>
		/// Same-index fallback. An exception in Lookup and a plain miss produce identical results.
		/// </summary>
		public NamedAmount ConfigSetting162
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34177), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34177), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Name comes from ConfigSetting172, which never returns null.
		/// </summary>
		public string ConfigValue172
		{
			get
			{
				return this.ConfigSetting172.Name;
			}
		}

		/// <summary>
		/// Key and fallback use the same index.
		/// </summary>
		public NamedAmount ConfigSetting172
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34180), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34180), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Re-reads ConfigSetting182 on each access.
		/// </summary>
		public string ConfigValue182
		{
			get
			{
				return this.ConfigSetting182.Name;
			}
		}

		/// <summary>
		/// Same-index fallback; a named hit is returned unchanged.
		/// </summary>
		public NamedAmount ConfigSetting182
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34207), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34207), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting192.
		/// </summary>
		public string ConfigValue192
		{
			get
			{
				return this.ConfigSetting192.Name;
			}
		}

		/// <summary>
		/// Same-index fallback with amount 0.0 on a miss.
		/// </summary>
		public NamedAmount ConfigSetting192
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34217), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34217), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting202 and repeats its lookup.
		/// </summary>
		public string ConfigValue202
		{
			get
			{
				return this.ConfigSetting202.Name;
			}
		}

		/// <summary>
		/// The fallback index differs from the key index here, breaking the run of same-index
		/// fallbacks above.
		/// </summary>
		public NamedAmount ConfigSetting202
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34220), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34238), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting212.
		/// </summary>
		public string ConfigValue212
		{
			get
			{
				return this.ConfigSetting212.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting212
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34242), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34242), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Each read repeats the lookup in ConfigSetting222.
		/// </summary>
		public string ConfigValue222
		{
			get
			{
				return this.ConfigSetting222.Name;
			}
		}

		/// <summary>
		/// Same-index fallback. The order is fixed: fetch the key, attempt the lookup, then test
		/// Name.
		/// </summary>
		public NamedAmount ConfigSetting222
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34266), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34266), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting232.
		/// </summary>
		public string ConfigValue232
		{
			get
			{
				return this.ConfigSetting232.Name;
			}
		}

		/// <summary>
		/// Same-index fallback, with the lookup attempted before any default is built.
		/// </summary>
		public NamedAmount ConfigSetting232
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34256), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34256), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting242.
		/// </summary>
		public string ConfigValue242
		{
			get
			{
				return this.ConfigSetting242.Name;
			}
		}

		/// <summary>
		/// Key and fallback indexes differ, so the default name is not the key text.
		/// </summary>
		public NamedAmount ConfigSetting242
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34284), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(34278), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting252.
		/// </summary>
		public string ConfigValue252
		{
			get
			{
				return this.ConfigSetting252.Name;
			}
		}

		/// <summary>
		/// The fallback index lies far from the key index; only the index values matter to this
		/// code, not their spacing.
		/// </summary>
		public NamedAmount ConfigSetting252
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(34291), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					// Built only when no usable Name came back, with amount 0.0.
					entry = new NamedAmount(StringTable.GetString(39438), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting262 on every access.
		/// </summary>
		public string ConfigValue262
		{
			get
			{
				return this.ConfigSetting262.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting262
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39444), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39482), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting272.
		/// </summary>
		public string ConfigValue272
		{
			get
			{
				return this.ConfigSetting272.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes, with the same catch-and-fallback flow.
		/// </summary>
		public NamedAmount ConfigSetting272
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39507), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39530), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting282.
		/// </summary>
		public string ConfigValue282
		{
			get
			{
				return this.ConfigSetting282.Name;
			}
		}

		/// <summary>
		/// Separate indexes. A thrown lookup ends here with a 0.0 default.
		/// </summary>
		public NamedAmount ConfigSetting282
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39564), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39582), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting292.
		/// </summary>
		public string ConfigValue292
		{
			get
			{
				return this.ConfigSetting292.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting292
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39608), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39626), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Re-runs ConfigSetting302 on each read.
		/// </summary>
		public string ConfigValue302
		{
			get
			{
				return this.ConfigSetting302.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting302
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39636), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39673), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting312.
		/// </summary>
		public string ConfigValue312
		{
			get
			{
				return this.ConfigSetting312.Name;
			}
		}

		/// <summary>
		/// Separate indexes, 39708 for the key and 39712 for the fallback.
		/// </summary>
		public NamedAmount ConfigSetting312
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39708), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39712), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting322.
		/// </summary>
		public string ConfigValue322
		{
			get
			{
				return this.ConfigSetting322.Name;
			}
		}

		/// <summary>
		/// Same-index fallback begins again here and continues through most of the following
		/// settings.
		/// </summary>
		public NamedAmount ConfigSetting322
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39775), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39775), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting332.
		/// </summary>
		public string ConfigValue332
		{
			get
			{
				return this.ConfigSetting332.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting332
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39789), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39795), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting342 on every access.
		/// </summary>
		public string ConfigValue342
		{
			get
			{
				return this.ConfigSetting342.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting342
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39839), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39847), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting352.
		/// </summary>
		public string ConfigValue352
		{
			get
			{
				return this.ConfigSetting352.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting352
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39879), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39879), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting362.
		/// </summary>
		public string ConfigValue362
		{
			get
			{
				return this.ConfigSetting362.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting362
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39901), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39901), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting372.
		/// </summary>
		public string ConfigValue372
		{
			get
			{
				return this.ConfigSetting372.Name;
			}
		}

		/// <summary>
		/// Same-index fallback with amount 0.0 on a miss.
		/// </summary>
		public NamedAmount ConfigSetting372
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39890), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39890), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting382.
		/// </summary>
		public string ConfigValue382
		{
			get
			{
				return this.ConfigSetting382.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting382
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39918), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39918), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting392.
		/// </summary>
		public string ConfigValue392
		{
			get
			{
				return this.ConfigSetting392.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting392
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39907), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39907), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting402.
		/// </summary>
		public string ConfigValue402
		{
			get
			{
				return this.ConfigSetting402.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting402
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39910), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39910), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting412.
		/// </summary>
		public string ConfigValue412
		{
			get
			{
				return this.ConfigSetting412.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting412
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39932), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39932), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting422.
		/// </summary>
		public string ConfigValue422
		{
			get
			{
				return this.ConfigSetting422.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting422
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39923), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39923), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting432.
		/// </summary>
		public string ConfigValue432
		{
			get
			{
				return this.ConfigSetting432.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting432
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39926), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39926), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting442.
		/// </summary>
		public string ConfigValue442
		{
			get
			{
				return this.ConfigSetting442.Name;
			}
		}

		/// <summary>
		/// Same-index fallback using index 38917 for both calls.
		/// </summary>
		public NamedAmount ConfigSetting442
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(38917), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(38917), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting452.
		/// </summary>
		public string ConfigValue452
		{
			get
			{
				return this.ConfigSetting452.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting452
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(38941), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(38955), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting462.
		/// </summary>
		public string ConfigValue462
		{
			get
			{
				return this.ConfigSetting462.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting462
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(38968), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(38968), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting472.
		/// </summary>
		public string ConfigValue472
		{
			get
			{
				return this.ConfigSetting472.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting472
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(38962), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(38991), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting482.
		/// </summary>
		public string ConfigValue482
		{
			get
			{
				return this.ConfigSetting482.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting482
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39003), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39003), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting492.
		/// </summary>
		public string ConfigValue492
		{
			get
			{
				return this.ConfigSetting492.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting492
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(38994), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(38994), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting502.
		/// </summary>
		public string ConfigValue502
		{
			get
			{
				return this.ConfigSetting502.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting502
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39018), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39018), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting512.
		/// </summary>
		public string ConfigValue512
		{
			get
			{
				return this.ConfigSetting512.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting512
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39011), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39048), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting522.
		/// </summary>
		public string ConfigValue522
		{
			get
			{
				return this.ConfigSetting522.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting522
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39082), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39102), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting532.
		/// </summary>
		public string ConfigValue532
		{
			get
			{
				return this.ConfigSetting532.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting532
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39123), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39141), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting542.
		/// </summary>
		public string ConfigValue542
		{
			get
			{
				return this.ConfigSetting542.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting542
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39196), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39215), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// The setting read here is ConfigSetting55; renaming either property means updating this
		/// reference too.
		/// </summary>
		public string ConfigValue552
		{
			get
			{
				return this.ConfigSetting55.Name;
			}
		}

		/// <summary>
		/// Same-index fallback. From this property on, the setting names use two-digit suffixes.
		/// </summary>
		public NamedAmount ConfigSetting55
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39257), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39257), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting56.
		/// </summary>
		public string ConfigValue56
		{
			get
			{
				return this.ConfigSetting56.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting56
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39253), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39270), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting57.
		/// </summary>
		public string ConfigValue57
		{
			get
			{
				return this.ConfigSetting57.Name;
			}
		}

		/// <summary>
		/// Separate indexes; the fallback index is lower than the key index.
		/// </summary>
		public NamedAmount ConfigSetting57
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39311), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39303), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting58.
		/// </summary>
		public string ConfigValue58
		{
			get
			{
				return this.ConfigSetting58.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting58
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39323), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39338), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting59.
		/// </summary>
		public string ConfigValue59
		{
			get
			{
				return this.ConfigSetting59.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting59
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39356), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39356), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting60.
		/// </summary>
		public string ConfigValue60
		{
			get
			{
				return this.ConfigSetting60.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting60
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39347), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39361), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting61.
		/// </summary>
		public string ConfigValue61
		{
			get
			{
				return this.ConfigSetting61.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting61
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39390), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(39407), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting62.
		/// </summary>
		public string ConfigValue62
		{
			get
			{
				return this.ConfigSetting62.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting62
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(39423), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40462), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting63.
		/// </summary>
		public string ConfigValue63
		{
			get
			{
				return this.ConfigSetting63.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting63
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40466), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40481), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting64.
		/// </summary>
		public string ConfigValue64
		{
			get
			{
				return this.ConfigSetting64.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting64
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40511), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40523), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting65.
		/// </summary>
		public string ConfigValue65
		{
			get
			{
				return this.ConfigSetting65.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting65
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40518), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40553), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting66.
		/// </summary>
		public string ConfigValue66
		{
			get
			{
				return this.ConfigSetting66.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting66
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40571), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40591), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting67.
		/// </summary>
		public string ConfigValue67
		{
			get
			{
				return this.ConfigSetting67.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting67
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40597), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40610), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting68.
		/// </summary>
		public string ConfigValue68
		{
			get
			{
				return this.ConfigSetting68.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting68
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40626), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40655), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting69.
		/// </summary>
		public string ConfigValue69
		{
			get
			{
				return this.ConfigSetting69.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting69
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40667), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40682), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting70.
		/// </summary>
		public string ConfigValue70
		{
			get
			{
				return this.ConfigSetting70.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting70
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40700), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40700), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting71.
		/// </summary>
		public string ConfigValue71
		{
			get
			{
				return this.ConfigSetting71.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting71
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40688), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40688), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting72.
		/// </summary>
		public string ConfigValue72
		{
			get
			{
				return this.ConfigSetting72.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting72
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40712), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40735), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting73.
		/// </summary>
		public string ConfigValue73
		{
			get
			{
				return this.ConfigSetting73.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting73
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40741), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40741), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting74.
		/// </summary>
		public string ConfigValue74
		{
			get
			{
				return this.ConfigSetting74.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting74
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40762), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40762), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting75.
		/// </summary>
		public string ConfigValue75
		{
			get
			{
				return this.ConfigSetting75.Name;
			}
		}

		/// <summary>
		/// Separate key and fallback indexes.
		/// </summary>
		public NamedAmount ConfigSetting75
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40766), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40769), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting76.
		/// </summary>
		public string ConfigValue76
		{
			get
			{
				return this.ConfigSetting76.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting76
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40786), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40786), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting77.
		/// </summary>
		public string ConfigValue77
		{
			get
			{
				return this.ConfigSetting77.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting77
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40808), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40808), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// String view over ConfigSetting78.
		/// </summary>
		public string ConfigValue78
		{
			get
			{
				return this.ConfigSetting78.Name;
			}
		}

		/// <summary>
		/// Same-index fallback.
		/// </summary>
		public NamedAmount ConfigSetting78
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40800), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40800), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads Name from ConfigSetting79.
		/// </summary>
		public string ConfigValue79
		{
			get
			{
				return this.ConfigSetting79.Name;
			}
		}

		/// <summary>
		/// Same-index fallback. This is the last lookup-backed setting here, and it follows the
		/// same flow as every one before it.
		/// </summary>
		public NamedAmount ConfigSetting79
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(40829), false);
				}
				catch (Exception)
				{
					_ = System.Diagnostics.Debugger.IsAttached;
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(40829), 0.0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Uses the same string-view pattern as the ConfigValue properties but reads Name from
		/// FallbackEntry. Whether that entry can be null is decided by FallbackEntry's own getter,
		/// not by any check here.
		/// </summary>
		public string FallbackValue
		{
			get
			{
				return this.FallbackEntry.Name;
			}
		}
	}
}
