/*
 * Builds a fixed, in-memory catalogue of 574 TaggedPoint entries and answers queries that pick out
 * the entries whose Column matches a given number. The static field items starts out null. The
 * first FilterByCategory call fills it through PopulateItems, and later calls reuse the same list.
 * PopulateItems can also be called directly at any time, which swaps in a freshly built list and
 * fetches every tag again from StringTable. Each entry pairs a Row number with a Column group
 * number (51 through 100) and a Tag taken from StringTable.GetString. Entries are grouped by
 * Column, and the groups are added in ascending order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace App
{
    public class ItemTable
    {
        /// <summary>
        /// Shared by every caller because it is static, so one population serves the whole program.
        /// It stays null until PopulateItems runs, and FilterByCategory relies on that null to
        /// decide whether to build it. After population it holds 574 entries in insertion order,
        /// and nothing in this class removes or edits entries afterwards.
        /// </summary>
        private static List<TaggedPoint> items;

        /// <summary>
        /// Returns the entries whose Column equals category, in the same order they were added by
        /// PopulateItems. For example, FilterByCategory(70) returns 9 entries with Rows 925, 926,
        /// 927, 928, 929, 3833, 3834, 3855 and 3856. A number with no entries, such as 50 or 101,
        /// gives an empty list rather than null. Each call scans all 574 entries, so repeated
        /// lookups of the same category redo the whole scan.
        /// </summary>
        public static List<TaggedPoint> FilterByCategory(int category)
        {
            // Lazy initialisation: the catalogue is built on the first query only. Once items is
            // non-null, even if populated by a direct PopulateItems call, this check is skipped
            // and the existing list is used as is.
            if (items == null)
            {
                PopulateItems();
            }

            // ToList copies the matches into a new List on every call. Adding to or removing from
            // the returned list therefore leaves items itself unchanged. Where keeps source order,
            // so results follow the order of the Add calls below rather than being sorted by Row.
            return items.Where(item => item.Column == category).ToList();
        }

        /// <summary>
        /// Rebuilds the whole catalogue from scratch. It makes one StringTable.GetString call per
        /// entry, 574 in all, so each tag reflects what StringTable returns at population time, not
        /// at query time. Calling it again discards the previous list and fetches every tag anew.
        /// </summary>
        public static void PopulateItems()
        {
            // items is assigned the new empty list before any entry is added. If a GetString call
            // below throws, items is left pointing at a partly filled list. Because that list is
            // non-null, FilterByCategory will not call PopulateItems again on its own.
            items = new List<TaggedPoint>();

            // Column 51 group: 15 entries with Rows 644 to 658 in order, so FilterByCategory(51)
            // returns exactly these 15. Rows run upward by one through the main sequence from here
            // to Row 1099, apart from a few entries with Rows above 3800 slotted into their Column
            // groups.
            items.Add(new TaggedPoint { Row = 644, Column = 51, Tag = StringTable.GetString(1159851) });
            items.Add(new TaggedPoint { Row = 645, Column = 51, Tag = StringTable.GetString(1159327) });
            items.Add(new TaggedPoint { Row = 646, Column = 51, Tag = StringTable.GetString(1159357) });
            items.Add(new TaggedPoint { Row = 647, Column = 51, Tag = StringTable.GetString(1160037) });
            items.Add(new TaggedPoint { Row = 648, Column = 51, Tag = StringTable.GetString(1160078) });
            items.Add(new TaggedPoint { Row = 649, Column = 51, Tag = StringTable.GetString(1160084) });
            items.Add(new TaggedPoint { Row = 650, Column = 51, Tag = StringTable.GetString(1160110) });
            items.Add(new TaggedPoint { Row = 651, Column = 51, Tag = StringTable.GetString(1159206) });
            items.Add(new TaggedPoint { Row = 652, Column = 51, Tag = StringTable.GetString(1159263) });
            items.Add(new TaggedPoint { Row = 653, Column = 51, Tag = StringTable.GetString(1160010) });
            items.Add(new TaggedPoint { Row = 654, Column = 51, Tag = StringTable.GetString(1160018) });
            items.Add(new TaggedPoint { Row = 655, Column = 51, Tag = StringTable.GetString(1159939) });
            items.Add(new TaggedPoint { Row = 656, Column = 51, Tag = StringTable.GetString(1159970) });
            items.Add(new TaggedPoint { Row = 657, Column = 51, Tag = StringTable.GetString(1160180) });
            items.Add(new TaggedPoint { Row = 658, Column = 51, Tag = StringTable.GetString(1159184) });
            // Column 52 group: 22 entries, Rows 659 to 680. The Row numbering carries on directly
            // from the Column 51 group, so a Column boundary does not restart or skip the Row
            // count.
            items.Add(new TaggedPoint { Row = 659, Column = 52, Tag = StringTable.GetString(1160119) });
            items.Add(new TaggedPoint { Row = 660, Column = 52, Tag = StringTable.GetString(1160154) });
            items.Add(new TaggedPoint { Row = 661, Column = 52, Tag = StringTable.GetString(1159266) });
            items.Add(new TaggedPoint { Row = 662, Column = 52, Tag = StringTable.GetString(1159311) });
            items.Add(new TaggedPoint { Row = 663, Column = 52, Tag = StringTable.GetString(1159892) });
            items.Add(new TaggedPoint { Row = 664, Column = 52, Tag = StringTable.GetString(1159921) });
            items.Add(new TaggedPoint { Row = 665, Column = 52, Tag = StringTable.GetString(1159858) });
            items.Add(new TaggedPoint { Row = 666, Column = 52, Tag = StringTable.GetString(1159877) });
            items.Add(new TaggedPoint { Row = 667, Column = 52, Tag = StringTable.GetString(1160162) });
            items.Add(new TaggedPoint { Row = 668, Column = 52, Tag = StringTable.GetString(1160678) });
            items.Add(new TaggedPoint { Row = 669, Column = 52, Tag = StringTable.GetString(1149452) });
            items.Add(new TaggedPoint { Row = 670, Column = 52, Tag = StringTable.GetString(1149461) });
            items.Add(new TaggedPoint { Row = 671, Column = 52, Tag = StringTable.GetString(1149498) });
            items.Add(new TaggedPoint { Row = 672, Column = 52, Tag = StringTable.GetString(1149509) });
            items.Add(new TaggedPoint { Row = 673, Column = 52, Tag = StringTable.GetString(1149546) });
            items.Add(new TaggedPoint { Row = 674, Column = 52, Tag = StringTable.GetString(1149555) });
            items.Add(new TaggedPoint { Row = 675, Column = 52, Tag = StringTable.GetString(1149592) });
            items.Add(new TaggedPoint { Row = 676, Column = 52, Tag = StringTable.GetString(1149602) });
            items.Add(new TaggedPoint { Row = 677, Column = 52, Tag = StringTable.GetString(1149639) });
            items.Add(new TaggedPoint { Row = 678, Column = 52, Tag = StringTable.GetString(1149689) });
            items.Add(new TaggedPoint { Row = 679, Column = 52, Tag = StringTable.GetString(1149725) });
            items.Add(new TaggedPoint { Row = 680, Column = 52, Tag = StringTable.GetString(1149745) });
            // Column 53 holds a single entry, and its Row 3849 lies far outside the 644–1225 main
            // sequence. The Row numbering therefore does not need to be contiguous or ordered
            // across the list. FilterByCategory(53) returns a one-element list with Row 3849.
            items.Add(new TaggedPoint { Row = 3849, Column = 53, Tag = StringTable.GetString(1149782) });
            // Column 54 is also a one-entry group, Row 3872. Its tag number 1149806 is used again
            // later for the Column 90 entry with Row 3868. As a result, querying 54 or 90 each
            // returns one entry, and both carry the tag fetched for that same number.
            items.Add(new TaggedPoint { Row = 3872, Column = 54, Tag = StringTable.GetString(1149806) });
            // Column 55 group: 6 entries, Rows 681 to 686. The main Row sequence picks up at 681,
            // right after 680 in Column 52, skipping over the two high Rows just above.
            items.Add(new TaggedPoint { Row = 681, Column = 55, Tag = StringTable.GetString(1149798) });
            items.Add(new TaggedPoint { Row = 682, Column = 55, Tag = StringTable.GetString(1149814) });
            items.Add(new TaggedPoint { Row = 683, Column = 55, Tag = StringTable.GetString(1149849) });
            items.Add(new TaggedPoint { Row = 684, Column = 55, Tag = StringTable.GetString(1149867) });
            items.Add(new TaggedPoint { Row = 685, Column = 55, Tag = StringTable.GetString(1149882) });
            items.Add(new TaggedPoint { Row = 686, Column = 55, Tag = StringTable.GetString(1149901) });
            // Column 56 group: 14 entries, Rows 687 to 700. Tag numbers here are not in ascending
            // order (for example 1149923 is followed by 1148937), so the tag number gives no
            // ordering that matches Row.
            items.Add(new TaggedPoint { Row = 687, Column = 56, Tag = StringTable.GetString(1149918) });
            items.Add(new TaggedPoint { Row = 688, Column = 56, Tag = StringTable.GetString(1149923) });
            items.Add(new TaggedPoint { Row = 689, Column = 56, Tag = StringTable.GetString(1148937) });
            items.Add(new TaggedPoint { Row = 690, Column = 56, Tag = StringTable.GetString(1150821) });
            items.Add(new TaggedPoint { Row = 691, Column = 56, Tag = StringTable.GetString(1150835) });
            items.Add(new TaggedPoint { Row = 692, Column = 56, Tag = StringTable.GetString(1150850) });
            items.Add(new TaggedPoint { Row = 693, Column = 56, Tag = StringTable.GetString(1150889) });
            items.Add(new TaggedPoint { Row = 694, Column = 56, Tag = StringTable.GetString(1150886) });
            items.Add(new TaggedPoint { Row = 695, Column = 56, Tag = StringTable.GetString(1150903) });
            items.Add(new TaggedPoint { Row = 696, Column = 56, Tag = StringTable.GetString(1150938) });
            items.Add(new TaggedPoint { Row = 697, Column = 56, Tag = StringTable.GetString(1150954) });
            items.Add(new TaggedPoint { Row = 698, Column = 56, Tag = StringTable.GetString(1150968) });
            items.Add(new TaggedPoint { Row = 699, Column = 56, Tag = StringTable.GetString(1149963) });
            items.Add(new TaggedPoint { Row = 700, Column = 56, Tag = StringTable.GetString(1149958) });
            // Column 57 group: 16 entries, Rows 701 to 716. FilterByCategory(57) returns them in
            // Row order, from 701 up to 716, because they were added in that order.
            items.Add(new TaggedPoint { Row = 701, Column = 57, Tag = StringTable.GetString(1149973) });
            items.Add(new TaggedPoint { Row = 702, Column = 57, Tag = StringTable.GetString(1149999) });
            items.Add(new TaggedPoint { Row = 703, Column = 57, Tag = StringTable.GetString(1150000) });
            items.Add(new TaggedPoint { Row = 704, Column = 57, Tag = StringTable.GetString(1150030) });
            items.Add(new TaggedPoint { Row = 705, Column = 57, Tag = StringTable.GetString(1150023) });
            items.Add(new TaggedPoint { Row = 706, Column = 57, Tag = StringTable.GetString(1150046) });
            items.Add(new TaggedPoint { Row = 707, Column = 57, Tag = StringTable.GetString(1150053) });
            items.Add(new TaggedPoint { Row = 708, Column = 57, Tag = StringTable.GetString(1150090) });
            items.Add(new TaggedPoint { Row = 709, Column = 57, Tag = StringTable.GetString(1150105) });
            items.Add(new TaggedPoint { Row = 710, Column = 57, Tag = StringTable.GetString(1150126) });
            items.Add(new TaggedPoint { Row = 711, Column = 57, Tag = StringTable.GetString(1150116) });
            items.Add(new TaggedPoint { Row = 712, Column = 57, Tag = StringTable.GetString(1150131) });
            items.Add(new TaggedPoint { Row = 713, Column = 57, Tag = StringTable.GetString(1150152) });
            items.Add(new TaggedPoint { Row = 714, Column = 57, Tag = StringTable.GetString(1148505) });
            items.Add(new TaggedPoint { Row = 715, Column = 57, Tag = StringTable.GetString(1148501) });
            items.Add(new TaggedPoint { Row = 716, Column = 57, Tag = StringTable.GetString(1148525) });
            // Column 58 group: 6 entries, Rows 717 to 722.
            items.Add(new TaggedPoint { Row = 717, Column = 58, Tag = StringTable.GetString(1148542) });
            items.Add(new TaggedPoint { Row = 718, Column = 58, Tag = StringTable.GetString(1148546) });
            items.Add(new TaggedPoint { Row = 719, Column = 58, Tag = StringTable.GetString(1148562) });
            items.Add(new TaggedPoint { Row = 720, Column = 58, Tag = StringTable.GetString(1148580) });
            items.Add(new TaggedPoint { Row = 721, Column = 58, Tag = StringTable.GetString(1148599) });
            items.Add(new TaggedPoint { Row = 722, Column = 58, Tag = StringTable.GetString(1148634) });
            // Column 59 group: 5 entries, Rows 723 to 727.
            items.Add(new TaggedPoint { Row = 723, Column = 59, Tag = StringTable.GetString(1148651) });
            items.Add(new TaggedPoint { Row = 724, Column = 59, Tag = StringTable.GetString(1148664) });
            items.Add(new TaggedPoint { Row = 725, Column = 59, Tag = StringTable.GetString(1148680) });
            items.Add(new TaggedPoint { Row = 726, Column = 59, Tag = StringTable.GetString(1148703) });
            items.Add(new TaggedPoint { Row = 727, Column = 59, Tag = StringTable.GetString(1148695) });
            // Column 60 group: 10 entries, Rows 728 to 737. Six of its tag numbers (1148746,
            // 1148760, 1148797, 1148790, 1148805, 1148817, from Rows 730, 731, 734, 735, 736, 737)
            // reappear in the same order in the Column 78 group at Rows 980 to 985. Changing one
            // of these numbers here leaves the matching Column 78 entry untouched.
            items.Add(new TaggedPoint { Row = 728, Column = 60, Tag = StringTable.GetString(1148709) });
            items.Add(new TaggedPoint { Row = 729, Column = 60, Tag = StringTable.GetString(1148721) });
            items.Add(new TaggedPoint { Row = 730, Column = 60, Tag = StringTable.GetString(1148746) });
            items.Add(new TaggedPoint { Row = 731, Column = 60, Tag = StringTable.GetString(1148760) });
            items.Add(new TaggedPoint { Row = 732, Column = 60, Tag = StringTable.GetString(1148757) });
            items.Add(new TaggedPoint { Row = 733, Column = 60, Tag = StringTable.GetString(1148782) });
            items.Add(new TaggedPoint { Row = 734, Column = 60, Tag = StringTable.GetString(1148797) });
            items.Add(new TaggedPoint { Row = 735, Column = 60, Tag = StringTable.GetString(1148790) });
            items.Add(new TaggedPoint { Row = 736, Column = 60, Tag = StringTable.GetString(1148805) });
            items.Add(new TaggedPoint { Row = 737, Column = 60, Tag = StringTable.GetString(1148817) });
            // Column 61 group: 32 entries, Rows 738 to 769. With 32 matches, FilterByCategory(61)
            // returns one of the larger groups; only Columns 62 and 86 have more.
            items.Add(new TaggedPoint { Row = 738, Column = 61, Tag = StringTable.GetString(1162334) });
            items.Add(new TaggedPoint { Row = 739, Column = 61, Tag = StringTable.GetString(1162530) });
            items.Add(new TaggedPoint { Row = 740, Column = 61, Tag = StringTable.GetString(1162562) });
            items.Add(new TaggedPoint { Row = 741, Column = 61, Tag = StringTable.GetString(1162634) });
            items.Add(new TaggedPoint { Row = 742, Column = 61, Tag = StringTable.GetString(1162668) });
            items.Add(new TaggedPoint { Row = 743, Column = 61, Tag = StringTable.GetString(1162437) });
            items.Add(new TaggedPoint { Row = 744, Column = 61, Tag = StringTable.GetString(1162478) });
            items.Add(new TaggedPoint { Row = 745, Column = 61, Tag = StringTable.GetString(1159801) });
            items.Add(new TaggedPoint { Row = 746, Column = 61, Tag = StringTable.GetString(1159821) });
            items.Add(new TaggedPoint { Row = 747, Column = 61, Tag = StringTable.GetString(1162600) });
            items.Add(new TaggedPoint { Row = 748, Column = 61, Tag = StringTable.GetString(1162599) });
            items.Add(new TaggedPoint { Row = 749, Column = 61, Tag = StringTable.GetString(1162504) });
            items.Add(new TaggedPoint { Row = 750, Column = 61, Tag = StringTable.GetString(1162512) });
            items.Add(new TaggedPoint { Row = 751, Column = 61, Tag = StringTable.GetString(1162340) });
            items.Add(new TaggedPoint { Row = 752, Column = 61, Tag = StringTable.GetString(1162383) });
            items.Add(new TaggedPoint { Row = 753, Column = 61, Tag = StringTable.GetString(1159738) });
            items.Add(new TaggedPoint { Row = 754, Column = 61, Tag = StringTable.GetString(1159750) });
            items.Add(new TaggedPoint { Row = 755, Column = 61, Tag = StringTable.GetString(1162674) });
            items.Add(new TaggedPoint { Row = 756, Column = 61, Tag = StringTable.GetString(1162713) });
            items.Add(new TaggedPoint { Row = 757, Column = 61, Tag = StringTable.GetString(1162740) });
            items.Add(new TaggedPoint { Row = 758, Column = 61, Tag = StringTable.GetString(1159697) });
            items.Add(new TaggedPoint { Row = 759, Column = 61, Tag = StringTable.GetString(1162409) });
            items.Add(new TaggedPoint { Row = 760, Column = 61, Tag = StringTable.GetString(1162417) });
            items.Add(new TaggedPoint { Row = 761, Column = 61, Tag = StringTable.GetString(1162734) });
            items.Add(new TaggedPoint { Row = 762, Column = 61, Tag = StringTable.GetString(1148389) });
            items.Add(new TaggedPoint { Row = 763, Column = 61, Tag = StringTable.GetString(1153549) });
            items.Add(new TaggedPoint { Row = 764, Column = 61, Tag = StringTable.GetString(1153564) });
            items.Add(new TaggedPoint { Row = 765, Column = 61, Tag = StringTable.GetString(1153571) });
            items.Add(new TaggedPoint { Row = 766, Column = 61, Tag = StringTable.GetString(1153609) });
            items.Add(new TaggedPoint { Row = 767, Column = 61, Tag = StringTable.GetString(1153628) });
            items.Add(new TaggedPoint { Row = 768, Column = 61, Tag = StringTable.GetString(1153646) });
            items.Add(new TaggedPoint { Row = 769, Column = 61, Tag = StringTable.GetString(1153676) });
            // Column 62 group: 48 entries, Rows 770 to 817. This is the largest group in the
            // catalogue, so FilterByCategory(62) returns 48 elements, from Row 770 first to Row
            // 817 last.
            items.Add(new TaggedPoint { Row = 770, Column = 62, Tag = StringTable.GetString(1153705) });
            items.Add(new TaggedPoint { Row = 771, Column = 62, Tag = StringTable.GetString(1153723) });
            items.Add(new TaggedPoint { Row = 772, Column = 62, Tag = StringTable.GetString(1153742) });
            items.Add(new TaggedPoint { Row = 773, Column = 62, Tag = StringTable.GetString(1153749) });
            items.Add(new TaggedPoint { Row = 774, Column = 62, Tag = StringTable.GetString(1153764) });
            items.Add(new TaggedPoint { Row = 775, Column = 62, Tag = StringTable.GetString(1153782) });
            items.Add(new TaggedPoint { Row = 776, Column = 62, Tag = StringTable.GetString(1153817) });
            items.Add(new TaggedPoint { Row = 777, Column = 62, Tag = StringTable.GetString(1153835) });
            items.Add(new TaggedPoint { Row = 778, Column = 62, Tag = StringTable.GetString(1153840) });
            items.Add(new TaggedPoint { Row = 779, Column = 62, Tag = StringTable.GetString(1153863) });
            items.Add(new TaggedPoint { Row = 780, Column = 62, Tag = StringTable.GetString(1153878) });
            items.Add(new TaggedPoint { Row = 781, Column = 62, Tag = StringTable.GetString(1153905) });
            items.Add(new TaggedPoint { Row = 782, Column = 62, Tag = StringTable.GetString(1153921) });
            items.Add(new TaggedPoint { Row = 783, Column = 62, Tag = StringTable.GetString(1153937) });
            items.Add(new TaggedPoint { Row = 784, Column = 62, Tag = StringTable.GetString(1153954) });
            items.Add(new TaggedPoint { Row = 785, Column = 62, Tag = StringTable.GetString(1153997) });
            items.Add(new TaggedPoint { Row = 786, Column = 62, Tag = StringTable.GetString(1159384) });
            items.Add(new TaggedPoint { Row = 787, Column = 62, Tag = StringTable.GetString(1159401) });
            items.Add(new TaggedPoint { Row = 788, Column = 62, Tag = StringTable.GetString(1159417) });
            items.Add(new TaggedPoint { Row = 789, Column = 62, Tag = StringTable.GetString(1159432) });
            items.Add(new TaggedPoint { Row = 790, Column = 62, Tag = StringTable.GetString(1159455) });
            items.Add(new TaggedPoint { Row = 791, Column = 62, Tag = StringTable.GetString(1159468) });
            items.Add(new TaggedPoint { Row = 792, Column = 62, Tag = StringTable.GetString(1159484) });
            items.Add(new TaggedPoint { Row = 793, Column = 62, Tag = StringTable.GetString(1159502) });
            items.Add(new TaggedPoint { Row = 794, Column = 62, Tag = StringTable.GetString(1159507) });
            items.Add(new TaggedPoint { Row = 795, Column = 62, Tag = StringTable.GetString(1159527) });
            items.Add(new TaggedPoint { Row = 796, Column = 62, Tag = StringTable.GetString(1159543) });
            items.Add(new TaggedPoint { Row = 797, Column = 62, Tag = StringTable.GetString(1159558) });
            items.Add(new TaggedPoint { Row = 798, Column = 62, Tag = StringTable.GetString(1159593) });
            items.Add(new TaggedPoint { Row = 799, Column = 62, Tag = StringTable.GetString(1159610) });
            items.Add(new TaggedPoint { Row = 800, Column = 62, Tag = StringTable.GetString(1159628) });
            items.Add(new TaggedPoint { Row = 801, Column = 62, Tag = StringTable.GetString(1159646) });
            items.Add(new TaggedPoint { Row = 802, Column = 62, Tag = StringTable.GetString(1159650) });
            items.Add(new TaggedPoint { Row = 803, Column = 62, Tag = StringTable.GetString(1159669) });
            items.Add(new TaggedPoint { Row = 804, Column = 62, Tag = StringTable.GetString(1160731) });
            items.Add(new TaggedPoint { Row = 805, Column = 62, Tag = StringTable.GetString(1160747) });
            items.Add(new TaggedPoint { Row = 806, Column = 62, Tag = StringTable.GetString(1160767) });
            items.Add(new TaggedPoint { Row = 807, Column = 62, Tag = StringTable.GetString(1160782) });
            items.Add(new TaggedPoint { Row = 808, Column = 62, Tag = StringTable.GetString(1160813) });
            items.Add(new TaggedPoint { Row = 809, Column = 62, Tag = StringTable.GetString(1160829) });
            items.Add(new TaggedPoint { Row = 810, Column = 62, Tag = StringTable.GetString(1151081) });
            items.Add(new TaggedPoint { Row = 811, Column = 62, Tag = StringTable.GetString(1151096) });
            items.Add(new TaggedPoint { Row = 812, Column = 62, Tag = StringTable.GetString(1151115) });
            items.Add(new TaggedPoint { Row = 813, Column = 62, Tag = StringTable.GetString(1151131) });
            items.Add(new TaggedPoint { Row = 814, Column = 62, Tag = StringTable.GetString(1151146) });
            items.Add(new TaggedPoint { Row = 815, Column = 62, Tag = StringTable.GetString(1151162) });
            items.Add(new TaggedPoint { Row = 816, Column = 62, Tag = StringTable.GetString(1151173) });
            items.Add(new TaggedPoint { Row = 817, Column = 62, Tag = StringTable.GetString(1151209) });
            // Column 63 group: 24 entries, Rows 818 to 841.
            items.Add(new TaggedPoint { Row = 818, Column = 63, Tag = StringTable.GetString(1151225) });
            items.Add(new TaggedPoint { Row = 819, Column = 63, Tag = StringTable.GetString(1151239) });
            items.Add(new TaggedPoint { Row = 820, Column = 63, Tag = StringTable.GetString(1151278) });
            items.Add(new TaggedPoint { Row = 821, Column = 63, Tag = StringTable.GetString(1151287) });
            items.Add(new TaggedPoint { Row = 822, Column = 63, Tag = StringTable.GetString(1151325) });
            items.Add(new TaggedPoint { Row = 823, Column = 63, Tag = StringTable.GetString(1151343) });
            items.Add(new TaggedPoint { Row = 824, Column = 63, Tag = StringTable.GetString(1151370) });
            items.Add(new TaggedPoint { Row = 825, Column = 63, Tag = StringTable.GetString(1151390) });
            items.Add(new TaggedPoint { Row = 826, Column = 63, Tag = StringTable.GetString(1151396) });
            items.Add(new TaggedPoint { Row = 827, Column = 63, Tag = StringTable.GetString(1151414) });
            items.Add(new TaggedPoint { Row = 828, Column = 63, Tag = StringTable.GetString(1151452) });
            items.Add(new TaggedPoint { Row = 829, Column = 63, Tag = StringTable.GetString(1151459) });
            items.Add(new TaggedPoint { Row = 830, Column = 63, Tag = StringTable.GetString(1152520) });
            items.Add(new TaggedPoint { Row = 831, Column = 63, Tag = StringTable.GetString(1152528) });
            items.Add(new TaggedPoint { Row = 832, Column = 63, Tag = StringTable.GetString(1152548) });
            items.Add(new TaggedPoint { Row = 833, Column = 63, Tag = StringTable.GetString(1152586) });
            items.Add(new TaggedPoint { Row = 834, Column = 63, Tag = StringTable.GetString(1152597) });
            items.Add(new TaggedPoint { Row = 835, Column = 63, Tag = StringTable.GetString(1152632) });
            items.Add(new TaggedPoint { Row = 836, Column = 63, Tag = StringTable.GetString(1152652) });
            items.Add(new TaggedPoint { Row = 837, Column = 63, Tag = StringTable.GetString(1152659) });
            items.Add(new TaggedPoint { Row = 838, Column = 63, Tag = StringTable.GetString(1152679) });
            items.Add(new TaggedPoint { Row = 839, Column = 63, Tag = StringTable.GetString(1152716) });
            items.Add(new TaggedPoint { Row = 840, Column = 63, Tag = StringTable.GetString(1152737) });
            items.Add(new TaggedPoint { Row = 841, Column = 63, Tag = StringTable.GetString(1152797) });
            // Column 64 group: 15 entries, Rows 842 to 856. Neighbouring tag numbers here
            // alternate up and down (1152840 then 1152835, 1152858 then 1152853), so lookups by
            // tag number would not follow Row order.
            items.Add(new TaggedPoint { Row = 842, Column = 64, Tag = StringTable.GetString(1152804) });
            items.Add(new TaggedPoint { Row = 843, Column = 64, Tag = StringTable.GetString(1152828) });
            items.Add(new TaggedPoint { Row = 844, Column = 64, Tag = StringTable.GetString(1152840) });
            items.Add(new TaggedPoint { Row = 845, Column = 64, Tag = StringTable.GetString(1152835) });
            items.Add(new TaggedPoint { Row = 846, Column = 64, Tag = StringTable.GetString(1152858) });
            items.Add(new TaggedPoint { Row = 847, Column = 64, Tag = StringTable.GetString(1152853) });
            items.Add(new TaggedPoint { Row = 848, Column = 64, Tag = StringTable.GetString(1152876) });
            items.Add(new TaggedPoint { Row = 849, Column = 64, Tag = StringTable.GetString(1152866) });
            items.Add(new TaggedPoint { Row = 850, Column = 64, Tag = StringTable.GetString(1152893) });
            items.Add(new TaggedPoint { Row = 851, Column = 64, Tag = StringTable.GetString(1152907) });
            items.Add(new TaggedPoint { Row = 852, Column = 64, Tag = StringTable.GetString(1152898) });
            items.Add(new TaggedPoint { Row = 853, Column = 64, Tag = StringTable.GetString(1152924) });
            items.Add(new TaggedPoint { Row = 854, Column = 64, Tag = StringTable.GetString(1152919) });
            items.Add(new TaggedPoint { Row = 855, Column = 64, Tag = StringTable.GetString(1152931) });
            items.Add(new TaggedPoint { Row = 856, Column = 64, Tag = StringTable.GetString(1152955) });
            // Column 65 group: 30 entries, Rows 857 to 886. The tag numbers jump between several
            // ranges inside the group, but all 30 still share Column 65 and are returned together.
            items.Add(new TaggedPoint { Row = 857, Column = 65, Tag = StringTable.GetString(1152946) });
            items.Add(new TaggedPoint { Row = 858, Column = 65, Tag = StringTable.GetString(1160844) });
            items.Add(new TaggedPoint { Row = 859, Column = 65, Tag = StringTable.GetString(1160853) });
            items.Add(new TaggedPoint { Row = 860, Column = 65, Tag = StringTable.GetString(1160866) });
            items.Add(new TaggedPoint { Row = 861, Column = 65, Tag = StringTable.GetString(1160885) });
            items.Add(new TaggedPoint { Row = 862, Column = 65, Tag = StringTable.GetString(1160927) });
            items.Add(new TaggedPoint { Row = 863, Column = 65, Tag = StringTable.GetString(1160933) });
            items.Add(new TaggedPoint { Row = 864, Column = 65, Tag = StringTable.GetString(1160948) });
            items.Add(new TaggedPoint { Row = 865, Column = 65, Tag = StringTable.GetString(1160984) });
            items.Add(new TaggedPoint { Row = 866, Column = 65, Tag = StringTable.GetString(1161006) });
            items.Add(new TaggedPoint { Row = 867, Column = 65, Tag = StringTable.GetString(1161022) });
            items.Add(new TaggedPoint { Row = 868, Column = 65, Tag = StringTable.GetString(1161038) });
            items.Add(new TaggedPoint { Row = 869, Column = 65, Tag = StringTable.GetString(1161042) });
            items.Add(new TaggedPoint { Row = 870, Column = 65, Tag = StringTable.GetString(1161061) });
            items.Add(new TaggedPoint { Row = 871, Column = 65, Tag = StringTable.GetString(1161102) });
            items.Add(new TaggedPoint { Row = 872, Column = 65, Tag = StringTable.GetString(1161110) });
            items.Add(new TaggedPoint { Row = 873, Column = 65, Tag = StringTable.GetString(1161149) });
            items.Add(new TaggedPoint { Row = 874, Column = 65, Tag = StringTable.GetString(1161166) });
            items.Add(new TaggedPoint { Row = 875, Column = 65, Tag = StringTable.GetString(1161175) });
            items.Add(new TaggedPoint { Row = 876, Column = 65, Tag = StringTable.GetString(1161208) });
            items.Add(new TaggedPoint { Row = 877, Column = 65, Tag = StringTable.GetString(1160195) });
            items.Add(new TaggedPoint { Row = 878, Column = 65, Tag = StringTable.GetString(1160220) });
            items.Add(new TaggedPoint { Row = 879, Column = 65, Tag = StringTable.GetString(1160229) });
            items.Add(new TaggedPoint { Row = 880, Column = 65, Tag = StringTable.GetString(1160265) });
            items.Add(new TaggedPoint { Row = 881, Column = 65, Tag = StringTable.GetString(1160287) });
            items.Add(new TaggedPoint { Row = 882, Column = 65, Tag = StringTable.GetString(1152962) });
            items.Add(new TaggedPoint { Row = 883, Column = 65, Tag = StringTable.GetString(1153002) });
            items.Add(new TaggedPoint { Row = 884, Column = 65, Tag = StringTable.GetString(1152992) });
            items.Add(new TaggedPoint { Row = 885, Column = 65, Tag = StringTable.GetString(1153017) });
            items.Add(new TaggedPoint { Row = 886, Column = 65, Tag = StringTable.GetString(1153014) });
            // Column 66 is a single-entry group, Row 887, so FilterByCategory(66) yields a
            // one-element list.
            items.Add(new TaggedPoint { Row = 887, Column = 66, Tag = StringTable.GetString(1152027) });
            // Column 67 group: 6 entries, Rows 888 to 893.
            items.Add(new TaggedPoint { Row = 888, Column = 67, Tag = StringTable.GetString(1152032) });
            items.Add(new TaggedPoint { Row = 889, Column = 67, Tag = StringTable.GetString(1152060) });
            items.Add(new TaggedPoint { Row = 890, Column = 67, Tag = StringTable.GetString(1152073) });
            items.Add(new TaggedPoint { Row = 891, Column = 67, Tag = StringTable.GetString(1152082) });
            items.Add(new TaggedPoint { Row = 892, Column = 67, Tag = StringTable.GetString(1152098) });
            items.Add(new TaggedPoint { Row = 893, Column = 67, Tag = StringTable.GetString(1152113) });
            // Column 68 group: 19 entries, Rows 894 to 912.
            items.Add(new TaggedPoint { Row = 894, Column = 68, Tag = StringTable.GetString(1152154) });
            items.Add(new TaggedPoint { Row = 895, Column = 68, Tag = StringTable.GetString(1152147) });
            items.Add(new TaggedPoint { Row = 896, Column = 68, Tag = StringTable.GetString(1152169) });
            items.Add(new TaggedPoint { Row = 897, Column = 68, Tag = StringTable.GetString(1152184) });
            items.Add(new TaggedPoint { Row = 898, Column = 68, Tag = StringTable.GetString(1152178) });
            items.Add(new TaggedPoint { Row = 899, Column = 68, Tag = StringTable.GetString(1152195) });
            items.Add(new TaggedPoint { Row = 900, Column = 68, Tag = StringTable.GetString(1152212) });
            items.Add(new TaggedPoint { Row = 901, Column = 68, Tag = StringTable.GetString(1152224) });
            items.Add(new TaggedPoint { Row = 902, Column = 68, Tag = StringTable.GetString(1152251) });
            items.Add(new TaggedPoint { Row = 903, Column = 68, Tag = StringTable.GetString(1152242) });
            items.Add(new TaggedPoint { Row = 904, Column = 68, Tag = StringTable.GetString(1152266) });
            items.Add(new TaggedPoint { Row = 905, Column = 68, Tag = StringTable.GetString(1152259) });
            items.Add(new TaggedPoint { Row = 906, Column = 68, Tag = StringTable.GetString(1148934) });
            items.Add(new TaggedPoint { Row = 907, Column = 68, Tag = StringTable.GetString(1148944) });
            items.Add(new TaggedPoint { Row = 908, Column = 68, Tag = StringTable.GetString(1148969) });
            items.Add(new TaggedPoint { Row = 909, Column = 68, Tag = StringTable.GetString(1148987) });
            items.Add(new TaggedPoint { Row = 910, Column = 68, Tag = StringTable.GetString(1148981) });
            items.Add(new TaggedPoint { Row = 911, Column = 68, Tag = StringTable.GetString(1149005) });
            items.Add(new TaggedPoint { Row = 912, Column = 68, Tag = StringTable.GetString(1149018) });
            // Column 69 group: 12 entries, Rows 913 to 924.
            items.Add(new TaggedPoint { Row = 913, Column = 69, Tag = StringTable.GetString(1149010) });
            items.Add(new TaggedPoint { Row = 914, Column = 69, Tag = StringTable.GetString(1149049) });
            items.Add(new TaggedPoint { Row = 915, Column = 69, Tag = StringTable.GetString(1149067) });
            items.Add(new TaggedPoint { Row = 916, Column = 69, Tag = StringTable.GetString(1149073) });
            items.Add(new TaggedPoint { Row = 917, Column = 69, Tag = StringTable.GetString(1149119) });
            items.Add(new TaggedPoint { Row = 918, Column = 69, Tag = StringTable.GetString(1149123) });
            items.Add(new TaggedPoint { Row = 919, Column = 69, Tag = StringTable.GetString(1149166) });
            items.Add(new TaggedPoint { Row = 920, Column = 69, Tag = StringTable.GetString(1149195) });
            items.Add(new TaggedPoint { Row = 921, Column = 69, Tag = StringTable.GetString(1149215) });
            items.Add(new TaggedPoint { Row = 922, Column = 69, Tag = StringTable.GetString(1149218) });
            items.Add(new TaggedPoint { Row = 923, Column = 69, Tag = StringTable.GetString(1149256) });
            items.Add(new TaggedPoint { Row = 924, Column = 69, Tag = StringTable.GetString(1149298) });
            // Column 70 group starts with 5 entries from the main sequence, Rows 925 to 929. Four
            // more with high Rows follow, for 9 in total.
            items.Add(new TaggedPoint { Row = 925, Column = 70, Tag = StringTable.GetString(1149375) });
            items.Add(new TaggedPoint { Row = 926, Column = 70, Tag = StringTable.GetString(1149362) });
            items.Add(new TaggedPoint { Row = 927, Column = 70, Tag = StringTable.GetString(1149382) });
            items.Add(new TaggedPoint { Row = 928, Column = 70, Tag = StringTable.GetString(1149413) });
            items.Add(new TaggedPoint { Row = 929, Column = 70, Tag = StringTable.GetString(1150465) });
            // Rows 3833, 3834, 3855 and 3856 continue Column 70. Since FilterByCategory keeps
            // insertion order, they come after Row 929 in its result. They are not placed by
            // numeric Row, which would have put 3833 and 3834 before 3855.
            items.Add(new TaggedPoint { Row = 3833, Column = 70, Tag = StringTable.GetString(1150509) });
            items.Add(new TaggedPoint { Row = 3834, Column = 70, Tag = StringTable.GetString(1150539) });
            items.Add(new TaggedPoint { Row = 3855, Column = 70, Tag = StringTable.GetString(1150549) });
            items.Add(new TaggedPoint { Row = 3856, Column = 70, Tag = StringTable.GetString(1150567) });
            // Column 71 group: 5 entries, Rows 930 to 934. The main Row sequence resumes at 930,
            // directly after 929. The tag number 1150615 on Row 933 is reused for Row 1144 in
            // Column 95.
            items.Add(new TaggedPoint { Row = 930, Column = 71, Tag = StringTable.GetString(1150604) });
            items.Add(new TaggedPoint { Row = 931, Column = 71, Tag = StringTable.GetString(1150596) });
            items.Add(new TaggedPoint { Row = 932, Column = 71, Tag = StringTable.GetString(1150623) });
            items.Add(new TaggedPoint { Row = 933, Column = 71, Tag = StringTable.GetString(1150615) });
            items.Add(new TaggedPoint { Row = 934, Column = 71, Tag = StringTable.GetString(1150639) });
            // Column 72 is a one-entry group with the out-of-sequence Row 3848. It sits between
            // Columns 71 and 73 in the list, not beside the other 38xx Rows.
            items.Add(new TaggedPoint { Row = 3848, Column = 72, Tag = StringTable.GetString(1150628) });
            // Column 73 group: 4 entries, Rows 935 to 938.
            items.Add(new TaggedPoint { Row = 935, Column = 73, Tag = StringTable.GetString(1150647) });
            items.Add(new TaggedPoint { Row = 936, Column = 73, Tag = StringTable.GetString(1150658) });
            items.Add(new TaggedPoint { Row = 937, Column = 73, Tag = StringTable.GetString(1150677) });
            items.Add(new TaggedPoint { Row = 938, Column = 73, Tag = StringTable.GetString(1150693) });
            // Column 74 group: 6 entries, Rows 939 to 944.
            items.Add(new TaggedPoint { Row = 939, Column = 74, Tag = StringTable.GetString(1150706) });
            items.Add(new TaggedPoint { Row = 940, Column = 74, Tag = StringTable.GetString(1150728) });
            items.Add(new TaggedPoint { Row = 941, Column = 74, Tag = StringTable.GetString(1150720) });
            items.Add(new TaggedPoint { Row = 942, Column = 74, Tag = StringTable.GetString(1150747) });
            items.Add(new TaggedPoint { Row = 943, Column = 74, Tag = StringTable.GetString(1150736) });
            items.Add(new TaggedPoint { Row = 944, Column = 74, Tag = StringTable.GetString(1150763) });
            // Column 75 group: 22 entries, Rows 945 to 966. After the first four, the tag numbers
            // switch to a different range starting at 1160312, all still under Column 75.
            items.Add(new TaggedPoint { Row = 945, Column = 75, Tag = StringTable.GetString(1150754) });
            items.Add(new TaggedPoint { Row = 946, Column = 75, Tag = StringTable.GetString(1150782) });
            items.Add(new TaggedPoint { Row = 947, Column = 75, Tag = StringTable.GetString(1150811) });
            items.Add(new TaggedPoint { Row = 948, Column = 75, Tag = StringTable.GetString(1150826) });
            items.Add(new TaggedPoint { Row = 949, Column = 75, Tag = StringTable.GetString(1160312) });
            items.Add(new TaggedPoint { Row = 950, Column = 75, Tag = StringTable.GetString(1160331) });
            items.Add(new TaggedPoint { Row = 951, Column = 75, Tag = StringTable.GetString(1160348) });
            items.Add(new TaggedPoint { Row = 952, Column = 75, Tag = StringTable.GetString(1160362) });
            items.Add(new TaggedPoint { Row = 953, Column = 75, Tag = StringTable.GetString(1160357) });
            items.Add(new TaggedPoint { Row = 954, Column = 75, Tag = StringTable.GetString(1160380) });
            items.Add(new TaggedPoint { Row = 955, Column = 75, Tag = StringTable.GetString(1160387) });
            items.Add(new TaggedPoint { Row = 956, Column = 75, Tag = StringTable.GetString(1160401) });
            items.Add(new TaggedPoint { Row = 957, Column = 75, Tag = StringTable.GetString(1160417) });
            items.Add(new TaggedPoint { Row = 958, Column = 75, Tag = StringTable.GetString(1160447) });
            items.Add(new TaggedPoint { Row = 959, Column = 75, Tag = StringTable.GetString(1160439) });
            items.Add(new TaggedPoint { Row = 960, Column = 75, Tag = StringTable.GetString(1160473) });
            items.Add(new TaggedPoint { Row = 961, Column = 75, Tag = StringTable.GetString(1160478) });
            items.Add(new TaggedPoint { Row = 962, Column = 75, Tag = StringTable.GetString(1160489) });
            items.Add(new TaggedPoint { Row = 963, Column = 75, Tag = StringTable.GetString(1160483) });
            items.Add(new TaggedPoint { Row = 964, Column = 75, Tag = StringTable.GetString(1160499) });
            items.Add(new TaggedPoint { Row = 965, Column = 75, Tag = StringTable.GetString(1160522) });
            items.Add(new TaggedPoint { Row = 966, Column = 75, Tag = StringTable.GetString(1160516) });
            // Column 76 group: 9 entries, Rows 967 to 975.
            items.Add(new TaggedPoint { Row = 967, Column = 76, Tag = StringTable.GetString(1160541) });
            items.Add(new TaggedPoint { Row = 968, Column = 76, Tag = StringTable.GetString(1160546) });
            items.Add(new TaggedPoint { Row = 969, Column = 76, Tag = StringTable.GetString(1160579) });
            items.Add(new TaggedPoint { Row = 970, Column = 76, Tag = StringTable.GetString(1160620) });
            items.Add(new TaggedPoint { Row = 971, Column = 76, Tag = StringTable.GetString(1160651) });
            items.Add(new TaggedPoint { Row = 972, Column = 76, Tag = StringTable.GetString(1160657) });
            items.Add(new TaggedPoint { Row = 973, Column = 76, Tag = StringTable.GetString(1154015) });
            items.Add(new TaggedPoint { Row = 974, Column = 76, Tag = StringTable.GetString(1154022) });
            items.Add(new TaggedPoint { Row = 975, Column = 76, Tag = StringTable.GetString(1153038) });
            // Column 77 group: 4 entries, Rows 976 to 979.
            items.Add(new TaggedPoint { Row = 976, Column = 77, Tag = StringTable.GetString(1153046) });
            items.Add(new TaggedPoint { Row = 977, Column = 77, Tag = StringTable.GetString(1153068) });
            items.Add(new TaggedPoint { Row = 978, Column = 77, Tag = StringTable.GetString(1153063) });
            items.Add(new TaggedPoint { Row = 979, Column = 77, Tag = StringTable.GetString(1153073) });
            // Column 78 group: 7 entries, Rows 980 to 986. The first six reuse tag numbers from
            // Column 60 (Rows 730, 731, 734, 735, 736, 737), so those tags appear under two
            // Columns. FilterByCategory(60) and FilterByCategory(78) each return their own entries
            // carrying them.
            items.Add(new TaggedPoint { Row = 980, Column = 78, Tag = StringTable.GetString(1148746) });
            items.Add(new TaggedPoint { Row = 981, Column = 78, Tag = StringTable.GetString(1148760) });
            items.Add(new TaggedPoint { Row = 982, Column = 78, Tag = StringTable.GetString(1148797) });
            items.Add(new TaggedPoint { Row = 983, Column = 78, Tag = StringTable.GetString(1148790) });
            items.Add(new TaggedPoint { Row = 984, Column = 78, Tag = StringTable.GetString(1148805) });
            items.Add(new TaggedPoint { Row = 985, Column = 78, Tag = StringTable.GetString(1148817) });
            // Row 986 is the one Column 78 entry whose tag number is not taken from the Column 60
            // group.
            items.Add(new TaggedPoint { Row = 986, Column = 78, Tag = StringTable.GetString(1153097) });
            // Column 79 group: 12 entries, Rows 987 to 998.
            items.Add(new TaggedPoint { Row = 987, Column = 79, Tag = StringTable.GetString(1153129) });
            items.Add(new TaggedPoint { Row = 988, Column = 79, Tag = StringTable.GetString(1153147) });
            items.Add(new TaggedPoint { Row = 989, Column = 79, Tag = StringTable.GetString(1153136) });
            items.Add(new TaggedPoint { Row = 990, Column = 79, Tag = StringTable.GetString(1153167) });
            items.Add(new TaggedPoint { Row = 991, Column = 79, Tag = StringTable.GetString(1153159) });
            items.Add(new TaggedPoint { Row = 992, Column = 79, Tag = StringTable.GetString(1153181) });
            items.Add(new TaggedPoint { Row = 993, Column = 79, Tag = StringTable.GetString(1153173) });
            items.Add(new TaggedPoint { Row = 994, Column = 79, Tag = StringTable.GetString(1153184) });
            items.Add(new TaggedPoint { Row = 995, Column = 79, Tag = StringTable.GetString(1153202) });
            items.Add(new TaggedPoint { Row = 996, Column = 79, Tag = StringTable.GetString(1153236) });
            items.Add(new TaggedPoint { Row = 997, Column = 79, Tag = StringTable.GetString(1151744) });
            items.Add(new TaggedPoint { Row = 998, Column = 79, Tag = StringTable.GetString(1151765) });
            // Columns 80 and 81 each hold one entry, Rows 999 and 1000 respectively.
            items.Add(new TaggedPoint { Row = 999, Column = 80, Tag = StringTable.GetString(1151788) });
            items.Add(new TaggedPoint { Row = 1000, Column = 81, Tag = StringTable.GetString(1151781) });
            // Column 82 group: 10 entries, Rows 1001 to 1010.
            items.Add(new TaggedPoint { Row = 1001, Column = 82, Tag = StringTable.GetString(1151798) });
            items.Add(new TaggedPoint { Row = 1002, Column = 82, Tag = StringTable.GetString(1151815) });
            items.Add(new TaggedPoint { Row = 1003, Column = 82, Tag = StringTable.GetString(1151826) });
            items.Add(new TaggedPoint { Row = 1004, Column = 82, Tag = StringTable.GetString(1151844) });
            items.Add(new TaggedPoint { Row = 1005, Column = 82, Tag = StringTable.GetString(1151862) });
            items.Add(new TaggedPoint { Row = 1006, Column = 82, Tag = StringTable.GetString(1151878) });
            items.Add(new TaggedPoint { Row = 1007, Column = 82, Tag = StringTable.GetString(1151917) });
            items.Add(new TaggedPoint { Row = 1008, Column = 82, Tag = StringTable.GetString(1151930) });
            items.Add(new TaggedPoint { Row = 1009, Column = 82, Tag = StringTable.GetString(1151947) });
            items.Add(new TaggedPoint { Row = 1010, Column = 82, Tag = StringTable.GetString(1151943) });
            // Column 83 is a single entry with the high Row 3866, placed between the Column 82 and
            // Column 84 groups.
            items.Add(new TaggedPoint { Row = 3866, Column = 83, Tag = StringTable.GetString(1151956) });
            // Column 84 group: 5 entries. Four come from the main sequence, Rows 1011 to 1014, and
            // one has the high Row 3873 at its end. FilterByCategory(84) returns them in that
            // order: 1011, 1012, 1013, 1014, 3873.
            items.Add(new TaggedPoint { Row = 1011, Column = 84, Tag = StringTable.GetString(1151982) });
            items.Add(new TaggedPoint { Row = 1012, Column = 84, Tag = StringTable.GetString(1151995) });
            items.Add(new TaggedPoint { Row = 1013, Column = 84, Tag = StringTable.GetString(1151986) });
            items.Add(new TaggedPoint { Row = 1014, Column = 84, Tag = StringTable.GetString(1150986) });
            items.Add(new TaggedPoint { Row = 3873, Column = 84, Tag = StringTable.GetString(1150983) });
            // Column 85 group: 6 entries, Rows 1015 to 1020. The main sequence resumes at 1015,
            // right after 1014.
            items.Add(new TaggedPoint { Row = 1015, Column = 85, Tag = StringTable.GetString(1150993) });
            items.Add(new TaggedPoint { Row = 1016, Column = 85, Tag = StringTable.GetString(1151008) });
            items.Add(new TaggedPoint { Row = 1017, Column = 85, Tag = StringTable.GetString(1151036) });
            items.Add(new TaggedPoint { Row = 1018, Column = 85, Tag = StringTable.GetString(1151040) });
            items.Add(new TaggedPoint { Row = 1019, Column = 85, Tag = StringTable.GetString(1154319) });
            items.Add(new TaggedPoint { Row = 1020, Column = 85, Tag = StringTable.GetString(1154322) });
            // Column 86 group: 34 entries, Rows 1021 to 1054. It is the second largest after
            // Column 62, and its tag numbers pass through three separate ranges within the group.
            items.Add(new TaggedPoint { Row = 1021, Column = 86, Tag = StringTable.GetString(1154339) });
            items.Add(new TaggedPoint { Row = 1022, Column = 86, Tag = StringTable.GetString(1154359) });
            items.Add(new TaggedPoint { Row = 1023, Column = 86, Tag = StringTable.GetString(1154394) });
            items.Add(new TaggedPoint { Row = 1024, Column = 86, Tag = StringTable.GetString(1154403) });
            items.Add(new TaggedPoint { Row = 1025, Column = 86, Tag = StringTable.GetString(1154441) });
            items.Add(new TaggedPoint { Row = 1026, Column = 86, Tag = StringTable.GetString(1154458) });
            items.Add(new TaggedPoint { Row = 1027, Column = 86, Tag = StringTable.GetString(1154466) });
            items.Add(new TaggedPoint { Row = 1028, Column = 86, Tag = StringTable.GetString(1154486) });
            items.Add(new TaggedPoint { Row = 1029, Column = 86, Tag = StringTable.GetString(1154523) });
            items.Add(new TaggedPoint { Row = 1030, Column = 86, Tag = StringTable.GetString(1154529) });
            items.Add(new TaggedPoint { Row = 1031, Column = 86, Tag = StringTable.GetString(1154546) });
            items.Add(new TaggedPoint { Row = 1032, Column = 86, Tag = StringTable.GetString(1151514) });
            items.Add(new TaggedPoint { Row = 1033, Column = 86, Tag = StringTable.GetString(1151523) });
            items.Add(new TaggedPoint { Row = 1034, Column = 86, Tag = StringTable.GetString(1151565) });
            items.Add(new TaggedPoint { Row = 1035, Column = 86, Tag = StringTable.GetString(1151568) });
            items.Add(new TaggedPoint { Row = 1036, Column = 86, Tag = StringTable.GetString(1151609) });
            items.Add(new TaggedPoint { Row = 1037, Column = 86, Tag = StringTable.GetString(1151628) });
            items.Add(new TaggedPoint { Row = 1038, Column = 86, Tag = StringTable.GetString(1151637) });
            items.Add(new TaggedPoint { Row = 1039, Column = 86, Tag = StringTable.GetString(1151672) });
            items.Add(new TaggedPoint { Row = 1040, Column = 86, Tag = StringTable.GetString(1151693) });
            items.Add(new TaggedPoint { Row = 1041, Column = 86, Tag = StringTable.GetString(1151700) });
            items.Add(new TaggedPoint { Row = 1042, Column = 86, Tag = StringTable.GetString(1151738) });
            items.Add(new TaggedPoint { Row = 1043, Column = 86, Tag = StringTable.GetString(1146987) });
            items.Add(new TaggedPoint { Row = 1044, Column = 86, Tag = StringTable.GetString(1146994) });
            items.Add(new TaggedPoint { Row = 1045, Column = 86, Tag = StringTable.GetString(1147033) });
            items.Add(new TaggedPoint { Row = 1046, Column = 86, Tag = StringTable.GetString(1147052) });
            items.Add(new TaggedPoint { Row = 1047, Column = 86, Tag = StringTable.GetString(1147079) });
            items.Add(new TaggedPoint { Row = 1048, Column = 86, Tag = StringTable.GetString(1147112) });
            items.Add(new TaggedPoint { Row = 1049, Column = 86, Tag = StringTable.GetString(1147132) });
            items.Add(new TaggedPoint { Row = 1050, Column = 86, Tag = StringTable.GetString(1147136) });
            items.Add(new TaggedPoint { Row = 1051, Column = 86, Tag = StringTable.GetString(1147156) });
            items.Add(new TaggedPoint { Row = 1052, Column = 86, Tag = StringTable.GetString(1147195) });
            items.Add(new TaggedPoint { Row = 1053, Column = 86, Tag = StringTable.GetString(1147201) });
            items.Add(new TaggedPoint { Row = 1054, Column = 86, Tag = StringTable.GetString(1147218) });
            // Column 87 is a one-entry group, Row 1055.
            items.Add(new TaggedPoint { Row = 1055, Column = 87, Tag = StringTable.GetString(1147259) });
            // Column 88 group: 7 entries, Rows 1056 to 1062.
            items.Add(new TaggedPoint { Row = 1056, Column = 88, Tag = StringTable.GetString(1147252) });
            items.Add(new TaggedPoint { Row = 1057, Column = 88, Tag = StringTable.GetString(1147291) });
            items.Add(new TaggedPoint { Row = 1058, Column = 88, Tag = StringTable.GetString(1147298) });
            items.Add(new TaggedPoint { Row = 1059, Column = 88, Tag = StringTable.GetString(1147339) });
            items.Add(new TaggedPoint { Row = 1060, Column = 88, Tag = StringTable.GetString(1147347) });
            items.Add(new TaggedPoint { Row = 1061, Column = 88, Tag = StringTable.GetString(1147385) });
            items.Add(new TaggedPoint { Row = 1062, Column = 88, Tag = StringTable.GetString(1148428) });
            // Column 89 group: 14 entries, Rows 1063 to 1076.
            items.Add(new TaggedPoint { Row = 1063, Column = 89, Tag = StringTable.GetString(1148437) });
            items.Add(new TaggedPoint { Row = 1064, Column = 89, Tag = StringTable.GetString(1148449) });
            items.Add(new TaggedPoint { Row = 1065, Column = 89, Tag = StringTable.GetString(1148454) });
            items.Add(new TaggedPoint { Row = 1066, Column = 89, Tag = StringTable.GetString(1148471) });
            items.Add(new TaggedPoint { Row = 1067, Column = 89, Tag = StringTable.GetString(1147526) });
            items.Add(new TaggedPoint { Row = 1068, Column = 89, Tag = StringTable.GetString(1147548) });
            items.Add(new TaggedPoint { Row = 1069, Column = 89, Tag = StringTable.GetString(1147558) });
            items.Add(new TaggedPoint { Row = 1070, Column = 89, Tag = StringTable.GetString(1147583) });
            items.Add(new TaggedPoint { Row = 1071, Column = 89, Tag = StringTable.GetString(1147596) });
            items.Add(new TaggedPoint { Row = 1072, Column = 89, Tag = StringTable.GetString(1147611) });
            items.Add(new TaggedPoint { Row = 1073, Column = 89, Tag = StringTable.GetString(1147607) });
            items.Add(new TaggedPoint { Row = 1074, Column = 89, Tag = StringTable.GetString(1147618) });
            items.Add(new TaggedPoint { Row = 1075, Column = 89, Tag = StringTable.GetString(1147645) });
            items.Add(new TaggedPoint { Row = 1076, Column = 89, Tag = StringTable.GetString(1147657) });
            // Column 90 is one entry, the high Row 3868. Its tag number 1149806 repeats the one on
            // the Column 54 entry, Row 3872, so both Columns resolve to the same StringTable
            // value.
            items.Add(new TaggedPoint { Row = 3868, Column = 90, Tag = StringTable.GetString(1149806) });
            // Column 91 group: 22 entries, Rows 1077 to 1098. The main sequence resumes at 1077,
            // immediately after 1076 in Column 89.
            items.Add(new TaggedPoint { Row = 1077, Column = 91, Tag = StringTable.GetString(1147654) });
            items.Add(new TaggedPoint { Row = 1078, Column = 91, Tag = StringTable.GetString(1147695) });
            items.Add(new TaggedPoint { Row = 1079, Column = 91, Tag = StringTable.GetString(1147723) });
            items.Add(new TaggedPoint { Row = 1080, Column = 91, Tag = StringTable.GetString(1147753) });
            items.Add(new TaggedPoint { Row = 1081, Column = 91, Tag = StringTable.GetString(1147774) });
            items.Add(new TaggedPoint { Row = 1082, Column = 91, Tag = StringTable.GetString(1147803) });
            items.Add(new TaggedPoint { Row = 1083, Column = 91, Tag = StringTable.GetString(1147812) });
            items.Add(new TaggedPoint { Row = 1084, Column = 91, Tag = StringTable.GetString(1147843) });
            items.Add(new TaggedPoint { Row = 1085, Column = 91, Tag = StringTable.GetString(1147884) });
            items.Add(new TaggedPoint { Row = 1086, Column = 91, Tag = StringTable.GetString(1147892) });
            items.Add(new TaggedPoint { Row = 1087, Column = 91, Tag = StringTable.GetString(1146901) });
            items.Add(new TaggedPoint { Row = 1088, Column = 91, Tag = StringTable.GetString(1146938) });
            items.Add(new TaggedPoint { Row = 1089, Column = 91, Tag = StringTable.GetString(1146946) });
            items.Add(new TaggedPoint { Row = 1090, Column = 91, Tag = StringTable.GetString(1150148) });
            items.Add(new TaggedPoint { Row = 1091, Column = 91, Tag = StringTable.GetString(1150189) });
            items.Add(new TaggedPoint { Row = 1092, Column = 91, Tag = StringTable.GetString(1150219) });
            items.Add(new TaggedPoint { Row = 1093, Column = 91, Tag = StringTable.GetString(1150229) });
            items.Add(new TaggedPoint { Row = 1094, Column = 91, Tag = StringTable.GetString(1150271) });
            items.Add(new TaggedPoint { Row = 1095, Column = 91, Tag = StringTable.GetString(1150299) });
            items.Add(new TaggedPoint { Row = 1096, Column = 91, Tag = StringTable.GetString(1150308) });
            items.Add(new TaggedPoint { Row = 1097, Column = 91, Tag = StringTable.GetString(1150338) });
            items.Add(new TaggedPoint { Row = 1098, Column = 91, Tag = StringTable.GetString(1150369) });
            // Column 92 is a one-entry group, Row 1099. It is the last Row of the unbroken run
            // that began at 644.
            items.Add(new TaggedPoint { Row = 1099, Column = 92, Tag = StringTable.GetString(1150412) });
            // Column 93 group: 9 entries, Rows 1118 to 1126. No entry has a Row from 1100 to 1117,
            // so the Row numbering skips 18 values here while the Column numbering simply steps
            // from 92 to 93.
            items.Add(new TaggedPoint { Row = 1118, Column = 93, Tag = StringTable.GetString(1150403) });
            items.Add(new TaggedPoint { Row = 1119, Column = 93, Tag = StringTable.GetString(1150427) });
            items.Add(new TaggedPoint { Row = 1120, Column = 93, Tag = StringTable.GetString(1150419) });
            items.Add(new TaggedPoint { Row = 1121, Column = 93, Tag = StringTable.GetString(1150423) });
            items.Add(new TaggedPoint { Row = 1122, Column = 93, Tag = StringTable.GetString(1150442) });
            items.Add(new TaggedPoint { Row = 1123, Column = 93, Tag = StringTable.GetString(1150435) });
            items.Add(new TaggedPoint { Row = 1124, Column = 93, Tag = StringTable.GetString(1150456) });
            items.Add(new TaggedPoint { Row = 1125, Column = 93, Tag = StringTable.GetString(1150449) });
            items.Add(new TaggedPoint { Row = 1126, Column = 93, Tag = StringTable.GetString(1150454) });
            // Column 94 group: 10 entries, Rows 1127 to 1136.
            items.Add(new TaggedPoint { Row = 1127, Column = 94, Tag = StringTable.GetString(1147407) });
            items.Add(new TaggedPoint { Row = 1128, Column = 94, Tag = StringTable.GetString(1147427) });
            items.Add(new TaggedPoint { Row = 1129, Column = 94, Tag = StringTable.GetString(1147457) });
            items.Add(new TaggedPoint { Row = 1130, Column = 94, Tag = StringTable.GetString(1147478) });
            items.Add(new TaggedPoint { Row = 1131, Column = 94, Tag = StringTable.GetString(1147505) });
            items.Add(new TaggedPoint { Row = 1132, Column = 94, Tag = StringTable.GetString(1154912) });
            items.Add(new TaggedPoint { Row = 1133, Column = 94, Tag = StringTable.GetString(1154969) });
            items.Add(new TaggedPoint { Row = 1134, Column = 94, Tag = StringTable.GetString(1154983) });
            items.Add(new TaggedPoint { Row = 1135, Column = 94, Tag = StringTable.GetString(1155023) });
            items.Add(new TaggedPoint { Row = 1136, Column = 94, Tag = StringTable.GetString(1155028) });
            // Column 95 group: 18 entries, Rows 1137 to 1154.
            items.Add(new TaggedPoint { Row = 1137, Column = 95, Tag = StringTable.GetString(1155064) });
            items.Add(new TaggedPoint { Row = 1138, Column = 95, Tag = StringTable.GetString(1154061) });
            items.Add(new TaggedPoint { Row = 1139, Column = 95, Tag = StringTable.GetString(1154078) });
            items.Add(new TaggedPoint { Row = 1140, Column = 95, Tag = StringTable.GetString(1154094) });
            items.Add(new TaggedPoint { Row = 1141, Column = 95, Tag = StringTable.GetString(1154096) });
            items.Add(new TaggedPoint { Row = 1142, Column = 95, Tag = StringTable.GetString(1154115) });
            items.Add(new TaggedPoint { Row = 1143, Column = 95, Tag = StringTable.GetString(1154158) });
            // The tag number on Row 1144 repeats the one on Row 933 in Column 71, so
            // FilterByCategory(71) and FilterByCategory(95) each include an entry with that same
            // tag.
            items.Add(new TaggedPoint { Row = 1144, Column = 95, Tag = StringTable.GetString(1150615) });
            items.Add(new TaggedPoint { Row = 1145, Column = 95, Tag = StringTable.GetString(1154169) });
            items.Add(new TaggedPoint { Row = 1146, Column = 95, Tag = StringTable.GetString(1154160) });
            items.Add(new TaggedPoint { Row = 1147, Column = 95, Tag = StringTable.GetString(1154190) });
            items.Add(new TaggedPoint { Row = 1148, Column = 95, Tag = StringTable.GetString(1154205) });
            items.Add(new TaggedPoint { Row = 1149, Column = 95, Tag = StringTable.GetString(1154216) });
            items.Add(new TaggedPoint { Row = 1150, Column = 95, Tag = StringTable.GetString(1154215) });
            items.Add(new TaggedPoint { Row = 1151, Column = 95, Tag = StringTable.GetString(1154225) });
            items.Add(new TaggedPoint { Row = 1152, Column = 95, Tag = StringTable.GetString(1154250) });
            items.Add(new TaggedPoint { Row = 1153, Column = 95, Tag = StringTable.GetString(1154245) });
            items.Add(new TaggedPoint { Row = 1154, Column = 95, Tag = StringTable.GetString(1154267) });
            // Column 96 is a single entry, Row 1155.
            items.Add(new TaggedPoint { Row = 1155, Column = 96, Tag = StringTable.GetString(1154259) });
            // Column 97 group: 18 entries, Rows 1156 to 1173.
            items.Add(new TaggedPoint { Row = 1156, Column = 97, Tag = StringTable.GetString(1153265) });
            items.Add(new TaggedPoint { Row = 1157, Column = 97, Tag = StringTable.GetString(1153284) });
            items.Add(new TaggedPoint { Row = 1158, Column = 97, Tag = StringTable.GetString(1153322) });
            items.Add(new TaggedPoint { Row = 1159, Column = 97, Tag = StringTable.GetString(1153352) });
            items.Add(new TaggedPoint { Row = 1160, Column = 97, Tag = StringTable.GetString(1153360) });
            items.Add(new TaggedPoint { Row = 1161, Column = 97, Tag = StringTable.GetString(1153405) });
            items.Add(new TaggedPoint { Row = 1162, Column = 97, Tag = StringTable.GetString(1153413) });
            items.Add(new TaggedPoint { Row = 1163, Column = 97, Tag = StringTable.GetString(1153451) });
            items.Add(new TaggedPoint { Row = 1164, Column = 97, Tag = StringTable.GetString(1153485) });
            items.Add(new TaggedPoint { Row = 1165, Column = 97, Tag = StringTable.GetString(1153492) });
            items.Add(new TaggedPoint { Row = 1166, Column = 97, Tag = StringTable.GetString(1153525) });
            items.Add(new TaggedPoint { Row = 1167, Column = 97, Tag = StringTable.GetString(1154580) });
            items.Add(new TaggedPoint { Row = 1168, Column = 97, Tag = StringTable.GetString(1154609) });
            items.Add(new TaggedPoint { Row = 1169, Column = 97, Tag = StringTable.GetString(1154630) });
            items.Add(new TaggedPoint { Row = 1170, Column = 97, Tag = StringTable.GetString(1154668) });
            items.Add(new TaggedPoint { Row = 1171, Column = 97, Tag = StringTable.GetString(1154678) });
            items.Add(new TaggedPoint { Row = 1172, Column = 97, Tag = StringTable.GetString(1154716) });
            items.Add(new TaggedPoint { Row = 1173, Column = 97, Tag = StringTable.GetString(1154726) });
            // Column 98 group: 21 entries, Rows 1174 to 1194.
            items.Add(new TaggedPoint { Row = 1174, Column = 98, Tag = StringTable.GetString(1154752) });
            items.Add(new TaggedPoint { Row = 1175, Column = 98, Tag = StringTable.GetString(1154784) });
            items.Add(new TaggedPoint { Row = 1176, Column = 98, Tag = StringTable.GetString(1154826) });
            items.Add(new TaggedPoint { Row = 1177, Column = 98, Tag = StringTable.GetString(1154858) });
            items.Add(new TaggedPoint { Row = 1178, Column = 98, Tag = StringTable.GetString(1154876) });
            items.Add(new TaggedPoint { Row = 1179, Column = 98, Tag = StringTable.GetString(1154880) });
            items.Add(new TaggedPoint { Row = 1180, Column = 98, Tag = StringTable.GetString(1148844) });
            items.Add(new TaggedPoint { Row = 1181, Column = 98, Tag = StringTable.GetString(1148872) });
            items.Add(new TaggedPoint { Row = 1182, Column = 98, Tag = StringTable.GetString(1148881) });
            items.Add(new TaggedPoint { Row = 1183, Column = 98, Tag = StringTable.GetString(1148901) });
            items.Add(new TaggedPoint { Row = 1184, Column = 98, Tag = StringTable.GetString(1147918) });
            items.Add(new TaggedPoint { Row = 1185, Column = 98, Tag = StringTable.GetString(1147947) });
            items.Add(new TaggedPoint { Row = 1186, Column = 98, Tag = StringTable.GetString(1147959) });
            items.Add(new TaggedPoint { Row = 1187, Column = 98, Tag = StringTable.GetString(1147985) });
            items.Add(new TaggedPoint { Row = 1188, Column = 98, Tag = StringTable.GetString(1148029) });
            items.Add(new TaggedPoint { Row = 1189, Column = 98, Tag = StringTable.GetString(1148059) });
            items.Add(new TaggedPoint { Row = 1190, Column = 98, Tag = StringTable.GetString(1148078) });
            items.Add(new TaggedPoint { Row = 1191, Column = 98, Tag = StringTable.GetString(1148108) });
            items.Add(new TaggedPoint { Row = 1192, Column = 98, Tag = StringTable.GetString(1148126) });
            items.Add(new TaggedPoint { Row = 1193, Column = 98, Tag = StringTable.GetString(1148130) });
            items.Add(new TaggedPoint { Row = 1194, Column = 98, Tag = StringTable.GetString(1148158) });
            // Column 99 group: 10 entries, Rows 1195 to 1204.
            items.Add(new TaggedPoint { Row = 1195, Column = 99, Tag = StringTable.GetString(1148191) });
            items.Add(new TaggedPoint { Row = 1196, Column = 99, Tag = StringTable.GetString(1148196) });
            items.Add(new TaggedPoint { Row = 1197, Column = 99, Tag = StringTable.GetString(1148233) });
            items.Add(new TaggedPoint { Row = 1198, Column = 99, Tag = StringTable.GetString(1148254) });
            items.Add(new TaggedPoint { Row = 1199, Column = 99, Tag = StringTable.GetString(1148280) });
            items.Add(new TaggedPoint { Row = 1200, Column = 99, Tag = StringTable.GetString(1148288) });
            items.Add(new TaggedPoint { Row = 1201, Column = 99, Tag = StringTable.GetString(1148308) });
            items.Add(new TaggedPoint { Row = 1202, Column = 99, Tag = StringTable.GetString(1148339) });
            items.Add(new TaggedPoint { Row = 1203, Column = 99, Tag = StringTable.GetString(1148377) });
            items.Add(new TaggedPoint { Row = 1204, Column = 99, Tag = StringTable.GetString(1152282) });
            // Column 100 group: 21 entries, Rows 1205 to 1225. It is the highest Column in the
            // catalogue, so FilterByCategory with any number above 100 returns an empty list.
            items.Add(new TaggedPoint { Row = 1205, Column = 100, Tag = StringTable.GetString(1152288) });
            items.Add(new TaggedPoint { Row = 1206, Column = 100, Tag = StringTable.GetString(1152329) });
            items.Add(new TaggedPoint { Row = 1207, Column = 100, Tag = StringTable.GetString(1152348) });
            items.Add(new TaggedPoint { Row = 1208, Column = 100, Tag = StringTable.GetString(1152360) });
            items.Add(new TaggedPoint { Row = 1209, Column = 100, Tag = StringTable.GetString(1152356) });
            items.Add(new TaggedPoint { Row = 1210, Column = 100, Tag = StringTable.GetString(1152373) });
            items.Add(new TaggedPoint { Row = 1211, Column = 100, Tag = StringTable.GetString(1152408) });
            items.Add(new TaggedPoint { Row = 1212, Column = 100, Tag = StringTable.GetString(1152404) });
            items.Add(new TaggedPoint { Row = 1213, Column = 100, Tag = StringTable.GetString(1152427) });
            items.Add(new TaggedPoint { Row = 1214, Column = 100, Tag = StringTable.GetString(1152440) });
            items.Add(new TaggedPoint { Row = 1215, Column = 100, Tag = StringTable.GetString(1152444) });
            items.Add(new TaggedPoint { Row = 1216, Column = 100, Tag = StringTable.GetString(1152456) });
            items.Add(new TaggedPoint { Row = 1217, Column = 100, Tag = StringTable.GetString(1152455) });
            items.Add(new TaggedPoint { Row = 1218, Column = 100, Tag = StringTable.GetString(1152464) });
            items.Add(new TaggedPoint { Row = 1219, Column = 100, Tag = StringTable.GetString(1152495) });
            items.Add(new TaggedPoint { Row = 1220, Column = 100, Tag = StringTable.GetString(1152497) });
            // The last five entries switch to tag numbers starting at 1174019, above every other
            // tag number used in the list. They are still under Column 100.
            items.Add(new TaggedPoint { Row = 1221, Column = 100, Tag = StringTable.GetString(1174019) });
            items.Add(new TaggedPoint { Row = 1222, Column = 100, Tag = StringTable.GetString(1174041) });
            items.Add(new TaggedPoint { Row = 1223, Column = 100, Tag = StringTable.GetString(1174056) });
            items.Add(new TaggedPoint { Row = 1224, Column = 100, Tag = StringTable.GetString(1174054) });
            // Final entry: Row 1225, the highest Row in the main sequence. When PopulateItems
            // returns, items holds 574 entries: 564 from the main Rows 644–1099 and 1118–1225,
            // plus 10 with Rows above 3800.
            items.Add(new TaggedPoint { Row = 1225, Column = 100, Tag = StringTable.GetString(1174066) });
        }
    }
}
