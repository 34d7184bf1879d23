/*
 * Exposes a long run of named settings as NamedAmount values, each resolved on demand by calling
 * Lookup with a key string from StringTable and a second argument of false. Every NamedAmount
 * getter here takes the same three steps. It looks the key up inside a try block whose empty catch
 * discards any exception. It treats a null result, or a result whose Name is null, as a miss. On a
 * miss it builds a fresh NamedAmount from a second StringTable string with an amount of 0.0. Each
 * SettingNText property returns the Name of its matching getter, so the whole lookup runs again on
 * every read. Nothing is kept in fields here, so results are recomputed per access.
 */
using System;

namespace App
{
    public partial class SettingsStore
    {
        /// <summary>
        /// Resolves the entry keyed by string 40819 and, on a miss, returns a NamedAmount named by
        /// string 40857 with amount 0.0. Unlike the numbered settings that follow, it has no
        /// companion Text property alongside it.
        /// </summary>
        public NamedAmount FallbackEntry
        {
            get
            {
                // Starts as null so that an exception from either GetString or Lookup leaves it
                // null, which routes control into the fallback branch below rather than returning
                // an unset value.
                NamedAmount entry = null;
                // The try covers both the key fetch and the lookup, and the empty catch discards
                // every exception type. A failure inside this block therefore reaches callers only
                // as the 0.0 fallback entry, not as a thrown error.
                try
                {
                    // Lookup receives the resolved key string and false. Whatever it returns,
                    // including null, is kept as the candidate for the check below.
                    entry = Lookup(StringTable.GetString(40819), false);
                }
                catch (Exception)
                {
                }
                // The null-conditional test treats two cases alike: no entry at all, and an entry
                // whose Name is null. For example, if Lookup returns an entry with a null Name and
                // an amount of 5.0, that entry is dropped and the caller gets the fallback with
                // 0.0. An entry with an empty but non-null Name passes through unchanged.
                if (entry?.Name == null)
                {
                    // This GetString call sits outside the try, so an exception thrown here is not
                    // swallowed and reaches the caller. A new object is constructed on every miss,
                    // so two reads that both miss return two distinct instances.
                    entry = new NamedAmount(StringTable.GetString(40857), 0.0d);
                }
                // Returns either the looked-up entry untouched, keeping its own amount, or the
                // fallback built just above with amount 0.0.
                return entry;
            }
        }
        /// <summary>
        /// Runs the full Setting4 getter on each read and returns its Name. Because that getter
        /// replaces nameless entries, the text is either a found entry's non-null Name or whatever
        /// string 40897 resolves to.
        /// </summary>
        public string Setting4Text
        {
            get
            {
                return Setting4.Name;
            }
        }
        /// <summary>
        /// Looks up key string 40891 and falls back to a NamedAmount named by string 40897 with
        /// amount 0.0. An exception from the lookup yields the same fallback as a plain miss.
        /// </summary>
        public NamedAmount Setting4
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(40891), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(40897), 0.0d);
                }
                return entry;
            }
        }
        /// <summary>
        /// Reads Setting5 afresh each time. A caller reading both this and Setting5 triggers two
        /// separate lookups of string 40931.
        /// </summary>
        public string Setting5Text
        {
            get
            {
                return Setting5.Name;
            }
        }
        /// <summary>
        /// The lookup key and the fallback name both come from string 40931. A miss therefore
        /// yields an entry whose Name equals the string just searched for, with amount 0.0. By Name
        /// alone it cannot be told apart from a found entry carrying that same name; only the
        /// amount and object identity can differ.
        /// </summary>
        public NamedAmount Setting5
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(40931), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(40931), 0.0d);
                }
                return entry;
            }
        }
        /// <summary>
        /// Returns Setting6's Name, which is never the null Name of a discarded lookup result
        /// because the getter substitutes string 40944 in that case.
        /// </summary>
        public string Setting6Text
        {
            get
            {
                return Setting6.Name;
            }
        }
        /// <summary>
        /// Key string 40934, fallback name string 40944 with 0.0. The same guard applies: a thrown
        /// lookup and a null result both end at the fallback.
        /// </summary>
        public NamedAmount Setting6
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(40934), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(40944), 0.0d);
                }
                return entry;
            }
        }
        /// <summary>
        /// Triggers a complete Setting7 resolution per read; nothing is cached between calls.
        /// </summary>
        public string Setting7Text
        {
            get
            {
                return Setting7.Name;
            }
        }
        /// <summary>
        /// Searches with string 39940. On a miss, or if the lookup throws, it returns a new entry
        /// named by string 39977 with amount 0.0.
        /// </summary>
        public NamedAmount Setting7
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(39940), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(39977), 0.0d);
                }
                return entry;
            }
        }
        public string Setting8Text
        {
            get
            {
                return Setting8.Name;
            }
        }
        /// <summary>
        /// Key string 39987, fallback name string 40004. A found entry's own amount is returned
        /// unchanged, while the fallback always carries 0.0.
        /// </summary>
        public NamedAmount Setting8
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(39987), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(40004), 0.0d);
                }
                return entry;
            }
        }
        public string Setting9Text
        {
            get
            {
                return Setting9.Name;
            }
        }
        /// <summary>
        /// Resolves string 40034 through Lookup with false. A null result or a null Name falls back
        /// to string 40052 at 0.0.
        /// </summary>
        public NamedAmount Setting9
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(40034), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(40052), 0.0d);
                }
                return entry;
            }
        }
        public string Setting10Text
        {
            get
            {
                return Setting10.Name;
            }
        }
        /// <summary>
        /// Looks up string 40088. On a miss it builds a fresh entry from string 40105 with amount
        /// 0.0, and each miss creates a new instance.
        /// </summary>
        public NamedAmount Setting10
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(40088), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(40105), 0.0d);
                }
                return entry;
            }
        }
        public string Setting11Text
        {
            get
            {
                return Setting11.Name;
            }
        }
        /// <summary>
        /// Key string 40154, fallback string 40168. The empty catch means a failing lookup is
        /// reported to callers only as this 0.0 entry.
        /// </summary>
        public NamedAmount Setting11
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(40154), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(40168), 0.0d);
                }
                return entry;
            }
        }
        public string Setting12Text
        {
            get
            {
                return Setting12.Name;
            }
        }
        /// <summary>
        /// Uses string 40184 as the key and string 40177 as the fallback name. The ids differ, so
        /// on a miss the returned Name differs from the searched key unless both ids resolve to
        /// equal text.
        /// </summary>
        public NamedAmount Setting12
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(40184), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(40177), 0.0d);
                }
                return entry;
            }
        }
        public string Setting13Text
        {
            get
            {
                return Setting13.Name;
            }
        }
        /// <summary>
        /// Searches with string 37485 and substitutes string 37474 at 0.0 when the result is null
        /// or has no Name.
        /// </summary>
        public NamedAmount Setting13
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(37485), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(37474), 0.0d);
                }
                return entry;
            }
        }
        public string Setting14Text
        {
            get
            {
                return Setting14.Name;
            }
        }
        /// <summary>
        /// Both key and fallback come from string 37773. As with Setting5, a miss returns an entry
        /// named after the very key that was not found, with amount 0.0.
        /// </summary>
        public NamedAmount Setting14
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(37773), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(37773), 0.0d);
                }
                return entry;
            }
        }
        /// <summary>
        /// Returns Setting15's Name. Example trace: if Lookup throws, the catch leaves the entry
        /// null, the getter builds the string 37790 entry, and that string is what this property
        /// returns.
        /// </summary>
        public string Setting15Text
        {
            get
            {
                return Setting15.Name;
            }
        }
        /// <summary>
        /// Key string 37765, fallback string 37790 with 0.0.
        /// </summary>
        public NamedAmount Setting15
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(37765), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(37790), 0.0d);
                }
                return entry;
            }
        }
        public string Setting16Text
        {
            get
            {
                return Setting16.Name;
            }
        }
        /// <summary>
        /// Looks up string 37869. A miss or exception produces a new entry from string 37860
        /// carrying 0.0.
        /// </summary>
        public NamedAmount Setting16
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(37869), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(37860), 0.0d);
                }
                return entry;
            }
        }
        public string Setting17Text
        {
            get
            {
                return Setting17.Name;
            }
        }
        /// <summary>
        /// Key string 37886, fallback name string 36879. An entry returned with a non-null Name is
        /// passed back as is, whatever its amount.
        /// </summary>
        public NamedAmount Setting17
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(37886), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(36879), 0.0d);
                }
                return entry;
            }
        }
        public string Setting18Text
        {
            get
            {
                return Setting18.Name;
            }
        }
        /// <summary>
        /// Resolves string 36894 and, if nothing usable comes back, returns string 36909 at 0.0.
        /// </summary>
        public NamedAmount Setting18
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(36894), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(36909), 0.0d);
                }
                return entry;
            }
        }
        public string Setting19Text
        {
            get
            {
                return Setting19.Name;
            }
        }
        /// <summary>
        /// Key string 36953, fallback string 36949. Only the fallback's GetString is outside the
        /// try, so only it can throw out of this getter.
        /// </summary>
        public NamedAmount Setting19
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(36953), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(36949), 0.0d);
                }
                return entry;
            }
        }
        public string Setting20Text
        {
            get
            {
                return Setting20.Name;
            }
        }
        /// <summary>
        /// Searches string 36962; on a miss returns a fresh NamedAmount named by string 36983 with
        /// amount 0.0.
        /// </summary>
        public NamedAmount Setting20
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(36962), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(36983), 0.0d);
                }
                return entry;
            }
        }
        public string Setting21Text
        {
            get
            {
                return Setting21.Name;
            }
        }
        /// <summary>
        /// Key string 37027, fallback string 37044, same lookup-then-substitute sequence as the
        /// other settings.
        /// </summary>
        public NamedAmount Setting21
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(37027), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(37044), 0.0d);
                }
                return entry;
            }
        }
        public string Setting22Text
        {
            get
            {
                return Setting22.Name;
            }
        }
        /// <summary>
        /// Looks up string 37085, substituting string 37098 at 0.0 when the result is null or
        /// nameless.
        /// </summary>
        public NamedAmount Setting22
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(37085), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(37098), 0.0d);
                }
                return entry;
            }
        }
        public string Setting23Text
        {
            get
            {
                return Setting23.Name;
            }
        }
        /// <summary>
        /// Key string 37114 and fallback string 37133. The catch covers the key fetch as well, so a
        /// failure to resolve string 37114 also ends at the fallback.
        /// </summary>
        public NamedAmount Setting23
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(37114), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(37133), 0.0d);
                }
                return entry;
            }
        }
        public string Setting24Text
        {
            get
            {
                return Setting24.Name;
            }
        }
        /// <summary>
        /// Resolves string 37150; a miss yields string 37167 with amount 0.0.
        /// </summary>
        public NamedAmount Setting24
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(37150), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(37167), 0.0d);
                }
                return entry;
            }
        }
        public string Setting25Text
        {
            get
            {
                return Setting25.Name;
            }
        }
        /// <summary>
        /// Key string 37183, fallback string 37175. A new object is built on each miss.
        /// </summary>
        public NamedAmount Setting25
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(37183), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(37175), 0.0d);
                }
                return entry;
            }
        }
        public string Setting26Text
        {
            get
            {
                return Setting26.Name;
            }
        }
        /// <summary>
        /// Searches with string 37198 and falls back to string 37214 at 0.0.
        /// </summary>
        public NamedAmount Setting26
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(37198), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(37214), 0.0d);
                }
                return entry;
            }
        }
        public string Setting27Text
        {
            get
            {
                return Setting27.Name;
            }
        }
        /// <summary>
        /// Key string 37250, fallback name string 37288, amount 0.0 on a miss.
        /// </summary>
        public NamedAmount Setting27
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(37250), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(37288), 0.0d);
                }
                return entry;
            }
        }
        public string Setting28Text
        {
            get
            {
                return Setting28.Name;
            }
        }
        /// <summary>
        /// Key and fallback share string 37357, so a miss returns an entry whose Name is the
        /// searched key and whose amount is 0.0.
        /// </summary>
        public NamedAmount Setting28
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(37357), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(37357), 0.0d);
                }
                return entry;
            }
        }
        /// <summary>
        /// Returns Setting29's Name, which on a miss equals string 37347, the same text used as the
        /// lookup key.
        /// </summary>
        public string Setting29Text
        {
            get
            {
                return Setting29.Name;
            }
        }
        /// <summary>
        /// Key and fallback both use string 37347. This follows the same-id pattern as Setting28,
        /// with a 0.0 amount on a miss.
        /// </summary>
        public NamedAmount Setting29
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(37347), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(37347), 0.0d);
                }
                return entry;
            }
        }
        public string Setting30Text
        {
            get
            {
                return Setting30.Name;
            }
        }
        /// <summary>
        /// Looks up string 37368; the fallback uses a distant id, string 38415, with amount 0.0.
        /// </summary>
        public NamedAmount Setting30
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(37368), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(38415), 0.0d);
                }
                return entry;
            }
        }
        public string Setting31Text
        {
            get
            {
                return Setting31.Name;
            }
        }
        /// <summary>
        /// Key string 38459, fallback string 38464. A result whose Name is null is replaced even if
        /// Lookup returned an object.
        /// </summary>
        public NamedAmount Setting31
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(38459), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(38464), 0.0d);
                }
                return entry;
            }
        }
        public string Setting32Text
        {
            get
            {
                return Setting32.Name;
            }
        }
        /// <summary>
        /// Resolves string 38526 and substitutes string 38542 at 0.0 on a miss or exception.
        /// </summary>
        public NamedAmount Setting32
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(38526), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(38542), 0.0d);
                }
                return entry;
            }
        }
        public string Setting33Text
        {
            get
            {
                return Setting33.Name;
            }
        }
        /// <summary>
        /// Key string 38544, fallback string 38562.
        /// </summary>
        public NamedAmount Setting33
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(38544), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(38562), 0.0d);
                }
                return entry;
            }
        }
        public string Setting34Text
        {
            get
            {
                return Setting34.Name;
            }
        }
        /// <summary>
        /// Searches string 38582; on a miss a fresh entry named by string 38608 with 0.0 is
        /// returned.
        /// </summary>
        public NamedAmount Setting34
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(38582), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(38608), 0.0d);
                }
                return entry;
            }
        }
        public string Setting35Text
        {
            get
            {
                return Setting35.Name;
            }
        }
        /// <summary>
        /// Key string 38646, fallback string 38680, following the same three steps as every getter
        /// here.
        /// </summary>
        public NamedAmount Setting35
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(38646), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(38680), 0.0d);
                }
                return entry;
            }
        }
        public string Setting36Text
        {
            get
            {
                return Setting36.Name;
            }
        }
        /// <summary>
        /// Looks up string 38721 and falls back to string 38738 at 0.0.
        /// </summary>
        public NamedAmount Setting36
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(38721), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(38738), 0.0d);
                }
                return entry;
            }
        }
        public string Setting37Text
        {
            get
            {
                return Setting37.Name;
            }
        }
        /// <summary>
        /// Key string 38900, fallback string 37892. The exception handler also covers the GetString
        /// for the key.
        /// </summary>
        public NamedAmount Setting37
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(38900), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(37892), 0.0d);
                }
                return entry;
            }
        }
        public string Setting38Text
        {
            get
            {
                return Setting38.Name;
            }
        }
        /// <summary>
        /// Resolves string 37928; a null or nameless result becomes string 37944 with amount 0.0.
        /// </summary>
        public NamedAmount Setting38
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(37928), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(37944), 0.0d);
                }
                return entry;
            }
        }
        public string Setting39Text
        {
            get
            {
                return Setting39.Name;
            }
        }
        /// <summary>
        /// Key string 38119, fallback string 38135.
        /// </summary>
        public NamedAmount Setting39
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(38119), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(38135), 0.0d);
                }
                return entry;
            }
        }
        public string Setting40Text
        {
            get
            {
                return Setting40.Name;
            }
        }
        /// <summary>
        /// Searches string 38333 and returns string 38349 at 0.0 when nothing usable is found.
        /// </summary>
        public NamedAmount Setting40
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(38333), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(38349), 0.0d);
                }
                return entry;
            }
        }
        /// <summary>
        /// Reads Setting41's Name, running the lookup of string 59925 each time it is accessed.
        /// </summary>
        public string Setting41Text
        {
            get
            {
                return Setting41.Name;
            }
        }
        /// <summary>
        /// Key string 59925, fallback string 59941 with 0.0.
        /// </summary>
        public NamedAmount Setting41
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(59925), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(59941), 0.0d);
                }
                return entry;
            }
        }
        public string Setting42Text
        {
            get
            {
                return Setting42.Name;
            }
        }
        /// <summary>
        /// Looks up string 60178; a miss or exception yields string 60193 at 0.0.
        /// </summary>
        public NamedAmount Setting42
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(60178), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(60193), 0.0d);
                }
                return entry;
            }
        }
        public string Setting43Text
        {
            get
            {
                return Setting43.Name;
            }
        }
        /// <summary>
        /// Key string 60376 and fallback string 60375, two adjacent ids. On a miss the returned
        /// Name comes from the fallback id, not the key.
        /// </summary>
        public NamedAmount Setting43
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(60376), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(60375), 0.0d);
                }
                return entry;
            }
        }
        public string Setting44Text
        {
            get
            {
                return Setting44.Name;
            }
        }
        /// <summary>
        /// Resolves string 59473 and substitutes string 59500 with amount 0.0.
        /// </summary>
        public NamedAmount Setting44
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(59473), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(59500), 0.0d);
                }
                return entry;
            }
        }
        public string Setting45Text
        {
            get
            {
                return Setting45.Name;
            }
        }
        /// <summary>
        /// Key string 59596, fallback string 59611.
        /// </summary>
        public NamedAmount Setting45
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(59596), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(59611), 0.0d);
                }
                return entry;
            }
        }
        public string Setting46Text
        {
            get
            {
                return Setting46.Name;
            }
        }
        /// <summary>
        /// Searches string 59836; on a miss returns a new entry named by string 59851 at 0.0.
        /// </summary>
        public NamedAmount Setting46
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(59836), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(59851), 0.0d);
                }
                return entry;
            }
        }
        public string Setting47Text
        {
            get
            {
                return Setting47.Name;
            }
        }
        /// <summary>
        /// Key string 60946, fallback string 60967, same swallow-then-substitute sequence.
        /// </summary>
        public NamedAmount Setting47
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(60946), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(60967), 0.0d);
                }
                return entry;
            }
        }
        /// <summary>
        /// Returns Setting48's Name; on a miss that is string 61031, identical to the key that was
        /// searched.
        /// </summary>
        public string Setting48Text
        {
            get
            {
                return Setting48.Name;
            }
        }
        /// <summary>
        /// Key and fallback both come from string 61031, so a miss returns an entry named after its
        /// own key with amount 0.0.
        /// </summary>
        public NamedAmount Setting48
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(61031), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(61031), 0.0d);
                }
                return entry;
            }
        }
        public string Setting49Text
        {
            get
            {
                return Setting49.Name;
            }
        }
        /// <summary>
        /// Looks up string 61051 and falls back to string 61046 at 0.0.
        /// </summary>
        public NamedAmount Setting49
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(61051), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(61046), 0.0d);
                }
                return entry;
            }
        }
        public string Setting50Text
        {
            get
            {
                return Setting50.Name;
            }
        }
        /// <summary>
        /// Key string 61123, fallback string 61136.
        /// </summary>
        public NamedAmount Setting50
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(61123), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(61136), 0.0d);
                }
                return entry;
            }
        }
        public string Setting51Text
        {
            get
            {
                return Setting51.Name;
            }
        }
        /// <summary>
        /// Resolves string 61152; a null or nameless result is replaced by string 61171 with 0.0.
        /// </summary>
        public NamedAmount Setting51
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(61152), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(61171), 0.0d);
                }
                return entry;
            }
        }
        public string Setting52Text
        {
            get
            {
                return Setting52.Name;
            }
        }
        /// <summary>
        /// Key string 61189, fallback string 61210.
        /// </summary>
        public NamedAmount Setting52
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(61189), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(61210), 0.0d);
                }
                return entry;
            }
        }
        public string Setting53Text
        {
            get
            {
                return Setting53.Name;
            }
        }
        /// <summary>
        /// Searches string 60483 and substitutes string 60504 at 0.0 on a miss.
        /// </summary>
        public NamedAmount Setting53
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(60483), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(60504), 0.0d);
                }
                return entry;
            }
        }
        public string Setting54Text
        {
            get
            {
                return Setting54.Name;
            }
        }
        /// <summary>
        /// Key string 60536, fallback string 60569. A found entry keeps its own amount; only the
        /// substitute is fixed at 0.0.
        /// </summary>
        public NamedAmount Setting54
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(60536), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(60569), 0.0d);
                }
                return entry;
            }
        }
        public string Setting55Text
        {
            get
            {
                return Setting55.Name;
            }
        }
        /// <summary>
        /// Looks up string 60654; a miss yields string 60683 with amount 0.0.
        /// </summary>
        public NamedAmount Setting55
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(60654), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(60683), 0.0d);
                }
                return entry;
            }
        }
        public string Setting56Text
        {
            get
            {
                return Setting56.Name;
            }
        }
        /// <summary>
        /// Key string 60767, fallback string 60781.
        /// </summary>
        public NamedAmount Setting56
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(60767), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(60781), 0.0d);
                }
                return entry;
            }
        }
        public string Setting57Text
        {
            get
            {
                return Setting57.Name;
            }
        }
        /// <summary>
        /// Key and fallback share string 60786. A miss is recognisable only by its 0.0 amount and a
        /// new object, not by Name.
        /// </summary>
        public NamedAmount Setting57
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(60786), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(60786), 0.0d);
                }
                return entry;
            }
        }
        public string Setting58Text
        {
            get
            {
                return Setting58.Name;
            }
        }
        /// <summary>
        /// Shares string 60810 between key and fallback, so a miss returns an entry named after the
        /// searched key at 0.0.
        /// </summary>
        public NamedAmount Setting58
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(60810), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(60810), 0.0d);
                }
                return entry;
            }
        }
        /// <summary>
        /// Returns Setting59's Name, which matches string 60807 whether or not the lookup
        /// succeeded, as long as a found entry's Name also equals that text.
        /// </summary>
        public string Setting59Text
        {
            get
            {
                return Setting59.Name;
            }
        }
        /// <summary>
        /// Key and fallback both use string 60807, giving the same-name-on-miss result as Setting57
        /// and Setting58.
        /// </summary>
        public NamedAmount Setting59
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(60807), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(60807), 0.0d);
                }
                return entry;
            }
        }
        public string Setting60Text
        {
            get
            {
                return Setting60.Name;
            }
        }
        /// <summary>
        /// Looks up string 60818; on a miss returns string 60861 with amount 0.0.
        /// </summary>
        public NamedAmount Setting60
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(60818), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(60861), 0.0d);
                }
                return entry;
            }
        }
        public string Setting61Text
        {
            get
            {
                return Setting61.Name;
            }
        }
        /// <summary>
        /// Key string 60875, fallback string 60892.
        /// </summary>
        public NamedAmount Setting61
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(60875), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(60892), 0.0d);
                }
                return entry;
            }
        }
        public string Setting62Text
        {
            get
            {
                return Setting62.Name;
            }
        }
        /// <summary>
        /// Resolves string 60917 and falls back to string 57883 at 0.0.
        /// </summary>
        public NamedAmount Setting62
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(60917), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(57883), 0.0d);
                }
                return entry;
            }
        }
        public string Setting63Text
        {
            get
            {
                return Setting63.Name;
            }
        }
        /// <summary>
        /// Key string 57891, fallback string 57919. The discarded exception leaves the candidate
        /// null, forcing the fallback.
        /// </summary>
        public NamedAmount Setting63
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(57891), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(57919), 0.0d);
                }
                return entry;
            }
        }
        public string Setting64Text
        {
            get
            {
                return Setting64.Name;
            }
        }
        /// <summary>
        /// Searches string 57944 and substitutes the adjacent string 57943 with 0.0.
        /// </summary>
        public NamedAmount Setting64
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(57944), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(57943), 0.0d);
                }
                return entry;
            }
        }
        public string Setting65Text
        {
            get
            {
                return Setting65.Name;
            }
        }
        /// <summary>
        /// Key string 57982, fallback string 57987.
        /// </summary>
        public NamedAmount Setting65
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(57982), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(57987), 0.0d);
                }
                return entry;
            }
        }
        public string Setting66Text
        {
            get
            {
                return Setting66.Name;
            }
        }
        /// <summary>
        /// Looks up string 58006; a null or nameless result becomes string 58032 at 0.0.
        /// </summary>
        public NamedAmount Setting66
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(58006), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(58032), 0.0d);
                }
                return entry;
            }
        }
        public string Setting67Text
        {
            get
            {
                return Setting67.Name;
            }
        }
        /// <summary>
        /// Key string 58357, fallback string 57371.
        /// </summary>
        public NamedAmount Setting67
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(58357), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(57371), 0.0d);
                }
                return entry;
            }
        }
        public string Setting68Text
        {
            get
            {
                return Setting68.Name;
            }
        }
        /// <summary>
        /// Resolves string 57415, substituting string 57450 with amount 0.0 on a miss.
        /// </summary>
        public NamedAmount Setting68
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(57415), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(57450), 0.0d);
                }
                return entry;
            }
        }
        public string Setting69Text
        {
            get
            {
                return Setting69.Name;
            }
        }
        /// <summary>
        /// Key string 57593, fallback string 57586.
        /// </summary>
        public NamedAmount Setting69
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(57593), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(57586), 0.0d);
                }
                return entry;
            }
        }
        public string Setting70Text
        {
            get
            {
                return Setting70.Name;
            }
        }
        /// <summary>
        /// Searches string 57614 and returns a fresh string 57629 entry at 0.0 when nothing usable
        /// is found.
        /// </summary>
        public NamedAmount Setting70
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(57614), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(57629), 0.0d);
                }
                return entry;
            }
        }
        public string Setting71Text
        {
            get
            {
                return Setting71.Name;
            }
        }
        /// <summary>
        /// Key string 57643, fallback string 57638.
        /// </summary>
        public NamedAmount Setting71
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(57643), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(57638), 0.0d);
                }
                return entry;
            }
        }
        public string Setting72Text
        {
            get
            {
                return Setting72.Name;
            }
        }
        /// <summary>
        /// Looks up string 57672; a miss or exception yields string 57668 with 0.0.
        /// </summary>
        public NamedAmount Setting72
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(57672), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(57668), 0.0d);
                }
                return entry;
            }
        }
        public string Setting73Text
        {
            get
            {
                return Setting73.Name;
            }
        }
        /// <summary>
        /// Key string 57683, fallback string 57721.
        /// </summary>
        public NamedAmount Setting73
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(57683), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(57721), 0.0d);
                }
                return entry;
            }
        }
        public string Setting74Text
        {
            get
            {
                return Setting74.Name;
            }
        }
        /// <summary>
        /// Resolves string 58910 and substitutes string 58919 at 0.0.
        /// </summary>
        public NamedAmount Setting74
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(58910), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(58919), 0.0d);
                }
                return entry;
            }
        }
        public string Setting75Text
        {
            get
            {
                return Setting75.Name;
            }
        }
        /// <summary>
        /// Key string 59119, fallback string 59124.
        /// </summary>
        public NamedAmount Setting75
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(59119), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(59124), 0.0d);
                }
                return entry;
            }
        }
        public string Setting76Text
        {
            get
            {
                return Setting76.Name;
            }
        }
        /// <summary>
        /// Searches string 59250; a miss returns a new entry named by string 59291 with amount 0.0.
        /// </summary>
        public NamedAmount Setting76
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(59250), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(59291), 0.0d);
                }
                return entry;
            }
        }
        public string Setting77Text
        {
            get
            {
                return Setting77.Name;
            }
        }
        /// <summary>
        /// Key string 58393, fallback string 58414.
        /// </summary>
        public NamedAmount Setting77
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(58393), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(58414), 0.0d);
                }
                return entry;
            }
        }
        public string Setting78Text
        {
            get
            {
                return Setting78.Name;
            }
        }
        /// <summary>
        /// Looks up string 58644 and falls back to string 58685 at 0.0.
        /// </summary>
        public NamedAmount Setting78
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(58644), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(58685), 0.0d);
                }
                return entry;
            }
        }
        public string Setting79Text
        {
            get
            {
                return Setting79.Name;
            }
        }
        /// <summary>
        /// Key string 58809, fallback string 58830.
        /// </summary>
        public NamedAmount Setting79
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(58809), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(58830), 0.0d);
                }
                return entry;
            }
        }
        /// <summary>
        /// Returns Setting80's Name, recomputed by a fresh lookup of string 64201 on every access.
        /// </summary>
        public string Setting80Text
        {
            get
            {
                return Setting80.Name;
            }
        }
        /// <summary>
        /// Key string 64201, fallback string 64222 with amount 0.0. Like the others, it substitutes
        /// for a null result, a null Name or any exception raised while fetching the key or during
        /// the lookup.
        /// </summary>
        public NamedAmount Setting80
        {
            get
            {
                NamedAmount entry = null;
                try
                {
                    entry = Lookup(StringTable.GetString(64201), false);
                }
                catch (Exception)
                {
                }
                if (entry?.Name == null)
                {
                    entry = new NamedAmount(StringTable.GetString(64222), 0.0d);
                }
                return entry;
            }
        }
        /// <summary>
        /// Returns the Name of Setting2 in the same way the other Text properties read their
        /// settings, with no caching or null handling of its own.
        /// </summary>
        public string Setting2Text
        {
            get
            {
                return Setting2.Name;
            }
        }
    }
}
