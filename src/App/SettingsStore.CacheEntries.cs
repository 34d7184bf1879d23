/*
 * Resolves a long run of named amounts from the store by string-table key, each with a substitute
 * for when the key cannot be resolved. Each NamedAmount getter gets its key from
 * StringTable.GetString, passes it to Lookup with false, and swallows any exception from that
 * step. A null result, or a result whose Name is null, is replaced by a new NamedAmount built from
 * a second string-table index (sometimes the same one) with an amount of 0.0. Each Text property
 * runs its paired getter again and returns only the Name, so nothing is cached and every read
 * repeats the lookup. The final Text property reads Entry012 directly, with no substitute.
 */
using System;

namespace App
{
    public partial class SettingsStore
    {
        /// <summary>
        /// Resolves the entry keyed by string-table index 45250 and builds any substitute's name
        /// from that same index, so the name string comes from one table entry whichever path runs.
        /// Nothing here caches the result; each read calls Lookup again.
        /// </summary>
        public NamedAmount FallbackEntry4
        {
            get
            {
                // Starting at null lets one check after the try cover two cases: a thrown
                // exception and a lookup that returned nothing.
                NamedAmount entry = null;
                try
                {
                    // GetString is inside the try, so an exception while fetching the key string
                    // is swallowed just like one raised inside Lookup.
                    entry = this.Lookup(StringTable.GetString(45250), false);
                }
                catch (Exception)
                {
                    // The exception is swallowed. entry stays null and is caught by the check
                    // that follows.
                }
                // Because || short-circuits, entry.Name is read only when entry is not null. An
                // entry that exists but has a null Name is thrown away, along with whatever amount
                // it held.
                if (entry == null || entry.Name == null)
                {
                    // This GetString call is outside the try, so an exception here reaches the
                    // caller. A new instance is built on every call that falls back, so two calls
                    // never share a default instance.
                    entry = new NamedAmount(StringTable.GetString(45250), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Runs the whole CacheEntry01 getter on each read and keeps only the Name. Reading this
        /// and then CacheEntry01 makes two separate lookups.
        /// </summary>
        public string CacheEntry01Text
        {
            get
            {
                return this.CacheEntry01.Name;
            }
        }

        /// <summary>
        /// Trace: Lookup(GetString(45273), false) returns an entry with a non-null Name, and that
        /// entry is returned unchanged. If it throws, returns null or returns an entry with a null
        /// Name, the result is a new NamedAmount named from GetString(45278) with amount 0.0. The
        /// two indices differ, so the substitute's name does not come from the key string.
        /// </summary>
        public NamedAmount CacheEntry01
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(45273), false);
                }
                catch (Exception)
                {
                }
                // The substitute built below is not checked again; whatever GetString(45278)
                // returns goes to the constructor as is.
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(45278), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name of CacheEntry02, computed again on each access by running that getter's lookup and
        /// substitute logic.
        /// </summary>
        public string CacheEntry02Text
        {
            get
            {
                return this.CacheEntry02.Name;
            }
        }

        /// <summary>
        /// Looks up index 45270 and falls back to index 45285 with amount 0.0. A found entry with a
        /// non-null Name is returned as Lookup produced it, and its amount is neither checked nor
        /// adjusted.
        /// </summary>
        public NamedAmount CacheEntry02
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(45270), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(45285), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Exposes only the name of CacheEntry03; the amount from that lookup is discarded.
        /// </summary>
        public string CacheEntry03Text
        {
            get
            {
                return this.CacheEntry03.Name;
            }
        }

        /// <summary>
        /// Key index 45336, substitute index 45341. Because the catch takes any Exception, a store
        /// failure looks the same to callers as an absent key: both yield the 0.0 substitute.
        /// </summary>
        public NamedAmount CacheEntry03
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(45336), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(45341), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Repeats the CacheEntry04 lookup on each call and returns its Name.
        /// </summary>
        public string CacheEntry04Text
        {
            get
            {
                return this.CacheEntry04.Name;
            }
        }

        /// <summary>
        /// Key 45342, substitute 45354. On the substitute path GetString is called twice per read,
        /// once for the key and once for the name.
        /// </summary>
        public NamedAmount CacheEntry04
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(45342), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(45354), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry05 after a fresh lookup.
        /// </summary>
        public string CacheEntry05Text
        {
            get
            {
                return this.CacheEntry05.Name;
            }
        }

        /// <summary>
        /// Key 45369, substitute 45367. Here the substitute index is lower than the key index, so
        /// the pairs of indices in this file do not follow one fixed offset.
        /// </summary>
        public NamedAmount CacheEntry05
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(45369), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(45367), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry06's Name; with matching indices in that getter, this name comes from
        /// string-table index 45417 whichever path is taken.
        /// </summary>
        public string CacheEntry06Text
        {
            get
            {
                return this.CacheEntry06.Name;
            }
        }

        /// <summary>
        /// Key and substitute share index 45417, so a missing entry still carries the key's own
        /// text as its name, with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry06
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(45417), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(45417), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of a fresh CacheEntry07 lookup.
        /// </summary>
        public string CacheEntry07Text
        {
            get
            {
                return this.CacheEntry07.Name;
            }
        }

        /// <summary>
        /// Uses index 45410 for both the key and the substitute name. The only outward sign of a
        /// miss is the amount being 0.0, and a found entry may also hold 0.0.
        /// </summary>
        public NamedAmount CacheEntry07
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(45410), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(45410), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from a new CacheEntry08 lookup.
        /// </summary>
        public string CacheEntry08Text
        {
            get
            {
                return this.CacheEntry08.Name;
            }
        }

        /// <summary>
        /// Key 45437, substitute 45440 with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry08
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    // The false argument is passed to Lookup unchanged in every getter here; its
                    // effect lies inside Lookup.
                    entry = this.Lookup(StringTable.GetString(45437), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(45440), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry09's Name, running its lookup again on each call.
        /// </summary>
        public string CacheEntry09Text
        {
            get
            {
                return this.CacheEntry09.Name;
            }
        }

        /// <summary>
        /// Key 45484, substitute 45500. An entry whose Name is null is replaced even if its amount
        /// is non-zero.
        /// </summary>
        public NamedAmount CacheEntry09
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(45484), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(45500), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from a fresh CacheEntry10 lookup.
        /// </summary>
        public string CacheEntry10Text
        {
            get
            {
                return this.CacheEntry10.Name;
            }
        }

        /// <summary>
        /// Key 45534, substitute 45548 with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry10
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(45534), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(45548), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry11, recomputed per call.
        /// </summary>
        public string CacheEntry11Text
        {
            get
            {
                return this.CacheEntry11.Name;
            }
        }

        /// <summary>
        /// Key 45565, substitute 45558; as with CacheEntry05, the substitute index is below the key
        /// index.
        /// </summary>
        public NamedAmount CacheEntry11
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(45565), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(45558), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from a new CacheEntry12 lookup.
        /// </summary>
        public string CacheEntry12Text
        {
            get
            {
                return this.CacheEntry12.Name;
            }
        }

        /// <summary>
        /// Key 46594, substitute 46639. Only the Name is tested, so an entry with a valid name and
        /// any amount passes through.
        /// </summary>
        public NamedAmount CacheEntry12
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46594), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46639), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry13's Name after a new lookup.
        /// </summary>
        public string CacheEntry13Text
        {
            get
            {
                return this.CacheEntry13.Name;
            }
        }

        /// <summary>
        /// Key 46756, substitute 46770 with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry13
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46756), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46770), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry14's Name; the name always comes from index 46787.
        /// </summary>
        public string CacheEntry14Text
        {
            get
            {
                return this.CacheEntry14.Name;
            }
        }

