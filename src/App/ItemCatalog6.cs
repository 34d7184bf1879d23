/*
 * Builds a fixed in-memory catalogue of TaggedPoint entries and returns the ones whose Column
 * matches a requested number. All entries live in one static list shared by every caller.
 * GetByCategory fills that list through LoadItems the first time it finds the field null, then
 * filters it with LINQ on every call. LoadItems creates a new list and appends 648 entries in a
 * fixed order. Each Tag is resolved through StringTable.GetString during that load, so an entry
 * keeps the text the table returned at load time. A direct call to LoadItems rebuilds the list and
 * replaces the one earlier lookups used.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace App
{
    /// <summary>
    /// The class has no instance state: the field and both methods are static, so all code in the
    /// process shares one list and nothing needs to create an ItemCatalog6 object first.
    /// </summary>
    public class ItemCatalog6
    {
        /// <summary>
        /// Null means "not loaded yet", and GetByCategory relies on exactly that test. After a full
        /// load it holds 648 entries in the order they were added. No code here removes or edits an
        /// entry, so its contents change only when a later LoadItems call assigns a fresh list.
        /// </summary>
        private static List<TaggedPoint> items;
        /// <summary>
        /// Filters on Column only; Row and Tag play no part in the match. Example: on a first call
        /// with 9 the field is null, so LoadItems builds all 648 entries, and the filter then keeps
        /// the single entry with Row 98. Every Column added by LoadItems lies between 1 and 50. Any
        /// other argument, including 0 or a negative number, goes through the same path and yields
        /// an empty list rather than null.
        /// </summary>
        public static List<TaggedPoint> GetByCategory(int category)
        {
            // Lazy load. Without this check the first call would hand a null list to Where below
            // and throw. Once the field is set, this branch is skipped, so StringTable is not
            // consulted again until someone calls LoadItems directly.
            if (items == null)
            {
                LoadItems();
            }

            // A linear scan over the whole list on every call, with no index by Column. Where
            // keeps source order, so results come back in the order LoadItems added them. ToList
            // builds a new list each time, so adding to or removing from the result leaves the
            // cached list's membership alone. Example: asking for 3 walks all 648 entries and
            // returns 34 of them, Row 15 first and Row 48 last.
            var results = items.Where(x => x.Column == category).ToList();
            // Never null: ToList always produces a list, which is simply empty when no entry has
            // the requested Column.
            return results;
        }
        /// <summary>
        /// Rebuilds the catalogue from scratch: it assigns a new list, then appends every entry,
        /// calling StringTable.GetString once per entry, 648 calls in all. The method is public, so
        /// calling it again re-reads every Tag and replaces the list that later lookups see;
        /// GetByCategory itself only calls it while the field is null. If a GetString call throws
        /// partway through, the field is already non-null and holds only the entries added so far,
        /// and GetByCategory will not reload it on its own.
        /// </summary>
        public static void LoadItems()
        {
            
            // The field is pointed at the new empty list before the first Add, so each line below
            // appends straight into the shared list. Lists already returned by GetByCategory are
            // separate objects and keep their elements; only lookups made after this point see the
            // rebuilt list.
            items = new List<TaggedPoint>();

            // Column 1 covers Rows 1 to 7, seven entries at list positions 0 to 6. Column values
            // never decrease from one Add to the next anywhere in this method, so each column's
            // entries sit together in one run. GetByCategory does not depend on that grouping,
            // because it scans the full list anyway.
            items.Add(new TaggedPoint { Row = 1, Column = 1, Tag = StringTable.GetString(1120152) });
            items.Add(new TaggedPoint { Row = 2, Column = 1, Tag = StringTable.GetString(1120187) });
            items.Add(new TaggedPoint { Row = 3, Column = 1, Tag = StringTable.GetString(1120204) });
            items.Add(new TaggedPoint { Row = 4, Column = 1, Tag = StringTable.GetString(1120212) });
            items.Add(new TaggedPoint { Row = 5, Column = 1, Tag = StringTable.GetString(1120249) });
            items.Add(new TaggedPoint { Row = 6, Column = 1, Tag = StringTable.GetString(1119244) });
            items.Add(new TaggedPoint { Row = 7, Column = 1, Tag = StringTable.GetString(1119275) });
            // Column 2 covers Rows 8 to 14, positions 7 to 13. Row is stored but never read by
            // this class; since the filter tests Column alone, nothing here would notice two
            // entries sharing a Row.
            items.Add(new TaggedPoint { Row = 8, Column = 2, Tag = StringTable.GetString(1119304) });
            items.Add(new TaggedPoint { Row = 9, Column = 2, Tag = StringTable.GetString(1119321) });
            items.Add(new TaggedPoint { Row = 10, Column = 2, Tag = StringTable.GetString(1119337) });
            items.Add(new TaggedPoint { Row = 11, Column = 2, Tag = StringTable.GetString(1119342) });
            items.Add(new TaggedPoint { Row = 12, Column = 2, Tag = StringTable.GetString(1119357) });
            items.Add(new TaggedPoint { Row = 13, Column = 2, Tag = StringTable.GetString(1119369) });
            items.Add(new TaggedPoint { Row = 14, Column = 2, Tag = StringTable.GetString(1119375) });
            // Column 3 starts here and runs from Row 15 to Row 48, 34 entries at positions 14 to
            // 47. It is the second largest group after column 16, and it spans the blank separator
            // below.
            items.Add(new TaggedPoint { Row = 15, Column = 3, Tag = StringTable.GetString(1119366) });
            items.Add(new TaggedPoint { Row = 16, Column = 3, Tag = StringTable.GetString(1119388) });
            items.Add(new TaggedPoint { Row = 17, Column = 3, Tag = StringTable.GetString(1119407) });
            items.Add(new TaggedPoint { Row = 18, Column = 3, Tag = StringTable.GetString(1119422) });
            items.Add(new TaggedPoint { Row = 19, Column = 3, Tag = StringTable.GetString(1119426) });
            items.Add(new TaggedPoint { Row = 20, Column = 3, Tag = StringTable.GetString(1119447) });
            items.Add(new TaggedPoint { Row = 21, Column = 3, Tag = StringTable.GetString(1119462) });
            items.Add(new TaggedPoint { Row = 22, Column = 3, Tag = StringTable.GetString(1119496) });
            items.Add(new TaggedPoint { Row = 23, Column = 3, Tag = StringTable.GetString(1119489) });
            items.Add(new TaggedPoint { Row = 24, Column = 3, Tag = StringTable.GetString(1119513) });
            items.Add(new TaggedPoint { Row = 25, Column = 3, Tag = StringTable.GetString(1119528) });
            items.Add(new TaggedPoint { Row = 26, Column = 3, Tag = StringTable.GetString(1119548) });
            items.Add(new TaggedPoint { Row = 27, Column = 3, Tag = StringTable.GetString(1119564) });

            // The Tag ids jump to another numeric range here while Row and Column carry on
            // unbroken: Row 28 follows Row 27 and both stay in column 3. Ids across the method
            // don't rise with Row, so an entry's place in the list comes only from the order of
            // the Add calls, not from its id.
            items.Add(new TaggedPoint { Row = 28, Column = 3, Tag = StringTable.GetString(1121048) });
            items.Add(new TaggedPoint { Row = 29, Column = 3, Tag = StringTable.GetString(1121099) });
            items.Add(new TaggedPoint { Row = 30, Column = 3, Tag = StringTable.GetString(1121115) });
            items.Add(new TaggedPoint { Row = 31, Column = 3, Tag = StringTable.GetString(1121130) });
            items.Add(new TaggedPoint { Row = 32, Column = 3, Tag = StringTable.GetString(1121151) });
            items.Add(new TaggedPoint { Row = 33, Column = 3, Tag = StringTable.GetString(1120294) });
            items.Add(new TaggedPoint { Row = 34, Column = 3, Tag = StringTable.GetString(1120328) });
            items.Add(new TaggedPoint { Row = 35, Column = 3, Tag = StringTable.GetString(1121041) });
            items.Add(new TaggedPoint { Row = 36, Column = 3, Tag = StringTable.GetString(1121065) });
            items.Add(new TaggedPoint { Row = 37, Column = 3, Tag = StringTable.GetString(1120334) });
            items.Add(new TaggedPoint { Row = 38, Column = 3, Tag = StringTable.GetString(1120337) });
            items.Add(new TaggedPoint { Row = 39, Column = 3, Tag = StringTable.GetString(1121227) });
            items.Add(new TaggedPoint { Row = 40, Column = 3, Tag = StringTable.GetString(1121217) });
            items.Add(new TaggedPoint { Row = 41, Column = 3, Tag = StringTable.GetString(1121193) });
            items.Add(new TaggedPoint { Row = 42, Column = 3, Tag = StringTable.GetString(1121209) });
            items.Add(new TaggedPoint { Row = 43, Column = 3, Tag = StringTable.GetString(1121062) });
            items.Add(new TaggedPoint { Row = 44, Column = 3, Tag = StringTable.GetString(1121086) });
            items.Add(new TaggedPoint { Row = 45, Column = 3, Tag = StringTable.GetString(1121141) });
            items.Add(new TaggedPoint { Row = 46, Column = 3, Tag = StringTable.GetString(1121156) });
            items.Add(new TaggedPoint { Row = 47, Column = 3, Tag = StringTable.GetString(1120389) });
            items.Add(new TaggedPoint { Row = 48, Column = 3, Tag = StringTable.GetString(1120406) });
            // Column 4 covers Rows 49 to 56, eight entries at positions 48 to 55, crossing the
            // separator with Rows 55 and 56.
            items.Add(new TaggedPoint { Row = 49, Column = 4, Tag = StringTable.GetString(1120342) });
            items.Add(new TaggedPoint { Row = 50, Column = 4, Tag = StringTable.GetString(1120383) });
            items.Add(new TaggedPoint { Row = 51, Column = 4, Tag = StringTable.GetString(1121232) });
            items.Add(new TaggedPoint { Row = 52, Column = 4, Tag = StringTable.GetString(1121255) });
            items.Add(new TaggedPoint { Row = 53, Column = 4, Tag = StringTable.GetString(1120266) });
            items.Add(new TaggedPoint { Row = 54, Column = 4, Tag = StringTable.GetString(1120273) });

            items.Add(new TaggedPoint { Row = 55, Column = 4, Tag = StringTable.GetString(1139196) });
            items.Add(new TaggedPoint { Row = 56, Column = 4, Tag = StringTable.GetString(1139188) });
            // Row 3864 breaks the running Row sequence. It is placed between Row 56 and Row 57 and
            // is the only entry in column 5, so GetByCategory(5) returns a one-element list
            // holding it. It takes position 56, so each following sequential Row r sits at
            // position r instead of r minus 1.
            items.Add(new TaggedPoint { Row = 3864, Column = 5, Tag = StringTable.GetString(1140236) });
            // Column 6 covers Rows 57 to 68, twelve entries at positions 57 to 68; the Row count
            // resumes at 57 right after the out-of-sequence entry.
            items.Add(new TaggedPoint { Row = 57, Column = 6, Tag = StringTable.GetString(1140231) });
            items.Add(new TaggedPoint { Row = 58, Column = 6, Tag = StringTable.GetString(1140247) });
            items.Add(new TaggedPoint { Row = 59, Column = 6, Tag = StringTable.GetString(1140260) });
            items.Add(new TaggedPoint { Row = 60, Column = 6, Tag = StringTable.GetString(1140278) });
            items.Add(new TaggedPoint { Row = 61, Column = 6, Tag = StringTable.GetString(1140317) });
            items.Add(new TaggedPoint { Row = 62, Column = 6, Tag = StringTable.GetString(1140330) });
            items.Add(new TaggedPoint { Row = 63, Column = 6, Tag = StringTable.GetString(1140346) });
            items.Add(new TaggedPoint { Row = 64, Column = 6, Tag = StringTable.GetString(1140365) });
            items.Add(new TaggedPoint { Row = 65, Column = 6, Tag = StringTable.GetString(1140378) });
            items.Add(new TaggedPoint { Row = 66, Column = 6, Tag = StringTable.GetString(1140395) });
            items.Add(new TaggedPoint { Row = 67, Column = 6, Tag = StringTable.GetString(1140410) });
            items.Add(new TaggedPoint { Row = 68, Column = 6, Tag = StringTable.GetString(1140426) });
            // Column 7 covers Rows 69 to 79, eleven entries at positions 69 to 79. Adjacent ids
            // sometimes run downward, for example Row 70's id is smaller than Row 69's. Each Tag
            // is fetched by its own id independently, so this ordering changes nothing.
            items.Add(new TaggedPoint { Row = 69, Column = 7, Tag = StringTable.GetString(1140443) });
            items.Add(new TaggedPoint { Row = 70, Column = 7, Tag = StringTable.GetString(1140438) });
            items.Add(new TaggedPoint { Row = 71, Column = 7, Tag = StringTable.GetString(1140452) });
            items.Add(new TaggedPoint { Row = 72, Column = 7, Tag = StringTable.GetString(1140489) });
            items.Add(new TaggedPoint { Row = 73, Column = 7, Tag = StringTable.GetString(1140504) });
            items.Add(new TaggedPoint { Row = 74, Column = 7, Tag = StringTable.GetString(1140523) });
            items.Add(new TaggedPoint { Row = 75, Column = 7, Tag = StringTable.GetString(1140537) });
            items.Add(new TaggedPoint { Row = 76, Column = 7, Tag = StringTable.GetString(1140557) });
            items.Add(new TaggedPoint { Row = 77, Column = 7, Tag = StringTable.GetString(1140571) });
            items.Add(new TaggedPoint { Row = 78, Column = 7, Tag = StringTable.GetString(1140564) });
            items.Add(new TaggedPoint { Row = 79, Column = 7, Tag = StringTable.GetString(1140579) });
            // Column 8 starts with Row 80, continues past the separator and ends at Row 97: 18
            // entries at positions 80 to 97. Blank lines here don't line up with column changes,
            // so when adding or moving an entry, go by its Column value, not by the blank-line
            // blocks.
            items.Add(new TaggedPoint { Row = 80, Column = 8, Tag = StringTable.GetString(1140606) });

            items.Add(new TaggedPoint { Row = 81, Column = 8, Tag = StringTable.GetString(1118518) });
            items.Add(new TaggedPoint { Row = 82, Column = 8, Tag = StringTable.GetString(1118545) });
            items.Add(new TaggedPoint { Row = 83, Column = 8, Tag = StringTable.GetString(1118565) });
            items.Add(new TaggedPoint { Row = 84, Column = 8, Tag = StringTable.GetString(1118593) });
            items.Add(new TaggedPoint { Row = 85, Column = 8, Tag = StringTable.GetString(1118610) });
            items.Add(new TaggedPoint { Row = 86, Column = 8, Tag = StringTable.GetString(1118628) });
            items.Add(new TaggedPoint { Row = 87, Column = 8, Tag = StringTable.GetString(1118667) });
            items.Add(new TaggedPoint { Row = 88, Column = 8, Tag = StringTable.GetString(1118687) });
            items.Add(new TaggedPoint { Row = 89, Column = 8, Tag = StringTable.GetString(1118713) });
            items.Add(new TaggedPoint { Row = 90, Column = 8, Tag = StringTable.GetString(1119756) });
            items.Add(new TaggedPoint { Row = 91, Column = 8, Tag = StringTable.GetString(1119761) });
            items.Add(new TaggedPoint { Row = 92, Column = 8, Tag = StringTable.GetString(1119781) });
            items.Add(new TaggedPoint { Row = 93, Column = 8, Tag = StringTable.GetString(1119798) });
            items.Add(new TaggedPoint { Row = 94, Column = 8, Tag = StringTable.GetString(1119834) });
            items.Add(new TaggedPoint { Row = 95, Column = 8, Tag = StringTable.GetString(1119854) });
            items.Add(new TaggedPoint { Row = 96, Column = 8, Tag = StringTable.GetString(1119862) });
            items.Add(new TaggedPoint { Row = 97, Column = 8, Tag = StringTable.GetString(1119897) });
            // Column 9 holds only Row 98, at position 98. GetByCategory(9) still scans all 648
            // entries to return that one.
            items.Add(new TaggedPoint { Row = 98, Column = 9, Tag = StringTable.GetString(1119919) });
            // Column 10 covers Rows 99 to 122, 24 entries at positions 99 to 122, spanning the
            // next separator.
            items.Add(new TaggedPoint { Row = 99, Column = 10, Tag = StringTable.GetString(1119922) });
            items.Add(new TaggedPoint { Row = 100, Column = 10, Tag = StringTable.GetString(1119960) });
            items.Add(new TaggedPoint { Row = 101, Column = 10, Tag = StringTable.GetString(1119983) });
            items.Add(new TaggedPoint { Row = 102, Column = 10, Tag = StringTable.GetString(1119994) });
            items.Add(new TaggedPoint { Row = 103, Column = 10, Tag = StringTable.GetString(1120002) });
            items.Add(new TaggedPoint { Row = 104, Column = 10, Tag = StringTable.GetString(1120042) });
            items.Add(new TaggedPoint { Row = 105, Column = 10, Tag = StringTable.GetString(1120052) });
            items.Add(new TaggedPoint { Row = 106, Column = 10, Tag = StringTable.GetString(1120091) });
            items.Add(new TaggedPoint { Row = 107, Column = 10, Tag = StringTable.GetString(1120121) });

            items.Add(new TaggedPoint { Row = 108, Column = 10, Tag = StringTable.GetString(1142957) });
            items.Add(new TaggedPoint { Row = 109, Column = 10, Tag = StringTable.GetString(1142963) });
            items.Add(new TaggedPoint { Row = 110, Column = 10, Tag = StringTable.GetString(1143003) });
            items.Add(new TaggedPoint { Row = 111, Column = 10, Tag = StringTable.GetString(1143009) });
            items.Add(new TaggedPoint { Row = 112, Column = 10, Tag = StringTable.GetString(1143031) });
            items.Add(new TaggedPoint { Row = 113, Column = 10, Tag = StringTable.GetString(1143053) });
            items.Add(new TaggedPoint { Row = 114, Column = 10, Tag = StringTable.GetString(1143058) });
            items.Add(new TaggedPoint { Row = 115, Column = 10, Tag = StringTable.GetString(1143096) });
            items.Add(new TaggedPoint { Row = 116, Column = 10, Tag = StringTable.GetString(1143119) });
            items.Add(new TaggedPoint { Row = 117, Column = 10, Tag = StringTable.GetString(1143125) });
            items.Add(new TaggedPoint { Row = 118, Column = 10, Tag = StringTable.GetString(1143163) });
            items.Add(new TaggedPoint { Row = 119, Column = 10, Tag = StringTable.GetString(1143180) });
            items.Add(new TaggedPoint { Row = 120, Column = 10, Tag = StringTable.GetString(1143187) });
            items.Add(new TaggedPoint { Row = 121, Column = 10, Tag = StringTable.GetString(1143206) });
            items.Add(new TaggedPoint { Row = 122, Column = 10, Tag = StringTable.GetString(1143242) });
            // Column 11 covers Rows 123 to 127, five entries at positions 123 to 127.
            items.Add(new TaggedPoint { Row = 123, Column = 11, Tag = StringTable.GetString(1143251) });
            items.Add(new TaggedPoint { Row = 124, Column = 11, Tag = StringTable.GetString(1143266) });
            items.Add(new TaggedPoint { Row = 125, Column = 11, Tag = StringTable.GetString(1144331) });
            items.Add(new TaggedPoint { Row = 126, Column = 11, Tag = StringTable.GetString(1144345) });
            items.Add(new TaggedPoint { Row = 127, Column = 11, Tag = StringTable.GetString(1144360) });
            // Column 12 covers Rows 128 to 136, nine entries at positions 128 to 136. Ids
            // alternate up and down here, for example Row 129's id is below Row 128's, and nothing
            // imposes an order on them.
            items.Add(new TaggedPoint { Row = 128, Column = 12, Tag = StringTable.GetString(1144376) });
            items.Add(new TaggedPoint { Row = 129, Column = 12, Tag = StringTable.GetString(1144369) });
            items.Add(new TaggedPoint { Row = 130, Column = 12, Tag = StringTable.GetString(1144394) });
            items.Add(new TaggedPoint { Row = 131, Column = 12, Tag = StringTable.GetString(1144384) });
            items.Add(new TaggedPoint { Row = 132, Column = 12, Tag = StringTable.GetString(1144409) });
            items.Add(new TaggedPoint { Row = 133, Column = 12, Tag = StringTable.GetString(1144400) });
            items.Add(new TaggedPoint { Row = 134, Column = 12, Tag = StringTable.GetString(1144430) });

            items.Add(new TaggedPoint { Row = 135, Column = 12, Tag = StringTable.GetString(1144888) });
            items.Add(new TaggedPoint { Row = 136, Column = 12, Tag = StringTable.GetString(1144882) });
            // Column 13 covers Rows 137 to 144, eight entries at positions 137 to 144.
            items.Add(new TaggedPoint { Row = 137, Column = 13, Tag = StringTable.GetString(1144911) });
            items.Add(new TaggedPoint { Row = 138, Column = 13, Tag = StringTable.GetString(1144913) });
            items.Add(new TaggedPoint { Row = 139, Column = 13, Tag = StringTable.GetString(1144929) });
            items.Add(new TaggedPoint { Row = 140, Column = 13, Tag = StringTable.GetString(1144946) });
            items.Add(new TaggedPoint { Row = 141, Column = 13, Tag = StringTable.GetString(1144973) });
            items.Add(new TaggedPoint { Row = 142, Column = 13, Tag = StringTable.GetString(1144964) });
            items.Add(new TaggedPoint { Row = 143, Column = 13, Tag = StringTable.GetString(1144977) });
            items.Add(new TaggedPoint { Row = 144, Column = 13, Tag = StringTable.GetString(1144993) });
            // Column 14 has a single entry, Row 145 at position 145, so GetByCategory(14) returns
            // a list of one.
            items.Add(new TaggedPoint { Row = 145, Column = 14, Tag = StringTable.GetString(1145036) });
            // Column 15 covers Rows 146 to 162, 17 entries at positions 146 to 162. The last of
            // them comes after the separator.
            items.Add(new TaggedPoint { Row = 146, Column = 15, Tag = StringTable.GetString(1145052) });
            items.Add(new TaggedPoint { Row = 147, Column = 15, Tag = StringTable.GetString(1145045) });
            items.Add(new TaggedPoint { Row = 148, Column = 15, Tag = StringTable.GetString(1145064) });
            items.Add(new TaggedPoint { Row = 149, Column = 15, Tag = StringTable.GetString(1145059) });
            items.Add(new TaggedPoint { Row = 150, Column = 15, Tag = StringTable.GetString(1145083) });
            items.Add(new TaggedPoint { Row = 151, Column = 15, Tag = StringTable.GetString(1145076) });
            items.Add(new TaggedPoint { Row = 152, Column = 15, Tag = StringTable.GetString(1145100) });
            items.Add(new TaggedPoint { Row = 153, Column = 15, Tag = StringTable.GetString(1145095) });
            items.Add(new TaggedPoint { Row = 154, Column = 15, Tag = StringTable.GetString(1145116) });
            items.Add(new TaggedPoint { Row = 155, Column = 15, Tag = StringTable.GetString(1145108) });
            items.Add(new TaggedPoint { Row = 156, Column = 15, Tag = StringTable.GetString(1145135) });
            items.Add(new TaggedPoint { Row = 157, Column = 15, Tag = StringTable.GetString(1145145) });
            items.Add(new TaggedPoint { Row = 158, Column = 15, Tag = StringTable.GetString(1145150) });
            items.Add(new TaggedPoint { Row = 159, Column = 15, Tag = StringTable.GetString(1145163) });
            items.Add(new TaggedPoint { Row = 160, Column = 15, Tag = StringTable.GetString(1145166) });
            items.Add(new TaggedPoint { Row = 161, Column = 15, Tag = StringTable.GetString(1145176) });

            items.Add(new TaggedPoint { Row = 162, Column = 15, Tag = StringTable.GetString(1144444) });
            // Column 16 is the largest group: Rows 163 to 233, 71 entries at positions 163 to 233,
            // running across three separators. GetByCategory(16) returns all 71 in this order, Row
            // 163 first and Row 233 last.
            items.Add(new TaggedPoint { Row = 163, Column = 16, Tag = StringTable.GetString(1144460) });
            items.Add(new TaggedPoint { Row = 164, Column = 16, Tag = StringTable.GetString(1144476) });
            items.Add(new TaggedPoint { Row = 165, Column = 16, Tag = StringTable.GetString(1144492) });
            items.Add(new TaggedPoint { Row = 166, Column = 16, Tag = StringTable.GetString(1144508) });
            items.Add(new TaggedPoint { Row = 167, Column = 16, Tag = StringTable.GetString(1144520) });
            items.Add(new TaggedPoint { Row = 168, Column = 16, Tag = StringTable.GetString(1144518) });
            items.Add(new TaggedPoint { Row = 169, Column = 16, Tag = StringTable.GetString(1144553) });
            items.Add(new TaggedPoint { Row = 170, Column = 16, Tag = StringTable.GetString(1144551) });
            items.Add(new TaggedPoint { Row = 171, Column = 16, Tag = StringTable.GetString(1144566) });
            items.Add(new TaggedPoint { Row = 172, Column = 16, Tag = StringTable.GetString(1144582) });
            items.Add(new TaggedPoint { Row = 173, Column = 16, Tag = StringTable.GetString(1144594) });
            items.Add(new TaggedPoint { Row = 174, Column = 16, Tag = StringTable.GetString(1144611) });
            items.Add(new TaggedPoint { Row = 175, Column = 16, Tag = StringTable.GetString(1144638) });
            items.Add(new TaggedPoint { Row = 176, Column = 16, Tag = StringTable.GetString(1144654) });
            items.Add(new TaggedPoint { Row = 177, Column = 16, Tag = StringTable.GetString(1144669) });
            items.Add(new TaggedPoint { Row = 178, Column = 16, Tag = StringTable.GetString(1144682) });
            items.Add(new TaggedPoint { Row = 179, Column = 16, Tag = StringTable.GetString(1144696) });
            items.Add(new TaggedPoint { Row = 180, Column = 16, Tag = StringTable.GetString(1144694) });
            items.Add(new TaggedPoint { Row = 181, Column = 16, Tag = StringTable.GetString(1144710) });
            items.Add(new TaggedPoint { Row = 182, Column = 16, Tag = StringTable.GetString(1144745) });
            items.Add(new TaggedPoint { Row = 183, Column = 16, Tag = StringTable.GetString(1144743) });
            items.Add(new TaggedPoint { Row = 184, Column = 16, Tag = StringTable.GetString(1144757) });
            items.Add(new TaggedPoint { Row = 185, Column = 16, Tag = StringTable.GetString(1144773) });
            items.Add(new TaggedPoint { Row = 186, Column = 16, Tag = StringTable.GetString(1144784) });
            items.Add(new TaggedPoint { Row = 187, Column = 16, Tag = StringTable.GetString(1144804) });
            items.Add(new TaggedPoint { Row = 188, Column = 16, Tag = StringTable.GetString(1144820) });

            // The entries stay in column 16 here. The ids switch to another range, and switch
            // again at Row 206, with no change of Column.
            items.Add(new TaggedPoint { Row = 189, Column = 16, Tag = StringTable.GetString(1146128) });
            items.Add(new TaggedPoint { Row = 190, Column = 16, Tag = StringTable.GetString(1146158) });
            items.Add(new TaggedPoint { Row = 191, Column = 16, Tag = StringTable.GetString(1146174) });
            items.Add(new TaggedPoint { Row = 192, Column = 16, Tag = StringTable.GetString(1146190) });
            items.Add(new TaggedPoint { Row = 193, Column = 16, Tag = StringTable.GetString(1146204) });
            items.Add(new TaggedPoint { Row = 194, Column = 16, Tag = StringTable.GetString(1146220) });
            items.Add(new TaggedPoint { Row = 195, Column = 16, Tag = StringTable.GetString(1146234) });
            items.Add(new TaggedPoint { Row = 196, Column = 16, Tag = StringTable.GetString(1146230) });
            items.Add(new TaggedPoint { Row = 197, Column = 16, Tag = StringTable.GetString(1146242) });
            items.Add(new TaggedPoint { Row = 198, Column = 16, Tag = StringTable.GetString(1146257) });
            items.Add(new TaggedPoint { Row = 199, Column = 16, Tag = StringTable.GetString(1146287) });
            items.Add(new TaggedPoint { Row = 200, Column = 16, Tag = StringTable.GetString(1146299) });
            items.Add(new TaggedPoint { Row = 201, Column = 16, Tag = StringTable.GetString(1146313) });
            items.Add(new TaggedPoint { Row = 202, Column = 16, Tag = StringTable.GetString(1146329) });
            items.Add(new TaggedPoint { Row = 203, Column = 16, Tag = StringTable.GetString(1146327) });
            items.Add(new TaggedPoint { Row = 204, Column = 16, Tag = StringTable.GetString(1146338) });
            items.Add(new TaggedPoint { Row = 205, Column = 16, Tag = StringTable.GetString(1146366) });
            items.Add(new TaggedPoint { Row = 206, Column = 16, Tag = StringTable.GetString(1143308) });
            items.Add(new TaggedPoint { Row = 207, Column = 16, Tag = StringTable.GetString(1143322) });
            items.Add(new TaggedPoint { Row = 208, Column = 16, Tag = StringTable.GetString(1143338) });
            items.Add(new TaggedPoint { Row = 209, Column = 16, Tag = StringTable.GetString(1143353) });
            items.Add(new TaggedPoint { Row = 210, Column = 16, Tag = StringTable.GetString(1143369) });
            items.Add(new TaggedPoint { Row = 211, Column = 16, Tag = StringTable.GetString(1143362) });
            items.Add(new TaggedPoint { Row = 212, Column = 16, Tag = StringTable.GetString(1143381) });
            items.Add(new TaggedPoint { Row = 213, Column = 16, Tag = StringTable.GetString(1143395) });
            items.Add(new TaggedPoint { Row = 214, Column = 16, Tag = StringTable.GetString(1143409) });
            items.Add(new TaggedPoint { Row = 215, Column = 16, Tag = StringTable.GetString(1143425) });

            // Column 16 continues with Rows 216 to 233; the id range changes once more, at Row
            // 227, still without a Column change. Row 233 is followed directly by the first column
            // 17 entry.
            items.Add(new TaggedPoint { Row = 216, Column = 16, Tag = StringTable.GetString(1140075) });
            items.Add(new TaggedPoint { Row = 217, Column = 16, Tag = StringTable.GetString(1140070) });
            items.Add(new TaggedPoint { Row = 218, Column = 16, Tag = StringTable.GetString(1140082) });
            items.Add(new TaggedPoint { Row = 219, Column = 16, Tag = StringTable.GetString(1140099) });
            items.Add(new TaggedPoint { Row = 220, Column = 16, Tag = StringTable.GetString(1140127) });
            items.Add(new TaggedPoint { Row = 221, Column = 16, Tag = StringTable.GetString(1140138) });
            items.Add(new TaggedPoint { Row = 222, Column = 16, Tag = StringTable.GetString(1140155) });
            items.Add(new TaggedPoint { Row = 223, Column = 16, Tag = StringTable.GetString(1140168) });
            items.Add(new TaggedPoint { Row = 224, Column = 16, Tag = StringTable.GetString(1140167) });
            items.Add(new TaggedPoint { Row = 225, Column = 16, Tag = StringTable.GetString(1140201) });
            items.Add(new TaggedPoint { Row = 226, Column = 16, Tag = StringTable.GetString(1140217) });
            items.Add(new TaggedPoint { Row = 227, Column = 16, Tag = StringTable.GetString(1145353) });
            items.Add(new TaggedPoint { Row = 228, Column = 16, Tag = StringTable.GetString(1145348) });
            items.Add(new TaggedPoint { Row = 229, Column = 16, Tag = StringTable.GetString(1145360) });
            items.Add(new TaggedPoint { Row = 230, Column = 16, Tag = StringTable.GetString(1145377) });
            items.Add(new TaggedPoint { Row = 231, Column = 16, Tag = StringTable.GetString(1145393) });
            items.Add(new TaggedPoint { Row = 232, Column = 16, Tag = StringTable.GetString(1145421) });
            items.Add(new TaggedPoint { Row = 233, Column = 16, Tag = StringTable.GetString(1145435) });
            // Column 17 covers Rows 234 to 236, three entries at positions 234 to 236.
            items.Add(new TaggedPoint { Row = 234, Column = 17, Tag = StringTable.GetString(1145450) });
            items.Add(new TaggedPoint { Row = 235, Column = 17, Tag = StringTable.GetString(1145473) });
            items.Add(new TaggedPoint { Row = 236, Column = 17, Tag = StringTable.GetString(1145488) });
            // Column 18 covers Rows 237 to 247, eleven entries at positions 237 to 247, crossing
            // the separator.
            items.Add(new TaggedPoint { Row = 237, Column = 18, Tag = StringTable.GetString(1145494) });
            items.Add(new TaggedPoint { Row = 238, Column = 18, Tag = StringTable.GetString(1145509) });
            items.Add(new TaggedPoint { Row = 239, Column = 18, Tag = StringTable.GetString(1145520) });
            items.Add(new TaggedPoint { Row = 240, Column = 18, Tag = StringTable.GetString(1145548) });
            items.Add(new TaggedPoint { Row = 241, Column = 18, Tag = StringTable.GetString(1145562) });
            items.Add(new TaggedPoint { Row = 242, Column = 18, Tag = StringTable.GetString(1145559) });

            items.Add(new TaggedPoint { Row = 243, Column = 18, Tag = StringTable.GetString(1145570) });
            items.Add(new TaggedPoint { Row = 244, Column = 18, Tag = StringTable.GetString(1145599) });
            // Row 245 is looked up with the same id that Row 337 in column 27 uses, so both Tags
            // come from identical GetString calls. Tag values are therefore not a unique key, and
            // nothing in this class checks them for repeats.
            items.Add(new TaggedPoint { Row = 245, Column = 18, Tag = StringTable.GetString(1118848) });
            items.Add(new TaggedPoint { Row = 246, Column = 18, Tag = StringTable.GetString(1145611) });
            items.Add(new TaggedPoint { Row = 247, Column = 18, Tag = StringTable.GetString(1145606) });
            // Column 19 covers Rows 248 to 253 plus Row 3835, seven entries at positions 248 to
            // 254.
            items.Add(new TaggedPoint { Row = 248, Column = 19, Tag = StringTable.GetString(1145620) });
            items.Add(new TaggedPoint { Row = 249, Column = 19, Tag = StringTable.GetString(1145638) });
            items.Add(new TaggedPoint { Row = 250, Column = 19, Tag = StringTable.GetString(1145655) });
            items.Add(new TaggedPoint { Row = 251, Column = 19, Tag = StringTable.GetString(1145664) });
            items.Add(new TaggedPoint { Row = 252, Column = 19, Tag = StringTable.GetString(1145680) });
            items.Add(new TaggedPoint { Row = 253, Column = 19, Tag = StringTable.GetString(1145707) });
            // Row 3835 falls outside the running sequence but keeps column 19. It comes back from
            // GetByCategory(19) as the last of the seven results, after Row 253. It takes position
            // 254, which moves each later sequential Row r to position r plus 1.
            items.Add(new TaggedPoint { Row = 3835, Column = 19, Tag = StringTable.GetString(1145723) });
            // Column 20 covers Rows 254 to 256, three entries at positions 255 to 257, each one
            // place after its Row number because of the entry just above.
            items.Add(new TaggedPoint { Row = 254, Column = 20, Tag = StringTable.GetString(1145738) });
            items.Add(new TaggedPoint { Row = 255, Column = 20, Tag = StringTable.GetString(1145746) });
            items.Add(new TaggedPoint { Row = 256, Column = 20, Tag = StringTable.GetString(1145763) });
            // Column 21 covers Rows 257 to 269, 13 entries at positions 258 to 270. The last one
            // sits after the separator.
            items.Add(new TaggedPoint { Row = 257, Column = 21, Tag = StringTable.GetString(1145786) });
            items.Add(new TaggedPoint { Row = 258, Column = 21, Tag = StringTable.GetString(1145804) });
            items.Add(new TaggedPoint { Row = 259, Column = 21, Tag = StringTable.GetString(1145799) });
            items.Add(new TaggedPoint { Row = 260, Column = 21, Tag = StringTable.GetString(1145820) });
            items.Add(new TaggedPoint { Row = 261, Column = 21, Tag = StringTable.GetString(1145833) });
            items.Add(new TaggedPoint { Row = 262, Column = 21, Tag = StringTable.GetString(1145829) });
            items.Add(new TaggedPoint { Row = 263, Column = 21, Tag = StringTable.GetString(1145840) });
            items.Add(new TaggedPoint { Row = 264, Column = 21, Tag = StringTable.GetString(1144845) });
            items.Add(new TaggedPoint { Row = 265, Column = 21, Tag = StringTable.GetString(1144833) });
            items.Add(new TaggedPoint { Row = 266, Column = 21, Tag = StringTable.GetString(1144863) });
            items.Add(new TaggedPoint { Row = 267, Column = 21, Tag = StringTable.GetString(1144850) });
            items.Add(new TaggedPoint { Row = 268, Column = 21, Tag = StringTable.GetString(1144866) });

            items.Add(new TaggedPoint { Row = 269, Column = 21, Tag = StringTable.GetString(1141655) });
            // Column 22 covers Rows 270 to 297, 28 entries at positions 271 to 298. Its ids change
            // range twice inside the group, at Row 277 and at Row 296, with no change of Column.
            items.Add(new TaggedPoint { Row = 270, Column = 22, Tag = StringTable.GetString(1141665) });
            items.Add(new TaggedPoint { Row = 271, Column = 22, Tag = StringTable.GetString(1141694) });
            items.Add(new TaggedPoint { Row = 272, Column = 22, Tag = StringTable.GetString(1141711) });
            items.Add(new TaggedPoint { Row = 273, Column = 22, Tag = StringTable.GetString(1141725) });
            items.Add(new TaggedPoint { Row = 274, Column = 22, Tag = StringTable.GetString(1141736) });
            items.Add(new TaggedPoint { Row = 275, Column = 22, Tag = StringTable.GetString(1141753) });
            items.Add(new TaggedPoint { Row = 276, Column = 22, Tag = StringTable.GetString(1141751) });
            items.Add(new TaggedPoint { Row = 277, Column = 22, Tag = StringTable.GetString(1140739) });
            items.Add(new TaggedPoint { Row = 278, Column = 22, Tag = StringTable.GetString(1140752) });
            items.Add(new TaggedPoint { Row = 279, Column = 22, Tag = StringTable.GetString(1140782) });
            items.Add(new TaggedPoint { Row = 280, Column = 22, Tag = StringTable.GetString(1140796) });
            items.Add(new TaggedPoint { Row = 281, Column = 22, Tag = StringTable.GetString(1140814) });
            items.Add(new TaggedPoint { Row = 282, Column = 22, Tag = StringTable.GetString(1140828) });
            items.Add(new TaggedPoint { Row = 283, Column = 22, Tag = StringTable.GetString(1140844) });
            items.Add(new TaggedPoint { Row = 284, Column = 22, Tag = StringTable.GetString(1140849) });
            items.Add(new TaggedPoint { Row = 285, Column = 22, Tag = StringTable.GetString(1140879) });
            items.Add(new TaggedPoint { Row = 286, Column = 22, Tag = StringTable.GetString(1140880) });
            items.Add(new TaggedPoint { Row = 287, Column = 22, Tag = StringTable.GetString(1140897) });
            items.Add(new TaggedPoint { Row = 288, Column = 22, Tag = StringTable.GetString(1140912) });
            items.Add(new TaggedPoint { Row = 289, Column = 22, Tag = StringTable.GetString(1140930) });
            items.Add(new TaggedPoint { Row = 290, Column = 22, Tag = StringTable.GetString(1140944) });
            items.Add(new TaggedPoint { Row = 291, Column = 22, Tag = StringTable.GetString(1140960) });
            items.Add(new TaggedPoint { Row = 292, Column = 22, Tag = StringTable.GetString(1140990) });
            items.Add(new TaggedPoint { Row = 293, Column = 22, Tag = StringTable.GetString(1141007) });
            items.Add(new TaggedPoint { Row = 294, Column = 22, Tag = StringTable.GetString(1141011) });
            items.Add(new TaggedPoint { Row = 295, Column = 22, Tag = StringTable.GetString(1141028) });

            items.Add(new TaggedPoint { Row = 296, Column = 22, Tag = StringTable.GetString(1139685) });
            items.Add(new TaggedPoint { Row = 297, Column = 22, Tag = StringTable.GetString(1139696) });
            // Column 23 covers Rows 298 to 302, five entries at positions 299 to 303.
            items.Add(new TaggedPoint { Row = 298, Column = 23, Tag = StringTable.GetString(1138702) });
            items.Add(new TaggedPoint { Row = 299, Column = 23, Tag = StringTable.GetString(1138713) });
            items.Add(new TaggedPoint { Row = 300, Column = 23, Tag = StringTable.GetString(1138733) });
            items.Add(new TaggedPoint { Row = 301, Column = 23, Tag = StringTable.GetString(1138736) });
            items.Add(new TaggedPoint { Row = 302, Column = 23, Tag = StringTable.GetString(1138756) });
            // Column 24 covers Rows 303 to 319, 17 entries at positions 304 to 320.
            items.Add(new TaggedPoint { Row = 303, Column = 24, Tag = StringTable.GetString(1138795) });
            items.Add(new TaggedPoint { Row = 304, Column = 24, Tag = StringTable.GetString(1138814) });
            items.Add(new TaggedPoint { Row = 305, Column = 24, Tag = StringTable.GetString(1138818) });
            items.Add(new TaggedPoint { Row = 306, Column = 24, Tag = StringTable.GetString(1138856) });
            items.Add(new TaggedPoint { Row = 307, Column = 24, Tag = StringTable.GetString(1138876) });
            items.Add(new TaggedPoint { Row = 308, Column = 24, Tag = StringTable.GetString(1138880) });
            items.Add(new TaggedPoint { Row = 309, Column = 24, Tag = StringTable.GetString(1138903) });
            items.Add(new TaggedPoint { Row = 310, Column = 24, Tag = StringTable.GetString(1138939) });
            items.Add(new TaggedPoint { Row = 311, Column = 24, Tag = StringTable.GetString(1138958) });
            items.Add(new TaggedPoint { Row = 312, Column = 24, Tag = StringTable.GetString(1138964) });
            items.Add(new TaggedPoint { Row = 313, Column = 24, Tag = StringTable.GetString(1139001) });
            items.Add(new TaggedPoint { Row = 314, Column = 24, Tag = StringTable.GetString(1139020) });
            items.Add(new TaggedPoint { Row = 315, Column = 24, Tag = StringTable.GetString(1139027) });
            items.Add(new TaggedPoint { Row = 316, Column = 24, Tag = StringTable.GetString(1139046) });
            items.Add(new TaggedPoint { Row = 317, Column = 24, Tag = StringTable.GetString(1139082) });
            items.Add(new TaggedPoint { Row = 318, Column = 24, Tag = StringTable.GetString(1139100) });
            items.Add(new TaggedPoint { Row = 319, Column = 24, Tag = StringTable.GetString(1139119) });
            // Column 25 covers Rows 320 to 331, twelve entries at positions 321 to 332. Most of
            // them come after the separator.
            items.Add(new TaggedPoint { Row = 320, Column = 25, Tag = StringTable.GetString(1139135) });
            items.Add(new TaggedPoint { Row = 321, Column = 25, Tag = StringTable.GetString(1139136) });
            items.Add(new TaggedPoint { Row = 322, Column = 25, Tag = StringTable.GetString(1139176) });

            items.Add(new TaggedPoint { Row = 323, Column = 25, Tag = StringTable.GetString(1121614) });
            items.Add(new TaggedPoint { Row = 324, Column = 25, Tag = StringTable.GetString(1121620) });
            items.Add(new TaggedPoint { Row = 325, Column = 25, Tag = StringTable.GetString(1121651) });
            items.Add(new TaggedPoint { Row = 326, Column = 25, Tag = StringTable.GetString(1121693) });
            items.Add(new TaggedPoint { Row = 327, Column = 25, Tag = StringTable.GetString(1121703) });
            items.Add(new TaggedPoint { Row = 328, Column = 25, Tag = StringTable.GetString(1121743) });
            items.Add(new TaggedPoint { Row = 329, Column = 25, Tag = StringTable.GetString(1121749) });
            items.Add(new TaggedPoint { Row = 330, Column = 25, Tag = StringTable.GetString(1121789) });
            items.Add(new TaggedPoint { Row = 331, Column = 25, Tag = StringTable.GetString(1118725) });
            // Row 3863 is the only column 26 entry and the third one outside the running Row
            // sequence. It takes position 333, after Row 331 at 332, so each later sequential Row
            // r now sits at position r plus 2.
            items.Add(new TaggedPoint { Row = 3863, Column = 26, Tag = StringTable.GetString(1118762) });
            // Column 27 covers Rows 332 to 342, eleven entries at positions 334 to 344.
            items.Add(new TaggedPoint { Row = 332, Column = 27, Tag = StringTable.GetString(1118781) });
            items.Add(new TaggedPoint { Row = 333, Column = 27, Tag = StringTable.GetString(1118794) });
            items.Add(new TaggedPoint { Row = 334, Column = 27, Tag = StringTable.GetString(1118815) });
            items.Add(new TaggedPoint { Row = 335, Column = 27, Tag = StringTable.GetString(1118828) });
            items.Add(new TaggedPoint { Row = 336, Column = 27, Tag = StringTable.GetString(1118842) });
            // Row 337 reuses the id already given to Row 245. GetByCategory(18) and
            // GetByCategory(27) each return an entry whose Tag came from that same lookup.
            items.Add(new TaggedPoint { Row = 337, Column = 27, Tag = StringTable.GetString(1118848) });
            items.Add(new TaggedPoint { Row = 338, Column = 27, Tag = StringTable.GetString(1118879) });
            items.Add(new TaggedPoint { Row = 339, Column = 27, Tag = StringTable.GetString(1118895) });
            items.Add(new TaggedPoint { Row = 340, Column = 27, Tag = StringTable.GetString(1118885) });
            items.Add(new TaggedPoint { Row = 341, Column = 27, Tag = StringTable.GetString(1118901) });
            items.Add(new TaggedPoint { Row = 342, Column = 27, Tag = StringTable.GetString(1118915) });
            // Column 28 covers Rows 343 to 346, four entries at positions 345 to 348.
            items.Add(new TaggedPoint { Row = 343, Column = 28, Tag = StringTable.GetString(1118933) });
            items.Add(new TaggedPoint { Row = 344, Column = 28, Tag = StringTable.GetString(1118949) });
            items.Add(new TaggedPoint { Row = 345, Column = 28, Tag = StringTable.GetString(1118966) });
            items.Add(new TaggedPoint { Row = 346, Column = 28, Tag = StringTable.GetString(1118992) });
            // Column 29 covers Rows 347 to 355, nine entries at positions 349 to 357, running
            // across the separator.
            items.Add(new TaggedPoint { Row = 347, Column = 29, Tag = StringTable.GetString(1119008) });
            items.Add(new TaggedPoint { Row = 348, Column = 29, Tag = StringTable.GetString(1119049) });

            items.Add(new TaggedPoint { Row = 349, Column = 29, Tag = StringTable.GetString(1142728) });
            items.Add(new TaggedPoint { Row = 350, Column = 29, Tag = StringTable.GetString(1142737) });
            items.Add(new TaggedPoint { Row = 351, Column = 29, Tag = StringTable.GetString(1142759) });
            items.Add(new TaggedPoint { Row = 352, Column = 29, Tag = StringTable.GetString(1142781) });
            items.Add(new TaggedPoint { Row = 353, Column = 29, Tag = StringTable.GetString(1141762) });
            items.Add(new TaggedPoint { Row = 354, Column = 29, Tag = StringTable.GetString(1141807) });
            items.Add(new TaggedPoint { Row = 355, Column = 29, Tag = StringTable.GetString(1141832) });
            // Column 30 covers Rows 356 to 358, three entries at positions 358 to 360.
            items.Add(new TaggedPoint { Row = 356, Column = 30, Tag = StringTable.GetString(1141854) });
            items.Add(new TaggedPoint { Row = 357, Column = 30, Tag = StringTable.GetString(1141846) });
            items.Add(new TaggedPoint { Row = 358, Column = 30, Tag = StringTable.GetString(1141869) });
            // Column 31 covers Rows 359 to 385, 27 entries at positions 361 to 387, crossing the
            // separator. The ids switch range there too, with Column unchanged.
            items.Add(new TaggedPoint { Row = 359, Column = 31, Tag = StringTable.GetString(1141882) });
            items.Add(new TaggedPoint { Row = 360, Column = 31, Tag = StringTable.GetString(1141912) });
            items.Add(new TaggedPoint { Row = 361, Column = 31, Tag = StringTable.GetString(1141928) });
            items.Add(new TaggedPoint { Row = 362, Column = 31, Tag = StringTable.GetString(1141951) });
            items.Add(new TaggedPoint { Row = 363, Column = 31, Tag = StringTable.GetString(1141953) });
            items.Add(new TaggedPoint { Row = 364, Column = 31, Tag = StringTable.GetString(1141982) });
            items.Add(new TaggedPoint { Row = 365, Column = 31, Tag = StringTable.GetString(1141987) });
            items.Add(new TaggedPoint { Row = 366, Column = 31, Tag = StringTable.GetString(1142003) });
            items.Add(new TaggedPoint { Row = 367, Column = 31, Tag = StringTable.GetString(1142019) });
            items.Add(new TaggedPoint { Row = 368, Column = 31, Tag = StringTable.GetString(1142037) });
            items.Add(new TaggedPoint { Row = 369, Column = 31, Tag = StringTable.GetString(1142055) });
            items.Add(new TaggedPoint { Row = 370, Column = 31, Tag = StringTable.GetString(1142091) });
            items.Add(new TaggedPoint { Row = 371, Column = 31, Tag = StringTable.GetString(1142098) });
            items.Add(new TaggedPoint { Row = 372, Column = 31, Tag = StringTable.GetString(1142142) });
            items.Add(new TaggedPoint { Row = 373, Column = 31, Tag = StringTable.GetString(1142159) });
            items.Add(new TaggedPoint { Row = 374, Column = 31, Tag = StringTable.GetString(1142174) });
            items.Add(new TaggedPoint { Row = 375, Column = 31, Tag = StringTable.GetString(1142183) });

            items.Add(new TaggedPoint { Row = 376, Column = 31, Tag = StringTable.GetString(1119582) });
            items.Add(new TaggedPoint { Row = 377, Column = 31, Tag = StringTable.GetString(1119588) });
            items.Add(new TaggedPoint { Row = 378, Column = 31, Tag = StringTable.GetString(1119604) });
            items.Add(new TaggedPoint { Row = 379, Column = 31, Tag = StringTable.GetString(1119623) });
            items.Add(new TaggedPoint { Row = 380, Column = 31, Tag = StringTable.GetString(1119662) });
            items.Add(new TaggedPoint { Row = 381, Column = 31, Tag = StringTable.GetString(1119678) });
            items.Add(new TaggedPoint { Row = 382, Column = 31, Tag = StringTable.GetString(1119682) });
            items.Add(new TaggedPoint { Row = 383, Column = 31, Tag = StringTable.GetString(1119700) });
            items.Add(new TaggedPoint { Row = 384, Column = 31, Tag = StringTable.GetString(1119737) });
            items.Add(new TaggedPoint { Row = 385, Column = 31, Tag = StringTable.GetString(1119734) });
            // Column 32 covers Rows 386 to 406, 21 entries at positions 388 to 408. The last four
            // come after the separator, with ids from another range.
            items.Add(new TaggedPoint { Row = 386, Column = 32, Tag = StringTable.GetString(1141275) });
            items.Add(new TaggedPoint { Row = 387, Column = 32, Tag = StringTable.GetString(1141309) });
            items.Add(new TaggedPoint { Row = 388, Column = 32, Tag = StringTable.GetString(1141312) });
            items.Add(new TaggedPoint { Row = 389, Column = 32, Tag = StringTable.GetString(1141332) });
            items.Add(new TaggedPoint { Row = 390, Column = 32, Tag = StringTable.GetString(1141373) });
            items.Add(new TaggedPoint { Row = 391, Column = 32, Tag = StringTable.GetString(1141397) });
            items.Add(new TaggedPoint { Row = 392, Column = 32, Tag = StringTable.GetString(1141437) });
            items.Add(new TaggedPoint { Row = 393, Column = 32, Tag = StringTable.GetString(1141454) });
            items.Add(new TaggedPoint { Row = 394, Column = 32, Tag = StringTable.GetString(1141463) });
            items.Add(new TaggedPoint { Row = 395, Column = 32, Tag = StringTable.GetString(1141498) });
            items.Add(new TaggedPoint { Row = 396, Column = 32, Tag = StringTable.GetString(1141519) });
            items.Add(new TaggedPoint { Row = 397, Column = 32, Tag = StringTable.GetString(1141535) });
            items.Add(new TaggedPoint { Row = 398, Column = 32, Tag = StringTable.GetString(1141536) });
            items.Add(new TaggedPoint { Row = 399, Column = 32, Tag = StringTable.GetString(1141576) });
            items.Add(new TaggedPoint { Row = 400, Column = 32, Tag = StringTable.GetString(1141586) });
            items.Add(new TaggedPoint { Row = 401, Column = 32, Tag = StringTable.GetString(1141630) });
            items.Add(new TaggedPoint { Row = 402, Column = 32, Tag = StringTable.GetString(1141637) });

            items.Add(new TaggedPoint { Row = 403, Column = 32, Tag = StringTable.GetString(1119058) });
            items.Add(new TaggedPoint { Row = 404, Column = 32, Tag = StringTable.GetString(1119075) });
            items.Add(new TaggedPoint { Row = 405, Column = 32, Tag = StringTable.GetString(1119095) });
            items.Add(new TaggedPoint { Row = 406, Column = 32, Tag = StringTable.GetString(1119111) });
            // Column 33 covers Rows 407 to 426, 20 entries at positions 409 to 428.
            items.Add(new TaggedPoint { Row = 407, Column = 33, Tag = StringTable.GetString(1119162) });
            items.Add(new TaggedPoint { Row = 408, Column = 33, Tag = StringTable.GetString(1119183) });
            items.Add(new TaggedPoint { Row = 409, Column = 33, Tag = StringTable.GetString(1119185) });
            items.Add(new TaggedPoint { Row = 410, Column = 33, Tag = StringTable.GetString(1119214) });
            items.Add(new TaggedPoint { Row = 411, Column = 33, Tag = StringTable.GetString(1119216) });
            items.Add(new TaggedPoint { Row = 412, Column = 33, Tag = StringTable.GetString(1118215) });
            items.Add(new TaggedPoint { Row = 413, Column = 33, Tag = StringTable.GetString(1118226) });
            items.Add(new TaggedPoint { Row = 414, Column = 33, Tag = StringTable.GetString(1118247) });
            items.Add(new TaggedPoint { Row = 415, Column = 33, Tag = StringTable.GetString(1118262) });
            items.Add(new TaggedPoint { Row = 416, Column = 33, Tag = StringTable.GetString(1118285) });
            items.Add(new TaggedPoint { Row = 417, Column = 33, Tag = StringTable.GetString(1118288) });
            items.Add(new TaggedPoint { Row = 418, Column = 33, Tag = StringTable.GetString(1118306) });
            items.Add(new TaggedPoint { Row = 419, Column = 33, Tag = StringTable.GetString(1118325) });
            items.Add(new TaggedPoint { Row = 420, Column = 33, Tag = StringTable.GetString(1118340) });
            items.Add(new TaggedPoint { Row = 421, Column = 33, Tag = StringTable.GetString(1118377) });
            items.Add(new TaggedPoint { Row = 422, Column = 33, Tag = StringTable.GetString(1118397) });
            items.Add(new TaggedPoint { Row = 423, Column = 33, Tag = StringTable.GetString(1118415) });
            items.Add(new TaggedPoint { Row = 424, Column = 33, Tag = StringTable.GetString(1118430) });
            items.Add(new TaggedPoint { Row = 425, Column = 33, Tag = StringTable.GetString(1118456) });
            items.Add(new TaggedPoint { Row = 426, Column = 33, Tag = StringTable.GetString(1118463) });
            // Column 34 has only Row 427, at position 429.
            items.Add(new TaggedPoint { Row = 427, Column = 34, Tag = StringTable.GetString(1118476) });
            // Column 35 covers Rows 428 to 436, nine entries at positions 430 to 438. Seven of
            // them come after the separator.
            items.Add(new TaggedPoint { Row = 428, Column = 35, Tag = StringTable.GetString(1118480) });
            items.Add(new TaggedPoint { Row = 429, Column = 35, Tag = StringTable.GetString(1118498) });

            items.Add(new TaggedPoint { Row = 430, Column = 35, Tag = StringTable.GetString(1140615) });
            items.Add(new TaggedPoint { Row = 431, Column = 35, Tag = StringTable.GetString(1140651) });
            items.Add(new TaggedPoint { Row = 432, Column = 35, Tag = StringTable.GetString(1140671) });
            items.Add(new TaggedPoint { Row = 433, Column = 35, Tag = StringTable.GetString(1140686) });
            items.Add(new TaggedPoint { Row = 434, Column = 35, Tag = StringTable.GetString(1140688) });
            items.Add(new TaggedPoint { Row = 435, Column = 35, Tag = StringTable.GetString(1140709) });
            items.Add(new TaggedPoint { Row = 436, Column = 35, Tag = StringTable.GetString(1140725) });
            // Column 36 covers Rows 437 to 443, seven entries at positions 439 to 445.
            items.Add(new TaggedPoint { Row = 437, Column = 36, Tag = StringTable.GetString(1139716) });
            items.Add(new TaggedPoint { Row = 438, Column = 36, Tag = StringTable.GetString(1139757) });
            items.Add(new TaggedPoint { Row = 439, Column = 36, Tag = StringTable.GetString(1139765) });
            items.Add(new TaggedPoint { Row = 440, Column = 36, Tag = StringTable.GetString(1139782) });
            items.Add(new TaggedPoint { Row = 441, Column = 36, Tag = StringTable.GetString(1139794) });
            items.Add(new TaggedPoint { Row = 442, Column = 36, Tag = StringTable.GetString(1139834) });
            items.Add(new TaggedPoint { Row = 443, Column = 36, Tag = StringTable.GetString(1139843) });
            // Column 37 covers Rows 444 to 449, six entries at positions 446 to 451.
            items.Add(new TaggedPoint { Row = 444, Column = 37, Tag = StringTable.GetString(1139862) });
            items.Add(new TaggedPoint { Row = 445, Column = 37, Tag = StringTable.GetString(1139878) });
            items.Add(new TaggedPoint { Row = 446, Column = 37, Tag = StringTable.GetString(1139917) });
            items.Add(new TaggedPoint { Row = 447, Column = 37, Tag = StringTable.GetString(1139920) });
            items.Add(new TaggedPoint { Row = 448, Column = 37, Tag = StringTable.GetString(1139939) });
            items.Add(new TaggedPoint { Row = 449, Column = 37, Tag = StringTable.GetString(1139953) });
            // Column 38 covers Rows 450 to 462, 13 entries at positions 452 to 464, crossing the
            // separator.
            items.Add(new TaggedPoint { Row = 450, Column = 38, Tag = StringTable.GetString(1139969) });
            items.Add(new TaggedPoint { Row = 451, Column = 38, Tag = StringTable.GetString(1139993) });
            items.Add(new TaggedPoint { Row = 452, Column = 38, Tag = StringTable.GetString(1140008) });
            items.Add(new TaggedPoint { Row = 453, Column = 38, Tag = StringTable.GetString(1140003) });
            items.Add(new TaggedPoint { Row = 454, Column = 38, Tag = StringTable.GetString(1140017) });
            items.Add(new TaggedPoint { Row = 455, Column = 38, Tag = StringTable.GetString(1140039) });
            items.Add(new TaggedPoint { Row = 456, Column = 38, Tag = StringTable.GetString(1140051) });

            items.Add(new TaggedPoint { Row = 457, Column = 38, Tag = StringTable.GetString(1120417) });
            items.Add(new TaggedPoint { Row = 458, Column = 38, Tag = StringTable.GetString(1121890) });
            items.Add(new TaggedPoint { Row = 459, Column = 38, Tag = StringTable.GetString(1121929) });
            items.Add(new TaggedPoint { Row = 460, Column = 38, Tag = StringTable.GetString(1120564) });
            items.Add(new TaggedPoint { Row = 461, Column = 38, Tag = StringTable.GetString(1120579) });
            items.Add(new TaggedPoint { Row = 462, Column = 38, Tag = StringTable.GetString(1120728) });
            // Row 3871 is the only column 39 entry and the fourth out-of-sequence Row. It takes
            // position 465, after Row 462 at 464, so each later sequential Row r moves to position
            // r plus 3.
            items.Add(new TaggedPoint { Row = 3871, Column = 39, Tag = StringTable.GetString(1120738) });
            // Column 40 covers Rows 463 to 473, eleven entries at positions 466 to 476.
            items.Add(new TaggedPoint { Row = 463, Column = 40, Tag = StringTable.GetString(1120541) });
            items.Add(new TaggedPoint { Row = 464, Column = 40, Tag = StringTable.GetString(1120544) });
            items.Add(new TaggedPoint { Row = 465, Column = 40, Tag = StringTable.GetString(1120601) });
            items.Add(new TaggedPoint { Row = 466, Column = 40, Tag = StringTable.GetString(1120623) });
            items.Add(new TaggedPoint { Row = 467, Column = 40, Tag = StringTable.GetString(1121850) });
            items.Add(new TaggedPoint { Row = 468, Column = 40, Tag = StringTable.GetString(1121863) });
            items.Add(new TaggedPoint { Row = 469, Column = 40, Tag = StringTable.GetString(1120627) });
            items.Add(new TaggedPoint { Row = 470, Column = 40, Tag = StringTable.GetString(1120644) });
            items.Add(new TaggedPoint { Row = 471, Column = 40, Tag = StringTable.GetString(1120485) });
            items.Add(new TaggedPoint { Row = 472, Column = 40, Tag = StringTable.GetString(1120503) });
            items.Add(new TaggedPoint { Row = 473, Column = 40, Tag = StringTable.GetString(1121975) });
            // Column 41 covers Rows 474 to 490, 17 entries at positions 477 to 493, spanning the
            // separator.
            items.Add(new TaggedPoint { Row = 474, Column = 41, Tag = StringTable.GetString(1122010) });
            items.Add(new TaggedPoint { Row = 475, Column = 41, Tag = StringTable.GetString(1120684) });
            items.Add(new TaggedPoint { Row = 476, Column = 41, Tag = StringTable.GetString(1120693) });
            items.Add(new TaggedPoint { Row = 477, Column = 41, Tag = StringTable.GetString(1121934) });
            items.Add(new TaggedPoint { Row = 478, Column = 41, Tag = StringTable.GetString(1121960) });
            items.Add(new TaggedPoint { Row = 479, Column = 41, Tag = StringTable.GetString(1120762) });
            items.Add(new TaggedPoint { Row = 480, Column = 41, Tag = StringTable.GetString(1121817) });
            items.Add(new TaggedPoint { Row = 481, Column = 41, Tag = StringTable.GetString(1120441) });
            items.Add(new TaggedPoint { Row = 482, Column = 41, Tag = StringTable.GetString(1120454) });

            items.Add(new TaggedPoint { Row = 483, Column = 41, Tag = StringTable.GetString(1142210) });
            items.Add(new TaggedPoint { Row = 484, Column = 41, Tag = StringTable.GetString(1142251) });
            items.Add(new TaggedPoint { Row = 485, Column = 41, Tag = StringTable.GetString(1139208) });
            items.Add(new TaggedPoint { Row = 486, Column = 41, Tag = StringTable.GetString(1139222) });
            items.Add(new TaggedPoint { Row = 487, Column = 41, Tag = StringTable.GetString(1139262) });
            items.Add(new TaggedPoint { Row = 488, Column = 41, Tag = StringTable.GetString(1139268) });
            items.Add(new TaggedPoint { Row = 489, Column = 41, Tag = StringTable.GetString(1139301) });
            items.Add(new TaggedPoint { Row = 490, Column = 41, Tag = StringTable.GetString(1139331) });
            // Column 42 covers Rows 491 to 502, twelve entries at positions 494 to 505.
            items.Add(new TaggedPoint { Row = 491, Column = 42, Tag = StringTable.GetString(1139349) });
            items.Add(new TaggedPoint { Row = 492, Column = 42, Tag = StringTable.GetString(1139385) });
            items.Add(new TaggedPoint { Row = 493, Column = 42, Tag = StringTable.GetString(1139382) });
            items.Add(new TaggedPoint { Row = 494, Column = 42, Tag = StringTable.GetString(1139418) });
            items.Add(new TaggedPoint { Row = 495, Column = 42, Tag = StringTable.GetString(1139434) });
            items.Add(new TaggedPoint { Row = 496, Column = 42, Tag = StringTable.GetString(1139440) });
            items.Add(new TaggedPoint { Row = 497, Column = 42, Tag = StringTable.GetString(1139462) });
            items.Add(new TaggedPoint { Row = 498, Column = 42, Tag = StringTable.GetString(1139496) });
            items.Add(new TaggedPoint { Row = 499, Column = 42, Tag = StringTable.GetString(1139519) });
            items.Add(new TaggedPoint { Row = 500, Column = 42, Tag = StringTable.GetString(1139522) });
            items.Add(new TaggedPoint { Row = 501, Column = 42, Tag = StringTable.GetString(1139563) });
            items.Add(new TaggedPoint { Row = 502, Column = 42, Tag = StringTable.GetString(1139572) });
            // Column 43 covers Rows 503 to 528, 26 entries at positions 506 to 531, continuing
            // past the separator.
            items.Add(new TaggedPoint { Row = 503, Column = 43, Tag = StringTable.GetString(1139587) });
            items.Add(new TaggedPoint { Row = 504, Column = 43, Tag = StringTable.GetString(1139601) });
            items.Add(new TaggedPoint { Row = 505, Column = 43, Tag = StringTable.GetString(1139626) });
            items.Add(new TaggedPoint { Row = 506, Column = 43, Tag = StringTable.GetString(1139643) });
            items.Add(new TaggedPoint { Row = 507, Column = 43, Tag = StringTable.GetString(1139658) });
            items.Add(new TaggedPoint { Row = 508, Column = 43, Tag = StringTable.GetString(1139655) });
            items.Add(new TaggedPoint { Row = 509, Column = 43, Tag = StringTable.GetString(1139668) });

            items.Add(new TaggedPoint { Row = 510, Column = 43, Tag = StringTable.GetString(1143454) });
            items.Add(new TaggedPoint { Row = 511, Column = 43, Tag = StringTable.GetString(1143457) });
            items.Add(new TaggedPoint { Row = 512, Column = 43, Tag = StringTable.GetString(1143487) });
            items.Add(new TaggedPoint { Row = 513, Column = 43, Tag = StringTable.GetString(1143491) });
            items.Add(new TaggedPoint { Row = 514, Column = 43, Tag = StringTable.GetString(1143509) });
            items.Add(new TaggedPoint { Row = 515, Column = 43, Tag = StringTable.GetString(1143525) });
            items.Add(new TaggedPoint { Row = 516, Column = 43, Tag = StringTable.GetString(1143540) });
            items.Add(new TaggedPoint { Row = 517, Column = 43, Tag = StringTable.GetString(1143576) });
            items.Add(new TaggedPoint { Row = 518, Column = 43, Tag = StringTable.GetString(1143574) });
            items.Add(new TaggedPoint { Row = 519, Column = 43, Tag = StringTable.GetString(1143591) });
            items.Add(new TaggedPoint { Row = 520, Column = 43, Tag = StringTable.GetString(1143625) });
            items.Add(new TaggedPoint { Row = 521, Column = 43, Tag = StringTable.GetString(1143623) });
            items.Add(new TaggedPoint { Row = 522, Column = 43, Tag = StringTable.GetString(1143638) });
            items.Add(new TaggedPoint { Row = 523, Column = 43, Tag = StringTable.GetString(1143675) });
            items.Add(new TaggedPoint { Row = 524, Column = 43, Tag = StringTable.GetString(1143671) });
            items.Add(new TaggedPoint { Row = 525, Column = 43, Tag = StringTable.GetString(1143680) });
            items.Add(new TaggedPoint { Row = 526, Column = 43, Tag = StringTable.GetString(1143720) });
            items.Add(new TaggedPoint { Row = 527, Column = 43, Tag = StringTable.GetString(1143734) });
            items.Add(new TaggedPoint { Row = 528, Column = 43, Tag = StringTable.GetString(1143765) });
            // Column 44 covers Rows 529 to 547, 19 entries at positions 532 to 550, crossing the
            // separator.
            items.Add(new TaggedPoint { Row = 529, Column = 44, Tag = StringTable.GetString(1143779) });
            items.Add(new TaggedPoint { Row = 530, Column = 44, Tag = StringTable.GetString(1143796) });
            items.Add(new TaggedPoint { Row = 531, Column = 44, Tag = StringTable.GetString(1142808) });
            items.Add(new TaggedPoint { Row = 532, Column = 44, Tag = StringTable.GetString(1142828) });
            items.Add(new TaggedPoint { Row = 533, Column = 44, Tag = StringTable.GetString(1142839) });
            items.Add(new TaggedPoint { Row = 534, Column = 44, Tag = StringTable.GetString(1142872) });
            items.Add(new TaggedPoint { Row = 535, Column = 44, Tag = StringTable.GetString(1142905) });
            items.Add(new TaggedPoint { Row = 536, Column = 44, Tag = StringTable.GetString(1142927) });

            items.Add(new TaggedPoint { Row = 537, Column = 44, Tag = StringTable.GetString(1141066) });
            items.Add(new TaggedPoint { Row = 538, Column = 44, Tag = StringTable.GetString(1141082) });
            items.Add(new TaggedPoint { Row = 539, Column = 44, Tag = StringTable.GetString(1141101) });
            items.Add(new TaggedPoint { Row = 540, Column = 44, Tag = StringTable.GetString(1141109) });
            items.Add(new TaggedPoint { Row = 541, Column = 44, Tag = StringTable.GetString(1141144) });
            items.Add(new TaggedPoint { Row = 542, Column = 44, Tag = StringTable.GetString(1141165) });
            items.Add(new TaggedPoint { Row = 543, Column = 44, Tag = StringTable.GetString(1141171) });
            items.Add(new TaggedPoint { Row = 544, Column = 44, Tag = StringTable.GetString(1141188) });
            items.Add(new TaggedPoint { Row = 545, Column = 44, Tag = StringTable.GetString(1141227) });
            items.Add(new TaggedPoint { Row = 546, Column = 44, Tag = StringTable.GetString(1141233) });
            items.Add(new TaggedPoint { Row = 547, Column = 44, Tag = StringTable.GetString(1142297) });
            // Row 3850 is the last out-of-sequence entry and the only one in column 45. It takes
            // position 551, after Row 547 at 550, so each remaining sequential Row r sits at
            // position r plus 4. Row 643 therefore lands at 647, the final slot of the 648-entry
            // list.
            items.Add(new TaggedPoint { Row = 3850, Column = 45, Tag = StringTable.GetString(1142312) });
            // Column 46 covers Rows 548 to 562, 15 entries at positions 552 to 566.
            items.Add(new TaggedPoint { Row = 548, Column = 46, Tag = StringTable.GetString(1142311) });
            items.Add(new TaggedPoint { Row = 549, Column = 46, Tag = StringTable.GetString(1142346) });
            items.Add(new TaggedPoint { Row = 550, Column = 46, Tag = StringTable.GetString(1142367) });
            items.Add(new TaggedPoint { Row = 551, Column = 46, Tag = StringTable.GetString(1142398) });
            items.Add(new TaggedPoint { Row = 552, Column = 46, Tag = StringTable.GetString(1142401) });
            items.Add(new TaggedPoint { Row = 553, Column = 46, Tag = StringTable.GetString(1142421) });
            items.Add(new TaggedPoint { Row = 554, Column = 46, Tag = StringTable.GetString(1142468) });
            items.Add(new TaggedPoint { Row = 555, Column = 46, Tag = StringTable.GetString(1142505) });
            items.Add(new TaggedPoint { Row = 556, Column = 46, Tag = StringTable.GetString(1142523) });
            items.Add(new TaggedPoint { Row = 557, Column = 46, Tag = StringTable.GetString(1142541) });
            items.Add(new TaggedPoint { Row = 558, Column = 46, Tag = StringTable.GetString(1142546) });
            items.Add(new TaggedPoint { Row = 559, Column = 46, Tag = StringTable.GetString(1142584) });
            items.Add(new TaggedPoint { Row = 560, Column = 46, Tag = StringTable.GetString(1142635) });
            items.Add(new TaggedPoint { Row = 561, Column = 46, Tag = StringTable.GetString(1142680) });
            items.Add(new TaggedPoint { Row = 562, Column = 46, Tag = StringTable.GetString(1142695) });

            // Column 47 covers Rows 563 to 572, ten entries at positions 567 to 576.
            items.Add(new TaggedPoint { Row = 563, Column = 47, Tag = StringTable.GetString(1145168) });
            items.Add(new TaggedPoint { Row = 564, Column = 47, Tag = StringTable.GetString(1145188) });
            items.Add(new TaggedPoint { Row = 565, Column = 47, Tag = StringTable.GetString(1145205) });
            items.Add(new TaggedPoint { Row = 566, Column = 47, Tag = StringTable.GetString(1145219) });
            items.Add(new TaggedPoint { Row = 567, Column = 47, Tag = StringTable.GetString(1145239) });
            items.Add(new TaggedPoint { Row = 568, Column = 47, Tag = StringTable.GetString(1145252) });
            items.Add(new TaggedPoint { Row = 569, Column = 47, Tag = StringTable.GetString(1145270) });
            items.Add(new TaggedPoint { Row = 570, Column = 47, Tag = StringTable.GetString(1145307) });
            items.Add(new TaggedPoint { Row = 571, Column = 47, Tag = StringTable.GetString(1145321) });
            items.Add(new TaggedPoint { Row = 572, Column = 47, Tag = StringTable.GetString(1145337) });
            // Column 48 covers Rows 573 to 603, 31 entries at positions 577 to 607, spanning the
            // separator.
            items.Add(new TaggedPoint { Row = 573, Column = 48, Tag = StringTable.GetString(1146379) });
            items.Add(new TaggedPoint { Row = 574, Column = 48, Tag = StringTable.GetString(1146387) });
            items.Add(new TaggedPoint { Row = 575, Column = 48, Tag = StringTable.GetString(1146401) });
            items.Add(new TaggedPoint { Row = 576, Column = 48, Tag = StringTable.GetString(1146422) });
            items.Add(new TaggedPoint { Row = 577, Column = 48, Tag = StringTable.GetString(1146439) });
            items.Add(new TaggedPoint { Row = 578, Column = 48, Tag = StringTable.GetString(1146460) });
            items.Add(new TaggedPoint { Row = 579, Column = 48, Tag = StringTable.GetString(1146472) });
            items.Add(new TaggedPoint { Row = 580, Column = 48, Tag = StringTable.GetString(1146470) });
            items.Add(new TaggedPoint { Row = 581, Column = 48, Tag = StringTable.GetString(1146485) });
            items.Add(new TaggedPoint { Row = 582, Column = 48, Tag = StringTable.GetString(1146496) });
            items.Add(new TaggedPoint { Row = 583, Column = 48, Tag = StringTable.GetString(1146513) });
            items.Add(new TaggedPoint { Row = 584, Column = 48, Tag = StringTable.GetString(1146543) });
            items.Add(new TaggedPoint { Row = 585, Column = 48, Tag = StringTable.GetString(1146549) });
            items.Add(new TaggedPoint { Row = 586, Column = 48, Tag = StringTable.GetString(1146563) });
            items.Add(new TaggedPoint { Row = 587, Column = 48, Tag = StringTable.GetString(1146577) });
            items.Add(new TaggedPoint { Row = 588, Column = 48, Tag = StringTable.GetString(1146583) });
            items.Add(new TaggedPoint { Row = 589, Column = 48, Tag = StringTable.GetString(1146605) });

            items.Add(new TaggedPoint { Row = 590, Column = 48, Tag = StringTable.GetString(1146617) });
            items.Add(new TaggedPoint { Row = 591, Column = 48, Tag = StringTable.GetString(1146613) });
            items.Add(new TaggedPoint { Row = 592, Column = 48, Tag = StringTable.GetString(1146634) });
            items.Add(new TaggedPoint { Row = 593, Column = 48, Tag = StringTable.GetString(1146648) });
            items.Add(new TaggedPoint { Row = 594, Column = 48, Tag = StringTable.GetString(1146659) });
            items.Add(new TaggedPoint { Row = 595, Column = 48, Tag = StringTable.GetString(1146675) });
            items.Add(new TaggedPoint { Row = 596, Column = 48, Tag = StringTable.GetString(1146703) });
            items.Add(new TaggedPoint { Row = 597, Column = 48, Tag = StringTable.GetString(1146692) });
            items.Add(new TaggedPoint { Row = 598, Column = 48, Tag = StringTable.GetString(1146706) });
            items.Add(new TaggedPoint { Row = 599, Column = 48, Tag = StringTable.GetString(1146734) });
            items.Add(new TaggedPoint { Row = 600, Column = 48, Tag = StringTable.GetString(1146751) });
            items.Add(new TaggedPoint { Row = 601, Column = 48, Tag = StringTable.GetString(1146742) });
            items.Add(new TaggedPoint { Row = 602, Column = 48, Tag = StringTable.GetString(1146754) });
            items.Add(new TaggedPoint { Row = 603, Column = 48, Tag = StringTable.GetString(1146775) });
            // Column 49 covers Rows 604 to 636, 33 entries at positions 608 to 640, the third
            // largest group. Its ids change range twice, at Row 608 and at Row 617.
            items.Add(new TaggedPoint { Row = 604, Column = 49, Tag = StringTable.GetString(1146787) });
            items.Add(new TaggedPoint { Row = 605, Column = 49, Tag = StringTable.GetString(1146826) });
            items.Add(new TaggedPoint { Row = 606, Column = 49, Tag = StringTable.GetString(1146834) });
            items.Add(new TaggedPoint { Row = 607, Column = 49, Tag = StringTable.GetString(1146869) });
            items.Add(new TaggedPoint { Row = 608, Column = 49, Tag = StringTable.GetString(1145882) });
            items.Add(new TaggedPoint { Row = 609, Column = 49, Tag = StringTable.GetString(1145888) });
            items.Add(new TaggedPoint { Row = 610, Column = 49, Tag = StringTable.GetString(1145930) });
            items.Add(new TaggedPoint { Row = 611, Column = 49, Tag = StringTable.GetString(1145973) });
            items.Add(new TaggedPoint { Row = 612, Column = 49, Tag = StringTable.GetString(1146015) });
            items.Add(new TaggedPoint { Row = 613, Column = 49, Tag = StringTable.GetString(1146022) });
            items.Add(new TaggedPoint { Row = 614, Column = 49, Tag = StringTable.GetString(1146048) });
            items.Add(new TaggedPoint { Row = 615, Column = 49, Tag = StringTable.GetString(1146085) });
            items.Add(new TaggedPoint { Row = 616, Column = 49, Tag = StringTable.GetString(1146122) });

            items.Add(new TaggedPoint { Row = 617, Column = 49, Tag = StringTable.GetString(1122018) });
            items.Add(new TaggedPoint { Row = 618, Column = 49, Tag = StringTable.GetString(1122063) });
            items.Add(new TaggedPoint { Row = 619, Column = 49, Tag = StringTable.GetString(1122088) });
            items.Add(new TaggedPoint { Row = 620, Column = 49, Tag = StringTable.GetString(1122097) });
            items.Add(new TaggedPoint { Row = 621, Column = 49, Tag = StringTable.GetString(1122139) });
            items.Add(new TaggedPoint { Row = 622, Column = 49, Tag = StringTable.GetString(1122146) });
            items.Add(new TaggedPoint { Row = 623, Column = 49, Tag = StringTable.GetString(1122161) });
            items.Add(new TaggedPoint { Row = 624, Column = 49, Tag = StringTable.GetString(1122201) });
            items.Add(new TaggedPoint { Row = 625, Column = 49, Tag = StringTable.GetString(1122222) });
            items.Add(new TaggedPoint { Row = 626, Column = 49, Tag = StringTable.GetString(1122231) });
            items.Add(new TaggedPoint { Row = 627, Column = 49, Tag = StringTable.GetString(1122268) });
            items.Add(new TaggedPoint { Row = 628, Column = 49, Tag = StringTable.GetString(1122279) });
            items.Add(new TaggedPoint { Row = 629, Column = 49, Tag = StringTable.GetString(1121294) });
            items.Add(new TaggedPoint { Row = 630, Column = 49, Tag = StringTable.GetString(1121303) });
            items.Add(new TaggedPoint { Row = 631, Column = 49, Tag = StringTable.GetString(1121340) });
            items.Add(new TaggedPoint { Row = 632, Column = 49, Tag = StringTable.GetString(1121348) });
            items.Add(new TaggedPoint { Row = 633, Column = 49, Tag = StringTable.GetString(1121360) });
            items.Add(new TaggedPoint { Row = 634, Column = 49, Tag = StringTable.GetString(1121386) });
            items.Add(new TaggedPoint { Row = 635, Column = 49, Tag = StringTable.GetString(1121395) });
            items.Add(new TaggedPoint { Row = 636, Column = 49, Tag = StringTable.GetString(1121437) });
            // Column 50 is the highest Column value added; it holds Rows 637 to 643, seven entries
            // at positions 641 to 647. When the last of these Adds returns, the field holds the
            // full list and GetByCategory goes on to filter it. A request for 51 or above finds no
            // match.
            items.Add(new TaggedPoint { Row = 637, Column = 50, Tag = StringTable.GetString(1121447) });
            items.Add(new TaggedPoint { Row = 638, Column = 50, Tag = StringTable.GetString(1121485) });
            items.Add(new TaggedPoint { Row = 639, Column = 50, Tag = StringTable.GetString(1121493) });
            items.Add(new TaggedPoint { Row = 640, Column = 50, Tag = StringTable.GetString(1121510) });
            items.Add(new TaggedPoint { Row = 641, Column = 50, Tag = StringTable.GetString(1121549) });
            items.Add(new TaggedPoint { Row = 642, Column = 50, Tag = StringTable.GetString(1121557) });
            items.Add(new TaggedPoint { Row = 643, Column = 50, Tag = StringTable.GetString(1121592) });
        }
    }
}
