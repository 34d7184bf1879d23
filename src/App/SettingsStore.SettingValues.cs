/*
 * Exposes a long run of read-only settings, most as a pair: a NamedAmount getter that asks Lookup
 * for an entry keyed by a StringTable string, and a string getter that returns that entry's Name.
 * Each NamedAmount getter follows the same pattern. It fetches the key and calls Lookup with false
 * inside a try, and swallows any exception. If no entry or no name came back, it builds a new
 * NamedAmount from a second StringTable string with amount 0.0. Nothing is cached or shared
 * between getters, so every read repeats the key fetch and the Lookup call, and the string getters
 * rely on the entry getters returning an object.
 */
using System;
using System.Diagnostics;

namespace App
{
    /// <summary>Represents the settings store.</summary>
    public partial class SettingsStore
    {
        /// <summary>Gets value of SettingsStore.Entry01.</summary>
        public NamedAmount Entry01
        {
            // Gets its result in two stages: a guarded lookup, then a fallback when the name is
            // null. Only locals are used. A read that reaches the fallback builds a new
            // NamedAmount each time, so two reads on that path never return the same reference.
            get
            {
                // Starting at null matters: if anything in the try throws before the assignment
                // completes, ret stays null, and the check below treats that the same as Lookup
                // finding nothing.
                NamedAmount ret = null;
                try
                {
                    // The key fetch and the Lookup call both sit inside the try, so a failure in
                    // either one ends here instead of reaching the caller. The second argument is
                    // false in every getter of this class shown here.
                    ret = Lookup(StringTable.GetString(41762), false);
                }
                catch (Exception)
                {
                    // The catch takes any Exception type and does not rethrow, so control always
                    // moves on to the fallback check below.
                    var attached = Debugger.IsAttached;
                }

                // ret?.Name == null is true in two cases: no entry at all, or an entry whose Name
                // is null. If Lookup returns null, or throws, the test is true and the fallback is
                // built. If it returns an entry with any non-null Name, even an empty string, the
                // test is false and that entry is kept.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(41795), 0.0);

                // Every path that reaches this return holds an object: either the looked-up entry
                // with a non-null Name, or the fallback just built. The fallback's GetString call
                // is outside the try, so an exception from it does propagate to the caller.
                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue02.</summary>
        public string SettingValue02
        {
            // Reads SettingEntry024 afresh on every call, so each access repeats that getter's
            // lookup. The .Name access cannot meet a null reference, because SettingEntry024
            // returns an object on every path that completes.
            get
            {
                return SettingEntry024.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry024.</summary>
        public NamedAmount SettingEntry024
        {
            // Same two-stage shape as Entry01, with table id 41868 for the key and 41887 for the
            // fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Any exception while resolving id 41868 or inside Lookup leaves ret null,
                    // which sends this getter down the fallback path.
                    ret = Lookup(StringTable.GetString(41868), false);
                }
                catch (Exception)
                {
                    var attached = Debugger.IsAttached;
                }

                // Only Name decides the branch. A found entry with a non-null Name is returned
                // untouched whatever its amount, so 0.0, 7.5 or a negative value all pass through
                // unchanged.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(41887), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue03.</summary>
        public string SettingValue03
        {
            // Delegates to SettingEntry034 and keeps only the Name. The amount that getter carries
            // is discarded here.
            get
            {
                return SettingEntry034.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry034.</summary>
        public NamedAmount SettingEntry034
        {
            // Resolves id 41935 as the key on each read. Nothing is remembered between calls, so a
            // change in what Lookup returns shows up on the next read.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // The false argument is fixed for this getter. The whole lookup, including the
                    // GetString call for the key, is guarded.
                    ret = Lookup(StringTable.GetString(41935), false);
                }
                catch (Exception)
                {
                    var attached = Debugger.IsAttached;
                }

                // On a miss the returned object carries the name from id 41947 and amount 0.0. Its
                // amount alone cannot tell that case apart from a stored entry whose amount is
                // also zero.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(41947), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue04.</summary>
        public string SettingValue04
        {
            // Each call to this string getter costs one full SettingEntry044 read, including the
            // key fetch and the Lookup call.
            get
            {
                return SettingEntry044.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry044.</summary>
        public NamedAmount SettingEntry044
        {
            // Key id 41937, fallback id 41964. Apart from these ids, the steps match the other
            // entry getters in this class.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // If Lookup returns normally with null, there is no exception, but the check
                    // below still routes to the fallback.
                    ret = Lookup(StringTable.GetString(41937), false);
                }
                catch (Exception)
                {
                    var attached = Debugger.IsAttached;
                }

                // The null-conditional operator keeps this test from dereferencing a null ret. A
                // null ret and a null Name lead to the same fallback object.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(41964), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue05.</summary>
        public string SettingValue05
        {
            // Returns SettingEntry054.Name without a null check of its own. It depends on
            // SettingEntry054 always producing an object.
            get
            {
                return SettingEntry054.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry054.</summary>
        public NamedAmount SettingEntry054
        {
            // The key and the fallback name are both read from id 41978.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // A throw from GetString(41978) here is absorbed. The same id is then read
                    // again, outside the try, when the fallback is built below.
                    ret = Lookup(StringTable.GetString(41978), false);
                }
                catch (Exception)
                {
                    var attached = Debugger.IsAttached;
                }

                // On a miss this builds a NamedAmount whose Name is whatever GetString returns for
                // 41978, with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(41978), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue06.</summary>
        public string SettingValue06
        {
            // Reads SettingEntry064 on every call. No value is kept in this property.
            get
            {
                return SettingEntry064.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry064.</summary>
        public NamedAmount SettingEntry064
        {
            // Key id 41971, fallback id 40960. Each read performs one key fetch and one Lookup
            // call, and a second GetString call only on a miss.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Exceptions of any type from this step are absorbed. The property therefore
                    // reports failure only through the fallback name and its 0.0 amount.
                    ret = Lookup(StringTable.GetString(41971), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback is a new object each time, so a caller that changes it does not
                // affect later reads of this property.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(40960), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue07.</summary>
        public string SettingValue07
        {
            // Returns only the name part of SettingEntry074. Callers that also need the amount
            // should read SettingEntry074 directly, so Lookup is not called twice.
            get
            {
                return SettingEntry074.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry074.</summary>
        public NamedAmount SettingEntry074
        {
            // Resolves key id 40981 and falls back to id 41003 when no named entry is found.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Lookup gets the resolved key string and false. Its result is used only if it
                    // is non-null and has a non-null Name.
                    ret = Lookup(StringTable.GetString(40981), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Worked case: Lookup returns an entry whose Name is null and whose amount is 5.0.
                // The test is true, so that amount is dropped and the result is the fallback with
                // 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(41003), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue08.</summary>
        public string SettingValue08
        {
            // One SettingEntry084 read per call. Reading the name and then the entry separately
            // costs two lookups.
            get
            {
                return SettingEntry084.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry084.</summary>
        public NamedAmount SettingEntry084
        {
            // Key id 41018, fallback id 41032, amount 0.0 on a miss.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Placing the key fetch inside the try means that an id GetString cannot
                    // resolve is treated like a missing setting.
                    ret = Lookup(StringTable.GetString(41018), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback name comes from a different id than the key, 41032 rather than
                // 41018.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(41032), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue09.</summary>
        public string SettingValue09
        {
            // Forwards SettingEntry094.Name. Whenever that getter has to fall back, the value
            // returned here is the name resolved from id 41069.
            get
            {
                return SettingEntry094.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry094.</summary>
        public NamedAmount SettingEntry094
        {
            // Key id 41052, fallback id 41069. There is no retry: a single failed Lookup goes
            // straight to the fallback.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Whether Lookup throws or returns null, the result seen by the caller is the
                    // same fallback object shape.
                    ret = Lookup(StringTable.GetString(41052), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Only a null Name triggers the replacement. Whitespace or empty names from Lookup
                // are returned as they are.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(41069), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue10.</summary>
        public string SettingValue10
        {
            // Reads SettingEntry104 on each call and returns its Name. The lookup it triggers is
            // not cached.
            get
            {
                return SettingEntry104.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry104.</summary>
        public NamedAmount SettingEntry104
        {
            // Uses id 41062 both for the Lookup key and for the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // A failure here leaves ret null, and control falls through to build the
                    // fallback from the same id, 41062.
                    ret = Lookup(StringTable.GetString(41062), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback reads GetString(41062) again outside the try, so a throw at this
                // point is not caught by this getter.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(41062), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue11.</summary>
        public string SettingValue11
        {
            // Returns SettingEntry114.Name, with every call doing its own lookup.
            get
            {
                return SettingEntry114.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry114.</summary>
        public NamedAmount SettingEntry114
        {
            // Id 41086 serves as both the lookup key and the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // The try covers this single statement only. Errors raised after it, in the
                    // fallback construction, are outside its reach.
                    ret = Lookup(StringTable.GetString(41086), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // On a miss the result is a fresh NamedAmount with the name from id 41086 and
                // amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(41086), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue12.</summary>
        public string SettingValue12
        {
            // Delegates to SettingEntry124 and exposes only its Name.
            get
            {
                return SettingEntry124.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry124.</summary>
        public NamedAmount SettingEntry124
        {
            // Id 41079 is used for both the key and the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Any exception from resolving 41079 or from Lookup is dropped, and ret
                    // remains null.
                    ret = Lookup(StringTable.GetString(41079), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Both null cases, no entry and an entry without a name, produce the same fallback
                // object built from id 41079.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(41079), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue13.</summary>
        public string SettingValue13
        {
            // Reads SettingEntry134 each time. A Lookup call that fails quietly there shows up
            // here as the fallback name.
            get
            {
                return SettingEntry134.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry134.</summary>
        public NamedAmount SettingEntry134
        {
            // Key id 41101, fallback id 41111.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Lookup is called with false. Its result is kept only after the Name check
                    // below.
                    ret = Lookup(StringTable.GetString(41101), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // A found entry is passed back by reference, not copied, so the caller receives
                // the very object Lookup returned.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(41111), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue14.</summary>
        public string SettingValue14
        {
            // Returns SettingEntry144.Name and adds no handling of its own.
            get
            {
                return SettingEntry144.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry144.</summary>
        public NamedAmount SettingEntry144
        {
            // Key id 41149, fallback id 41153. The getter holds no state between reads.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Absorbing failures here lets callers read this property without a try block
                    // of their own, as far as the lookup step goes.
                    ret = Lookup(StringTable.GetString(41149), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Worked case: Lookup returns an entry with a non-null Name and amount 2.0. The
                // test is false, and that same entry, amount 2.0 included, is returned.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(41153), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue15.</summary>
        public string SettingValue15
        {
            // One full SettingEntry154 read per call, then its Name.
            get
            {
                return SettingEntry154.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry154.</summary>
        public NamedAmount SettingEntry154
        {
            // Key id 41217, fallback id 41234.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // If GetString(41217) throws, Lookup is never called, and the fallback below
                    // is used.
                    ret = Lookup(StringTable.GetString(41217), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback amount is fixed at 0.0, whichever case led to it.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(41234), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue16.</summary>
        public string SettingValue16
        {
            // Forwards SettingEntry164.Name. When that getter falls back, the name comes from id
            // 41300.
            get
            {
                return SettingEntry164.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry164.</summary>
        public NamedAmount SettingEntry164
        {
            // Key id 41284, fallback id 41300. The steps match every other entry getter here.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Guarded call: a failure leaves ret null rather than ending the read.
                    ret = Lookup(StringTable.GetString(41284), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Because ret?.Name short-circuits on a null ret, no NullReferenceException can
                // arise from the check itself.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(41300), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue17.</summary>
        public string SettingValue17
        {
            // Reads SettingEntry174 each time and returns only its name.
            get
            {
                return SettingEntry174.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry174.</summary>
        public NamedAmount SettingEntry174
        {
            // Key id 41376, fallback id 41418.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Exceptions from this statement do not escape. The caller sees at most a
                    // fallback object.
                    ret = Lookup(StringTable.GetString(41376), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // A new NamedAmount is allocated on each miss. Repeated reads on the fallback path
                // each allocate again.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(41418), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue18.</summary>
        public string SettingValue18
        {
            // Returns SettingEntry184.Name. The cost per call equals one SettingEntry184 read.
            get
            {
                return SettingEntry184.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry184.</summary>
        public NamedAmount SettingEntry184
        {
            // Key id 42545, fallback id 42584.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Lookup receives the resolved key and false. A null result and a thrown
                    // exception lead to the same outcome.
                    ret = Lookup(StringTable.GetString(42545), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Only a non-null Name keeps the looked-up entry. Otherwise the name from id 42584
                // is used with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(42584), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue19.</summary>
        public string SettingValue19
        {
            // Delegates to SettingEntry194 and returns its Name.
            get
            {
                return SettingEntry194.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry194.</summary>
        public NamedAmount SettingEntry194
        {
            // Key id 42728, fallback id 42751.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // The try spans both the key fetch and Lookup, so neither can make this getter
                    // throw.
                    ret = Lookup(StringTable.GetString(42728), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback construction is the only step here that can still throw, since it
                // runs outside the try.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(42751), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue20.</summary>
        public string SettingValue20
        {
            // Reads SettingEntry204 fresh on every call.
            get
            {
                return SettingEntry204.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry204.</summary>
        public NamedAmount SettingEntry204
        {
            // Key id 42792, fallback id 42815.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // A failed or empty lookup leaves ret null and falls through to the check.
                    ret = Lookup(StringTable.GetString(42792), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Worked case: Lookup returns null. ret?.Name is null, so the result is a
                // NamedAmount named from id 42815 with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(42815), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue21.</summary>
        public string SettingValue21
        {
            // Returns SettingEntry214.Name, with no caching between calls.
            get
            {
                return SettingEntry214.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry214.</summary>
        public NamedAmount SettingEntry214
        {
            // Key id 42915, fallback id 42956.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Each read resolves the key again through GetString before calling Lookup.
                    ret = Lookup(StringTable.GetString(42915), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The amount of a found entry is never examined. Only the presence of a Name
                // matters for this branch.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(42956), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue22.</summary>
        public string SettingValue22
        {
            // Forwards SettingEntry224.Name.
            get
            {
                return SettingEntry224.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry224.</summary>
        public NamedAmount SettingEntry224
        {
            // Key id 42032, fallback id 42074.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Exceptions are swallowed here, so a broken lookup surfaces only as the
                    // fallback name with 0.0.
                    ret = Lookup(StringTable.GetString(42032), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // A null ret and a ret with a null Name are handled identically.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(42074), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue23.</summary>
        public string SettingValue23
        {
            // Reads SettingEntry234 and returns its Name on each call.
            get
            {
                return SettingEntry234.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry234.</summary>
        public NamedAmount SettingEntry234
        {
            // Key id 42179, fallback id 42216.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // The guarded step. Nothing after it depends on whether it threw, only on the
                    // value left in ret.
                    ret = Lookup(StringTable.GetString(42179), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // On the fallback path a distinct object is returned on each read.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(42216), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue24.</summary>
        public string SettingValue24
        {
            // Returns SettingEntry244.Name, which costs one lookup per call.
            get
            {
                return SettingEntry244.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry244.</summary>
        public NamedAmount SettingEntry244
        {
            // Id 42366 is used for both the key and the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // If resolving 42366 throws here, the fallback below calls GetString(42366)
                    // again outside the try.
                    ret = Lookup(StringTable.GetString(42366), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback pairs the name from id 42366 with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(42366), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue25.</summary>
        public string SettingValue25
        {
            // Delegates to SettingEntry254 and keeps the name only.
            get
            {
                return SettingEntry254.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry254.</summary>
        public NamedAmount SettingEntry254
        {
            // Key id 42377, fallback id 42397.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Lookup is called once per read, with false.
                    ret = Lookup(StringTable.GetString(42377), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // A found entry with a non-null Name is returned by reference, as it came from
                // Lookup.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(42397), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue26.</summary>
        public string SettingValue26
        {
            // Reads SettingEntry264 each call and returns its Name.
            get
            {
                return SettingEntry264.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry264.</summary>
        public NamedAmount SettingEntry264
        {
            // Id 42419 serves as both the lookup key and the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // A failure here leaves ret null, and control goes on to the fallback check.
                    ret = Lookup(StringTable.GetString(42419), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // On a miss the name is read from id 42419 again, and the amount is 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(42419), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue27.</summary>
        public string SettingValue27
        {
            // Returns SettingEntry274.Name and adds no null handling of its own.
            get
            {
                return SettingEntry274.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry274.</summary>
        public NamedAmount SettingEntry274
        {
            // Key id 42442, fallback id 42462.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Guarded fetch and lookup: any exception type is caught here.
                    ret = Lookup(StringTable.GetString(42442), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The test uses only Name. An entry with a name and any amount is kept as
                // returned.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(42462), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue28.</summary>
        public string SettingValue28
        {
            // Forwards SettingEntry284.Name.
            get
            {
                return SettingEntry284.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry284.</summary>
        public NamedAmount SettingEntry284
        {
            // Key id 48032, fallback id 48055.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Each read repeats this call. Nothing from an earlier read is reused.
                    ret = Lookup(StringTable.GetString(48032), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Fallback: the name from id 48055 and amount 0.0, as a new object.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(48055), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue29.</summary>
        public string SettingValue29
        {
            // Reads SettingEntry294 on each call.
            get
            {
                return SettingEntry294.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry294.</summary>
        public NamedAmount SettingEntry294
        {
            // Key id 48117, fallback id 47128. The two ids differ.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // An exception from GetString or Lookup leaves ret null and is not reported to
                    // the caller.
                    ret = Lookup(StringTable.GetString(48117), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Worked case: Lookup returns an entry with a null Name. The test is true, and the
                // result takes the name from id 47128 with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(47128), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue30.</summary>
        public string SettingValue30
        {
            // Returns SettingEntry304.Name.
            get
            {
                return SettingEntry304.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry304.</summary>
        public NamedAmount SettingEntry304
        {
            // Key id 47258, fallback id 47267.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Both steps of the lookup run under the try, so a missing table entry for
                    // 47258 also ends in the fallback.
                    ret = Lookup(StringTable.GetString(47258), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback GetString(47267) call can still throw, because it lies outside the
                // try.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(47267), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue31.</summary>
        public string SettingValue31
        {
            // Delegates to SettingEntry314, one lookup per call.
            get
            {
                return SettingEntry314.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry314.</summary>
        public NamedAmount SettingEntry314
        {
            // Key id 47328, fallback id 47348.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Lookup receives false. The returned entry is checked only for a non-null
                    // Name.
                    ret = Lookup(StringTable.GetString(47328), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // When the check is true, the entry from Lookup, if any, is replaced entirely
                // rather than having its name patched.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(47348), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue32.</summary>
        public string SettingValue32
        {
            // Reads SettingEntry324 and returns its Name.
            get
            {
                return SettingEntry324.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry324.</summary>
        public NamedAmount SettingEntry324
        {
            // Key id 47389, fallback id 47383.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Swallowed exceptions here mean the property reports trouble only through its
                    // fallback value.
                    ret = Lookup(StringTable.GetString(47389), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback amount is 0.0 regardless of any amount the discarded entry carried.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(47383), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue33.</summary>
        public string SettingValue33
        {
            // Returns SettingEntry334.Name each call.
            get
            {
                return SettingEntry334.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry334.</summary>
        public NamedAmount SettingEntry334
        {
            // Key id 47394, fallback id 47411.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Evaluated anew on every read, with no memoisation.
                    ret = Lookup(StringTable.GetString(47394), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Null-conditional check: a null ret and a nameless entry give the same result.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(47411), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue34.</summary>
        public string SettingValue34
        {
            // Forwards SettingEntry344.Name.
            get
            {
                return SettingEntry344.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry344.</summary>
        public NamedAmount SettingEntry344
        {
            // Id 47428 is used for both the key and the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // If this throws, the fallback below reads id 47428 again, this time
                    // unguarded.
                    ret = Lookup(StringTable.GetString(47428), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // On a miss the result is named from id 47428 with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(47428), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue35.</summary>
        public string SettingValue35
        {
            // Reads SettingEntry354 on every call and returns its Name.
            get
            {
                return SettingEntry354.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry354.</summary>
        public NamedAmount SettingEntry354
        {
            // Key id 47453, fallback id 47468.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Any failure in this guarded call ends with ret still null.
                    ret = Lookup(StringTable.GetString(47453), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // A non-null Name keeps the found entry; otherwise the name from id 47468 and 0.0
                // are used.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(47468), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue36.</summary>
        public string SettingValue36
        {
            // Returns SettingEntry364.Name, at the cost of one lookup per call.
            get
            {
                return SettingEntry364.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry364.</summary>
        public NamedAmount SettingEntry364
        {
            // Key id 47472, fallback id 47488.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Lookup with false. The outcome is judged only by the Name check below.
                    ret = Lookup(StringTable.GetString(47472), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback is a newly built object, never shared with other reads.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(47488), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue37.</summary>
        public string SettingValue37
        {
            // Delegates to SettingEntry374 for the name.
            get
            {
                return SettingEntry374.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry374.</summary>
        public NamedAmount SettingEntry374
        {
            // Id 47507 is the key and also the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // A failure here leads to a second, unguarded GetString(47507) call in the
                    // fallback.
                    ret = Lookup(StringTable.GetString(47507), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback pairs the name from id 47507 with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(47507), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue38.</summary>
        public string SettingValue38
        {
            // Returns SettingEntry384.Name.
            get
            {
                return SettingEntry384.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry384.</summary>
        public NamedAmount SettingEntry384
        {
            // Key id 47531, fallback id 47547.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Exceptions from resolving the key or from Lookup are absorbed here.
                    ret = Lookup(StringTable.GetString(47531), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Only a null name or a null entry triggers this replacement. A found entry's
                // amount plays no part.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(47547), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue39.</summary>
        public string SettingValue39
        {
            // Reads SettingEntry394 on each call.
            get
            {
                return SettingEntry394.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry394.</summary>
        public NamedAmount SettingEntry394
        {
            // Key id 47562, fallback id 47555.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // The one guarded step: its failure and a null result look the same to the
                    // code that follows.
                    ret = Lookup(StringTable.GetString(47562), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Worked case: Lookup throws. ret is null, the test is true, and the result is the
                // name from id 47555 with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(47555), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue40.</summary>
        public string SettingValue40
        {
            // Returns SettingEntry404.Name each call.
            get
            {
                return SettingEntry404.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry404.</summary>
        public NamedAmount SettingEntry404
        {
            // Id 47579 is used for both the key and the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Lookup with false; a throw here is swallowed.
                    ret = Lookup(StringTable.GetString(47579), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback reads id 47579 again and sets the amount to 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(47579), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue41.</summary>
        public string SettingValue41
        {
            // Forwards SettingEntry414.Name.
            get
            {
                return SettingEntry414.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry414.</summary>
        public NamedAmount SettingEntry414
        {
            // Key id 47569, fallback id 47591.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Re-resolved on every read, so nothing is cached.
                    ret = Lookup(StringTable.GetString(47569), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // A found entry passes through unchanged when its Name is non-null.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(47591), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue42.</summary>
        public string SettingValue42
        {
            // Reads SettingEntry424 and returns its Name.
            get
            {
                return SettingEntry424.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry424.</summary>
        public NamedAmount SettingEntry424
        {
            // Key id 48640, fallback id 48684.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // A guarded call: errors of any type leave ret null.
                    ret = Lookup(StringTable.GetString(48640), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // On a miss the result is a new NamedAmount named from id 48684 with 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(48684), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue43.</summary>
        public string SettingValue43
        {
            // Returns SettingEntry434.Name, one lookup per call.
            get
            {
                return SettingEntry434.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry434.</summary>
        public NamedAmount SettingEntry434
        {
            // Key id 48824, fallback id 48821.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Lookup receives the resolved key and false.
                    ret = Lookup(StringTable.GetString(48824), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The test treats a missing entry and a nameless entry alike.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(48821), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue44.</summary>
        public string SettingValue44
        {
            // Delegates to SettingEntry444.
            get
            {
                return SettingEntry444.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry444.</summary>
        public NamedAmount SettingEntry444
        {
            // Id 48879 is the key and also the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // If this step throws, the fallback below calls GetString(48879) outside the
                    // try.
                    ret = Lookup(StringTable.GetString(48879), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback name comes from id 48879, with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(48879), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue45.</summary>
        public string SettingValue45
        {
            // Returns SettingEntry454.Name.
            get
            {
                return SettingEntry454.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry454.</summary>
        public NamedAmount SettingEntry454
        {
            // Id 48870 is used for both the key and the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Exceptions here are swallowed, so ret stays null.
                    ret = Lookup(StringTable.GetString(48870), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // On a miss the result is a new object named from id 48870, with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(48870), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue46.</summary>
        public string SettingValue46
        {
            // Reads SettingEntry464 each call and returns its Name.
            get
            {
                return SettingEntry464.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry464.</summary>
        public NamedAmount SettingEntry464
        {
            // Key id 48880, fallback id 48909.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // The whole lookup is guarded, the key fetch included.
                    ret = Lookup(StringTable.GetString(48880), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // A kept entry is returned by reference; a replaced one is a new allocation.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(48909), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue47.</summary>
        public string SettingValue47
        {
            // Forwards SettingEntry474.Name.
            get
            {
                return SettingEntry474.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry474.</summary>
        public NamedAmount SettingEntry474
        {
            // Key id 48925, fallback id 48936.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Lookup with false, evaluated on every read.
                    ret = Lookup(StringTable.GetString(48925), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Only Name is tested. An entry with a name and a zero amount is still kept.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(48936), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue48.</summary>
        public string SettingValue48
        {
            // Returns SettingEntry484.Name, one lookup per call.
            get
            {
                return SettingEntry484.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry484.</summary>
        public NamedAmount SettingEntry484
        {
            // Key id 48954, fallback id 48951.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // A failure in this statement is absorbed, and the check below decides the
                    // result.
                    ret = Lookup(StringTable.GetString(48954), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Worked case: an entry named "x" with amount 4.0 comes back. The test is false,
                // and that entry is returned unchanged.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(48951), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue49.</summary>
        public string SettingValue49
        {
            // Delegates to SettingEntry494.
            get
            {
                return SettingEntry494.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry494.</summary>
        public NamedAmount SettingEntry494
        {
            // Key id 48967, fallback id 49006.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // The key fetch and Lookup both run under the try.
                    ret = Lookup(StringTable.GetString(48967), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback's name comes from id 49006, and its amount is fixed at 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(49006), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue50.</summary>
        public string SettingValue50
        {
            // Returns SettingEntry504.Name.
            get
            {
                return SettingEntry504.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry504.</summary>
        public NamedAmount SettingEntry504
        {
            // Key id 49036, fallback id 49030.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Exceptions of any type from this call are swallowed.
                    ret = Lookup(StringTable.GetString(49036), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // A null ret or a null Name produces the same fallback object.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(49030), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue51.</summary>
        public string SettingValue51
        {
            // Reads SettingEntry514 each call.
            get
            {
                return SettingEntry514.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry514.</summary>
        public NamedAmount SettingEntry514
        {
            // Key id 49043, fallback id 49069.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Lookup with false. Its result is kept only when it has a name.
                    ret = Lookup(StringTable.GetString(49043), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback GetString(49069) runs outside the try, so its exceptions propagate.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(49069), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue52.</summary>
        public string SettingValue52
        {
            // Returns SettingEntry524.Name.
            get
            {
                return SettingEntry524.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry524.</summary>
        public NamedAmount SettingEntry524
        {
            // Key id 49082, fallback id 49076.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // A guarded call; there is no retry after a failure.
                    ret = Lookup(StringTable.GetString(49082), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // On a miss the result is a new NamedAmount named from id 49076 with 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(49076), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue53.</summary>
        public string SettingValue53
        {
            // Delegates to SettingEntry534.
            get
            {
                return SettingEntry534.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry534.</summary>
        public NamedAmount SettingEntry534
        {
            // Id 49089 is the key and also the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // If resolving 49089 throws here, it is resolved again, unguarded, for the
                    // fallback.
                    ret = Lookup(StringTable.GetString(49089), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback uses the name from id 49089 and amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(49089), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue54.</summary>
        public string SettingValue54
        {
            // Returns SettingEntry544.Name.
            get
            {
                return SettingEntry544.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry544.</summary>
        public NamedAmount SettingEntry544
        {
            // Id 49090 is used for both the key and the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Exceptions here leave ret null and go unreported.
                    ret = Lookup(StringTable.GetString(49090), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // On a miss the result is named from id 49090 with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(49090), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue55.</summary>
        public string SettingValue55
        {
            // Reads SettingEntry554 each call.
            get
            {
                return SettingEntry554.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry554.</summary>
        public NamedAmount SettingEntry554
        {
            // Id 49115 is used for both the key and the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Lookup with false, guarded against any exception.
                    ret = Lookup(StringTable.GetString(49115), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback is built from id 49115 and 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(49115), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue56.</summary>
        public string SettingValue56
        {
            // Returns SettingEntry564.Name.
            get
            {
                return SettingEntry564.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry564.</summary>
        public NamedAmount SettingEntry564
        {
            // Key id 49106, fallback id 49120.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Re-evaluated on every read; nothing is cached.
                    ret = Lookup(StringTable.GetString(49106), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // A found entry with a name passes through, whatever its amount.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(49120), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue57.</summary>
        public string SettingValue57
        {
            // Delegates to SettingEntry574.
            get
            {
                return SettingEntry574.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry574.</summary>
        public NamedAmount SettingEntry574
        {
            // Key id 49137, fallback id 48138.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // A failure here is swallowed and leaves ret null.
                    ret = Lookup(StringTable.GetString(49137), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Worked case: Lookup returns null. The test is true, and the result is named from
                // id 48138 with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(48138), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue58.</summary>
        public string SettingValue58
        {
            // Returns SettingEntry584.Name.
            get
            {
                return SettingEntry584.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry584.</summary>
        public NamedAmount SettingEntry584
        {
            // Key id 48134, fallback id 48172.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Both the key resolution and Lookup are guarded.
                    ret = Lookup(StringTable.GetString(48134), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback is a new object on every miss.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(48172), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue59.</summary>
        public string SettingValue59
        {
            // Reads SettingEntry594 each call.
            get
            {
                return SettingEntry594.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry594.</summary>
        public NamedAmount SettingEntry594
        {
            // Id 48204 is the key and also the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // If this throws, the fallback reads id 48204 again outside the try.
                    ret = Lookup(StringTable.GetString(48204), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback pairs the name from id 48204 with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(48204), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue60.</summary>
        public string SettingValue60
        {
            // Returns SettingEntry604.Name.
            get
            {
                return SettingEntry604.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry604.</summary>
        public NamedAmount SettingEntry604
        {
            // Key id 48197, fallback id 48215.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Lookup with false; any exception is swallowed.
                    ret = Lookup(StringTable.GetString(48197), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // A null entry and a nameless entry are handled the same way.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(48215), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue61.</summary>
        public string SettingValue61
        {
            // Delegates to SettingEntry614.
            get
            {
                return SettingEntry614.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry614.</summary>
        public NamedAmount SettingEntry614
        {
            // Key id 45571, fallback id 45593.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Evaluated anew on each read.
                    ret = Lookup(StringTable.GetString(45571), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback name comes from id 45593, and the amount is 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(45593), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue62.</summary>
        public string SettingValue62
        {
            // Returns SettingEntry624.Name.
            get
            {
                return SettingEntry624.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry624.</summary>
        public NamedAmount SettingEntry624
        {
            // Id 45598 is used for both the key and the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // A failure here leads to an unguarded second GetString(45598) call below.
                    ret = Lookup(StringTable.GetString(45598), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // On a miss the result is named from id 45598 with 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(45598), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue63.</summary>
        public string SettingValue63
        {
            // Reads SettingEntry634 each call.
            get
            {
                return SettingEntry634.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry634.</summary>
        public NamedAmount SettingEntry634
        {
            // Key id 45590, fallback id 45625.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Guarded lookup; ret stays null on any exception.
                    ret = Lookup(StringTable.GetString(45590), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Only Name decides the branch; the found amount is ignored by the check.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(45625), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue64.</summary>
        public string SettingValue64
        {
            // Returns SettingEntry644.Name.
            get
            {
                return SettingEntry644.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry644.</summary>
        public NamedAmount SettingEntry644
        {
            // Id 45649 is the key and also the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Lookup with false; a throw is absorbed here.
                    ret = Lookup(StringTable.GetString(45649), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback is built from id 45649 and amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(45649), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue65.</summary>
        public string SettingValue65
        {
            // Delegates to Entry03 and returns its Name.
            get
            {
                return Entry03.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.Entry03.</summary>
        public NamedAmount Entry03
        {
            // Key id 45653, fallback id 45671. The steps match the SettingEntry getters above.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // The key fetch and Lookup are guarded together.
                    ret = Lookup(StringTable.GetString(45653), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // On a miss the result is a new NamedAmount named from id 45671 with 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(45671), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue66.</summary>
        public string SettingValue66
        {
            // Returns Entry05.Name, one lookup per call.
            get
            {
                return Entry05.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.Entry05.</summary>
        public NamedAmount Entry05
        {
            // Key id 45754, fallback id 45770.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Any exception here leaves ret null.
                    ret = Lookup(StringTable.GetString(45754), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // A found entry with a name is returned by reference and unchanged.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(45770), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue67.</summary>
        public string SettingValue67
        {
            // Returns DefaultEntry.Name, reading DefaultEntry afresh on each call.
            get
            {
                return DefaultEntry.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.DefaultEntry.</summary>
        public NamedAmount DefaultEntry
        {
            // Id 45764 is the key and also the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // If resolving 45764 throws here, the fallback resolves it again outside the
                    // try.
                    ret = Lookup(StringTable.GetString(45764), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback pairs the name from id 45764 with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(45764), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of Label.</summary>
        public string Label
        {
            // Returns Entry09.Name on each call.
            get
            {
                return Entry09.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.Entry09.</summary>
        public NamedAmount Entry09
        {
            // Id 45789 is used for both the key and the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Guarded call; exceptions of any type are swallowed.
                    ret = Lookup(StringTable.GetString(45789), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // On a miss the result is named from id 45789 with 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(45789), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue69.</summary>
        public string SettingValue69
        {
            // Delegates to Entry10.
            get
            {
                return Entry10.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.Entry10.</summary>
        public NamedAmount Entry10
        {
            // Id 45790 is used for both the key and the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Lookup with false, evaluated on every read.
                    ret = Lookup(StringTable.GetString(45790), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback is a new object built from id 45790 and 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(45790), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue70.</summary>
        public string SettingValue70
        {
            // Returns Entry12.Name.
            get
            {
                return Entry12.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.Entry12.</summary>
        public NamedAmount Entry12
        {
            // Id 45782 is the key and also the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // A failure here leaves ret null and goes unreported.
                    ret = Lookup(StringTable.GetString(45782), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // On a miss the result is named from id 45782 with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(45782), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue71.</summary>
        public string SettingValue71
        {
            // Reads Entry14 each call.
            get
            {
                return Entry14.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.Entry14.</summary>
        public NamedAmount Entry14
        {
            // Key id 45804, fallback id 45812.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // The key resolution and Lookup are guarded together.
                    ret = Lookup(StringTable.GetString(45804), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Worked case: an entry with a null Name and amount 9.0 comes back. It is replaced
                // by the name from id 45812 with 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(45812), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue72.</summary>
        public string SettingValue72
        {
            // Returns SettingEntry724.Name.
            get
            {
                return SettingEntry724.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry724.</summary>
        public NamedAmount SettingEntry724
        {
            // Key id 45985, fallback id 46015.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Any exception here is swallowed.
                    ret = Lookup(StringTable.GetString(45985), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // Only a non-null Name keeps the found entry.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(46015), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue73.</summary>
        public string SettingValue73
        {
            // Delegates to Entry17.
            get
            {
                return Entry17.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.Entry17.</summary>
        public NamedAmount Entry17
        {
            // Key id 46022, fallback id 46056.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Lookup with false; nothing is cached between reads.
                    ret = Lookup(StringTable.GetString(46022), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback is built from id 46056 and 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(46056), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue74.</summary>
        public string SettingValue74
        {
            // Returns SettingEntry744.Name.
            get
            {
                return SettingEntry744.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry744.</summary>
        public NamedAmount SettingEntry744
        {
            // Key id 46066, fallback id 45067.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // A guarded call; a failure leaves ret null.
                    ret = Lookup(StringTable.GetString(46066), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback GetString(45067) runs outside the try.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(45067), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue75.</summary>
        public string SettingValue75
        {
            // Reads SettingEntry754 each call.
            get
            {
                return SettingEntry754.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry754.</summary>
        public NamedAmount SettingEntry754
        {
            // Id 45059 is used for both the key and the fallback name.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // If this throws, GetString(45059) is called again, unguarded, for the
                    // fallback.
                    ret = Lookup(StringTable.GetString(45059), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // The fallback pairs the name from id 45059 with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(45059), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue76.</summary>
        public string SettingValue76
        {
            // Returns SettingEntry764.Name.
            get
            {
                return SettingEntry764.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry764.</summary>
        public NamedAmount SettingEntry764
        {
            // Key id 45087, fallback id 45099.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Any exception type is absorbed here.
                    ret = Lookup(StringTable.GetString(45087), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // A null entry and a nameless entry lead to the same fallback.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(45099), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue77.</summary>
        public string SettingValue77
        {
            // Delegates to SettingEntry774.
            get
            {
                return SettingEntry774.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry774.</summary>
        public NamedAmount SettingEntry774
        {
            // Key id 45094, fallback id 45110.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // Evaluated on every read with false.
                    ret = Lookup(StringTable.GetString(45094), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // A found entry with a name passes through, amount included.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(45110), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue78.</summary>
        public string SettingValue78
        {
            // Returns SettingEntry784.Name.
            get
            {
                return SettingEntry784.Name;
            }
        }
        /// <summary>Gets value of SettingsStore.SettingEntry784.</summary>
        public NamedAmount SettingEntry784
        {
            // Key id 45198, fallback id 45203.
            get
            {
                NamedAmount ret = null;
                try
                {
                    // The key fetch and Lookup are guarded; a failure leaves ret null.
                    ret = Lookup(StringTable.GetString(45198), false);
                }
                catch (Exception)
                {
                    bool attached = Debugger.IsAttached;
                }

                // On a miss the result is a new NamedAmount named from id 45203 with amount 0.0.
                if (ret?.Name == null)
                    ret = new NamedAmount(StringTable.GetString(45203), 0.0);

                return ret;
            }
        }
        /// <summary>Gets the value of SettingValue00.</summary>
        public string SettingValue00
        {
            // Reads FallbackEntry4 on each call and returns its Name. There is no null check here,
            // so a null FallbackEntry4 would raise a NullReferenceException on this access.
            get
            {
                return FallbackEntry4.Name;
            }
        }
    }
}