        /// <summary>
        /// Index 46787 serves as both key and substitute name.
        /// </summary>
        public NamedAmount CacheEntry14
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46787), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46787), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from a new CacheEntry15 lookup.
        /// </summary>
        public string CacheEntry15Text
        {
            get
            {
                return this.CacheEntry15.Name;
            }
        }

        /// <summary>
        /// Key 46811, substitute 46824.
        /// </summary>
        public NamedAmount CacheEntry15
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46811), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46824), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry16, recomputed on each access.
        /// </summary>
        public string CacheEntry16Text
        {
            get
            {
                return this.CacheEntry16.Name;
            }
        }

        /// <summary>
        /// Index 46840 is both the key and the substitute's name source; a miss yields that name
        /// with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry16
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46840), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46840), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from CacheEntry17.
        /// </summary>
        public string CacheEntry17Text
        {
            get
            {
                return this.CacheEntry17.Name;
            }
        }

        /// <summary>
        /// Index 46837 is used for both key and substitute, three below CacheEntry16's index, so
        /// neighbouring getters do not step through the table in order.
        /// </summary>
        public NamedAmount CacheEntry17
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46837), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46837), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry18's Name after a fresh lookup.
        /// </summary>
        public string CacheEntry18Text
        {
            get
            {
                return this.CacheEntry18.Name;
            }
        }

        /// <summary>
        /// Key 46860, substitute 46870 with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry18
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46860), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46870), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from a new CacheEntry19 lookup.
        /// </summary>
        public string CacheEntry19Text
        {
            get
            {
                return this.CacheEntry19.Name;
            }
        }

        /// <summary>
        /// Key 46912, substitute 46932.
        /// </summary>
        public NamedAmount CacheEntry19
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46912), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46932), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry20.
        /// </summary>
        public string CacheEntry20Text
        {
            get
            {
                return this.CacheEntry20.Name;
            }
        }

        /// <summary>
        /// Key 46990, substitute 47007 with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry20
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46990), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(47007), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from a fresh CacheEntry21 lookup.
        /// </summary>
        public string CacheEntry21Text
        {
            get
            {
                return this.CacheEntry21.Name;
            }
        }

        /// <summary>
        /// Index 47038 for both the key and the substitute name.
        /// </summary>
        public NamedAmount CacheEntry21
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(47038), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(47038), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry22's Name, recomputed per call.
        /// </summary>
        public string CacheEntry22Text
        {
            get
            {
                return this.CacheEntry22.Name;
            }
        }

        /// <summary>
        /// Key 47028, substitute 47044. The key index is lower than CacheEntry21's, so neighbouring
        /// getters do not follow table order.
        /// </summary>
        public NamedAmount CacheEntry22
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(47028), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(47044), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from a new CacheEntry23 lookup.
        /// </summary>
        public string CacheEntry23Text
        {
            get
            {
                return this.CacheEntry23.Name;
            }
        }

        /// <summary>
        /// Index 47062 for both key and substitute.
        /// </summary>
        public NamedAmount CacheEntry23
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(47062), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(47062), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry24.
        /// </summary>
        public string CacheEntry24Text
        {
            get
            {
                return this.CacheEntry24.Name;
            }
        }

        /// <summary>
        /// Key 47085, substitute 47090 with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry24
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(47085), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(47090), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from CacheEntry25.
        /// </summary>
        public string CacheEntry25Text
        {
            get
            {
                return this.CacheEntry25.Name;
            }
        }

        /// <summary>
        /// Index 46119 is both key and substitute name. From here on the indices drop back below
        /// those of the earlier getters.
        /// </summary>
        public NamedAmount CacheEntry25
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46119), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46119), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry26's Name after a fresh lookup.
        /// </summary>
        public string CacheEntry26Text
        {
            get
            {
                return this.CacheEntry26.Name;
            }
        }

        /// <summary>
        /// Index 46143 for both key and substitute.
        /// </summary>
        public NamedAmount CacheEntry26
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46143), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46143), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from a new CacheEntry27 lookup.
        /// </summary>
        public string CacheEntry27Text
        {
            get
            {
                return this.CacheEntry27.Name;
            }
        }

        /// <summary>
        /// Key 46132, substitute 46148 with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry27
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46132), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46148), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry28.
        /// </summary>
        public string CacheEntry28Text
        {
            get
            {
                return this.CacheEntry28.Name;
            }
        }

        /// <summary>
        /// Key 46167, substitute 46200.
        /// </summary>
        public NamedAmount CacheEntry28
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46167), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46200), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, recomputed from CacheEntry29.
        /// </summary>
        public string CacheEntry29Text
        {
            get
            {
                return this.CacheEntry29.Name;
            }
        }

        /// <summary>
        /// Index 46211 for both key and substitute name.
        /// </summary>
        public NamedAmount CacheEntry29
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46211), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46211), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry30's Name.
        /// </summary>
        public string CacheEntry30Text
        {
            get
            {
                return this.CacheEntry30.Name;
            }
        }

        /// <summary>
        /// Index 46232 serves as key and substitute name.
        /// </summary>
        public NamedAmount CacheEntry30
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46232), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46232), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from a fresh CacheEntry31 lookup.
        /// </summary>
        public string CacheEntry31Text
        {
            get
            {
                return this.CacheEntry31.Name;
            }
        }

        /// <summary>
        /// Index 46224 for both key and substitute, lower than CacheEntry30's index.
        /// </summary>
        public NamedAmount CacheEntry31
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46224), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46224), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry32.
        /// </summary>
        public string CacheEntry32Text
        {
            get
            {
                return this.CacheEntry32.Name;
            }
        }

        /// <summary>
        /// Key 46249, substitute 46264 with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry32
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46249), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46264), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from CacheEntry33.
        /// </summary>
        public string CacheEntry33Text
        {
            get
            {
                return this.CacheEntry33.Name;
            }
        }

        /// <summary>
        /// Key 46285, substitute 46297.
        /// </summary>
        public NamedAmount CacheEntry33
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46285), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46297), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry34's Name after a new lookup.
        /// </summary>
        public string CacheEntry34Text
        {
            get
            {
                return this.CacheEntry34.Name;
            }
        }

        /// <summary>
        /// Key 46292, substitute 46309. The key index lies between CacheEntry33's key and its
        /// substitute.
        /// </summary>
        public NamedAmount CacheEntry34
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46292), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46309), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from CacheEntry35, recomputed per call.
        /// </summary>
        public string CacheEntry35Text
        {
            get
            {
                return this.CacheEntry35.Name;
            }
        }

        /// <summary>
        /// Index 46333 for both key and substitute.
        /// </summary>
        public NamedAmount CacheEntry35
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46333), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46333), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry36.
        /// </summary>
        public string CacheEntry36Text
        {
            get
            {
                return this.CacheEntry36.Name;
            }
        }

        /// <summary>
        /// Index 46324 is both key and substitute name.
        /// </summary>
        public NamedAmount CacheEntry36
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46324), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46324), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from a fresh CacheEntry37 lookup.
        /// </summary>
        public string CacheEntry37Text
        {
            get
            {
                return this.CacheEntry37.Name;
            }
        }

        /// <summary>
        /// Index 46346 for both key and substitute.
        /// </summary>
        public NamedAmount CacheEntry37
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46346), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46346), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry38's Name.
        /// </summary>
        public string CacheEntry38Text
        {
            get
            {
                return this.CacheEntry38.Name;
            }
        }

        /// <summary>
        /// Index 46339 for both key and substitute name.
        /// </summary>
        public NamedAmount CacheEntry38
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46339), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46339), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from a new CacheEntry39 lookup.
        /// </summary>
        public string CacheEntry39Text
        {
            get
            {
                return this.CacheEntry39.Name;
            }
        }

        /// <summary>
        /// Key 46365, substitute 46378 with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry39
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46365), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46378), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry40.
        /// </summary>
        public string CacheEntry40Text
        {
            get
            {
                return this.CacheEntry40.Name;
            }
        }

        /// <summary>
        /// Index 46416 is both key and substitute name.
        /// </summary>
        public NamedAmount CacheEntry40
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46416), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46416), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from CacheEntry41.
        /// </summary>
        public string CacheEntry41Text
        {
            get
            {
                return this.CacheEntry41.Name;
            }
        }

        /// <summary>
        /// Key 46422, substitute 46446.
        /// </summary>
        public NamedAmount CacheEntry41
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46422), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46446), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry42's Name after a fresh lookup.
        /// </summary>
        public string CacheEntry42Text
        {
            get
            {
                return this.CacheEntry42.Name;
            }
        }

        /// <summary>
        /// Index 46457 for both key and substitute.
        /// </summary>
        public NamedAmount CacheEntry42
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46457), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46457), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from a new CacheEntry43 lookup.
        /// </summary>
        public string CacheEntry43Text
        {
            get
            {
                return this.CacheEntry43.Name;
            }
        }

        /// <summary>
        /// Key 46462, substitute 46455. The substitute index is two below CacheEntry42's index, not
        /// the same one.
        /// </summary>
        public NamedAmount CacheEntry43
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(46462), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(46455), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry44.
        /// </summary>
        public string CacheEntry44Text
        {
            get
            {
                return this.CacheEntry44.Name;
            }
        }

        /// <summary>
        /// Key 35370, substitute 35363. From here the indices move to a lower range of the table.
        /// </summary>
        public NamedAmount CacheEntry44
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35370), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35363), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from CacheEntry45.
        /// </summary>
        public string CacheEntry45Text
        {
            get
            {
                return this.CacheEntry45.Name;
            }
        }

        /// <summary>
        /// Index 35631 for both key and substitute.
        /// </summary>
        public NamedAmount CacheEntry45
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35631), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35631), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry46's Name.
        /// </summary>
        public string CacheEntry46Text
        {
            get
            {
                return this.CacheEntry46.Name;
            }
        }

        /// <summary>
        /// Index 35640 is both key and substitute name.
        /// </summary>
        public NamedAmount CacheEntry46
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35640), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35640), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from a fresh CacheEntry47 lookup.
        /// </summary>
        public string CacheEntry47Text
        {
            get
            {
                return this.CacheEntry47.Name;
            }
        }

        /// <summary>
        /// Index 35635 for both key and substitute, between CacheEntry45's and CacheEntry46's.
        /// </summary>
        public NamedAmount CacheEntry47
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35635), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35635), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry48.
        /// </summary>
        public string CacheEntry48Text
        {
            get
            {
                return this.CacheEntry48.Name;
            }
        }

        /// <summary>
        /// Key 35657, substitute 35672 with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry48
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35657), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35672), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from a new CacheEntry49 lookup.
        /// </summary>
        public string CacheEntry49Text
        {
            get
            {
                return this.CacheEntry49.Name;
            }
        }

        /// <summary>
        /// Key 35020, substitute 35034.
        /// </summary>
        public NamedAmount CacheEntry49
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35020), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35034), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry50's Name.
        /// </summary>
        public string CacheEntry50Text
        {
            get
            {
                return this.CacheEntry50.Name;
            }
        }

        /// <summary>
        /// Key 35051, substitute 35042, again a substitute index below its key.
        /// </summary>
        public NamedAmount CacheEntry50
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35051), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35042), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from CacheEntry51, recomputed per call.
        /// </summary>
        public string CacheEntry51Text
        {
            get
            {
                return this.CacheEntry51.Name;
            }
        }

        /// <summary>
        /// Index 35068 for both key and substitute.
        /// </summary>
        public NamedAmount CacheEntry51
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35068), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35068), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry52.
        /// </summary>
        public string CacheEntry52Text
        {
            get
            {
                return this.CacheEntry52.Name;
            }
        }

        /// <summary>
        /// Key 35063, substitute 35072.
        /// </summary>
        public NamedAmount CacheEntry52
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35063), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35072), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from a fresh CacheEntry53 lookup.
        /// </summary>
        public string CacheEntry53Text
        {
            get
            {
                return this.CacheEntry53.Name;
            }
        }

        /// <summary>
        /// Index 35103 is both key and substitute name.
        /// </summary>
        public NamedAmount CacheEntry53
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35103), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35103), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry54's Name.
        /// </summary>
        public string CacheEntry54Text
        {
            get
            {
                return this.CacheEntry54.Name;
            }
        }

        /// <summary>
        /// Key 35088, substitute 35109 with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry54
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35088), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35109), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from a new CacheEntry55 lookup.
        /// </summary>
        public string CacheEntry55Text
        {
            get
            {
                return this.CacheEntry55.Name;
            }
        }

        /// <summary>
        /// Key 35147, substitute 35141.
        /// </summary>
        public NamedAmount CacheEntry55
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35147), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35141), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry56.
        /// </summary>
        public string CacheEntry56Text
        {
            get
            {
                return this.CacheEntry56.Name;
            }
        }

        /// <summary>
        /// Key 35166, substitute 35171.
        /// </summary>
        public NamedAmount CacheEntry56
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35166), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35171), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from CacheEntry57.
        /// </summary>
        public string CacheEntry57Text
        {
            get
            {
                return this.CacheEntry57.Name;
            }
        }

        /// <summary>
        /// Index 35204 for both key and substitute.
        /// </summary>
        public NamedAmount CacheEntry57
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35204), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35204), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry58's Name after a fresh lookup.
        /// </summary>
        public string CacheEntry58Text
        {
            get
            {
                return this.CacheEntry58.Name;
            }
        }

        /// <summary>
        /// Key 35219, substitute 35232 with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry58
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35219), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35232), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from CacheEntry59, recomputed per call.
        /// </summary>
        public string CacheEntry59Text
        {
            get
            {
                return this.CacheEntry59.Name;
            }
        }

        /// <summary>
        /// Index 35255 is both key and substitute name.
        /// </summary>
        public NamedAmount CacheEntry59
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35255), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35255), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry60.
        /// </summary>
        public string CacheEntry60Text
        {
            get
            {
                return this.CacheEntry60.Name;
            }
        }

        /// <summary>
        /// Key 35278, substitute 35283.
        /// </summary>
        public NamedAmount CacheEntry60
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35278), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35283), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from a new CacheEntry61 lookup.
        /// </summary>
        public string CacheEntry61Text
        {
            get
            {
                return this.CacheEntry61.Name;
            }
        }

        /// <summary>
        /// Key 36542, substitute 36569. The indices jump to another range of the table here.
        /// </summary>
        public NamedAmount CacheEntry61
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(36542), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(36569), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry62's Name.
        /// </summary>
        public string CacheEntry62Text
        {
            get
            {
                return this.CacheEntry62.Name;
            }
        }

        /// <summary>
        /// Key 36581, substitute 36603 with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry62
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(36581), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(36603), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from a fresh CacheEntry63 lookup.
        /// </summary>
        public string CacheEntry63Text
        {
            get
            {
                return this.CacheEntry63.Name;
            }
        }

        /// <summary>
        /// Index 36615 for both key and substitute.
        /// </summary>
        public NamedAmount CacheEntry63
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(36615), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(36615), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry64.
        /// </summary>
        public string CacheEntry64Text
        {
            get
            {
                return this.CacheEntry64.Name;
            }
        }

        /// <summary>
        /// Index 36638 is both key and substitute name.
        /// </summary>
        public NamedAmount CacheEntry64
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(36638), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(36638), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from CacheEntry65.
        /// </summary>
        public string CacheEntry65Text
        {
            get
            {
                return this.CacheEntry65.Name;
            }
        }

        /// <summary>
        /// Index 36651 for both key and substitute.
        /// </summary>
        public NamedAmount CacheEntry65
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(36651), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(36651), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry66's Name after a new lookup.
        /// </summary>
        public string CacheEntry66Text
        {
            get
            {
                return this.CacheEntry66.Name;
            }
        }

        /// <summary>
        /// Key 36640, substitute 36659. The key is two above CacheEntry64's shared index, not equal
        /// to it.
        /// </summary>
        public NamedAmount CacheEntry66
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(36640), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(36659), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from CacheEntry67, recomputed per call.
        /// </summary>
        public string CacheEntry67Text
        {
            get
            {
                return this.CacheEntry67.Name;
            }
        }

        /// <summary>
        /// Key 36700, substitute 36712.
        /// </summary>
        public NamedAmount CacheEntry67
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(36700), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(36712), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry68.
        /// </summary>
        public string CacheEntry68Text
        {
            get
            {
                return this.CacheEntry68.Name;
            }
        }

        /// <summary>
        /// Index 36730 for both key and substitute.
        /// </summary>
        public NamedAmount CacheEntry68
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(36730), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(36730), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from a fresh CacheEntry69 lookup.
        /// </summary>
        public string CacheEntry69Text
        {
            get
            {
                return this.CacheEntry69.Name;
            }
        }

        /// <summary>
        /// Key 36721, substitute 36749 with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry69
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(36721), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(36749), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry70's Name.
        /// </summary>
        public string CacheEntry70Text
        {
            get
            {
                return this.CacheEntry70.Name;
            }
        }

        /// <summary>
        /// Key 36760, substitute 36753.
        /// </summary>
        public NamedAmount CacheEntry70
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(36760), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(36753), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from a new CacheEntry71 lookup.
        /// </summary>
        public string CacheEntry71Text
        {
            get
            {
                return this.CacheEntry71.Name;
            }
        }

        /// <summary>
        /// Key 36777, substitute 36797.
        /// </summary>
        public NamedAmount CacheEntry71
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(36777), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(36797), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry72.
        /// </summary>
        public string CacheEntry72Text
        {
            get
            {
                return this.CacheEntry72.Name;
            }
        }

        /// <summary>
        /// Key 36824, substitute 36843 with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry72
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(36824), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(36843), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from CacheEntry73.
        /// </summary>
        public string CacheEntry73Text
        {
            get
            {
                return this.CacheEntry73.Name;
            }
        }

        /// <summary>
        /// Key 35840, substitute 35869. The indices drop back to a lower range again.
        /// </summary>
        public NamedAmount CacheEntry73
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35840), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35869), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns CacheEntry74's Name after a fresh lookup.
        /// </summary>
        public string CacheEntry74Text
        {
            get
            {
                return this.CacheEntry74.Name;
            }
        }

        /// <summary>
        /// Index 35871 for both key and substitute.
        /// </summary>
        public NamedAmount CacheEntry74
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35871), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35871), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name from CacheEntry75, recomputed per call.
        /// </summary>
        public string CacheEntry75Text
        {
            get
            {
                return this.CacheEntry75.Name;
            }
        }

        /// <summary>
        /// Key 35861, substitute 35875.
        /// </summary>
        public NamedAmount CacheEntry75
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35861), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35875), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Returns the Name of CacheEntry76.
        /// </summary>
        public string CacheEntry76Text
        {
            get
            {
                return this.CacheEntry76.Name;
            }
        }

        /// <summary>
        /// Key 35888, substitute 35906 with amount 0.0.
        /// </summary>
        public NamedAmount CacheEntry76
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35888), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35906), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Name only, from a fresh CacheEntry77 lookup.
        /// </summary>
        public string CacheEntry77Text
        {
            get
            {
                return this.CacheEntry77.Name;
            }
        }

        /// <summary>
        /// Key 35935, substitute 35947, following the same lookup, catch and substitute steps as
        /// every getter above.
        /// </summary>
        public NamedAmount CacheEntry77
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = this.Lookup(StringTable.GetString(35935), false);
                }
                catch (Exception)
                {
                }
                if (entry == null || entry.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(35947), 0.0);
                }
                return entry;
            }
        }

        /// <summary>
        /// Reads Name from Entry012 directly, with no try block and no substitute, so whatever
        /// Entry012 returns is dereferenced as is.
        /// </summary>
        public string SecondaryEntryText
        {
            get
            {
                return this.Entry012.Name;
            }
        }
    }
}
