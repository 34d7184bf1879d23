/*
 * Exposes a long series of named settings as SettingsStore properties. Each property resolves a
 * key string from StringTable, asks Lookup for the matching NamedAmount, and falls back to a new
 * NamedAmount with a second StringTable string and amount 0 when the lookup throws, returns null,
 * or returns an entry with no Name. The getters keep no state of their own and store nothing, so
 * every read repeats the lookup. Each string property ending in Text reads the Name of one of
 * these NamedAmount properties, so it gets the same fallback. The static constructor sets up the
 * shared static fields before the type is first used, and RefreshAsync runs LoadSync inside a
 * Task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace App
{
	public partial class SettingsStore
	{
		/// <summary>
		/// Read-only. Each get builds its result from scratch, so the value reflects whatever
		/// Lookup returns at that moment, and a read that reaches the fallback always gets a new
		/// object.
		/// </summary>
		public NamedAmount FallbackEntry3
		{
			get
			{
				// Starts as null so that a throwing lookup leaves nothing assigned, and the null
				// check below then picks the fallback.
				var entry = default(NamedAmount);
				// The StringTable.GetString call for the key runs inside the try, so a failure
				// while resolving the key string is swallowed as well. The GetString call for the
				// fallback below is outside any try and is not guarded.
				try
				{
					// The key comes from StringTable by numeric id. Every getter in this file
					// passes false as the second argument in the same way.
					entry = Lookup(StringTable.GetString(144352), false);
				}
				catch (Exception)
				{
					// Any exception from the lookup is swallowed here so that a bad or missing
					// configuration never breaks the getter.
				}

				// One test covers three cases: Lookup threw (entry stays null), Lookup returned
				// null, or it returned an entry whose Name is null. In the last case the found
				// entry is thrown away together with its amount, so an entry with a null Name and
				// an amount of 5 comes back as the fallback with 0.
				if (entry?.Name == null)
				{
					// The fallback name is read from its own StringTable id, and its amount is
					// fixed at 0d, whatever amount the setting might otherwise have.
					entry = new NamedAmount(StringTable.GetString(144380), 0d);
				}

				// Not null at this point: it is either an entry from Lookup that has a Name, or
				// the fallback just built.
				return entry;
			}
		}

		/// <summary>
		/// Reads Name through the NamedAmount getter, so each access runs a full lookup. Because
		/// that getter never returns null, this never dereferences a null entry.
		/// </summary>
		public string SettingOneText => SettingTwo.Name;

		/// <summary>
		/// Follows the same pattern as FallbackEntry3 with its own key and fallback ids. The empty
		/// catch drops any lookup exception, so a failure shows up only as the fallback value and
		/// leaves no other trace.
		/// </summary>
		public NamedAmount SettingTwo
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(143371), false);
				}
				catch (Exception)
				{
				}

				// Only null is tested, so an entry whose Name is empty passes and is returned
				// exactly as Lookup gave it.
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(143389), 0d);
				}

				return entry;
			}
		}

		public string SettingTwoText => SettingThree.Name;

		public NamedAmount SettingThree
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(143452), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(143467), 0d);
				}

				return entry;
			}
		}

		public string SettingThreeText => SettingFour.Name;

		public NamedAmount SettingFour
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(143460), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(143484), 0d);
				}

				return entry;
			}
		}

		public string SettingFourText => SettingFive.Name;

		public NamedAmount SettingFive
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(143633), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(143673), 0d);
				}

				return entry;
			}
		}

		/// <summary>
		/// Like every Text property here, it has no fallback of its own and relies entirely on the
		/// NamedAmount getter it reads.
		/// </summary>
		public string SettingFiveText => SettingSix.Name;

		public NamedAmount SettingSix
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(143782), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(143810), 0d);
				}

				return entry;
			}
		}

		public string SettingSixText => SettingSeven.Name;

		public NamedAmount SettingSeven
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(143842), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(143860), 0d);
				}

				return entry;
			}
		}

		public string SettingSevenText => SettingEight.Name;

		public NamedAmount SettingEight
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(144920), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(144939), 0d);
				}

				return entry;
			}
		}

		public string SettingEightText => SettingNine.Name;

		public NamedAmount SettingNine
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(144959), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					// The key and the fallback use the same id, 144959, so when the lookup fails,
					// the fallback's Name is the very string that was used as the lookup key.
					entry = new NamedAmount(StringTable.GetString(144959), 0d);
				}

				return entry;
			}
		}

		public string SettingNineText => SettingTen.Name;

		public NamedAmount SettingTen
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(144950), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					// The fallback reuses the key id 144950, so the default Name here is the key
					// string itself.
					entry = new NamedAmount(StringTable.GetString(144950), 0d);
				}

				return entry;
			}
		}

		public string SettingTenText => SettingEleven.Name;

		public NamedAmount SettingEleven
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(144974), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(145005), 0d);
				}

				return entry;
			}
		}

		public string SettingElevenText => SettingTwelve.Name;

		public NamedAmount SettingTwelve
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(145024), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(145070), 0d);
				}

				return entry;
			}
		}

		public string SettingTwelveText => SettingThirteen.Name;

		public NamedAmount SettingThirteen
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(145075), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(145114), 0d);
				}

				return entry;
			}
		}

		public string SettingThirteenText => SettingFourteen.Name;

		public NamedAmount SettingFourteen
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(145162), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(145172), 0d);
				}

				return entry;
			}
		}

		public string SettingFourteenText => SettingFifteen.Name;

		public NamedAmount SettingFifteen
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(145186), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(145228), 0d);
				}

				return entry;
			}
		}

		public string SettingFifteenText => SettingSixteen.Name;

		public NamedAmount SettingSixteen
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(145294), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(145323), 0d);
				}

				return entry;
			}
		}

		public string SettingSixteenText => SettingSeventeen.Name;

		public NamedAmount SettingSeventeen
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(145339), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(145351), 0d);
				}

				return entry;
			}
		}

		public string SettingSeventeenText => SettingEighteen.Name;

		public NamedAmount SettingEighteen
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(144413), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(144440), 0d);
				}

				return entry;
			}
		}

		public string SettingEighteenText => SettingNineteen.Name;

		public NamedAmount SettingNineteen
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(144463), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(144489), 0d);
				}

				return entry;
			}
		}

		public string SettingNineteenText => SettingTwenty.Name;

		public NamedAmount SettingTwenty
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(144514), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(144559), 0d);
				}

				return entry;
			}
		}

		public string SettingTwentyText => SettingTwentyOne.Name;

		public NamedAmount SettingTwentyOne
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(144571), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(144578), 0d);
				}

				return entry;
			}
		}

		public string SettingTwentyOneText => SettingTwentyTwo.Name;

		public NamedAmount SettingTwentyTwo
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(144633), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(144643), 0d);
				}

				return entry;
			}
		}

		public string SettingTwentyTwoText => SettingTwentyThree.Name;

		public NamedAmount SettingTwentyThree
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(144658), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(144701), 0d);
				}

				return entry;
			}
		}

		public string SettingTwentyThreeText => SettingTwentyFour.Name;

		public NamedAmount SettingTwentyFour
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(144711), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					// As in SettingNine and SettingTen, the fallback reuses the key id 144711, so
					// a failed lookup yields the key string as the Name.
					entry = new NamedAmount(StringTable.GetString(144711), 0d);
				}

				return entry;
			}
		}

		public string SettingTwentyFourText => SettingTwentyFive.Name;

		public NamedAmount SettingTwentyFive
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(144725), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(144746), 0d);
				}

				return entry;
			}
		}

		public string SettingTwentyFiveText => SettingTwentySix.Name;

		public NamedAmount SettingTwentySix
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(144738), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(144785), 0d);
				}

				return entry;
			}
		}

		public string SettingTwentySixText => SettingTwentySeven.Name;

		public NamedAmount SettingTwentySeven
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(144889), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(133632), 0d);
				}

				return entry;
			}
		}

		public string SettingTwentySevenText => SettingTwentyEight.Name;

		public NamedAmount SettingTwentyEight
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(133677), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					// The fallback reuses the key id 133677, so a failed lookup yields the key
					// string as the Name.
					entry = new NamedAmount(StringTable.GetString(133677), 0d);
				}

				return entry;
			}
		}

		public string SettingTwentyEightText => SettingTwentyNine.Name;

		public NamedAmount SettingTwentyNine
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(133666), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(133695), 0d);
				}

				return entry;
			}
		}

		public string SettingTwentyNineText => SettingThirty.Name;

		public NamedAmount SettingThirty
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(133707), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(133721), 0d);
				}

				return entry;
			}
		}

		public string SettingThirtyText => SettingThirtyOne.Name;

		public NamedAmount SettingThirtyOne
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(133743), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(133754), 0d);
				}

				return entry;
			}
		}

		public string SettingThirtyOneText => SettingThirtyTwo.Name;

		public NamedAmount SettingThirtyTwo
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(133768), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(133799), 0d);
				}

				return entry;
			}
		}

		public string SettingThirtyTwoText => SettingThirtyThree.Name;

		public NamedAmount SettingThirtyThree
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(134037), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(134059), 0d);
				}

				return entry;
			}
		}

		public string SettingThirtyThreeText => SettingThirtyFour.Name;

		public NamedAmount SettingThirtyFour
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(134048), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(134054), 0d);
				}

				return entry;
			}
		}

		public string SettingThirtyFourText => SettingThirtyFive.Name;

		public NamedAmount SettingThirtyFive
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(134079), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(134069), 0d);
				}

				return entry;
			}
		}

		public string SettingThirtyFiveText => SettingThirtySix.Name;

		public NamedAmount SettingThirtySix
		{
			get
			{
				var entry = default(NamedAmount);
				try
				{
					entry = Lookup(StringTable.GetString(134090), false);
				}
				catch (Exception)
				{
				}

				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(134099), 0d);
				}

				return entry;
			}
		}

		/// <summary>
		/// The runtime runs this once, before the first access to a static member or the first
		/// instance of SettingsStore, so the three fields below are set before any getter or load
		/// code can use them.
		/// </summary>
		static SettingsStore()
		{
			// Null is also the default for a reference field, so the shared instance starts out
			// absent.
			defaultInstance = null;
			// Runs once per type. If CreateProviders throws, the runtime wraps the failure in a
			// TypeInitializationException, and every later use of SettingsStore fails with that
			// same exception.
			providers = CreateProviders();
			// Created after providers and shared by all instances. It uses the default string
			// comparer, so keys match case-sensitively and by ordinal. Add with an existing key
			// throws, while assigning through the indexer overwrites the entry.
			cachedItems = new Dictionary<string, ConfigRecord>();
		}

		/// <summary>
		/// Reloading is the same load as LoadSync; StartLoad already runs this method on the
		/// thread pool. LoadSync reports a failed load as a status instead of throwing, and the
		/// getters catch their own failures.
		/// </summary>
		private async Task RefreshAsync()
		{
			// With no await in this method, LoadSync runs synchronously on whichever thread calls
			// RefreshAsync. Any exception it did throw would be stored in the returned Task
			// instead of reaching the caller directly.
			LoadSync();
		}
	}
}
