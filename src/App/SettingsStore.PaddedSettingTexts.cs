/*
 * Exposes many named settings on SettingsStore, each resolved again on every read. An entry getter
 * fetches a key from StringTable by index and passes it to Lookup with false. It returns the
 * result only if that result has a non-null Name. If the lookup throws, returns null or gives an
 * entry without a Name, the getter builds a new NamedAmount with a name from a second StringTable
 * index and an amount of 0.0. Most getters have a paired string property that returns the entry's
 * Name, so every text read goes through the same lookup and fallback. Nothing is cached and no
 * field is written, so the properties can be read in any order and any number of times.
 */
using System;

namespace App
{
	public partial class SettingsStore
	{
		/// <summary>
		/// Setting792 uses the same lookup-with-fallback steps as the entry getters below, but no
		/// text property here projects its Name.
		/// </summary>
		public NamedAmount Setting792
		{
			get
			{
				// Starts as null, so an exception caught below leaves the getter on the fallback
				// path.
				NamedAmount entry = null;
				try
				{
					// The key fetch is inside the try too, so an exception from
					// StringTable.GetString(120819) is swallowed just like one thrown by Lookup.
					entry = Lookup(StringTable.GetString(120819), false);
				}
				catch (Exception)
				{
					// Every exception from the key fetch or from Lookup stops here, and
					// the getter goes on to the fallback as if nothing had been found.
				}
				// The null-conditional test sends both a null entry and an entry with a null Name
				// to the fallback; a non-null Name, even an empty one, is returned unchanged.
				// Example: Lookup returns an entry whose Name is null, so the getter returns a new
				// NamedAmount named by the string at index 119853 with amount 0.0. The fallback's
				// GetString call is outside the try, so an exception there reaches the caller.
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(119853), 0.0)) : entry);
				// Each read that falls back allocates a new object, so two reads of the same
				// property can return distinct instances with equal content.
				return result;
			}
		}

		/// <summary>
		/// Returns SettingEntry023's Name and repeats its lookup on every read. The entry getter
		/// cannot return null, because the fallback branch always constructs an object, so this
		/// expression cannot dereference null.
		/// </summary>
		public string SettingText0212 => SettingEntry023.Name;

		/// <summary>
		/// Looks up the key from index 119912 and falls back to a name from index 119951.
		/// </summary>
		public NamedAmount SettingEntry023
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Every getter here passes false as Lookup's second argument.
					entry = Lookup(StringTable.GetString(119912), false);
				}
				catch (Exception)
				{
				}
				// If nothing is stored under the key, SettingText0212 yields the index 119951
				// string, because the text comes from whichever entry this getter returns.
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(119951), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// The suffixes do not match across pairs: SettingText0312 reads SettingEntry033. When
		/// renaming or moving a pair, follow the expression body rather than the number.
		/// </summary>
		public string SettingText0312 => SettingEntry033.Name;

		public NamedAmount SettingEntry033
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// A key that Lookup cannot resolve and a key whose fetch throws give the same
					// result: the fallback named by index 120011.
					entry = Lookup(StringTable.GetString(119984), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(120011), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// A text read resolves the whole entry, so reading SettingText0412 and then
		/// SettingEntry043 runs the lookup twice.
		/// </summary>
		public string SettingText0412 => SettingEntry043.Name;

		public NamedAmount SettingEntry043
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(120005), false);
				}
				catch (Exception)
				{
				}
				// The fallback amount is fixed at 0.0, so the amount cannot tell a found entry
				// that holds 0.0 from a fallback. Only the Name can differ.
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(120041), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Same pairing rule: this reads SettingEntry053, whose key index is 120060 and whose
		/// fallback index is 120065.
		/// </summary>
		public string SettingText0512 => SettingEntry053.Name;

		public NamedAmount SettingEntry053
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Lookup runs with a key that is fetched fresh on each access and not held
					// between calls.
					entry = Lookup(StringTable.GetString(120060), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(120065), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reading this text costs at least two StringTable fetches and one Lookup when the entry
		/// is missing, and one fetch plus Lookup when it is found.
		/// </summary>
		public string SettingText0612 => SettingEntry063.Name;

		public NamedAmount SettingEntry063
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(120084), false);
				}
				catch (Exception)
				{
				}
				// The compound test only inspects Name. The entry's amount plays no part in
				// deciding whether to fall back.
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(120101), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Projects SettingEntry073's Name. Its key comes from index 120128 and its fallback name
		/// from index 120145.
		/// </summary>
		public string SettingText0712 => SettingEntry073.Name;

		public NamedAmount SettingEntry073
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(120128), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(120145), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// From SettingText084 on, the text names use a three-digit pattern, but each still reads
		/// the entry named in its body, here SettingEntry083.
		/// </summary>
		public string SettingText084 => SettingEntry083.Name;

		public NamedAmount SettingEntry083
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(120181), false);
				}
				catch (Exception)
				{
				}
				// If Lookup returned an entry with a null Name, that entry is dropped entirely,
				// not repaired, and its amount is lost in favour of 0.0.
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(120222), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry093, keyed by index 120283, with its fallback named by index 120298.
		/// </summary>
		public string SettingText094 => SettingEntry093.Name;

		public NamedAmount SettingEntry093
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(120283), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(120298), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Pairs with SettingEntry103. Its indices 141837 and 141855 begin a new range, but the
		/// getter logic is unchanged.
		/// </summary>
		public string SettingText104 => SettingEntry103.Name;

		public NamedAmount SettingEntry103
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(141837), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(141855), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry113. A missing setting shows the index 141872 string.
		/// </summary>
		public string SettingText114 => SettingEntry113.Name;

		public NamedAmount SettingEntry113
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(141858), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(141872), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Projects the Name of SettingEntry123, whose key index 141889 and fallback index 141890
		/// are adjacent but distinct.
		/// </summary>
		public string SettingText124 => SettingEntry123.Name;

		public NamedAmount SettingEntry123
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(141889), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(141890), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry133, the first getter here that uses one index for both the key and
		/// the fallback name.
		/// </summary>
		public string SettingText134 => SettingEntry133.Name;

		public NamedAmount SettingEntry133
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(141895), false);
				}
				catch (Exception)
				{
				}
				// Index 141895 serves as both the key and the fallback name, so a missing setting
				// reports its own key string as its Name, with amount 0.0.
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(141895), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry143, keyed by index 141905, with its fallback named by index 141929.
		/// </summary>
		public string SettingText144 => SettingEntry143.Name;

		public NamedAmount SettingEntry143
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(141905), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(141929), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry153. Its fallback index 141947 follows its key index 141920.
		/// </summary>
		public string SettingText154 => SettingEntry153.Name;

		public NamedAmount SettingEntry153
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(141920), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(141947), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Pairs with SettingEntry163. Exceptions from its key fetch or from Lookup are absorbed
		/// there, so this text read fails only if the fallback fetch throws.
		/// </summary>
		public string SettingText164 => SettingEntry163.Name;

		public NamedAmount SettingEntry163
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142000), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142060), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry173, keyed by index 142135, with its fallback named by index 142171.
		/// </summary>
		public string SettingText174 => SettingEntry173.Name;

		public NamedAmount SettingEntry173
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142135), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142171), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry183, keyed by index 142190, with its fallback named by index 142217.
		/// </summary>
		public string SettingText184 => SettingEntry183.Name;

		public NamedAmount SettingEntry183
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142190), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142217), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Projects SettingEntry193's Name. Its fallback index 141320 is lower than its key index
		/// 142305, unlike most neighbouring pairs.
		/// </summary>
		public string SettingText194 => SettingEntry193.Name;

		public NamedAmount SettingEntry193
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142305), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(141320), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry203, keyed by index 141424, with its fallback named by index 141467.
		/// </summary>
		public string SettingText204 => SettingEntry203.Name;

		public NamedAmount SettingEntry203
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(141424), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(141467), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry213, keyed by index 141591, with its fallback named by index 141630.
		/// </summary>
		public string SettingText214 => SettingEntry213.Name;

		public NamedAmount SettingEntry213
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(141591), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(141630), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry223, keyed by index 141767, with its fallback named by index 141806.
		/// </summary>
		public string SettingText224 => SettingEntry223.Name;

		public NamedAmount SettingEntry223
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(141767), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(141806), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry233, keyed by index 142963, with its fallback named by index 142977.
		/// </summary>
		public string SettingText234 => SettingEntry233.Name;

		public NamedAmount SettingEntry233
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142963), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142977), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText244 => SettingEntry243.Name;

		public NamedAmount SettingEntry243
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(143006), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(143010), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry253, another pair whose fallback index, 143042, is below its key
		/// index, 143051.
		/// </summary>
		public string SettingText254 => SettingEntry253.Name;

		public NamedAmount SettingEntry253
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(143051), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(143042), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText264 => SettingEntry263.Name;

		public NamedAmount SettingEntry263
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(143070), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(143097), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry273, keyed by index 143105, with its fallback named by index 143144.
		/// </summary>
		public string SettingText274 => SettingEntry273.Name;

		public NamedAmount SettingEntry273
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(143105), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(143144), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText284 => SettingEntry283.Name;

		public NamedAmount SettingEntry283
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(143324), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(143341), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry293, which shares index 143356 between the key and the fallback name.
		/// </summary>
		public string SettingText294 => SettingEntry293.Name;

		public NamedAmount SettingEntry293
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(143356), false);
				}
				catch (Exception)
				{
				}
				// Because both fetches use index 143356, a fallback result here carries the same
				// text that was used as the lookup key.
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(143356), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry303, keyed by index 143349, with its fallback named by index 142338.
		/// </summary>
		public string SettingText304 => SettingEntry303.Name;

		public NamedAmount SettingEntry303
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(143349), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142338), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText314 => SettingEntry313.Name;

		public NamedAmount SettingEntry313
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142354), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142369), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry323, whose key and fallback both use index 142399.
		/// </summary>
		public string SettingText324 => SettingEntry323.Name;

		public NamedAmount SettingEntry323
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142399), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142399), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry333, whose key and fallback both use index 142391.
		/// </summary>
		public string SettingText334 => SettingEntry333.Name;

		public NamedAmount SettingEntry333
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142391), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142391), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText344 => SettingEntry343.Name;

		public NamedAmount SettingEntry343
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142414), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142431), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry353, whose key and fallback both use index 142447, so a missing entry
		/// is named after its key.
		/// </summary>
		public string SettingText354 => SettingEntry353.Name;

		public NamedAmount SettingEntry353
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142447), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142447), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry363, keyed by index 142459, with its fallback named by the lower index
		/// 142453.
		/// </summary>
		public string SettingText364 => SettingEntry363.Name;

		public NamedAmount SettingEntry363
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142459), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142453), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText374 => SettingEntry373.Name;

		public NamedAmount SettingEntry373
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142478), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142471), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry383, which uses index 142495 for both the key and the fallback name.
		/// </summary>
		public string SettingText384 => SettingEntry383.Name;

		public NamedAmount SettingEntry383
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142495), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142495), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry393, keyed by index 142484, with its fallback named by index 142500.
		/// </summary>
		public string SettingText394 => SettingEntry393.Name;

		public NamedAmount SettingEntry393
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142484), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142500), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText404 => SettingEntry403.Name;

		public NamedAmount SettingEntry403
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142518), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142542), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry413, keyed and named by the single index 142553.
		/// </summary>
		public string SettingText414 => SettingEntry413.Name;

		public NamedAmount SettingEntry413
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142553), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142553), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry423. Its key index 142545 sits between the indices of the neighbouring
		/// pairs.
		/// </summary>
		public string SettingText424 => SettingEntry423.Name;

		public NamedAmount SettingEntry423
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142545), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142567), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry433, keyed by index 142607, with its fallback named by index 142620.
		/// </summary>
		public string SettingText434 => SettingEntry433.Name;

		public NamedAmount SettingEntry433
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142607), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142620), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText444 => SettingEntry443.Name;

		public NamedAmount SettingEntry443
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142639), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142654), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText454 => SettingEntry453.Name;

		public NamedAmount SettingEntry453
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142656), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142672), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry463, keyed by index 142691, with its fallback named by index 142729.
		/// </summary>
		public string SettingText464 => SettingEntry463.Name;

		public NamedAmount SettingEntry463
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142691), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142729), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText474 => SettingEntry473.Name;

		public NamedAmount SettingEntry473
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(142825), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(142842), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry483, whose key and fallback share index 139790.
		/// </summary>
		public string SettingText484 => SettingEntry483.Name;

		public NamedAmount SettingEntry483
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(139790), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(139790), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry493, keyed by index 139801, with its fallback named by the lower index
		/// 139796.
		/// </summary>
		public string SettingText494 => SettingEntry493.Name;

		public NamedAmount SettingEntry493
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(139801), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(139796), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText504 => SettingEntry503.Name;

		public NamedAmount SettingEntry503
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(139810), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(139850), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry513, keyed by index 139316, with its fallback named by index 139346.
		/// </summary>
		public string SettingText514 => SettingEntry513.Name;

		public NamedAmount SettingEntry513
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(139316), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(139346), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText524 => SettingEntry523.Name;

		public NamedAmount SettingEntry523
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(139476), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(139522), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText534 => SettingEntry533.Name;

		public NamedAmount SettingEntry533
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(139581), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(139602), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText544 => SettingEntry543.Name;

		public NamedAmount SettingEntry543
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(139634), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(139670), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText554 => SettingEntry553.Name;

		public NamedAmount SettingEntry553
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(139700), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(139754), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry563, keyed by index 140821, with its fallback named by index 140849.
		/// </summary>
		public string SettingText564 => SettingEntry563.Name;

		public NamedAmount SettingEntry563
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(140821), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(140849), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText574 => SettingEntry573.Name;

		public NamedAmount SettingEntry573
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(140869), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(140923), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText584 => SettingEntry583.Name;

		public NamedAmount SettingEntry583
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(140967), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(140982), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText594 => SettingEntry593.Name;

		public NamedAmount SettingEntry593
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(141006), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(141015), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry603, keyed by index 141085, with its fallback named by index 141119.
		/// </summary>
		public string SettingText604 => SettingEntry603.Name;

		public NamedAmount SettingEntry603
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(141085), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(141119), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText614 => SettingEntry613.Name;

		public NamedAmount SettingEntry613
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(141149), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(141179), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText624 => SettingEntry623.Name;

		public NamedAmount SettingEntry623
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(141186), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(141217), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText634 => SettingEntry633.Name;

		public NamedAmount SettingEntry633
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(141265), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(141292), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry643, keyed by index 146145, with its fallback named by index 146170.
		/// </summary>
		public string SettingText644 => SettingEntry643.Name;

		public NamedAmount SettingEntry643
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(146145), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(146170), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry653, which uses index 147092 for both the key and the fallback name.
		/// </summary>
		public string SettingText654 => SettingEntry653.Name;

		public NamedAmount SettingEntry653
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(147092), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(147092), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText664 => SettingEntry663.Name;

		public NamedAmount SettingEntry663
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(147115), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(147124), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText674 => SettingEntry673.Name;

		public NamedAmount SettingEntry673
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(147155), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(147174), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry683, keyed by index 147212, with its fallback named by index 147219.
		/// </summary>
		public string SettingText684 => SettingEntry683.Name;

		public NamedAmount SettingEntry683
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(147212), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(147219), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText694 => SettingEntry693.Name;

		public NamedAmount SettingEntry693
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(147320), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(147333), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry703, keyed by index 146676, with its fallback named by index 146712.
		/// </summary>
		public string SettingText704 => SettingEntry703.Name;

		public NamedAmount SettingEntry703
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(146676), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(146712), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText714 => SettingEntry713.Name;

		public NamedAmount SettingEntry713
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(146721), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(146744), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry723, whose key index 146737 lies between the two indices of the
		/// previous pair.
		/// </summary>
		public string SettingText724 => SettingEntry723.Name;

		public NamedAmount SettingEntry723
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(146737), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(146764), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText734 => SettingEntry733.Name;

		public NamedAmount SettingEntry733
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(146786), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(146807), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry743, keyed by index 143998, with its fallback named by index 144010.
		/// </summary>
		public string SettingText744 => SettingEntry743.Name;

		public NamedAmount SettingEntry743
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(143998), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(144010), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry753, which shares index 144024 between the key and the fallback name.
		/// </summary>
		public string SettingText754 => SettingEntry753.Name;

		public NamedAmount SettingEntry753
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(144024), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(144024), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry763. Its key index 144016 is lower than the previous pair's.
		/// </summary>
		public string SettingText764 => SettingEntry763.Name;

		public NamedAmount SettingEntry763
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(144016), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(144046), 0.0)) : entry);
				return result;
			}
		}

		public string SettingText774 => SettingEntry773.Name;

		public NamedAmount SettingEntry773
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(144063), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(144072), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Reads SettingEntry783, the last entry getter paired with a text property.
		/// </summary>
		public string SettingText784 => SettingEntry783.Name;

		public NamedAmount SettingEntry783
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Key index 144071 is one below the fallback index 144072 used by
					// SettingEntry773. Each getter keeps its own pair of indices.
					entry = Lookup(StringTable.GetString(144071), false);
				}
				catch (Exception)
				{
				}
				NamedAmount result = ((entry?.Name == null) ? (entry = new NamedAmount(StringTable.GetString(144098), 0.0)) : entry);
				return result;
			}
		}

		/// <summary>
		/// Unlike the other text properties, this one returns the Name of FallbackEntry3 rather
		/// than that of Setting792 or any SettingEntry getter.
		/// </summary>
		public string SettingText792 => FallbackEntry3.Name;
	}
}
