/*
 * Exposes a long run of read-only settings on SettingsStore. Each one takes a key text from
 * StringTable, passes it to Lookup, and keeps the NamedAmount that comes back. If the lookup
 * throws, returns no entry, or returns an entry whose Name is null, the getter builds a
 * replacement NamedAmount from a second StringTable text with an amount of 0. Almost every entry
 * has a string companion that returns only the entry's Name, so each read of that string runs the
 * whole lookup again. None of these properties stores anything in a field, so nothing is carried
 * over between reads.
 */
namespace App
{
	public partial class SettingsStore
	{
		/// <summary>
		/// Unlike the numbered entries below, this one has no string companion property. Its getter
		/// follows the same three steps as every other entry here: try the lookup, check the
		/// result, then substitute a fallback if needed.
		/// </summary>
		public NamedAmount Setting2
		{
			get
			{
				// Starts as null so that when the try block fails part way, the null check below
				// still sees null and takes the fallback branch.
				NamedAmount entry = null;
				try
				{
					// The key text and the call to Lookup both run inside the try. An exception
					// from either one is caught, including one from fetching the key. Every getter
					// in this file passes false as the second argument.
					entry = Lookup(StringTable.GetString(64421), false);
				}
				catch (global::System.Exception ex)
				{
					// Any exception from the try block ends here and is not rethrown. Because
					// entry has not been assigned, control goes on to the fallback branch.
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				// The null-conditional check is true in two cases: when entry itself is null, and
				// when it exists but its Name is null. A Name that is empty but not null does not
				// match, so that entry is returned as found.
				if (entry?.Name == null)
				{
					// Fetching the fallback text happens outside the try, so an exception here
					// reaches the caller. The amount is fixed at 0d. When Lookup returned an entry
					// with a null Name, the whole entry is replaced, so any amount it held is
					// dropped as well.
					entry = new NamedAmount(StringTable.GetString(64459), 0d);
				}
				// When the lookup succeeded, this is the same reference Lookup returned. When the
				// fallback was used, it is a new instance, so two reads on the fallback path never
				// share a reference.
				return entry;
			}
		}

		/// <summary>
		/// Each read runs the full SettingEntry02 getter, including Lookup and the try/catch. Read
		/// it into a local rather than calling it in a loop.
		/// </summary>
		public string SettingText02 => SettingEntry02.Name;

		/// <summary>
		/// Trace: if Lookup returns an entry whose Name is set, the check is false and that entry
		/// is returned unchanged. If Lookup throws, entry stays null and a fallback with amount 0
		/// is built instead.
		/// </summary>
		public NamedAmount SettingEntry02
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(63552), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The fallback uses a different StringTable id from the lookup key above, so
					// changing one does not affect the other.
					entry = new NamedAmount(StringTable.GetString(63574), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reading SettingText03 and then SettingEntry03 performs two separate lookups. If what
		/// Lookup returns changes between the calls, the text and the entry can disagree.
		/// </summary>
		public string SettingText03 => SettingEntry03.Name;

		public NamedAmount SettingEntry03
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Lookup receives whatever text StringTable yields for this id. The getter
					// does not check that text first, so an unusable key leads to the fallback
					// only through a thrown exception or a null result.
					entry = Lookup(StringTable.GetString(63751), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A stored amount of 0 and this fallback both show 0 as the number. Only the
					// Name, compared with the fallback text, tells them apart.
					entry = new NamedAmount(StringTable.GetString(63781), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// The returned Name comes either from the stored entry or from the fallback text. Which
		/// one it is cannot be seen from the string alone.
		/// </summary>
		public string SettingText04 => SettingEntry04.Name;

		public NamedAmount SettingEntry04
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = Lookup(StringTable.GetString(63995), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				// Putting the null check after the try/catch, rather than inside it, is what lets
				// the caught-exception path and the null-result path share one fallback branch.
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(65049), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// There is no setter. Changing this value has to go through whatever updates the data
		/// Lookup reads from.
		/// </summary>
		public string SettingText05 => SettingEntry05.Name;

		public NamedAmount SettingEntry05
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// An exception raised while getting the key text is caught here together with
					// any failure inside Lookup itself.
					entry = Lookup(StringTable.GetString(65149), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The new NamedAmount is built on every fallback read, not once. Code that
					// compares entries by reference will see a different object each time.
					entry = new NamedAmount(StringTable.GetString(65181), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// The expression-bodied property calls the getter again on each access. Nothing in between
		/// stores its result.
		/// </summary>
		public string SettingText06 => SettingEntry06.Name;

		public NamedAmount SettingEntry06
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: if Lookup returns null, no exception occurs, the catch is skipped,
					// and the null check picks the fallback.
					entry = Lookup(StringTable.GetString(65373), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// This line sits outside the try, so an exception from GetString here is not
					// caught by this getter.
					entry = new NamedAmount(StringTable.GetString(65379), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Same per-read cost as the other text properties: one StringTable fetch plus one Lookup
		/// call, and one more fetch when the fallback applies.
		/// </summary>
		public string SettingText07 => SettingEntry07.Name;

		public NamedAmount SettingEntry07
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Whether Lookup throws or returns null for a missing key, the outcome here is
					// the same fallback.
					entry = Lookup(StringTable.GetString(65508), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The key and the fallback come from unrelated table ids, so editing one id
					// leaves the other path unchanged.
					entry = new NamedAmount(StringTable.GetString(64513), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// An empty Name stored under this key comes back as an empty string here, not as the
		/// fallback text.
		/// </summary>
		public string SettingText08 => SettingEntry08.Name;

		public NamedAmount SettingEntry08
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Only this call and the key fetch are guarded. The null check and the
					// fallback construction below are not.
					entry = Lookup(StringTable.GetString(64579), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The fallback entry is discarded after the call. Nothing writes it back into
					// the store.
					entry = new NamedAmount(StringTable.GetString(64609), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Two reads in a row can return different text if the data behind Lookup changes between
		/// them.
		/// </summary>
		public string SettingText09 => SettingEntry09.Name;

		public NamedAmount SettingEntry09
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: Lookup returns an entry whose Name is null and whose amount is
					// nonzero. The check is true, so that entry is dropped and a fallback with 0
					// replaces it.
					entry = Lookup(StringTable.GetString(64696), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					entry = new NamedAmount(StringTable.GetString(64718), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Calls SettingEntry10 each time, so its cost and its exception behaviour are the same as
		/// that getter's.
		/// </summary>
		public string SettingText10 => SettingEntry10.Name;

		public NamedAmount SettingEntry10
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The second argument is false here as in every sibling getter, so changing it
					// in one place makes this entry behave differently from the rest.
					entry = Lookup(StringTable.GetString(64806), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The fallback amount is the literal 0d, not a value read from anywhere.
					entry = new NamedAmount(StringTable.GetString(64835), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// The returned string is the Name of whichever entry the getter chose: the stored one or
		/// the fallback.
		/// </summary>
		public string SettingText11 => SettingEntry11.Name;

		public NamedAmount SettingEntry11
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// A caught exception leaves no trace in the result apart from the fallback
					// values.
					entry = Lookup(StringTable.GetString(64872), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// If this fallback text is missing, StringTable decides what happens, and any
					// exception it throws passes through this getter unhandled.
					entry = new NamedAmount(StringTable.GetString(64886), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Each read performs a fresh lookup.
		/// </summary>
		public string SettingText12 => SettingEntry12.Name;

		public NamedAmount SettingEntry12
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Moving the key fetch outside the try would let its exceptions escape instead
					// of leading to the fallback.
					entry = Lookup(StringTable.GetString(64999), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Two fallback reads produce equal content but distinct objects.
					entry = new NamedAmount(StringTable.GetString(61965), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// The text reflects the entry as resolved at the moment of the read.
		/// </summary>
		public string SettingText13 => SettingEntry13.Name;

		public NamedAmount SettingEntry13
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: Lookup succeeds with Name set. The catch and the fallback are both
					// skipped, and that entry is returned.
					entry = Lookup(StringTable.GetString(62123), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The amount 0d is used here no matter what amount Lookup may have reported
					// for an entry whose Name was null.
					entry = new NamedAmount(StringTable.GetString(62129), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// A caller that needs both Name and amount should read SettingEntry14 once instead of
		/// reading this property and the entry separately.
		/// </summary>
		public string SettingText14 => SettingEntry14.Name;

		public NamedAmount SettingEntry14
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Lookup is called with this table key on every read.
					entry = Lookup(StringTable.GetString(62241), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Control reaches this line either after a caught exception or after a null
					// result or null Name.
					entry = new NamedAmount(StringTable.GetString(62262), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns the resolved entry's Name without any checks of its own.
		/// </summary>
		public string SettingText15 => SettingEntry15.Name;

		public NamedAmount SettingEntry15
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// This key id is the only thing that ties this property to its stored value.
					entry = Lookup(StringTable.GetString(62345), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The fallback depends on nothing in the store, only on the table text and the
					// constant 0.
					entry = new NamedAmount(StringTable.GetString(62366), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Same read path as the other text properties: a full getter run each time.
		/// </summary>
		public string SettingText16 => SettingEntry16.Name;

		public NamedAmount SettingEntry16
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The guarded region covers both the key fetch and the lookup.
					entry = Lookup(StringTable.GetString(62462), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// When the fallback applies, the result holds no data from the store.
					entry = new NamedAmount(StringTable.GetString(61447), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Not cached, so it follows the current state of the store on each read.
		/// </summary>
		public string SettingText17 => SettingEntry17.Name;

		public NamedAmount SettingEntry17
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: an exception inside Lookup is caught, entry stays null, and the
					// result is the fallback with 0.
					entry = Lookup(StringTable.GetString(61562), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A fresh instance is created here on each fallback read.
					entry = new NamedAmount(StringTable.GetString(61571), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reading this property twice performs two lookups.
		/// </summary>
		public string SettingText18 => SettingEntry18.Name;

		public NamedAmount SettingEntry18
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The lookup key is fetched anew on every access rather than once.
					entry = Lookup(StringTable.GetString(61810), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The fallback is reached only after the try/catch has finished, whatever
					// happened inside it.
					entry = new NamedAmount(StringTable.GetString(61851), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// The result carries no flag for whether it came from the store or from the fallback.
		/// </summary>
		public string SettingText19 => SettingEntry19.Name;

		public NamedAmount SettingEntry19
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Returning null and throwing are handled alike for this key.
					entry = Lookup(StringTable.GetString(61914), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// An exception while fetching this text propagates, because it is outside the
					// try.
					entry = new NamedAmount(StringTable.GetString(61923), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads the entry's Name each time it is accessed.
		/// </summary>
		public string SettingText20 => SettingEntry20.Name;

		public NamedAmount SettingEntry20
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: the key is fetched, then Lookup runs. An exception from either one
					// skips straight to the catch.
					entry = Lookup(StringTable.GetString(63106), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The fallback amount is 0, so a numeric check alone cannot tell this result
					// from a stored zero.
					entry = new NamedAmount(StringTable.GetString(63147), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Goes through the full getter, so any exception from the fallback text fetch also
		/// surfaces here.
		/// </summary>
		public string SettingText21 => SettingEntry21.Name;

		public NamedAmount SettingEntry21
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Both calls on this line are covered by the catch below.
					entry = Lookup(StringTable.GetString(63362), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// This runs only when entry is null or its Name is null.
					entry = new NamedAmount(StringTable.GetString(63400), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Each access repeats the lookup.
		/// </summary>
		public string SettingText22 => SettingEntry22.Name;

		public NamedAmount SettingEntry22
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: Lookup returns an entry with a Name. That exact reference is
					// returned.
					entry = Lookup(StringTable.GetString(62537), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Creating the fallback here is what keeps the returned entry from being null
					// on this path.
					entry = new NamedAmount(StringTable.GetString(62546), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reading the text property and the entry separately costs two lookups.
		/// </summary>
		public string SettingText23 => SettingEntry23.Name;

		public NamedAmount SettingEntry23
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The key id and the fallback id are independent table entries.
					entry = Lookup(StringTable.GetString(62825), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A null or throwing lookup and a lookup that finds a null Name all end here.
					entry = new NamedAmount(StringTable.GetString(62839), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns the Name of the chosen entry.
		/// </summary>
		public string SettingText24 => SettingEntry24.Name;

		public NamedAmount SettingEntry24
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The lookup runs inside the try, so a failure here produces the fallback
					// rather than an exception.
					entry = Lookup(StringTable.GetString(62969), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Fallback text plus the constant 0d, built anew on each call.
					entry = new NamedAmount(StringTable.GetString(51727), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// No caching, so each read reflects the store at that moment.
		/// </summary>
		public string SettingText25 => SettingEntry25.Name;

		public NamedAmount SettingEntry25
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: Lookup throws. The catch runs, entry remains null, and this getter
					// returns the fallback.
					entry = Lookup(StringTable.GetString(51891), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Any amount on a rejected entry is not carried over into this replacement.
					entry = new NamedAmount(StringTable.GetString(51929), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reading this property runs SettingEntry26 in full.
		/// </summary>
		public string SettingText26 => SettingEntry26.Name;

		public NamedAmount SettingEntry26
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// This key is fetched on each read, inside the guarded block.
					entry = Lookup(StringTable.GetString(52073), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Exceptions from this fetch are not handled by this getter.
					entry = new NamedAmount(StringTable.GetString(52095), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Two reads can give different values if the store changes in between.
		/// </summary>
		public string SettingText27 => SettingEntry27.Name;

		public NamedAmount SettingEntry27
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The lookup result is accepted only if it is non-null and has a non-null
					// Name.
					entry = Lookup(StringTable.GetString(52165), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A distinct instance is built on every fallback read.
					entry = new NamedAmount(StringTable.GetString(52206), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Expression-bodied, so it holds no state of its own.
		/// </summary>
		public string SettingText28 => SettingEntry28.Name;

		public NamedAmount SettingEntry28
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: Lookup returns null. No exception occurs, and the fallback follows.
					entry = Lookup(StringTable.GetString(51272), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The amount is fixed at 0d.
					entry = new NamedAmount(StringTable.GetString(51286), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Goes through the full entry getter on every access.
		/// </summary>
		public string SettingText29 => SettingEntry29.Name;

		public NamedAmount SettingEntry29
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Failures in either the key fetch or the lookup lead to the fallback.
					entry = Lookup(StringTable.GetString(51472), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// This runs after the try/catch, whatever happened inside it.
					entry = new NamedAmount(StringTable.GetString(51494), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// The text comes from whichever entry was chosen.
		/// </summary>
		public string SettingText30 => SettingEntry30.Name;

		public NamedAmount SettingEntry30
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Both the key fetch and Lookup are inside the guarded region.
					entry = Lookup(StringTable.GetString(51708), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The fallback text id here is unrelated to the key id above.
					entry = new NamedAmount(StringTable.GetString(52738), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Each read costs one full lookup.
		/// </summary>
		public string SettingText31 => SettingEntry31.Name;

		public NamedAmount SettingEntry31
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: an entry with a set Name is returned as is, and no fallback is built.
					entry = Lookup(StringTable.GetString(52828), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A new object with amount 0 is created each time this line runs.
					entry = new NamedAmount(StringTable.GetString(52844), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Repeated reads are not cached.
		/// </summary>
		public string SettingText32 => SettingEntry32.Name;

		public NamedAmount SettingEntry32
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Lookup runs with this key and false on every access.
					entry = Lookup(StringTable.GetString(52862), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// This fetch is not guarded, so its exceptions reach the caller.
					entry = new NamedAmount(StringTable.GetString(52866), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns the resolved Name.
		/// </summary>
		public string SettingText33 => SettingEntry33.Name;

		public NamedAmount SettingEntry33
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// An exception here is caught and leads to the fallback.
					entry = Lookup(StringTable.GetString(52906), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The replacement ignores anything Lookup may have returned.
					entry = new NamedAmount(StringTable.GetString(52920), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// A full getter run on each access.
		/// </summary>
		public string SettingText34 => SettingEntry34.Name;

		public NamedAmount SettingEntry34
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: a caught exception leaves entry null, which selects the fallback
					// below.
					entry = Lookup(StringTable.GetString(52955), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The fallback amount is 0d.
					entry = new NamedAmount(StringTable.GetString(52949), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads the Name afresh each time.
		/// </summary>
		public string SettingText35 => SettingEntry35.Name;

		public NamedAmount SettingEntry35
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Both steps on this line are protected by the catch below.
					entry = Lookup(StringTable.GetString(52961), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Reached when entry is null or its Name is null.
					entry = new NamedAmount(StringTable.GetString(52991), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Each access runs the lookup.
		/// </summary>
		public string SettingText36 => SettingEntry36.Name;

		public NamedAmount SettingEntry36
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The key is fetched on every read.
					entry = Lookup(StringTable.GetString(53007), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A new fallback instance is created on each such read.
					entry = new NamedAmount(StringTable.GetString(52998), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns the chosen entry's Name.
		/// </summary>
		public string SettingText37 => SettingEntry37.Name;

		public NamedAmount SettingEntry37
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: Lookup returns an entry with a null Name. The fallback replaces it.
					entry = Lookup(StringTable.GetString(53008), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The fallback fetch sits outside the try.
					entry = new NamedAmount(StringTable.GetString(53027), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Not cached between reads.
		/// </summary>
		public string SettingText38 => SettingEntry38.Name;

		public NamedAmount SettingEntry38
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// A failure here produces the fallback, not an exception.
					entry = Lookup(StringTable.GetString(53045), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The amount is fixed at 0d for this replacement.
					entry = new NamedAmount(StringTable.GetString(53085), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Runs SettingEntry39 in full on each read.
		/// </summary>
		public string SettingText39 => SettingEntry39.Name;

		public NamedAmount SettingEntry39
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The lookup result is kept only when its Name is non-null.
					entry = Lookup(StringTable.GetString(53160), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A new instance is created here each time.
					entry = new NamedAmount(StringTable.GetString(53168), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Each read performs a lookup.
		/// </summary>
		public string SettingText40 => SettingEntry40.Name;

		public NamedAmount SettingEntry40
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The key fetch and the lookup are both guarded.
					entry = Lookup(StringTable.GetString(53207), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// This line is reached only through the null check.
					entry = new NamedAmount(StringTable.GetString(53223), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns the resolved Name.
		/// </summary>
		public string SettingText41 => SettingEntry41.Name;

		public NamedAmount SettingEntry41
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: the lookup succeeds, so the fallback is skipped.
					entry = Lookup(StringTable.GetString(53238), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The fallback uses its own table id.
					entry = new NamedAmount(StringTable.GetString(52251), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Not cached.
		/// </summary>
		public string SettingText42 => SettingEntry42.Name;

		public NamedAmount SettingEntry42
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Exceptions from this line are caught below.
					entry = Lookup(StringTable.GetString(52346), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The amount here is always 0d.
					entry = new NamedAmount(StringTable.GetString(52367), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads the full getter on each access.
		/// </summary>
		public string SettingText43 => SettingEntry43.Name;

		public NamedAmount SettingEntry43
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Lookup is called with false, as in every sibling.
					entry = Lookup(StringTable.GetString(52455), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A new NamedAmount is built when the fallback applies.
					entry = new NamedAmount(StringTable.GetString(52488), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns the Name of the chosen entry.
		/// </summary>
		public string SettingText44 => SettingEntry44.Name;

		public NamedAmount SettingEntry44
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: Lookup returns null and the fallback follows.
					entry = Lookup(StringTable.GetString(52681), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// This fetch is not covered by the try.
					entry = new NamedAmount(StringTable.GetString(52699), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Each read triggers a lookup.
		/// </summary>
		public string SettingText45 => SettingEntry45.Name;

		public NamedAmount SettingEntry45
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Failures here lead to the fallback.
					entry = Lookup(StringTable.GetString(49778), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The replacement carries amount 0.
					entry = new NamedAmount(StringTable.GetString(49796), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Not cached.
		/// </summary>
		public string SettingText46 => SettingEntry46.Name;

		public NamedAmount SettingEntry46
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Both calls on this line are guarded.
					entry = Lookup(StringTable.GetString(50010), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Reached after a null result, a null Name or a caught exception.
					entry = new NamedAmount(StringTable.GetString(50028), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// A full lookup on each read.
		/// </summary>
		public string SettingText47 => SettingEntry47.Name;

		public NamedAmount SettingEntry47
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The key is fetched anew on every access.
					entry = Lookup(StringTable.GetString(50112), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A distinct object is built on every fallback read.
					entry = new NamedAmount(StringTable.GetString(50130), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns the resolved Name.
		/// </summary>
		public string SettingText48 => SettingEntry48.Name;

		public NamedAmount SettingEntry48
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: an exception is caught and the fallback is chosen.
					entry = Lookup(StringTable.GetString(49303), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The amount is fixed at 0d.
					entry = new NamedAmount(StringTable.GetString(49337), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads SettingEntry49 in full.
		/// </summary>
		public string SettingText49 => SettingEntry49.Name;

		public NamedAmount SettingEntry49
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The result is kept only if it has a non-null Name.
					entry = Lookup(StringTable.GetString(49502), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// This fetch is unguarded.
					entry = new NamedAmount(StringTable.GetString(49504), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Each access performs a lookup.
		/// </summary>
		public string SettingText50 => SettingEntry50.Name;

		public NamedAmount SettingEntry50
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Exceptions from this line are caught below.
					entry = Lookup(StringTable.GetString(50820), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The fallback amount is 0d.
					entry = new NamedAmount(StringTable.GetString(50861), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Not cached.
		/// </summary>
		public string SettingText51 => SettingEntry51.Name;

		public NamedAmount SettingEntry51
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: a set Name means this entry is returned unchanged.
					entry = Lookup(StringTable.GetString(50973), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A new instance is built on each fallback read.
					entry = new NamedAmount(StringTable.GetString(50978), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns the Name of the resolved entry.
		/// </summary>
		public string SettingText52 => SettingEntry52.Name;

		public NamedAmount SettingEntry52
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The guarded lookup for this key.
					entry = Lookup(StringTable.GetString(51123), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Reached through the null check only.
					entry = new NamedAmount(StringTable.GetString(51161), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// A full getter run on each read.
		/// </summary>
		public string SettingText53 => SettingEntry53.Name;

		public NamedAmount SettingEntry53
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Failures lead to the fallback.
					entry = Lookup(StringTable.GetString(50229), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The replacement has amount 0.
					entry = new NamedAmount(StringTable.GetString(50267), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Not cached.
		/// </summary>
		public string SettingText54 => SettingEntry54.Name;

		public NamedAmount SettingEntry54
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: Lookup returns null, and the fallback follows.
					entry = Lookup(StringTable.GetString(50361), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Unguarded fallback fetch.
					entry = new NamedAmount(StringTable.GetString(50383), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Each access performs a lookup.
		/// </summary>
		public string SettingText55 => SettingEntry55.Name;

		public NamedAmount SettingEntry55
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Both the key fetch and the lookup are guarded.
					entry = Lookup(StringTable.GetString(50512), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A new fallback instance is created here.
					entry = new NamedAmount(StringTable.GetString(50529), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns the resolved Name.
		/// </summary>
		public string SettingText56 => SettingEntry56.Name;

		public NamedAmount SettingEntry56
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Lookup is called with false, as elsewhere.
					entry = Lookup(StringTable.GetString(50629), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The amount is fixed at 0d.
					entry = new NamedAmount(StringTable.GetString(50642), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Not cached.
		/// </summary>
		public string SettingText57 => SettingEntry57.Name;

		public NamedAmount SettingEntry57
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: a caught exception leaves entry null.
					entry = Lookup(StringTable.GetString(55857), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The fallback is built after the try/catch.
					entry = new NamedAmount(StringTable.GetString(55886), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// A full lookup on each read.
		/// </summary>
		public string SettingText58 => SettingEntry58.Name;

		public NamedAmount SettingEntry58
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Guarded by the catch below.
					entry = Lookup(StringTable.GetString(55968), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Reached when entry or its Name is null.
					entry = new NamedAmount(StringTable.GetString(55985), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Reads the Name each time.
		/// </summary>
		public string SettingText59 => SettingEntry59.Name;

		public NamedAmount SettingEntry59
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The key is fetched on every access.
					entry = Lookup(StringTable.GetString(56176), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A distinct object is built on each fallback read.
					entry = new NamedAmount(StringTable.GetString(56217), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Each access runs the lookup.
		/// </summary>
		public string SettingText60 => SettingEntry60.Name;

		public NamedAmount SettingEntry60
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: a non-null Name keeps this entry.
					entry = Lookup(StringTable.GetString(56272), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Unguarded fetch of the fallback text.
					entry = new NamedAmount(StringTable.GetString(56313), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Not cached.
		/// </summary>
		public string SettingText61 => SettingEntry61.Name;

		public NamedAmount SettingEntry61
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Failures here produce the fallback.
					entry = Lookup(StringTable.GetString(55459), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The replacement has amount 0.
					entry = new NamedAmount(StringTable.GetString(55477), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns the resolved Name.
		/// </summary>
		public string SettingText62 => SettingEntry62.Name;

		public NamedAmount SettingEntry62
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Both steps on this line are protected by the catch.
					entry = Lookup(StringTable.GetString(55611), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Reached through the null check.
					entry = new NamedAmount(StringTable.GetString(55629), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// A full getter run on each read.
		/// </summary>
		public string SettingText63 => SettingEntry63.Name;

		public NamedAmount SettingEntry63
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: Lookup returns null, so the fallback is used.
					entry = Lookup(StringTable.GetString(55788), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A new instance is created each time.
					entry = new NamedAmount(StringTable.GetString(55806), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Not cached.
		/// </summary>
		public string SettingText64 => SettingEntry64.Name;

		public NamedAmount SettingEntry64
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The guarded lookup for this key.
					entry = Lookup(StringTable.GetString(56965), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The amount is fixed at 0d.
					entry = new NamedAmount(StringTable.GetString(56983), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Each access performs a lookup.
		/// </summary>
		public string SettingText65 => SettingEntry65.Name;

		public NamedAmount SettingEntry65
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Exceptions here are caught below.
					entry = Lookup(StringTable.GetString(57120), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Unguarded fallback fetch.
					entry = new NamedAmount(StringTable.GetString(57138), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns the resolved Name.
		/// </summary>
		public string SettingText66 => SettingEntry66.Name;

		public NamedAmount SettingEntry66
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: a caught exception leads to the fallback.
					entry = Lookup(StringTable.GetString(57229), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A new object is built per fallback read.
					entry = new NamedAmount(StringTable.GetString(57243), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Not cached.
		/// </summary>
		public string SettingText67 => SettingEntry67.Name;

		public NamedAmount SettingEntry67
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Both the key fetch and the lookup are guarded.
					entry = Lookup(StringTable.GetString(56336), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The replacement has amount 0.
					entry = new NamedAmount(StringTable.GetString(56366), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// A full lookup on each read.
		/// </summary>
		public string SettingText68 => SettingEntry68.Name;

		public NamedAmount SettingEntry68
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The result is kept only when its Name is non-null.
					entry = Lookup(StringTable.GetString(56522), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Reached after the try/catch.
					entry = new NamedAmount(StringTable.GetString(56536), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns the resolved Name.
		/// </summary>
		public string SettingText69 => SettingEntry69.Name;

		public NamedAmount SettingEntry69
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: a set Name means no fallback.
					entry = Lookup(StringTable.GetString(56666), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Unguarded fetch.
					entry = new NamedAmount(StringTable.GetString(56684), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Each access runs the lookup.
		/// </summary>
		public string SettingText70 => SettingEntry70.Name;

		public NamedAmount SettingEntry70
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Failures produce the fallback.
					entry = Lookup(StringTable.GetString(53781), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The amount is 0d.
					entry = new NamedAmount(StringTable.GetString(53799), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Not cached.
		/// </summary>
		public string SettingText71 => SettingEntry71.Name;

		public NamedAmount SettingEntry71
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Guarded by the catch below.
					entry = Lookup(StringTable.GetString(53940), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A new instance is built on each fallback read.
					entry = new NamedAmount(StringTable.GetString(53958), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns the resolved Name.
		/// </summary>
		public string SettingText72 => SettingEntry72.Name;

		public NamedAmount SettingEntry72
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: Lookup returns null, and the fallback follows.
					entry = Lookup(StringTable.GetString(54085), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Reached through the null check.
					entry = new NamedAmount(StringTable.GetString(54096), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// A full getter run on each read.
		/// </summary>
		public string SettingText73 => SettingEntry73.Name;

		public NamedAmount SettingEntry73
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The key is fetched on every access.
					entry = Lookup(StringTable.GetString(54126), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The replacement has amount 0.
					entry = new NamedAmount(StringTable.GetString(54128), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Not cached.
		/// </summary>
		public string SettingText74 => SettingEntry74.Name;

		public NamedAmount SettingEntry74
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Both steps on this line are guarded.
					entry = Lookup(StringTable.GetString(54240), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// Unguarded fallback fetch.
					entry = new NamedAmount(StringTable.GetString(54256), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Each access performs a lookup.
		/// </summary>
		public string SettingText75 => SettingEntry75.Name;

		public NamedAmount SettingEntry75
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: a caught exception leaves entry null.
					entry = Lookup(StringTable.GetString(53250), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A distinct object is built on each fallback read.
					entry = new NamedAmount(StringTable.GetString(53268), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns the resolved Name.
		/// </summary>
		public string SettingText76 => SettingEntry76.Name;

		public NamedAmount SettingEntry76
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// The guarded lookup for this key.
					entry = Lookup(StringTable.GetString(53304), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The fallback uses its own table id, separate from the key's.
					entry = new NamedAmount(StringTable.GetString(53303), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Not cached.
		/// </summary>
		public string SettingText77 => SettingEntry77.Name;

		public NamedAmount SettingEntry77
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Failures lead to the fallback.
					entry = Lookup(StringTable.GetString(53316), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// The amount is fixed at 0d.
					entry = new NamedAmount(StringTable.GetString(53334), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// A full lookup on each read.
		/// </summary>
		public string SettingText78 => SettingEntry78.Name;

		public NamedAmount SettingEntry78
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					// Trace: a non-null Name keeps the entry Lookup returned.
					entry = Lookup(StringTable.GetString(53391), false);
				}
				catch (global::System.Exception ex)
				{
					global::System.Diagnostics.Debugger.IsAttached.ToString();
				}
				if (entry?.Name == null)
				{
					// A new instance is created on each fallback read.
					entry = new NamedAmount(StringTable.GetString(53393), 0d);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns the Name of FallbackEntry2, read anew on each access. Unlike the properties
		/// above, it does not go through a getter defined alongside it.
		/// </summary>
		public string FallbackText => FallbackEntry2.Name;
	}
}
