/*
 * Builds a fixed catalog of named entries whose text (the title, description, identifier, every
 * key and every display name) comes from StringTable.GetString by numeric id rather than from
 * literals. ItemCatalog3 exposes the catalog through its IConfigSnapshot members: three looked-up
 * strings, two constant flags, and Entries, which hands off to the static CreateEntries. No state
 * is kept between calls. Each property read repeats its lookup, and each read of Entries builds a
 * new dictionary of 174 entries, all with an amount of 0. Inside CreateEntries, a key that
 * resolves to the same text as an earlier one makes Add throw and ends the build.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Media;
using Android.Runtime;
using Android.Views;
using Android.Graphics;
using Android.Content.Res;

namespace App
{
    /// <summary>
    /// Holds no fields, so every instance answers identically, and its values depend only on what
    /// StringTable returns at the moment each member is read.
    /// </summary>
    public class ItemCatalog3 : IConfigSnapshot
    {
        /// <summary>
        /// Looks up its text on every get instead of caching it, so any change in what StringTable
        /// returns for this id appears on the next read.
        /// </summary>
        public string Title
        {
            get
            {
                return StringTable.GetString(843090);
            }
        }

        /// <summary>
        /// Follows the same pattern as Title with a different id; nothing ties the three string
        /// properties together, so each can be changed on its own.
        /// </summary>
        public string Description
        {
            get
            {
                return StringTable.GetString(843095);
            }
        }

        /// <summary>
        /// Resolved through the string table like the other two, so code that compares identifiers
        /// depends on StringTable returning the same text for this id on every call.
        /// </summary>
        public string Identifier
        {
            get
            {
                return StringTable.GetString(843108);
            }
        }

        /// <summary>
        /// A constant true that is not computed from the entries, so adding or removing entries
        /// never changes it.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A constant false whatever Entries holds; no field or setter backs it, so changing it
        /// means editing this getter.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Expression-bodied, so every read calls CreateEntries and gets a fresh dictionary. Two
        /// reads never return the same instance, and edits a caller makes to one result are gone on
        /// the next read. Reading it inside a loop repeats the full build, with all its lookups, on
        /// each pass.
        /// </summary>
        public Dictionary<string, NamedAmount> Entries => CreateEntries();
        /// <summary>
        /// Static and free of instance state, so it can run without an ItemCatalog3. Each of the
        /// 174 Add calls does two lookups, one for the key and one for the NamedAmount's name,
        /// which makes 348 per call. Dictionary.Add throws ArgumentException when a key repeats and
        /// ArgumentNullException when a key is null, so a bad key stops the whole build and no
        /// partial dictionary is returned.
        /// </summary>
        public static Dictionary<string, NamedAmount> CreateEntries()
        {
            // Created with default capacity and no comparer, so it grows as entries are added, and
            // string keys match by the default ordinal, case-sensitive comparison: two keys that
            // differ only in case count as distinct.
            var @do = new Dictionary<string, NamedAmount>();

            // Key and name come from separate ids, so an entry's key and its display name can
            // differ; the blank lines only group the calls in the source and do not affect the
            // result.
            @do.Add(StringTable.GetString(843147), new NamedAmount(StringTable.GetString(843138), 0));
            @do.Add(StringTable.GetString(843159), new NamedAmount(StringTable.GetString(843180), 0));
            @do.Add(StringTable.GetString(843173), new NamedAmount(StringTable.GetString(843188), 0));
            @do.Add(StringTable.GetString(843236), new NamedAmount(StringTable.GetString(843254), 0));

            // Dictionary does not promise that enumeration follows insertion order, so callers
            // iterating the result should not expect these groups to stay together or in this
            // order.
            @do.Add(StringTable.GetString(840275), new NamedAmount(StringTable.GetString(840295), 0));
            @do.Add(StringTable.GetString(840390), new NamedAmount(StringTable.GetString(840428), 0));
            @do.Add(StringTable.GetString(840469), new NamedAmount(StringTable.GetString(840480), 0));
            @do.Add(StringTable.GetString(840511), new NamedAmount(StringTable.GetString(840522), 0));
            @do.Add(StringTable.GetString(840630), new NamedAmount(StringTable.GetString(840666), 0));
            @do.Add(StringTable.GetString(840672), new NamedAmount(StringTable.GetString(840695), 0));

            @do.Add(StringTable.GetString(839718), new NamedAmount(StringTable.GetString(839729), 0));
            @do.Add(StringTable.GetString(839751), new NamedAmount(StringTable.GetString(839789), 0));
            @do.Add(StringTable.GetString(839858), new NamedAmount(StringTable.GetString(839897), 0));
            @do.Add(StringTable.GetString(839976), new NamedAmount(StringTable.GetString(840011), 0));
            @do.Add(StringTable.GetString(840148), new NamedAmount(StringTable.GetString(840188), 0));

            // A group of one entry; it behaves like every other Add, and keeping it apart has no
            // run-time effect.
            @do.Add(StringTable.GetString(841319), new NamedAmount(StringTable.GetString(841359), 0));

            @do.Add(StringTable.GetString(841423), new NamedAmount(StringTable.GetString(841431), 0));
            @do.Add(StringTable.GetString(841578), new NamedAmount(StringTable.GetString(841569), 0));
            @do.Add(StringTable.GetString(841574), new NamedAmount(StringTable.GetString(841585), 0));
            @do.Add(StringTable.GetString(841590), new NamedAmount(StringTable.GetString(841612), 0));
            @do.Add(StringTable.GetString(841605), new NamedAmount(StringTable.GetString(841622), 0));
            @do.Add(StringTable.GetString(841688), new NamedAmount(StringTable.GetString(841682), 0));
            @do.Add(StringTable.GetString(841697), new NamedAmount(StringTable.GetString(841722), 0));

            // The longest run, 19 entries. A new key added here must not resolve to text used
            // anywhere in this method, not just in this group, because uniqueness is checked
            // across the whole dictionary.
            @do.Add(StringTable.GetString(840709), new NamedAmount(StringTable.GetString(840728), 0));
            @do.Add(StringTable.GetString(840722), new NamedAmount(StringTable.GetString(840747), 0));
            @do.Add(StringTable.GetString(840736), new NamedAmount(StringTable.GetString(840765), 0));
            @do.Add(StringTable.GetString(840776), new NamedAmount(StringTable.GetString(840793), 0));
            @do.Add(StringTable.GetString(840815), new NamedAmount(StringTable.GetString(840830), 0));
            @do.Add(StringTable.GetString(840863), new NamedAmount(StringTable.GetString(840853), 0));
            @do.Add(StringTable.GetString(840879), new NamedAmount(StringTable.GetString(840870), 0));
            @do.Add(StringTable.GetString(840907), new NamedAmount(StringTable.GetString(840899), 0));
            @do.Add(StringTable.GetString(840925), new NamedAmount(StringTable.GetString(840916), 0));
            @do.Add(StringTable.GetString(840941), new NamedAmount(StringTable.GetString(840933), 0));
            @do.Add(StringTable.GetString(840954), new NamedAmount(StringTable.GetString(840970), 0));
            @do.Add(StringTable.GetString(840986), new NamedAmount(StringTable.GetString(841002), 0));
            @do.Add(StringTable.GetString(841035), new NamedAmount(StringTable.GetString(841027), 0));
            // This entry and the next share name id 841047, so two different keys carry the same
            // display name; Dictionary allows this because only keys must be unique.
            @do.Add(StringTable.GetString(841031), new NamedAmount(StringTable.GetString(841047), 0));
            @do.Add(StringTable.GetString(841086), new NamedAmount(StringTable.GetString(841047), 0));
            @do.Add(StringTable.GetString(841088), new NamedAmount(StringTable.GetString(841118), 0));
            @do.Add(StringTable.GetString(841161), new NamedAmount(StringTable.GetString(841167), 0));
            @do.Add(StringTable.GetString(841178), new NamedAmount(StringTable.GetString(841170), 0));
            @do.Add(StringTable.GetString(841195), new NamedAmount(StringTable.GetString(841213), 0));

            // The order of Add calls does not change what the finished dictionary contains. It
            // only decides which call throws when a key repeats: the later of the two fails.
            @do.Add(StringTable.GetString(862746), new NamedAmount(StringTable.GetString(862742), 0));
            @do.Add(StringTable.GetString(862779), new NamedAmount(StringTable.GetString(862768), 0));
            @do.Add(StringTable.GetString(862799), new NamedAmount(StringTable.GetString(862811), 0));
            @do.Add(StringTable.GetString(862818), new NamedAmount(StringTable.GetString(862841), 0));
            @do.Add(StringTable.GetString(862846), new NamedAmount(StringTable.GetString(862859), 0));
            @do.Add(StringTable.GetString(862866), new NamedAmount(StringTable.GetString(862891), 0));
            @do.Add(StringTable.GetString(862880), new NamedAmount(StringTable.GetString(862896), 0));
            @do.Add(StringTable.GetString(862940), new NamedAmount(StringTable.GetString(862958), 0));
            @do.Add(StringTable.GetString(863017), new NamedAmount(StringTable.GetString(863035), 0));
            @do.Add(StringTable.GetString(863121), new NamedAmount(StringTable.GetString(863138), 0));

            // Nothing in the code relates a key id to its name id, as this pair shows with a name
            // id far below its key id, so each pair must be edited together by hand.
            @do.Add(StringTable.GetString(863220), new NamedAmount(StringTable.GetString(862235), 0));
            @do.Add(StringTable.GetString(862307), new NamedAmount(StringTable.GetString(862336), 0));
            @do.Add(StringTable.GetString(862428), new NamedAmount(StringTable.GetString(862447), 0));
            @do.Add(StringTable.GetString(862496), new NamedAmount(StringTable.GetString(862524), 0));
            @do.Add(StringTable.GetString(862539), new NamedAmount(StringTable.GetString(862534), 0));
            @do.Add(StringTable.GetString(862561), new NamedAmount(StringTable.GetString(862566), 0));
            @do.Add(StringTable.GetString(862581), new NamedAmount(StringTable.GetString(862594), 0));
            @do.Add(StringTable.GetString(862651), new NamedAmount(StringTable.GetString(862641), 0));
            @do.Add(StringTable.GetString(862698), new NamedAmount(StringTable.GetString(862712), 0));

            @do.Add(StringTable.GetString(863783), new NamedAmount(StringTable.GetString(863796), 0));
            @do.Add(StringTable.GetString(863839), new NamedAmount(StringTable.GetString(863831), 0));
            @do.Add(StringTable.GetString(863870), new NamedAmount(StringTable.GetString(863863), 0));
            @do.Add(StringTable.GetString(863884), new NamedAmount(StringTable.GetString(863874), 0));
            @do.Add(StringTable.GetString(863900), new NamedAmount(StringTable.GetString(863910), 0));
            @do.Add(StringTable.GetString(863925), new NamedAmount(StringTable.GetString(863961), 0));
            @do.Add(StringTable.GetString(864061), new NamedAmount(StringTable.GetString(864078), 0));
            @do.Add(StringTable.GetString(864141), new NamedAmount(StringTable.GetString(864157), 0));

            // Each NamedAmount here is built with 0 and constructed again on every call. A change
            // a caller makes to a returned entry therefore does not carry over into later reads of
            // Entries.
            @do.Add(StringTable.GetString(864251), new NamedAmount(StringTable.GetString(863237), 0));
            @do.Add(StringTable.GetString(863417), new NamedAmount(StringTable.GetString(863424), 0));
            @do.Add(StringTable.GetString(863593), new NamedAmount(StringTable.GetString(863612), 0));
            @do.Add(StringTable.GetString(863665), new NamedAmount(StringTable.GetString(863684), 0));

            @do.Add(StringTable.GetString(860752), new NamedAmount(StringTable.GetString(860797), 0));
            @do.Add(StringTable.GetString(860956), new NamedAmount(StringTable.GetString(860966), 0));
            @do.Add(StringTable.GetString(861128), new NamedAmount(StringTable.GetString(861137), 0));

            @do.Add(StringTable.GetString(860290), new NamedAmount(StringTable.GetString(860317), 0));
            @do.Add(StringTable.GetString(860306), new NamedAmount(StringTable.GetString(860326), 0));
            // Key and name use the same id, so this entry's key and display name are the same
            // string; the same holds for the entries using 866558, 866737 and 866071.
            @do.Add(StringTable.GetString(860391), new NamedAmount(StringTable.GetString(860391), 0));
            @do.Add(StringTable.GetString(860414), new NamedAmount(StringTable.GetString(860418), 0));

            @do.Add(StringTable.GetString(861978), new NamedAmount(StringTable.GetString(861985), 0));
            @do.Add(StringTable.GetString(862092), new NamedAmount(StringTable.GetString(862099), 0));

            // What GetString does with an id it cannot resolve is not handled here, so any
            // exception it raises escapes CreateEntries and every read of Entries.
            @do.Add(StringTable.GetString(861299), new NamedAmount(StringTable.GetString(861336), 0));
            @do.Add(StringTable.GetString(861398), new NamedAmount(StringTable.GetString(861434), 0));
            @do.Add(StringTable.GetString(861475), new NamedAmount(StringTable.GetString(861501), 0));
            @do.Add(StringTable.GetString(861508), new NamedAmount(StringTable.GetString(861525), 0));
            @do.Add(StringTable.GetString(861559), new NamedAmount(StringTable.GetString(861580), 0));
            @do.Add(StringTable.GetString(861596), new NamedAmount(StringTable.GetString(861615), 0));
            @do.Add(StringTable.GetString(861644), new NamedAmount(StringTable.GetString(861660), 0));
            @do.Add(StringTable.GetString(861676), new NamedAmount(StringTable.GetString(861668), 0));
            @do.Add(StringTable.GetString(861693), new NamedAmount(StringTable.GetString(866829), 0));

            @do.Add(StringTable.GetString(866857), new NamedAmount(StringTable.GetString(866862), 0));
            @do.Add(StringTable.GetString(866867), new NamedAmount(StringTable.GetString(866889), 0));
            @do.Add(StringTable.GetString(866894), new NamedAmount(StringTable.GetString(866900), 0));
            @do.Add(StringTable.GetString(866955), new NamedAmount(StringTable.GetString(866967), 0));
            @do.Add(StringTable.GetString(867143), new NamedAmount(StringTable.GetString(867152), 0));
            @do.Add(StringTable.GetString(867226), new NamedAmount(StringTable.GetString(867221), 0));
            @do.Add(StringTable.GetString(867232), new NamedAmount(StringTable.GetString(867261), 0));
            @do.Add(StringTable.GetString(867268), new NamedAmount(StringTable.GetString(867294), 0));
            @do.Add(StringTable.GetString(867304), new NamedAmount(StringTable.GetString(867301), 0));

            // Distinct ids do not guarantee distinct keys: if two key ids resolve to the same
            // text, the later Add throws even though the ids differ.
            @do.Add(StringTable.GetString(866313), new NamedAmount(StringTable.GetString(866308), 0));
            @do.Add(StringTable.GetString(866348), new NamedAmount(StringTable.GetString(866361), 0));
            @do.Add(StringTable.GetString(866383), new NamedAmount(StringTable.GetString(866390), 0));
            @do.Add(StringTable.GetString(866475), new NamedAmount(StringTable.GetString(866469), 0));
            @do.Add(StringTable.GetString(866509), new NamedAmount(StringTable.GetString(866503), 0));
            @do.Add(StringTable.GetString(866538), new NamedAmount(StringTable.GetString(866532), 0));
            @do.Add(StringTable.GetString(866558), new NamedAmount(StringTable.GetString(866558), 0));
            @do.Add(StringTable.GetString(866547), new NamedAmount(StringTable.GetString(866568), 0));
            @do.Add(StringTable.GetString(866561), new NamedAmount(StringTable.GetString(866584), 0));
            @do.Add(StringTable.GetString(866583), new NamedAmount(StringTable.GetString(866597), 0));
            @do.Add(StringTable.GetString(866614), new NamedAmount(StringTable.GetString(866627), 0));
            @do.Add(StringTable.GetString(866665), new NamedAmount(StringTable.GetString(866687), 0));
            @do.Add(StringTable.GetString(866737), new NamedAmount(StringTable.GetString(866737), 0));
            @do.Add(StringTable.GetString(866742), new NamedAmount(StringTable.GetString(866776), 0));

            // To drop an entry, remove its whole line. To change only its display text, change the
            // name id and keep the key id, because the dictionary is indexed by the key string
            // alone.
            @do.Add(StringTable.GetString(868312), new NamedAmount(StringTable.GetString(868318), 0));
            @do.Add(StringTable.GetString(868328), new NamedAmount(StringTable.GetString(868320), 0));
            @do.Add(StringTable.GetString(868351), new NamedAmount(StringTable.GetString(867342), 0));
            @do.Add(StringTable.GetString(867435), new NamedAmount(StringTable.GetString(867439), 0));
            @do.Add(StringTable.GetString(867449), new NamedAmount(StringTable.GetString(867467), 0));
            @do.Add(StringTable.GetString(867560), new NamedAmount(StringTable.GetString(867576), 0));
            @do.Add(StringTable.GetString(867592), new NamedAmount(StringTable.GetString(867585), 0));
            @do.Add(StringTable.GetString(867611), new NamedAmount(StringTable.GetString(867612), 0));
            @do.Add(StringTable.GetString(867606), new NamedAmount(StringTable.GetString(867630), 0));
            @do.Add(StringTable.GetString(867618), new NamedAmount(StringTable.GetString(867640), 0));
            @do.Add(StringTable.GetString(867633), new NamedAmount(StringTable.GetString(867673), 0));
            @do.Add(StringTable.GetString(867794), new NamedAmount(StringTable.GetString(867808), 0));

            // Each line adds exactly one entry; the amount argument is the same literal 0 across
            // the method, so nothing here gives one entry a different starting amount from
            // another.
            @do.Add(StringTable.GetString(864780), new NamedAmount(StringTable.GetString(864798), 0));
            @do.Add(StringTable.GetString(864826), new NamedAmount(StringTable.GetString(864819), 0));
            @do.Add(StringTable.GetString(864836), new NamedAmount(StringTable.GetString(864848), 0));
            @do.Add(StringTable.GetString(864869), new NamedAmount(StringTable.GetString(864881), 0));
            @do.Add(StringTable.GetString(864920), new NamedAmount(StringTable.GetString(864936), 0));
            @do.Add(StringTable.GetString(865036), new NamedAmount(StringTable.GetString(865041), 0));
            @do.Add(StringTable.GetString(865098), new NamedAmount(StringTable.GetString(865089), 0));
            @do.Add(StringTable.GetString(865094), new NamedAmount(StringTable.GetString(865119), 0));
            @do.Add(StringTable.GetString(865111), new NamedAmount(StringTable.GetString(865122), 0));
            @do.Add(StringTable.GetString(865174), new NamedAmount(StringTable.GetString(865195), 0));
            @do.Add(StringTable.GetString(865196), new NamedAmount(StringTable.GetString(865208), 0));
            @do.Add(StringTable.GetString(865229), new NamedAmount(StringTable.GetString(865243), 0));

            // This key id is followed by a lower name id, which is valid, since only the resolved
            // key strings must be distinct, not the ids or the names.
            @do.Add(StringTable.GetString(865269), new NamedAmount(StringTable.GetString(864270), 0));
            @do.Add(StringTable.GetString(864297), new NamedAmount(StringTable.GetString(864288), 0));
            @do.Add(StringTable.GetString(864304), new NamedAmount(StringTable.GetString(864327), 0));
            @do.Add(StringTable.GetString(864378), new NamedAmount(StringTable.GetString(864394), 0));
            @do.Add(StringTable.GetString(864426), new NamedAmount(StringTable.GetString(864440), 0));
            @do.Add(StringTable.GetString(864474), new NamedAmount(StringTable.GetString(864471), 0));
            @do.Add(StringTable.GetString(864509), new NamedAmount(StringTable.GetString(864518), 0));
            @do.Add(StringTable.GetString(864642), new NamedAmount(StringTable.GetString(864656), 0));
            @do.Add(StringTable.GetString(864689), new NamedAmount(StringTable.GetString(864713), 0));
            @do.Add(StringTable.GetString(864730), new NamedAmount(StringTable.GetString(864747), 0));
            @do.Add(StringTable.GetString(864754), new NamedAmount(StringTable.GetString(865807), 0));

            // Entries added in this run are looked up only by their resolved key text, so a key
            // whose text changes in the string table is found under the new text afterwards.
            @do.Add(StringTable.GetString(865808), new NamedAmount(StringTable.GetString(865835), 0));
            @do.Add(StringTable.GetString(865824), new NamedAmount(StringTable.GetString(865866), 0));
            @do.Add(StringTable.GetString(865931), new NamedAmount(StringTable.GetString(865951), 0));
            @do.Add(StringTable.GetString(866012), new NamedAmount(StringTable.GetString(866029), 0));
            @do.Add(StringTable.GetString(866071), new NamedAmount(StringTable.GetString(866071), 0));
            @do.Add(StringTable.GetString(866093), new NamedAmount(StringTable.GetString(866109), 0));
            @do.Add(StringTable.GetString(866125), new NamedAmount(StringTable.GetString(866112), 0));
            @do.Add(StringTable.GetString(866138), new NamedAmount(StringTable.GetString(866147), 0));
            @do.Add(StringTable.GetString(866230), new NamedAmount(StringTable.GetString(866254), 0));
            @do.Add(StringTable.GetString(866259), new NamedAmount(StringTable.GetString(866280), 0));
            @do.Add(StringTable.GetString(866273), new NamedAmount(StringTable.GetString(866289), 0));

            // The last run. Any entry added after it must still go before the return, and its key
            // is checked against all the keys added earlier.
            @do.Add(StringTable.GetString(865304), new NamedAmount(StringTable.GetString(865325), 0));
            @do.Add(StringTable.GetString(865348), new NamedAmount(StringTable.GetString(865373), 0));
            @do.Add(StringTable.GetString(865362), new NamedAmount(StringTable.GetString(865386), 0));
            @do.Add(StringTable.GetString(865401), new NamedAmount(StringTable.GetString(865406), 0));
            @do.Add(StringTable.GetString(865399), new NamedAmount(StringTable.GetString(865414), 0));
            @do.Add(StringTable.GetString(865464), new NamedAmount(StringTable.GetString(865460), 0));
            @do.Add(StringTable.GetString(865476), new NamedAmount(StringTable.GetString(865493), 0));
            @do.Add(StringTable.GetString(865509), new NamedAmount(StringTable.GetString(865532), 0));
            @do.Add(StringTable.GetString(865525), new NamedAmount(StringTable.GetString(865547), 0));
            @do.Add(StringTable.GetString(865536), new NamedAmount(StringTable.GetString(865561), 0));
            @do.Add(StringTable.GetString(865556), new NamedAmount(StringTable.GetString(865582), 0));
            @do.Add(StringTable.GetString(865609), new NamedAmount(StringTable.GetString(865606), 0));
            @do.Add(StringTable.GetString(865695), new NamedAmount(StringTable.GetString(865684), 0));
            @do.Add(StringTable.GetString(865700), new NamedAmount(StringTable.GetString(865725), 0));

            // Hands back a new instance that nothing here keeps a reference to, so the caller may
            // change it without affecting other callers or later reads of Entries.
            return @do;
        }
    }
}
