/*
 * Builds one shared list of TaggedPoint records the first time it is needed, then answers lookups
 * that pick out the records whose Column equals a requested number. GetByCategory reads the static
 * items field and calls Populate while that field is still null. It then filters with LINQ Where
 * and copies the matches into a new List through ToList. Populate replaces any earlier list and
 * adds every entry in one fixed sequence, taking each Tag from StringTable.GetString at build
 * time. Column never decreases from one entry to the next, so each category is a single contiguous
 * run, and Row rises within every run.
 */
using System.Linq;
using System.Collections.Generic;

namespace App
{
	/// <summary>
	/// Both members are static and work on the single items field. Every caller in the process
	/// therefore reads the same cached data, and an instance of the class gives access to nothing
	/// extra.
	/// </summary>
	public class ItemCatalog7
	{
		/// <summary>
		/// Cache shared by GetByCategory and Populate. It starts null, and null is the only
		/// condition GetByCategory checks before building it. If a StringTable.GetString call
		/// throws partway through Populate, items already refers to the new list with the entries
		/// added before the failure. It stays non-null, so later lookups scan that shorter list and
		/// do not rebuild it. Nothing in this class sets it back to null.
		/// </summary>
		private static List<TaggedPoint> items;
		/// <summary>
		/// Returns the entries whose Column equals category, in the order Populate added them. For
		/// example, category 202 yields two entries, Rows 3027 and 3028, and category 211 yields
		/// one entry, Row 3854. A number no entry uses, such as 200, 250 or 251, yields an empty
		/// list, not null. Each call allocates a new list, so a caller that adds to, removes from
		/// or sorts the result leaves the cache unchanged.
		/// </summary>
		public static List<TaggedPoint> GetByCategory(int category)
		{
			// Lazy build. The first lookup pays for constructing every entry and every string
			// lookup, and later lookups only scan. A caller that has already invoked Populate
			// directly skips this branch entirely.
			if (items == null)
			{
				// Populate returns nothing and assigns items itself. The filter below depends on
				// that assignment having happened here.
				Populate();
			}
			// ToList runs the Where filter to completion before returning, so the result is a
			// finished snapshot in source order. No index by Column is kept, so every call
			// compares all 929 entries. Asking for 252 still checks all 929 Column values to
			// collect the final four, and asking for 201 collects the first 193.
			return items.Where((item) => item.Column == category).ToList();
		}
		/// <summary>
		/// Rebuilds the cache from scratch. Each call replaces the previous list object with a new
		/// one and calls StringTable.GetString again for every entry. A different result from that
		/// lookup therefore shows up in the Tags only after another Populate. The entries are added
		/// in one straight sequence with no loop or condition, so the list's order is exactly the
		/// order of the statements below.
		/// </summary>
		public static void Populate()
		{
			// A new list is created instead of the old one being cleared. Because GetByCategory
			// hands out copies and never the field itself, no caller holds a reference to the list
			// being replaced.
			items = new List<TaggedPoint>();
			// Each entry sets three members through an object initializer: Row and Column from
			// integer literals, and Tag from StringTable.GetString with a numeric ID. The first
			// block, Column 201, runs from here to Row 3026, with Row rising by one per entry.
			// That makes 193 entries, the largest category. Because this block comes first and its
			// Rows have no breaks, an entry's position in GetByCategory(201), and in items itself,
			// is Row minus 2834.
			items.Add(new TaggedPoint
			{
				Row = 2834,
				Column = 201,
				Tag = StringTable.GetString(1136242)
			});
			// The IDs passed to GetString are neither evenly spaced nor sorted. Here 1136257
			// follows 1136242, a step of 15, while the next step is 21. Grouping and ordering
			// depend only on Column and on statement order, never on the ID value.
			items.Add(new TaggedPoint
			{
				Row = 2835,
				Column = 201,
				Tag = StringTable.GetString(1136257)
			});
			items.Add(new TaggedPoint
			{
				Row = 2836,
				Column = 201,
				Tag = StringTable.GetString(1136278)
			});
			items.Add(new TaggedPoint
			{
				Row = 2837,
				Column = 201,
				Tag = StringTable.GetString(1136295)
			});
			items.Add(new TaggedPoint
			{
				Row = 2838,
				Column = 201,
				Tag = StringTable.GetString(1136306)
			});
			items.Add(new TaggedPoint
			{
				Row = 2839,
				Column = 201,
				Tag = StringTable.GetString(1136323)
			});
			items.Add(new TaggedPoint
			{
				Row = 2840,
				Column = 201,
				Tag = StringTable.GetString(1136339)
			});
			items.Add(new TaggedPoint
			{
				Row = 2841,
				Column = 201,
				Tag = StringTable.GetString(1136353)
			});
			items.Add(new TaggedPoint
			{
				Row = 2842,
				Column = 201,
				Tag = StringTable.GetString(1136375)
			});
			items.Add(new TaggedPoint
			{
				Row = 2843,
				Column = 201,
				Tag = StringTable.GetString(1136414)
			});
			items.Add(new TaggedPoint
			{
				Row = 2844,
				Column = 201,
				Tag = StringTable.GetString(1136441)
			});
			items.Add(new TaggedPoint
			{
				Row = 2845,
				Column = 201,
				Tag = StringTable.GetString(1136451)
			});
			items.Add(new TaggedPoint
			{
				Row = 2846,
				Column = 201,
				Tag = StringTable.GetString(1136494)
			});
			items.Add(new TaggedPoint
			{
				Row = 2847,
				Column = 201,
				Tag = StringTable.GetString(1136499)
			});
			items.Add(new TaggedPoint
			{
				Row = 2848,
				Column = 201,
				Tag = StringTable.GetString(1136513)
			});
			items.Add(new TaggedPoint
			{
				Row = 2849,
				Column = 201,
				Tag = StringTable.GetString(1136542)
			});
			items.Add(new TaggedPoint
			{
				Row = 2850,
				Column = 201,
				Tag = StringTable.GetString(1136569)
			});
			// The ID drops here from 1136569 to 1136566 while Row still climbs to 2851. No part of
			// GetByCategory compares IDs or Tags, so an ID lower than its neighbour has no effect
			// on which entries a lookup returns or in what order.
			items.Add(new TaggedPoint
			{
				Row = 2851,
				Column = 201,
				Tag = StringTable.GetString(1136566)
			});
			items.Add(new TaggedPoint
			{
				Row = 2852,
				Column = 201,
				Tag = StringTable.GetString(1136600)
			});
			items.Add(new TaggedPoint
			{
				Row = 2853,
				Column = 201,
				Tag = StringTable.GetString(1136609)
			});
			items.Add(new TaggedPoint
			{
				Row = 2854,
				Column = 201,
				Tag = StringTable.GetString(1136626)
			});
			// At Row 2855 the ID falls back from 1136626 to 1135618, yet the entry stays in Column
			// 201 and Row rises by one as before. A lookup for 201 returns this entry at position
			// 21, since 2855 minus 2834 is 21.
			items.Add(new TaggedPoint
			{
				Row = 2855,
				Column = 201,
				Tag = StringTable.GetString(1135618)
			});
			items.Add(new TaggedPoint
			{
				Row = 2856,
				Column = 201,
				Tag = StringTable.GetString(1135638)
			});
			items.Add(new TaggedPoint
			{
				Row = 2857,
				Column = 201,
				Tag = StringTable.GetString(1135653)
			});
			items.Add(new TaggedPoint
			{
				Row = 2858,
				Column = 201,
				Tag = StringTable.GetString(1135692)
			});
			items.Add(new TaggedPoint
			{
				Row = 2859,
				Column = 201,
				Tag = StringTable.GetString(1135702)
			});
			items.Add(new TaggedPoint
			{
				Row = 2860,
				Column = 201,
				Tag = StringTable.GetString(1135730)
			});
			items.Add(new TaggedPoint
			{
				Row = 2861,
				Column = 201,
				Tag = StringTable.GetString(1135747)
			});
			items.Add(new TaggedPoint
			{
				Row = 2862,
				Column = 201,
				Tag = StringTable.GetString(1135760)
			});
			items.Add(new TaggedPoint
			{
				Row = 2863,
				Column = 201,
				Tag = StringTable.GetString(1135782)
			});
			items.Add(new TaggedPoint
			{
				Row = 2864,
				Column = 201,
				Tag = StringTable.GetString(1135799)
			});
			items.Add(new TaggedPoint
			{
				Row = 2865,
				Column = 201,
				Tag = StringTable.GetString(1135815)
			});
			items.Add(new TaggedPoint
			{
				Row = 2866,
				Column = 201,
				Tag = StringTable.GetString(1135829)
			});
			items.Add(new TaggedPoint
			{
				Row = 2867,
				Column = 201,
				Tag = StringTable.GetString(1135843)
			});
			items.Add(new TaggedPoint
			{
				Row = 2868,
				Column = 201,
				Tag = StringTable.GetString(1135870)
			});
			items.Add(new TaggedPoint
			{
				Row = 2869,
				Column = 201,
				Tag = StringTable.GetString(1135885)
			});
			items.Add(new TaggedPoint
			{
				Row = 2870,
				Column = 201,
				Tag = StringTable.GetString(1135889)
			});
			items.Add(new TaggedPoint
			{
				Row = 2871,
				Column = 201,
				Tag = StringTable.GetString(1135921)
			});
			// Row 2872 switches IDs again, to 1156674, still inside Column 201. With the position
			// rule for this block, Row 2872 sits at index 38 of GetByCategory(201), so 38 entries
			// come before it in that result.
			items.Add(new TaggedPoint
			{
				Row = 2872,
				Column = 201,
				Tag = StringTable.GetString(1156674)
			});
			items.Add(new TaggedPoint
			{
				Row = 2873,
				Column = 201,
				Tag = StringTable.GetString(1156688)
			});
			items.Add(new TaggedPoint
			{
				Row = 2874,
				Column = 201,
				Tag = StringTable.GetString(1156704)
			});
			items.Add(new TaggedPoint
			{
				Row = 2875,
				Column = 201,
				Tag = StringTable.GetString(1156725)
			});
			items.Add(new TaggedPoint
			{
				Row = 2876,
				Column = 201,
				Tag = StringTable.GetString(1156765)
			});
			items.Add(new TaggedPoint
			{
				Row = 2877,
				Column = 201,
				Tag = StringTable.GetString(1156779)
			});
			items.Add(new TaggedPoint
			{
				Row = 2878,
				Column = 201,
				Tag = StringTable.GetString(1156795)
			});
			items.Add(new TaggedPoint
			{
				Row = 2879,
				Column = 201,
				Tag = StringTable.GetString(1156810)
			});
			items.Add(new TaggedPoint
			{
				Row = 2880,
				Column = 201,
				Tag = StringTable.GetString(1156816)
			});
			items.Add(new TaggedPoint
			{
				Row = 2881,
				Column = 201,
				Tag = StringTable.GetString(1156835)
			});
			items.Add(new TaggedPoint
			{
				Row = 2882,
				Column = 201,
				Tag = StringTable.GetString(1156848)
			});
			items.Add(new TaggedPoint
			{
				Row = 2883,
				Column = 201,
				Tag = StringTable.GetString(1156864)
			});
			items.Add(new TaggedPoint
			{
				Row = 2884,
				Column = 201,
				Tag = StringTable.GetString(1156880)
			});
			items.Add(new TaggedPoint
			{
				Row = 2885,
				Column = 201,
				Tag = StringTable.GetString(1156900)
			});
			items.Add(new TaggedPoint
			{
				Row = 2886,
				Column = 201,
				Tag = StringTable.GetString(1156917)
			});
			items.Add(new TaggedPoint
			{
				Row = 2887,
				Column = 201,
				Tag = StringTable.GetString(1156935)
			});
			items.Add(new TaggedPoint
			{
				Row = 2888,
				Column = 201,
				Tag = StringTable.GetString(1156973)
			});
			items.Add(new TaggedPoint
			{
				Row = 2889,
				Column = 201,
				Tag = StringTable.GetString(1156987)
			});
			items.Add(new TaggedPoint
			{
				Row = 2890,
				Column = 201,
				Tag = StringTable.GetString(1156982)
			});
			items.Add(new TaggedPoint
			{
				Row = 2891,
				Column = 201,
				Tag = StringTable.GetString(1157018)
			});
			items.Add(new TaggedPoint
			{
				Row = 2892,
				Column = 201,
				Tag = StringTable.GetString(1157039)
			});
			items.Add(new TaggedPoint
			{
				Row = 2893,
				Column = 201,
				Tag = StringTable.GetString(1157055)
			});
			items.Add(new TaggedPoint
			{
				Row = 2894,
				Column = 201,
				Tag = StringTable.GetString(1157059)
			});
			items.Add(new TaggedPoint
			{
				Row = 2895,
				Column = 201,
				Tag = StringTable.GetString(1157074)
			});
			items.Add(new TaggedPoint
			{
				Row = 2896,
				Column = 201,
				Tag = StringTable.GetString(1157100)
			});
			items.Add(new TaggedPoint
			{
				Row = 2897,
				Column = 201,
				Tag = StringTable.GetString(1157119)
			});
			items.Add(new TaggedPoint
			{
				Row = 2898,
				Column = 201,
				Tag = StringTable.GetString(1156110)
			});
			items.Add(new TaggedPoint
			{
				Row = 2899,
				Column = 201,
				Tag = StringTable.GetString(1156124)
			});
			items.Add(new TaggedPoint
			{
				Row = 2900,
				Column = 201,
				Tag = StringTable.GetString(1156139)
			});
			items.Add(new TaggedPoint
			{
				Row = 2901,
				Column = 201,
				Tag = StringTable.GetString(1156149)
			});
			items.Add(new TaggedPoint
			{
				Row = 2902,
				Column = 201,
				Tag = StringTable.GetString(1156161)
			});
			items.Add(new TaggedPoint
			{
				Row = 2903,
				Column = 201,
				Tag = StringTable.GetString(1156188)
			});
			items.Add(new TaggedPoint
			{
				Row = 2904,
				Column = 201,
				Tag = StringTable.GetString(1156200)
			});
			items.Add(new TaggedPoint
			{
				Row = 2905,
				Column = 201,
				Tag = StringTable.GetString(1156198)
			});
			items.Add(new TaggedPoint
			{
				Row = 2906,
				Column = 201,
				Tag = StringTable.GetString(1156233)
			});
			items.Add(new TaggedPoint
			{
				Row = 2907,
				Column = 201,
				Tag = StringTable.GetString(1156242)
			});
			items.Add(new TaggedPoint
			{
				Row = 2908,
				Column = 201,
				Tag = StringTable.GetString(1156278)
			});
			items.Add(new TaggedPoint
			{
				Row = 2909,
				Column = 201,
				Tag = StringTable.GetString(1156295)
			});
			// Row 2910, with ID 1157730, is at index 76 of the Column 201 result (2910 minus
			// 2834). A lookup that wants this entry can index directly only because the 201 block
			// has no breaks in Row; the rule does not carry over to blocks whose Rows skip values.
			items.Add(new TaggedPoint
			{
				Row = 2910,
				Column = 201,
				Tag = StringTable.GetString(1157730)
			});
			items.Add(new TaggedPoint
			{
				Row = 2911,
				Column = 201,
				Tag = StringTable.GetString(1157755)
			});
			items.Add(new TaggedPoint
			{
				Row = 2912,
				Column = 201,
				Tag = StringTable.GetString(1157751)
			});
			items.Add(new TaggedPoint
			{
				Row = 2913,
				Column = 201,
				Tag = StringTable.GetString(1157762)
			});
			items.Add(new TaggedPoint
			{
				Row = 2914,
				Column = 201,
				Tag = StringTable.GetString(1157801)
			});
			items.Add(new TaggedPoint
			{
				Row = 2915,
				Column = 201,
				Tag = StringTable.GetString(1157817)
			});
			items.Add(new TaggedPoint
			{
				Row = 2916,
				Column = 201,
				Tag = StringTable.GetString(1157828)
			});
			items.Add(new TaggedPoint
			{
				Row = 2917,
				Column = 201,
				Tag = StringTable.GetString(1157842)
			});
			items.Add(new TaggedPoint
			{
				Row = 2918,
				Column = 201,
				Tag = StringTable.GetString(1157856)
			});
			items.Add(new TaggedPoint
			{
				Row = 2919,
				Column = 201,
				Tag = StringTable.GetString(1157873)
			});
			items.Add(new TaggedPoint
			{
				Row = 2920,
				Column = 201,
				Tag = StringTable.GetString(1157903)
			});
			items.Add(new TaggedPoint
			{
				Row = 2921,
				Column = 201,
				Tag = StringTable.GetString(1157910)
			});
			items.Add(new TaggedPoint
			{
				Row = 2922,
				Column = 201,
				Tag = StringTable.GetString(1157927)
			});
			items.Add(new TaggedPoint
			{
				Row = 2923,
				Column = 201,
				Tag = StringTable.GetString(1157960)
			});
			items.Add(new TaggedPoint
			{
				Row = 2924,
				Column = 201,
				Tag = StringTable.GetString(1157956)
			});
			items.Add(new TaggedPoint
			{
				Row = 2925,
				Column = 201,
				Tag = StringTable.GetString(1157999)
			});
			items.Add(new TaggedPoint
			{
				Row = 2926,
				Column = 201,
				Tag = StringTable.GetString(1158013)
			});
			items.Add(new TaggedPoint
			{
				Row = 2927,
				Column = 201,
				Tag = StringTable.GetString(1158025)
			});
			items.Add(new TaggedPoint
			{
				Row = 2928,
				Column = 201,
				Tag = StringTable.GetString(1158041)
			});
			items.Add(new TaggedPoint
			{
				Row = 2929,
				Column = 201,
				Tag = StringTable.GetString(1158049)
			});
			items.Add(new TaggedPoint
			{
				Row = 2930,
				Column = 201,
				Tag = StringTable.GetString(1158079)
			});
			items.Add(new TaggedPoint
			{
				Row = 2931,
				Column = 201,
				Tag = StringTable.GetString(1158092)
			});
			items.Add(new TaggedPoint
			{
				Row = 2932,
				Column = 201,
				Tag = StringTable.GetString(1158101)
			});
			items.Add(new TaggedPoint
			{
				Row = 2933,
				Column = 201,
				Tag = StringTable.GetString(1158117)
			});
			items.Add(new TaggedPoint
			{
				Row = 2934,
				Column = 201,
				Tag = StringTable.GetString(1158131)
			});
			items.Add(new TaggedPoint
			{
				Row = 2935,
				Column = 201,
				Tag = StringTable.GetString(1157145)
			});
			items.Add(new TaggedPoint
			{
				Row = 2936,
				Column = 201,
				Tag = StringTable.GetString(1157163)
			});
			items.Add(new TaggedPoint
			{
				Row = 2937,
				Column = 201,
				Tag = StringTable.GetString(1157158)
			});
			items.Add(new TaggedPoint
			{
				Row = 2938,
				Column = 201,
				Tag = StringTable.GetString(1157192)
			});
			items.Add(new TaggedPoint
			{
				Row = 2939,
				Column = 201,
				Tag = StringTable.GetString(1157209)
			});
			items.Add(new TaggedPoint
			{
				Row = 2940,
				Column = 201,
				Tag = StringTable.GetString(1157204)
			});
			items.Add(new TaggedPoint
			{
				Row = 2941,
				Column = 201,
				Tag = StringTable.GetString(1157218)
			});
			items.Add(new TaggedPoint
			{
				Row = 2942,
				Column = 201,
				Tag = StringTable.GetString(1157235)
			});
			items.Add(new TaggedPoint
			{
				Row = 2943,
				Column = 201,
				Tag = StringTable.GetString(1157262)
			});
			items.Add(new TaggedPoint
			{
				Row = 2944,
				Column = 201,
				Tag = StringTable.GetString(1157278)
			});
			items.Add(new TaggedPoint
			{
				Row = 2945,
				Column = 201,
				Tag = StringTable.GetString(1157290)
			});
			items.Add(new TaggedPoint
			{
				Row = 2946,
				Column = 201,
				Tag = StringTable.GetString(1157307)
			});
			items.Add(new TaggedPoint
			{
				Row = 2947,
				Column = 201,
				Tag = StringTable.GetString(1157320)
			});
			// The ID goes down here from 1161449 to 1161447 over consecutive Rows 2948 and 2949.
			// Tag values for neighbouring entries are obtained by separate GetString calls, so
			// nothing ties one entry's Tag to the next.
			items.Add(new TaggedPoint
			{
				Row = 2948,
				Column = 201,
				Tag = StringTable.GetString(1161449)
			});
			items.Add(new TaggedPoint
			{
				Row = 2949,
				Column = 201,
				Tag = StringTable.GetString(1161447)
			});
			items.Add(new TaggedPoint
			{
				Row = 2950,
				Column = 201,
				Tag = StringTable.GetString(1161462)
			});
			items.Add(new TaggedPoint
			{
				Row = 2951,
				Column = 201,
				Tag = StringTable.GetString(1161476)
			});
			items.Add(new TaggedPoint
			{
				Row = 2952,
				Column = 201,
				Tag = StringTable.GetString(1161495)
			});
			items.Add(new TaggedPoint
			{
				Row = 2953,
				Column = 201,
				Tag = StringTable.GetString(1161511)
			});
			items.Add(new TaggedPoint
			{
				Row = 2954,
				Column = 201,
				Tag = StringTable.GetString(1161522)
			});
			items.Add(new TaggedPoint
			{
				Row = 2955,
				Column = 201,
				Tag = StringTable.GetString(1161563)
			});
			items.Add(new TaggedPoint
			{
				Row = 2956,
				Column = 201,
				Tag = StringTable.GetString(1161576)
			});
			items.Add(new TaggedPoint
			{
				Row = 2957,
				Column = 201,
				Tag = StringTable.GetString(1161594)
			});
			items.Add(new TaggedPoint
			{
				Row = 2958,
				Column = 201,
				Tag = StringTable.GetString(1161609)
			});
			items.Add(new TaggedPoint
			{
				Row = 2959,
				Column = 201,
				Tag = StringTable.GetString(1161624)
			});
			items.Add(new TaggedPoint
			{
				Row = 2960,
				Column = 201,
				Tag = StringTable.GetString(1161623)
			});
			items.Add(new TaggedPoint
			{
				Row = 2961,
				Column = 201,
				Tag = StringTable.GetString(1161636)
			});
			items.Add(new TaggedPoint
			{
				Row = 2962,
				Column = 201,
				Tag = StringTable.GetString(1161652)
			});
			items.Add(new TaggedPoint
			{
				Row = 2963,
				Column = 201,
				Tag = StringTable.GetString(1161689)
			});
			items.Add(new TaggedPoint
			{
				Row = 2964,
				Column = 201,
				Tag = StringTable.GetString(1161686)
			});
			items.Add(new TaggedPoint
			{
				Row = 2965,
				Column = 201,
				Tag = StringTable.GetString(1161703)
			});
			items.Add(new TaggedPoint
			{
				Row = 2966,
				Column = 201,
				Tag = StringTable.GetString(1161718)
			});
			items.Add(new TaggedPoint
			{
				Row = 2967,
				Column = 201,
				Tag = StringTable.GetString(1162757)
			});
			items.Add(new TaggedPoint
			{
				Row = 2968,
				Column = 201,
				Tag = StringTable.GetString(1162794)
			});
			items.Add(new TaggedPoint
			{
				Row = 2969,
				Column = 201,
				Tag = StringTable.GetString(1162803)
			});
			items.Add(new TaggedPoint
			{
				Row = 2970,
				Column = 201,
				Tag = StringTable.GetString(1162816)
			});
			items.Add(new TaggedPoint
			{
				Row = 2971,
				Column = 201,
				Tag = StringTable.GetString(1162832)
			});
			items.Add(new TaggedPoint
			{
				Row = 2972,
				Column = 201,
				Tag = StringTable.GetString(1162848)
			});
			items.Add(new TaggedPoint
			{
				Row = 2973,
				Column = 201,
				Tag = StringTable.GetString(1162865)
			});
			items.Add(new TaggedPoint
			{
				Row = 2974,
				Column = 201,
				Tag = StringTable.GetString(1162880)
			});
			items.Add(new TaggedPoint
			{
				Row = 2975,
				Column = 201,
				Tag = StringTable.GetString(1162897)
			});
			items.Add(new TaggedPoint
			{
				Row = 2976,
				Column = 201,
				Tag = StringTable.GetString(1162923)
			});
			items.Add(new TaggedPoint
			{
				Row = 2977,
				Column = 201,
				Tag = StringTable.GetString(1162938)
			});
			items.Add(new TaggedPoint
			{
				Row = 2978,
				Column = 201,
				Tag = StringTable.GetString(1162954)
			});
			items.Add(new TaggedPoint
			{
				Row = 2979,
				Column = 201,
				Tag = StringTable.GetString(1162971)
			});
			items.Add(new TaggedPoint
			{
				Row = 2980,
				Column = 201,
				Tag = StringTable.GetString(1162984)
			});
			items.Add(new TaggedPoint
			{
				Row = 2981,
				Column = 201,
				Tag = StringTable.GetString(1162982)
			});
			items.Add(new TaggedPoint
			{
				Row = 2982,
				Column = 201,
				Tag = StringTable.GetString(1163022)
			});
			items.Add(new TaggedPoint
			{
				Row = 2983,
				Column = 201,
				Tag = StringTable.GetString(1163037)
			});
			items.Add(new TaggedPoint
			{
				Row = 2984,
				Column = 201,
				Tag = StringTable.GetString(1163052)
			});
			items.Add(new TaggedPoint
			{
				Row = 2985,
				Column = 201,
				Tag = StringTable.GetString(1163067)
			});
			// Row 2986, with ID 1135235, is at index 152 of the Column 201 result. The Column
			// stays 201 through Row 3026, so any caller that counts on 193 entries for this
			// category depends on every statement from the first entry to Row 3026 keeping Column
			// 201.
			items.Add(new TaggedPoint
			{
				Row = 2986,
				Column = 201,
				Tag = StringTable.GetString(1135235)
			});
			items.Add(new TaggedPoint
			{
				Row = 2987,
				Column = 201,
				Tag = StringTable.GetString(1135248)
			});
			items.Add(new TaggedPoint
			{
				Row = 2988,
				Column = 201,
				Tag = StringTable.GetString(1135279)
			});
			items.Add(new TaggedPoint
			{
				Row = 2989,
				Column = 201,
				Tag = StringTable.GetString(1135294)
			});
			items.Add(new TaggedPoint
			{
				Row = 2990,
				Column = 201,
				Tag = StringTable.GetString(1135311)
			});
			items.Add(new TaggedPoint
			{
				Row = 2991,
				Column = 201,
				Tag = StringTable.GetString(1135324)
			});
			items.Add(new TaggedPoint
			{
				Row = 2992,
				Column = 201,
				Tag = StringTable.GetString(1135338)
			});
			items.Add(new TaggedPoint
			{
				Row = 2993,
				Column = 201,
				Tag = StringTable.GetString(1135357)
			});
			items.Add(new TaggedPoint
			{
				Row = 2994,
				Column = 201,
				Tag = StringTable.GetString(1135364)
			});
			items.Add(new TaggedPoint
			{
				Row = 2995,
				Column = 201,
				Tag = StringTable.GetString(1135383)
			});
			items.Add(new TaggedPoint
			{
				Row = 2996,
				Column = 201,
				Tag = StringTable.GetString(1135422)
			});
			items.Add(new TaggedPoint
			{
				Row = 2997,
				Column = 201,
				Tag = StringTable.GetString(1135437)
			});
			items.Add(new TaggedPoint
			{
				Row = 2998,
				Column = 201,
				Tag = StringTable.GetString(1135451)
			});
			items.Add(new TaggedPoint
			{
				Row = 2999,
				Column = 201,
				Tag = StringTable.GetString(1135466)
			});
			items.Add(new TaggedPoint
			{
				Row = 3000,
				Column = 201,
				Tag = StringTable.GetString(1135482)
			});
			items.Add(new TaggedPoint
			{
				Row = 3001,
				Column = 201,
				Tag = StringTable.GetString(1135492)
			});
			items.Add(new TaggedPoint
			{
				Row = 3002,
				Column = 201,
				Tag = StringTable.GetString(1135534)
			});
			items.Add(new TaggedPoint
			{
				Row = 3003,
				Column = 201,
				Tag = StringTable.GetString(1135542)
			});
			items.Add(new TaggedPoint
			{
				Row = 3004,
				Column = 201,
				Tag = StringTable.GetString(1135581)
			});
			items.Add(new TaggedPoint
			{
				Row = 3005,
				Column = 201,
				Tag = StringTable.GetString(1135612)
			});
			// Row 3006 starts another stretch of IDs, from 1134605 upward, while Column stays 201.
			// Editing an ID here changes only this entry's Tag, and no other entry or lookup
			// result is affected.
			items.Add(new TaggedPoint
			{
				Row = 3006,
				Column = 201,
				Tag = StringTable.GetString(1134605)
			});
			items.Add(new TaggedPoint
			{
				Row = 3007,
				Column = 201,
				Tag = StringTable.GetString(1134619)
			});
			items.Add(new TaggedPoint
			{
				Row = 3008,
				Column = 201,
				Tag = StringTable.GetString(1134634)
			});
			items.Add(new TaggedPoint
			{
				Row = 3009,
				Column = 201,
				Tag = StringTable.GetString(1134650)
			});
			items.Add(new TaggedPoint
			{
				Row = 3010,
				Column = 201,
				Tag = StringTable.GetString(1134666)
			});
			items.Add(new TaggedPoint
			{
				Row = 3011,
				Column = 201,
				Tag = StringTable.GetString(1134686)
			});
			items.Add(new TaggedPoint
			{
				Row = 3012,
				Column = 201,
				Tag = StringTable.GetString(1134729)
			});
			items.Add(new TaggedPoint
			{
				Row = 3013,
				Column = 201,
				Tag = StringTable.GetString(1134747)
			});
			items.Add(new TaggedPoint
			{
				Row = 3014,
				Column = 201,
				Tag = StringTable.GetString(1134763)
			});
			items.Add(new TaggedPoint
			{
				Row = 3015,
				Column = 201,
				Tag = StringTable.GetString(1134778)
			});
			items.Add(new TaggedPoint
			{
				Row = 3016,
				Column = 201,
				Tag = StringTable.GetString(1134794)
			});
			items.Add(new TaggedPoint
			{
				Row = 3017,
				Column = 201,
				Tag = StringTable.GetString(1134808)
			});
			items.Add(new TaggedPoint
			{
				Row = 3018,
				Column = 201,
				Tag = StringTable.GetString(1134831)
			});
			items.Add(new TaggedPoint
			{
				Row = 3019,
				Column = 201,
				Tag = StringTable.GetString(1134837)
			});
			items.Add(new TaggedPoint
			{
				Row = 3020,
				Column = 201,
				Tag = StringTable.GetString(1134879)
			});
			items.Add(new TaggedPoint
			{
				Row = 3021,
				Column = 201,
				Tag = StringTable.GetString(1134893)
			});
			items.Add(new TaggedPoint
			{
				Row = 3022,
				Column = 201,
				Tag = StringTable.GetString(1134906)
			});
			items.Add(new TaggedPoint
			{
				Row = 3023,
				Column = 201,
				Tag = StringTable.GetString(1134902)
			});
			items.Add(new TaggedPoint
			{
				Row = 3024,
				Column = 201,
				Tag = StringTable.GetString(1156306)
			});
			items.Add(new TaggedPoint
			{
				Row = 3025,
				Column = 201,
				Tag = StringTable.GetString(1156325)
			});
			// Last Column 201 entry, Row 3026, at index 192 of its result. From the next entry on,
			// Column steps up through the list and never returns to an earlier number. That is why
			// each category forms one unbroken stretch of statements and why a lookup's result
			// follows Populate order.
			items.Add(new TaggedPoint
			{
				Row = 3026,
				Column = 201,
				Tag = StringTable.GetString(1156367)
			});
			// Column 202 holds two entries, Rows 3027 and 3028. Row keeps counting on from the 201
			// block instead of restarting, so no Row value repeats anywhere in the list.
			// GetByCategory(202) returns these two in this order.
			items.Add(new TaggedPoint
			{
				Row = 3027,
				Column = 202,
				Tag = StringTable.GetString(1156380)
			});
			items.Add(new TaggedPoint
			{
				Row = 3028,
				Column = 202,
				Tag = StringTable.GetString(1156374)
			});
			// Column 203 holds eight entries with consecutive Rows 3029 to 3036.
			// GetByCategory(203) returns them with Row ascending, matching statement order.
			items.Add(new TaggedPoint
			{
				Row = 3029,
				Column = 203,
				Tag = StringTable.GetString(1156385)
			});
			items.Add(new TaggedPoint
			{
				Row = 3030,
				Column = 203,
				Tag = StringTable.GetString(1156412)
			});
			items.Add(new TaggedPoint
			{
				Row = 3031,
				Column = 203,
				Tag = StringTable.GetString(1156429)
			});
			items.Add(new TaggedPoint
			{
				Row = 3032,
				Column = 203,
				Tag = StringTable.GetString(1156443)
			});
			items.Add(new TaggedPoint
			{
				Row = 3033,
				Column = 203,
				Tag = StringTable.GetString(1156462)
			});
			items.Add(new TaggedPoint
			{
				Row = 3034,
				Column = 203,
				Tag = StringTable.GetString(1156464)
			});
			items.Add(new TaggedPoint
			{
				Row = 3035,
				Column = 203,
				Tag = StringTable.GetString(1156480)
			});
			items.Add(new TaggedPoint
			{
				Row = 3036,
				Column = 203,
				Tag = StringTable.GetString(1156499)
			});
			// Column 204 holds four entries, Rows 3037 to 3040. The last three of them reuse IDs
			// that appear again later under Column 248.
			items.Add(new TaggedPoint
			{
				Row = 3037,
				Column = 204,
				Tag = StringTable.GetString(1156513)
			});
			// ID 1137021 appears again at Row 3815 under Column 248. The same holds for 1137044 in
			// the next entry (again at Row 3817) and 1156540 two entries on (again at Row 3820).
			// Each entry makes its own GetString call, so the catalog holds two records per ID
			// with different Row and Column values. A lookup for 204 and a lookup for 248 each
			// return their own record.
			items.Add(new TaggedPoint
			{
				Row = 3038,
				Column = 204,
				Tag = StringTable.GetString(1137021)
			});
			items.Add(new TaggedPoint
			{
				Row = 3039,
				Column = 204,
				Tag = StringTable.GetString(1137044)
			});
			items.Add(new TaggedPoint
			{
				Row = 3040,
				Column = 204,
				Tag = StringTable.GetString(1156540)
			});
			// Column 205 holds nine entries, Rows 3041 to 3049. The ID jumps to 1161743 at Row
			// 3044, which has no bearing on the grouping because only Column is compared.
			items.Add(new TaggedPoint
			{
				Row = 3041,
				Column = 205,
				Tag = StringTable.GetString(1156559)
			});
			items.Add(new TaggedPoint
			{
				Row = 3042,
				Column = 205,
				Tag = StringTable.GetString(1156564)
			});
			items.Add(new TaggedPoint
			{
				Row = 3043,
				Column = 205,
				Tag = StringTable.GetString(1156576)
			});
			items.Add(new TaggedPoint
			{
				Row = 3044,
				Column = 205,
				Tag = StringTable.GetString(1161743)
			});
			items.Add(new TaggedPoint
			{
				Row = 3045,
				Column = 205,
				Tag = StringTable.GetString(1161749)
			});
			items.Add(new TaggedPoint
			{
				Row = 3046,
				Column = 205,
				Tag = StringTable.GetString(1161790)
			});
			items.Add(new TaggedPoint
			{
				Row = 3047,
				Column = 205,
				Tag = StringTable.GetString(1161796)
			});
			items.Add(new TaggedPoint
			{
				Row = 3048,
				Column = 205,
				Tag = StringTable.GetString(1161832)
			});
			items.Add(new TaggedPoint
			{
				Row = 3049,
				Column = 205,
				Tag = StringTable.GetString(1161841)
			});
			// Column 206 holds fourteen entries with consecutive Rows 3050 to 3063.
			// GetByCategory(206) returns a fourteen-element list.
			items.Add(new TaggedPoint
			{
				Row = 3050,
				Column = 206,
				Tag = StringTable.GetString(1161883)
			});
			items.Add(new TaggedPoint
			{
				Row = 3051,
				Column = 206,
				Tag = StringTable.GetString(1161902)
			});
			items.Add(new TaggedPoint
			{
				Row = 3052,
				Column = 206,
				Tag = StringTable.GetString(1161918)
			});
			items.Add(new TaggedPoint
			{
				Row = 3053,
				Column = 206,
				Tag = StringTable.GetString(1161924)
			});
			items.Add(new TaggedPoint
			{
				Row = 3054,
				Column = 206,
				Tag = StringTable.GetString(1161962)
			});
			items.Add(new TaggedPoint
			{
				Row = 3055,
				Column = 206,
				Tag = StringTable.GetString(1161978)
			});
			items.Add(new TaggedPoint
			{
				Row = 3056,
				Column = 206,
				Tag = StringTable.GetString(1161994)
			});
			items.Add(new TaggedPoint
			{
				Row = 3057,
				Column = 206,
				Tag = StringTable.GetString(1161984)
			});
			items.Add(new TaggedPoint
			{
				Row = 3058,
				Column = 206,
				Tag = StringTable.GetString(1162002)
			});
			items.Add(new TaggedPoint
			{
				Row = 3059,
				Column = 206,
				Tag = StringTable.GetString(1162021)
			});
			items.Add(new TaggedPoint
			{
				Row = 3060,
				Column = 206,
				Tag = StringTable.GetString(1162038)
			});
			items.Add(new TaggedPoint
			{
				Row = 3061,
				Column = 206,
				Tag = StringTable.GetString(1162054)
			});
			// Row 3062 moves to IDs near 1131052, still within Column 206. The next two entries'
			// Column changes to 207 after Row 3063.
			items.Add(new TaggedPoint
			{
				Row = 3062,
				Column = 206,
				Tag = StringTable.GetString(1131052)
			});
			items.Add(new TaggedPoint
			{
				Row = 3063,
				Column = 206,
				Tag = StringTable.GetString(1131057)
			});
			// Column 207 holds eighteen entries, Rows 3064 to 3081 without breaks, so position
			// within GetByCategory(207) is Row minus 3064. Row 3072 is at index 8, for example.
			items.Add(new TaggedPoint
			{
				Row = 3064,
				Column = 207,
				Tag = StringTable.GetString(1131075)
			});
			items.Add(new TaggedPoint
			{
				Row = 3065,
				Column = 207,
				Tag = StringTable.GetString(1131115)
			});
			items.Add(new TaggedPoint
			{
				Row = 3066,
				Column = 207,
				Tag = StringTable.GetString(1131130)
			});
			items.Add(new TaggedPoint
			{
				Row = 3067,
				Column = 207,
				Tag = StringTable.GetString(1131140)
			});
			items.Add(new TaggedPoint
			{
				Row = 3068,
				Column = 207,
				Tag = StringTable.GetString(1131157)
			});
			items.Add(new TaggedPoint
			{
				Row = 3069,
				Column = 207,
				Tag = StringTable.GetString(1131170)
			});
			items.Add(new TaggedPoint
			{
				Row = 3070,
				Column = 207,
				Tag = StringTable.GetString(1131187)
			});
			items.Add(new TaggedPoint
			{
				Row = 3071,
				Column = 207,
				Tag = StringTable.GetString(1131201)
			});
			items.Add(new TaggedPoint
			{
				Row = 3072,
				Column = 207,
				Tag = StringTable.GetString(1131226)
			});
			items.Add(new TaggedPoint
			{
				Row = 3073,
				Column = 207,
				Tag = StringTable.GetString(1131222)
			});
			items.Add(new TaggedPoint
			{
				Row = 3074,
				Column = 207,
				Tag = StringTable.GetString(1131238)
			});
			items.Add(new TaggedPoint
			{
				Row = 3075,
				Column = 207,
				Tag = StringTable.GetString(1131253)
			});
			items.Add(new TaggedPoint
			{
				Row = 3076,
				Column = 207,
				Tag = StringTable.GetString(1131271)
			});
			items.Add(new TaggedPoint
			{
				Row = 3077,
				Column = 207,
				Tag = StringTable.GetString(1131283)
			});
			items.Add(new TaggedPoint
			{
				Row = 3078,
				Column = 207,
				Tag = StringTable.GetString(1131310)
			});
			items.Add(new TaggedPoint
			{
				Row = 3079,
				Column = 207,
				Tag = StringTable.GetString(1131313)
			});
			items.Add(new TaggedPoint
			{
				Row = 3080,
				Column = 207,
				Tag = StringTable.GetString(1131342)
			});
			items.Add(new TaggedPoint
			{
				Row = 3081,
				Column = 207,
				Tag = StringTable.GetString(1131356)
			});
			// Column 208 holds ten entries, Rows 3082 to 3091.
			items.Add(new TaggedPoint
			{
				Row = 3082,
				Column = 208,
				Tag = StringTable.GetString(1131371)
			});
			items.Add(new TaggedPoint
			{
				Row = 3083,
				Column = 208,
				Tag = StringTable.GetString(1131387)
			});
			items.Add(new TaggedPoint
			{
				Row = 3084,
				Column = 208,
				Tag = StringTable.GetString(1131407)
			});
			items.Add(new TaggedPoint
			{
				Row = 3085,
				Column = 208,
				Tag = StringTable.GetString(1131408)
			});
			items.Add(new TaggedPoint
			{
				Row = 3086,
				Column = 208,
				Tag = StringTable.GetString(1131428)
			});
			items.Add(new TaggedPoint
			{
				Row = 3087,
				Column = 208,
				Tag = StringTable.GetString(1131442)
			});
			items.Add(new TaggedPoint
			{
				Row = 3088,
				Column = 208,
				Tag = StringTable.GetString(1131460)
			});
			items.Add(new TaggedPoint
			{
				Row = 3089,
				Column = 208,
				Tag = StringTable.GetString(1131497)
			});
			items.Add(new TaggedPoint
			{
				Row = 3090,
				Column = 208,
				Tag = StringTable.GetString(1131512)
			});
			items.Add(new TaggedPoint
			{
				Row = 3091,
				Column = 208,
				Tag = StringTable.GetString(1130508)
			});
			// Column 209 holds two entries, Rows 3092 and 3093.
			items.Add(new TaggedPoint
			{
				Row = 3092,
				Column = 209,
				Tag = StringTable.GetString(1130512)
			});
			items.Add(new TaggedPoint
			{
				Row = 3093,
				Column = 209,
				Tag = StringTable.GetString(1130539)
			});
			// Column 210 holds fourteen entries, Rows 3094 to 3107, consecutive and in statement
			// order.
			items.Add(new TaggedPoint
			{
				Row = 3094,
				Column = 210,
				Tag = StringTable.GetString(1130530)
			});
			items.Add(new TaggedPoint
			{
				Row = 3095,
				Column = 210,
				Tag = StringTable.GetString(1130573)
			});
			items.Add(new TaggedPoint
			{
				Row = 3096,
				Column = 210,
				Tag = StringTable.GetString(1130583)
			});
			items.Add(new TaggedPoint
			{
				Row = 3097,
				Column = 210,
				Tag = StringTable.GetString(1130611)
			});
			items.Add(new TaggedPoint
			{
				Row = 3098,
				Column = 210,
				Tag = StringTable.GetString(1130653)
			});
			items.Add(new TaggedPoint
			{
				Row = 3099,
				Column = 210,
				Tag = StringTable.GetString(1130680)
			});
			items.Add(new TaggedPoint
			{
				Row = 3100,
				Column = 210,
				Tag = StringTable.GetString(1157337)
			});
			items.Add(new TaggedPoint
			{
				Row = 3101,
				Column = 210,
				Tag = StringTable.GetString(1157345)
			});
			items.Add(new TaggedPoint
			{
				Row = 3102,
				Column = 210,
				Tag = StringTable.GetString(1157384)
			});
			items.Add(new TaggedPoint
			{
				Row = 3103,
				Column = 210,
				Tag = StringTable.GetString(1157393)
			});
			items.Add(new TaggedPoint
			{
				Row = 3104,
				Column = 210,
				Tag = StringTable.GetString(1157437)
			});
			items.Add(new TaggedPoint
			{
				Row = 3105,
				Column = 210,
				Tag = StringTable.GetString(1157447)
			});
			items.Add(new TaggedPoint
			{
				Row = 3106,
				Column = 210,
				Tag = StringTable.GetString(1157474)
			});
			items.Add(new TaggedPoint
			{
				Row = 3107,
				Column = 210,
				Tag = StringTable.GetString(1157514)
			});
			// Column 211 has a single entry, and its Row, 3854, breaks the running sequence: the
			// entries around it have Rows 3107 and 3108. Row therefore rises within each category
			// but not across the whole list. Code that needs all entries ordered by Row has to
			// sort them and cannot rely on Populate order. GetByCategory(211) returns a
			// one-element list.
			items.Add(new TaggedPoint
			{
				Row = 3854,
				Column = 211,
				Tag = StringTable.GetString(1157527)
			});
			// Column 212 holds fourteen entries, Rows 3108 to 3121, continuing from 3107 as if the
			// Row 3854 entry just before were absent.
			items.Add(new TaggedPoint
			{
				Row = 3108,
				Column = 212,
				Tag = StringTable.GetString(1157538)
			});
			items.Add(new TaggedPoint
			{
				Row = 3109,
				Column = 212,
				Tag = StringTable.GetString(1157563)
			});
			items.Add(new TaggedPoint
			{
				Row = 3110,
				Column = 212,
				Tag = StringTable.GetString(1157577)
			});
			items.Add(new TaggedPoint
			{
				Row = 3111,
				Column = 212,
				Tag = StringTable.GetString(1157583)
			});
			items.Add(new TaggedPoint
			{
				Row = 3112,
				Column = 212,
				Tag = StringTable.GetString(1157570)
			});
			items.Add(new TaggedPoint
			{
				Row = 3113,
				Column = 212,
				Tag = StringTable.GetString(1157593)
			});
			items.Add(new TaggedPoint
			{
				Row = 3114,
				Column = 212,
				Tag = StringTable.GetString(1157598)
			});
			items.Add(new TaggedPoint
			{
				Row = 3115,
				Column = 212,
				Tag = StringTable.GetString(1157610)
			});
			items.Add(new TaggedPoint
			{
				Row = 3116,
				Column = 212,
				Tag = StringTable.GetString(1157606)
			});
			items.Add(new TaggedPoint
			{
				Row = 3117,
				Column = 212,
				Tag = StringTable.GetString(1157628)
			});
			items.Add(new TaggedPoint
			{
				Row = 3118,
				Column = 212,
				Tag = StringTable.GetString(1158665)
			});
			items.Add(new TaggedPoint
			{
				Row = 3119,
				Column = 212,
				Tag = StringTable.GetString(1158659)
			});
			items.Add(new TaggedPoint
			{
				Row = 3120,
				Column = 212,
				Tag = StringTable.GetString(1158682)
			});
			items.Add(new TaggedPoint
			{
				Row = 3121,
				Column = 212,
				Tag = StringTable.GetString(1158674)
			});
			// Column 213 holds four entries, Rows 3122 to 3125.
			items.Add(new TaggedPoint
			{
				Row = 3122,
				Column = 213,
				Tag = StringTable.GetString(1158703)
			});
			items.Add(new TaggedPoint
			{
				Row = 3123,
				Column = 213,
				Tag = StringTable.GetString(1158707)
			});
			items.Add(new TaggedPoint
			{
				Row = 3124,
				Column = 213,
				Tag = StringTable.GetString(1158722)
			});
			items.Add(new TaggedPoint
			{
				Row = 3125,
				Column = 213,
				Tag = StringTable.GetString(1158741)
			});
			// Column 214 has a single entry with Row 3865. Like the 211 entry, it sits outside the
			// running sequence between Rows 3125 and 3126, and GetByCategory(214) returns only
			// this entry.
			items.Add(new TaggedPoint
			{
				Row = 3865,
				Column = 214,
				Tag = StringTable.GetString(1158757)
			});
			// Column 215 holds twenty-two entries, Rows 3126 to 3147, so GetByCategory(215)
			// returns 22 items with index equal to Row minus 3126.
			items.Add(new TaggedPoint
			{
				Row = 3126,
				Column = 215,
				Tag = StringTable.GetString(1158781)
			});
			items.Add(new TaggedPoint
			{
				Row = 3127,
				Column = 215,
				Tag = StringTable.GetString(1158799)
			});
			items.Add(new TaggedPoint
			{
				Row = 3128,
				Column = 215,
				Tag = StringTable.GetString(1158801)
			});
			items.Add(new TaggedPoint
			{
				Row = 3129,
				Column = 215,
				Tag = StringTable.GetString(1158821)
			});
			items.Add(new TaggedPoint
			{
				Row = 3130,
				Column = 215,
				Tag = StringTable.GetString(1158838)
			});
			items.Add(new TaggedPoint
			{
				Row = 3131,
				Column = 215,
				Tag = StringTable.GetString(1158876)
			});
			items.Add(new TaggedPoint
			{
				Row = 3132,
				Column = 215,
				Tag = StringTable.GetString(1158887)
			});
			items.Add(new TaggedPoint
			{
				Row = 3133,
				Column = 215,
				Tag = StringTable.GetString(1158913)
			});
			items.Add(new TaggedPoint
			{
				Row = 3134,
				Column = 215,
				Tag = StringTable.GetString(1158957)
			});
			items.Add(new TaggedPoint
			{
				Row = 3135,
				Column = 215,
				Tag = StringTable.GetString(1158971)
			});
			items.Add(new TaggedPoint
			{
				Row = 3136,
				Column = 215,
				Tag = StringTable.GetString(1134381)
			});
			items.Add(new TaggedPoint
			{
				Row = 3137,
				Column = 215,
				Tag = StringTable.GetString(1134397)
			});
			items.Add(new TaggedPoint
			{
				Row = 3138,
				Column = 215,
				Tag = StringTable.GetString(1134404)
			});
			items.Add(new TaggedPoint
			{
				Row = 3139,
				Column = 215,
				Tag = StringTable.GetString(1134420)
			});
			items.Add(new TaggedPoint
			{
				Row = 3140,
				Column = 215,
				Tag = StringTable.GetString(1134439)
			});
			items.Add(new TaggedPoint
			{
				Row = 3141,
				Column = 215,
				Tag = StringTable.GetString(1134476)
			});
			items.Add(new TaggedPoint
			{
				Row = 3142,
				Column = 215,
				Tag = StringTable.GetString(1134494)
			});
			items.Add(new TaggedPoint
			{
				Row = 3143,
				Column = 215,
				Tag = StringTable.GetString(1134523)
			});
			items.Add(new TaggedPoint
			{
				Row = 3144,
				Column = 215,
				Tag = StringTable.GetString(1134555)
			});
			items.Add(new TaggedPoint
			{
				Row = 3145,
				Column = 215,
				Tag = StringTable.GetString(1134563)
			});
			items.Add(new TaggedPoint
			{
				Row = 3146,
				Column = 215,
				Tag = StringTable.GetString(1134580)
			});
			items.Add(new TaggedPoint
			{
				Row = 3147,
				Column = 215,
				Tag = StringTable.GetString(1133573)
			});
			// Column 216 holds five entries, Rows 3148 to 3152.
			items.Add(new TaggedPoint
			{
				Row = 3148,
				Column = 216,
				Tag = StringTable.GetString(1133591)
			});
			items.Add(new TaggedPoint
			{
				Row = 3149,
				Column = 216,
				Tag = StringTable.GetString(1133627)
			});
			items.Add(new TaggedPoint
			{
				Row = 3150,
				Column = 216,
				Tag = StringTable.GetString(1133632)
			});
			items.Add(new TaggedPoint
			{
				Row = 3151,
				Column = 216,
				Tag = StringTable.GetString(1133670)
			});
			items.Add(new TaggedPoint
			{
				Row = 3152,
				Column = 216,
				Tag = StringTable.GetString(1133703)
			});
			// Column 217 holds five entries, Rows 3153 to 3157.
			items.Add(new TaggedPoint
			{
				Row = 3153,
				Column = 217,
				Tag = StringTable.GetString(1133719)
			});
			items.Add(new TaggedPoint
			{
				Row = 3154,
				Column = 217,
				Tag = StringTable.GetString(1133752)
			});
			items.Add(new TaggedPoint
			{
				Row = 3155,
				Column = 217,
				Tag = StringTable.GetString(1133772)
			});
			items.Add(new TaggedPoint
			{
				Row = 3156,
				Column = 217,
				Tag = StringTable.GetString(1133788)
			});
			items.Add(new TaggedPoint
			{
				Row = 3157,
				Column = 217,
				Tag = StringTable.GetString(1133804)
			});
			// Column 218 holds seventy-seven entries: Rows 3158 to 3233 without breaks, then Row
			// 3857 as its last entry. Only Columns 201 and 225 have more.
			items.Add(new TaggedPoint
			{
				Row = 3158,
				Column = 218,
				Tag = StringTable.GetString(1133822)
			});
			items.Add(new TaggedPoint
			{
				Row = 3159,
				Column = 218,
				Tag = StringTable.GetString(1133829)
			});
			items.Add(new TaggedPoint
			{
				Row = 3160,
				Column = 218,
				Tag = StringTable.GetString(1133842)
			});
			items.Add(new TaggedPoint
			{
				Row = 3161,
				Column = 218,
				Tag = StringTable.GetString(1133857)
			});
			items.Add(new TaggedPoint
			{
				Row = 3162,
				Column = 218,
				Tag = StringTable.GetString(1133876)
			});
			items.Add(new TaggedPoint
			{
				Row = 3163,
				Column = 218,
				Tag = StringTable.GetString(1133913)
			});
			items.Add(new TaggedPoint
			{
				Row = 3164,
				Column = 218,
				Tag = StringTable.GetString(1133933)
			});
			items.Add(new TaggedPoint
			{
				Row = 3165,
				Column = 218,
				Tag = StringTable.GetString(1133949)
			});
			items.Add(new TaggedPoint
			{
				Row = 3166,
				Column = 218,
				Tag = StringTable.GetString(1133976)
			});
			items.Add(new TaggedPoint
			{
				Row = 3167,
				Column = 218,
				Tag = StringTable.GetString(1133992)
			});
			items.Add(new TaggedPoint
			{
				Row = 3168,
				Column = 218,
				Tag = StringTable.GetString(1134015)
			});
			items.Add(new TaggedPoint
			{
				Row = 3169,
				Column = 218,
				Tag = StringTable.GetString(1134017)
			});
			items.Add(new TaggedPoint
			{
				Row = 3170,
				Column = 218,
				Tag = StringTable.GetString(1134039)
			});
			items.Add(new TaggedPoint
			{
				Row = 3171,
				Column = 218,
				Tag = StringTable.GetString(1134054)
			});
			items.Add(new TaggedPoint
			{
				Row = 3172,
				Column = 218,
				Tag = StringTable.GetString(1131017)
			});
			items.Add(new TaggedPoint
			{
				Row = 3173,
				Column = 218,
				Tag = StringTable.GetString(1131014)
			});
			items.Add(new TaggedPoint
			{
				Row = 3174,
				Column = 218,
				Tag = StringTable.GetString(1138581)
			});
			items.Add(new TaggedPoint
			{
				Row = 3175,
				Column = 218,
				Tag = StringTable.GetString(1138621)
			});
			items.Add(new TaggedPoint
			{
				Row = 3176,
				Column = 218,
				Tag = StringTable.GetString(1138639)
			});
			items.Add(new TaggedPoint
			{
				Row = 3177,
				Column = 218,
				Tag = StringTable.GetString(1138643)
			});
			items.Add(new TaggedPoint
			{
				Row = 3178,
				Column = 218,
				Tag = StringTable.GetString(1138663)
			});
			items.Add(new TaggedPoint
			{
				Row = 3179,
				Column = 218,
				Tag = StringTable.GetString(1137673)
			});
			items.Add(new TaggedPoint
			{
				Row = 3180,
				Column = 218,
				Tag = StringTable.GetString(1137671)
			});
			items.Add(new TaggedPoint
			{
				Row = 3181,
				Column = 218,
				Tag = StringTable.GetString(1137704)
			});
			items.Add(new TaggedPoint
			{
				Row = 3182,
				Column = 218,
				Tag = StringTable.GetString(1137702)
			});
			items.Add(new TaggedPoint
			{
				Row = 3183,
				Column = 218,
				Tag = StringTable.GetString(1137719)
			});
			items.Add(new TaggedPoint
			{
				Row = 3184,
				Column = 218,
				Tag = StringTable.GetString(1137754)
			});
			items.Add(new TaggedPoint
			{
				Row = 3185,
				Column = 218,
				Tag = StringTable.GetString(1137772)
			});
			items.Add(new TaggedPoint
			{
				Row = 3186,
				Column = 218,
				Tag = StringTable.GetString(1137791)
			});
			items.Add(new TaggedPoint
			{
				Row = 3187,
				Column = 218,
				Tag = StringTable.GetString(1137792)
			});
			items.Add(new TaggedPoint
			{
				Row = 3188,
				Column = 218,
				Tag = StringTable.GetString(1137809)
			});
			items.Add(new TaggedPoint
			{
				Row = 3189,
				Column = 218,
				Tag = StringTable.GetString(1137826)
			});
			items.Add(new TaggedPoint
			{
				Row = 3190,
				Column = 218,
				Tag = StringTable.GetString(1137869)
			});
			items.Add(new TaggedPoint
			{
				Row = 3191,
				Column = 218,
				Tag = StringTable.GetString(1137875)
			});
			items.Add(new TaggedPoint
			{
				Row = 3192,
				Column = 218,
				Tag = StringTable.GetString(1137913)
			});
			items.Add(new TaggedPoint
			{
				Row = 3193,
				Column = 218,
				Tag = StringTable.GetString(1137935)
			});
			items.Add(new TaggedPoint
			{
				Row = 3194,
				Column = 218,
				Tag = StringTable.GetString(1137951)
			});
			items.Add(new TaggedPoint
			{
				Row = 3195,
				Column = 218,
				Tag = StringTable.GetString(1137967)
			});
			items.Add(new TaggedPoint
			{
				Row = 3196,
				Column = 218,
				Tag = StringTable.GetString(1137985)
			});
			items.Add(new TaggedPoint
			{
				Row = 3197,
				Column = 218,
				Tag = StringTable.GetString(1138014)
			});
			items.Add(new TaggedPoint
			{
				Row = 3198,
				Column = 218,
				Tag = StringTable.GetString(1138021)
			});
			items.Add(new TaggedPoint
			{
				Row = 3199,
				Column = 218,
				Tag = StringTable.GetString(1138036)
			});
			items.Add(new TaggedPoint
			{
				Row = 3200,
				Column = 218,
				Tag = StringTable.GetString(1138072)
			});
			items.Add(new TaggedPoint
			{
				Row = 3201,
				Column = 218,
				Tag = StringTable.GetString(1138088)
			});
			items.Add(new TaggedPoint
			{
				Row = 3202,
				Column = 218,
				Tag = StringTable.GetString(1138111)
			});
			items.Add(new TaggedPoint
			{
				Row = 3203,
				Column = 218,
				Tag = StringTable.GetString(1138126)
			});
			items.Add(new TaggedPoint
			{
				Row = 3204,
				Column = 218,
				Tag = StringTable.GetString(1138132)
			});
			items.Add(new TaggedPoint
			{
				Row = 3205,
				Column = 218,
				Tag = StringTable.GetString(1138168)
			});
			items.Add(new TaggedPoint
			{
				Row = 3206,
				Column = 218,
				Tag = StringTable.GetString(1135117)
			});
			items.Add(new TaggedPoint
			{
				Row = 3207,
				Column = 218,
				Tag = StringTable.GetString(1135121)
			});
			items.Add(new TaggedPoint
			{
				Row = 3208,
				Column = 218,
				Tag = StringTable.GetString(1135148)
			});
			items.Add(new TaggedPoint
			{
				Row = 3209,
				Column = 218,
				Tag = StringTable.GetString(1135179)
			});
			items.Add(new TaggedPoint
			{
				Row = 3210,
				Column = 218,
				Tag = StringTable.GetString(1135185)
			});
			items.Add(new TaggedPoint
			{
				Row = 3211,
				Column = 218,
				Tag = StringTable.GetString(1135226)
			});
			items.Add(new TaggedPoint
			{
				Row = 3212,
				Column = 218,
				Tag = StringTable.GetString(1158987)
			});
			items.Add(new TaggedPoint
			{
				Row = 3213,
				Column = 218,
				Tag = StringTable.GetString(1158992)
			});
			items.Add(new TaggedPoint
			{
				Row = 3214,
				Column = 218,
				Tag = StringTable.GetString(1159014)
			});
			items.Add(new TaggedPoint
			{
				Row = 3215,
				Column = 218,
				Tag = StringTable.GetString(1159048)
			});
			items.Add(new TaggedPoint
			{
				Row = 3216,
				Column = 218,
				Tag = StringTable.GetString(1159057)
			});
			items.Add(new TaggedPoint
			{
				Row = 3217,
				Column = 218,
				Tag = StringTable.GetString(1159075)
			});
			items.Add(new TaggedPoint
			{
				Row = 3218,
				Column = 218,
				Tag = StringTable.GetString(1159089)
			});
			items.Add(new TaggedPoint
			{
				Row = 3219,
				Column = 218,
				Tag = StringTable.GetString(1159113)
			});
			items.Add(new TaggedPoint
			{
				Row = 3220,
				Column = 218,
				Tag = StringTable.GetString(1159130)
			});
			items.Add(new TaggedPoint
			{
				Row = 3221,
				Column = 218,
				Tag = StringTable.GetString(1159149)
			});
			items.Add(new TaggedPoint
			{
				Row = 3222,
				Column = 218,
				Tag = StringTable.GetString(1159166)
			});
			items.Add(new TaggedPoint
			{
				Row = 3223,
				Column = 218,
				Tag = StringTable.GetString(1158148)
			});
			items.Add(new TaggedPoint
			{
				Row = 3224,
				Column = 218,
				Tag = StringTable.GetString(1158184)
			});
			items.Add(new TaggedPoint
			{
				Row = 3225,
				Column = 218,
				Tag = StringTable.GetString(1158202)
			});
			items.Add(new TaggedPoint
			{
				Row = 3226,
				Column = 218,
				Tag = StringTable.GetString(1158208)
			});
			items.Add(new TaggedPoint
			{
				Row = 3227,
				Column = 218,
				Tag = StringTable.GetString(1158227)
			});
			items.Add(new TaggedPoint
			{
				Row = 3228,
				Column = 218,
				Tag = StringTable.GetString(1158244)
			});
			items.Add(new TaggedPoint
			{
				Row = 3229,
				Column = 218,
				Tag = StringTable.GetString(1158280)
			});
			items.Add(new TaggedPoint
			{
				Row = 3230,
				Column = 218,
				Tag = StringTable.GetString(1158302)
			});
			items.Add(new TaggedPoint
			{
				Row = 3231,
				Column = 218,
				Tag = StringTable.GetString(1158328)
			});
			items.Add(new TaggedPoint
			{
				Row = 3232,
				Column = 218,
				Tag = StringTable.GetString(1158337)
			});
			items.Add(new TaggedPoint
			{
				Row = 3233,
				Column = 218,
				Tag = StringTable.GetString(1158376)
			});
			// Row 3857 closes Column 218, far above the 3233 before it. It is still Column 218, so
			// GetByCategory(218) returns it last, at index 76, after Row 3233, and Row still rises
			// within this category. Computing a count as last Row minus first Row plus one would
			// give 700 here instead of 77.
			items.Add(new TaggedPoint
			{
				Row = 3857,
				Column = 218,
				Tag = StringTable.GetString(1158395)
			});
			// Column 219 holds five entries, Rows 3234 to 3238. Row resumes from 3233, ignoring
			// the 3857 entry.
			items.Add(new TaggedPoint
			{
				Row = 3234,
				Column = 219,
				Tag = StringTable.GetString(1158415)
			});
			items.Add(new TaggedPoint
			{
				Row = 3235,
				Column = 219,
				Tag = StringTable.GetString(1158428)
			});
			items.Add(new TaggedPoint
			{
				Row = 3236,
				Column = 219,
				Tag = StringTable.GetString(1158447)
			});
			items.Add(new TaggedPoint
			{
				Row = 3237,
				Column = 219,
				Tag = StringTable.GetString(1158462)
			});
			items.Add(new TaggedPoint
			{
				Row = 3238,
				Column = 219,
				Tag = StringTable.GetString(1158483)
			});
			// Column 220 holds three entries, Rows 3239 to 3241.
			items.Add(new TaggedPoint
			{
				Row = 3239,
				Column = 220,
				Tag = StringTable.GetString(1158506)
			});
			items.Add(new TaggedPoint
			{
				Row = 3240,
				Column = 220,
				Tag = StringTable.GetString(1158501)
			});
			items.Add(new TaggedPoint
			{
				Row = 3241,
				Column = 220,
				Tag = StringTable.GetString(1158525)
			});
			// Column 221 holds thirteen entries, Rows 3242 to 3254.
			items.Add(new TaggedPoint
			{
				Row = 3242,
				Column = 221,
				Tag = StringTable.GetString(1158515)
			});
			items.Add(new TaggedPoint
			{
				Row = 3243,
				Column = 221,
				Tag = StringTable.GetString(1158538)
			});
			items.Add(new TaggedPoint
			{
				Row = 3244,
				Column = 221,
				Tag = StringTable.GetString(1158533)
			});
			items.Add(new TaggedPoint
			{
				Row = 3245,
				Column = 221,
				Tag = StringTable.GetString(1158556)
			});
			items.Add(new TaggedPoint
			{
				Row = 3246,
				Column = 221,
				Tag = StringTable.GetString(1158548)
			});
			items.Add(new TaggedPoint
			{
				Row = 3247,
				Column = 221,
				Tag = StringTable.GetString(1158573)
			});
			items.Add(new TaggedPoint
			{
				Row = 3248,
				Column = 221,
				Tag = StringTable.GetString(1158567)
			});
			items.Add(new TaggedPoint
			{
				Row = 3249,
				Column = 221,
				Tag = StringTable.GetString(1133115)
			});
			items.Add(new TaggedPoint
			{
				Row = 3250,
				Column = 221,
				Tag = StringTable.GetString(1133118)
			});
			items.Add(new TaggedPoint
			{
				Row = 3251,
				Column = 221,
				Tag = StringTable.GetString(1133129)
			});
			items.Add(new TaggedPoint
			{
				Row = 3252,
				Column = 221,
				Tag = StringTable.GetString(1133134)
			});
			items.Add(new TaggedPoint
			{
				Row = 3253,
				Column = 221,
				Tag = StringTable.GetString(1133126)
			});
			items.Add(new TaggedPoint
			{
				Row = 3254,
				Column = 221,
				Tag = StringTable.GetString(1133151)
			});
			// Column 222 holds five entries, Rows 3255 to 3259.
			items.Add(new TaggedPoint
			{
				Row = 3255,
				Column = 222,
				Tag = StringTable.GetString(1133141)
			});
			items.Add(new TaggedPoint
			{
				Row = 3256,
				Column = 222,
				Tag = StringTable.GetString(1133157)
			});
			items.Add(new TaggedPoint
			{
				Row = 3257,
				Column = 222,
				Tag = StringTable.GetString(1133171)
			});
			items.Add(new TaggedPoint
			{
				Row = 3258,
				Column = 222,
				Tag = StringTable.GetString(1133186)
			});
			items.Add(new TaggedPoint
			{
				Row = 3259,
				Column = 222,
				Tag = StringTable.GetString(1133200)
			});
			// Column 223 holds twenty-four entries, Rows 3260 to 3283, consecutive, so index in
			// GetByCategory(223) is Row minus 3260.
			items.Add(new TaggedPoint
			{
				Row = 3260,
				Column = 223,
				Tag = StringTable.GetString(1133217)
			});
			items.Add(new TaggedPoint
			{
				Row = 3261,
				Column = 223,
				Tag = StringTable.GetString(1133257)
			});
			items.Add(new TaggedPoint
			{
				Row = 3262,
				Column = 223,
				Tag = StringTable.GetString(1133276)
			});
			items.Add(new TaggedPoint
			{
				Row = 3263,
				Column = 223,
				Tag = StringTable.GetString(1133282)
			});
			items.Add(new TaggedPoint
			{
				Row = 3264,
				Column = 223,
				Tag = StringTable.GetString(1133325)
			});
			items.Add(new TaggedPoint
			{
				Row = 3265,
				Column = 223,
				Tag = StringTable.GetString(1133331)
			});
			items.Add(new TaggedPoint
			{
				Row = 3266,
				Column = 223,
				Tag = StringTable.GetString(1133368)
			});
			items.Add(new TaggedPoint
			{
				Row = 3267,
				Column = 223,
				Tag = StringTable.GetString(1133380)
			});
			items.Add(new TaggedPoint
			{
				Row = 3268,
				Column = 223,
				Tag = StringTable.GetString(1133416)
			});
			items.Add(new TaggedPoint
			{
				Row = 3269,
				Column = 223,
				Tag = StringTable.GetString(1133438)
			});
			items.Add(new TaggedPoint
			{
				Row = 3270,
				Column = 223,
				Tag = StringTable.GetString(1133445)
			});
			items.Add(new TaggedPoint
			{
				Row = 3271,
				Column = 223,
				Tag = StringTable.GetString(1133480)
			});
			items.Add(new TaggedPoint
			{
				Row = 3272,
				Column = 223,
				Tag = StringTable.GetString(1133502)
			});
			items.Add(new TaggedPoint
			{
				Row = 3273,
				Column = 223,
				Tag = StringTable.GetString(1133510)
			});
			items.Add(new TaggedPoint
			{
				Row = 3274,
				Column = 223,
				Tag = StringTable.GetString(1133550)
			});
			items.Add(new TaggedPoint
			{
				Row = 3275,
				Column = 223,
				Tag = StringTable.GetString(1132553)
			});
			items.Add(new TaggedPoint
			{
				Row = 3276,
				Column = 223,
				Tag = StringTable.GetString(1132574)
			});
			items.Add(new TaggedPoint
			{
				Row = 3277,
				Column = 223,
				Tag = StringTable.GetString(1132578)
			});
			items.Add(new TaggedPoint
			{
				Row = 3278,
				Column = 223,
				Tag = StringTable.GetString(1132616)
			});
			items.Add(new TaggedPoint
			{
				Row = 3279,
				Column = 223,
				Tag = StringTable.GetString(1132624)
			});
			items.Add(new TaggedPoint
			{
				Row = 3280,
				Column = 223,
				Tag = StringTable.GetString(1132667)
			});
			items.Add(new TaggedPoint
			{
				Row = 3281,
				Column = 223,
				Tag = StringTable.GetString(1132675)
			});
			items.Add(new TaggedPoint
			{
				Row = 3282,
				Column = 223,
				Tag = StringTable.GetString(1132713)
			});
			items.Add(new TaggedPoint
			{
				Row = 3283,
				Column = 223,
				Tag = StringTable.GetString(1132730)
			});
			// Column 224 has a single entry with Row 3862, another value outside the running
			// sequence, between Rows 3283 and 3284.
			items.Add(new TaggedPoint
			{
				Row = 3862,
				Column = 224,
				Tag = StringTable.GetString(1132740)
			});
			// Column 225 holds eighty-one entries, Rows 3284 to 3364 without breaks, making it the
			// second largest category after 201. Position in GetByCategory(225) is Row minus 3284.
			items.Add(new TaggedPoint
			{
				Row = 3284,
				Column = 225,
				Tag = StringTable.GetString(1132762)
			});
			items.Add(new TaggedPoint
			{
				Row = 3285,
				Column = 225,
				Tag = StringTable.GetString(1132755)
			});
			items.Add(new TaggedPoint
			{
				Row = 3286,
				Column = 225,
				Tag = StringTable.GetString(1135950)
			});
			items.Add(new TaggedPoint
			{
				Row = 3287,
				Column = 225,
				Tag = StringTable.GetString(1135941)
			});
			items.Add(new TaggedPoint
			{
				Row = 3288,
				Column = 225,
				Tag = StringTable.GetString(1135967)
			});
			items.Add(new TaggedPoint
			{
				Row = 3289,
				Column = 225,
				Tag = StringTable.GetString(1135959)
			});
			items.Add(new TaggedPoint
			{
				Row = 3290,
				Column = 225,
				Tag = StringTable.GetString(1135981)
			});
			items.Add(new TaggedPoint
			{
				Row = 3291,
				Column = 225,
				Tag = StringTable.GetString(1135971)
			});
			items.Add(new TaggedPoint
			{
				Row = 3292,
				Column = 225,
				Tag = StringTable.GetString(1135993)
			});
			items.Add(new TaggedPoint
			{
				Row = 3293,
				Column = 225,
				Tag = StringTable.GetString(1135984)
			});
			items.Add(new TaggedPoint
			{
				Row = 3294,
				Column = 225,
				Tag = StringTable.GetString(1135988)
			});
			items.Add(new TaggedPoint
			{
				Row = 3295,
				Column = 225,
				Tag = StringTable.GetString(1136010)
			});
			items.Add(new TaggedPoint
			{
				Row = 3296,
				Column = 225,
				Tag = StringTable.GetString(1136003)
			});
			items.Add(new TaggedPoint
			{
				Row = 3297,
				Column = 225,
				Tag = StringTable.GetString(1136024)
			});
			items.Add(new TaggedPoint
			{
				Row = 3298,
				Column = 225,
				Tag = StringTable.GetString(1136016)
			});
			items.Add(new TaggedPoint
			{
				Row = 3299,
				Column = 225,
				Tag = StringTable.GetString(1136043)
			});
			items.Add(new TaggedPoint
			{
				Row = 3300,
				Column = 225,
				Tag = StringTable.GetString(1136033)
			});
			items.Add(new TaggedPoint
			{
				Row = 3301,
				Column = 225,
				Tag = StringTable.GetString(1136056)
			});
			items.Add(new TaggedPoint
			{
				Row = 3302,
				Column = 225,
				Tag = StringTable.GetString(1136048)
			});
			items.Add(new TaggedPoint
			{
				Row = 3303,
				Column = 225,
				Tag = StringTable.GetString(1136078)
			});
			items.Add(new TaggedPoint
			{
				Row = 3304,
				Column = 225,
				Tag = StringTable.GetString(1136068)
			});
			items.Add(new TaggedPoint
			{
				Row = 3305,
				Column = 225,
				Tag = StringTable.GetString(1136092)
			});
			items.Add(new TaggedPoint
			{
				Row = 3306,
				Column = 225,
				Tag = StringTable.GetString(1136085)
			});
			items.Add(new TaggedPoint
			{
				Row = 3307,
				Column = 225,
				Tag = StringTable.GetString(1136107)
			});
			items.Add(new TaggedPoint
			{
				Row = 3308,
				Column = 225,
				Tag = StringTable.GetString(1136099)
			});
			items.Add(new TaggedPoint
			{
				Row = 3309,
				Column = 225,
				Tag = StringTable.GetString(1136125)
			});
			items.Add(new TaggedPoint
			{
				Row = 3310,
				Column = 225,
				Tag = StringTable.GetString(1136119)
			});
			items.Add(new TaggedPoint
			{
				Row = 3311,
				Column = 225,
				Tag = StringTable.GetString(1157647)
			});
			items.Add(new TaggedPoint
			{
				Row = 3312,
				Column = 225,
				Tag = StringTable.GetString(1157638)
			});
			items.Add(new TaggedPoint
			{
				Row = 3313,
				Column = 225,
				Tag = StringTable.GetString(1157663)
			});
			items.Add(new TaggedPoint
			{
				Row = 3314,
				Column = 225,
				Tag = StringTable.GetString(1157672)
			});
			items.Add(new TaggedPoint
			{
				Row = 3315,
				Column = 225,
				Tag = StringTable.GetString(1157664)
			});
			items.Add(new TaggedPoint
			{
				Row = 3316,
				Column = 225,
				Tag = StringTable.GetString(1157689)
			});
			items.Add(new TaggedPoint
			{
				Row = 3317,
				Column = 225,
				Tag = StringTable.GetString(1157694)
			});
			items.Add(new TaggedPoint
			{
				Row = 3318,
				Column = 225,
				Tag = StringTable.GetString(1157686)
			});
			items.Add(new TaggedPoint
			{
				Row = 3319,
				Column = 225,
				Tag = StringTable.GetString(1157710)
			});
			items.Add(new TaggedPoint
			{
				Row = 3320,
				Column = 225,
				Tag = StringTable.GetString(1157720)
			});
			items.Add(new TaggedPoint
			{
				Row = 3321,
				Column = 225,
				Tag = StringTable.GetString(1157726)
			});
			items.Add(new TaggedPoint
			{
				Row = 3322,
				Column = 225,
				Tag = StringTable.GetString(1157718)
			});
			items.Add(new TaggedPoint
			{
				Row = 3323,
				Column = 225,
				Tag = StringTable.GetString(1157743)
			});
			// Row 3324 is at index 40 of the Column 225 result (3324 minus 3284). Its ID, 1134939,
			// starts a stretch of lower IDs inside the same category, which again has no effect on
			// lookup order.
			items.Add(new TaggedPoint
			{
				Row = 3324,
				Column = 225,
				Tag = StringTable.GetString(1134939)
			});
			items.Add(new TaggedPoint
			{
				Row = 3325,
				Column = 225,
				Tag = StringTable.GetString(1134952)
			});
			items.Add(new TaggedPoint
			{
				Row = 3326,
				Column = 225,
				Tag = StringTable.GetString(1134947)
			});
			items.Add(new TaggedPoint
			{
				Row = 3327,
				Column = 225,
				Tag = StringTable.GetString(1134969)
			});
			items.Add(new TaggedPoint
			{
				Row = 3328,
				Column = 225,
				Tag = StringTable.GetString(1134960)
			});
			items.Add(new TaggedPoint
			{
				Row = 3329,
				Column = 225,
				Tag = StringTable.GetString(1134966)
			});
			items.Add(new TaggedPoint
			{
				Row = 3330,
				Column = 225,
				Tag = StringTable.GetString(1134990)
			});
			items.Add(new TaggedPoint
			{
				Row = 3331,
				Column = 225,
				Tag = StringTable.GetString(1134983)
			});
			items.Add(new TaggedPoint
			{
				Row = 3332,
				Column = 225,
				Tag = StringTable.GetString(1135007)
			});
			items.Add(new TaggedPoint
			{
				Row = 3333,
				Column = 225,
				Tag = StringTable.GetString(1135017)
			});
			items.Add(new TaggedPoint
			{
				Row = 3334,
				Column = 225,
				Tag = StringTable.GetString(1135022)
			});
			items.Add(new TaggedPoint
			{
				Row = 3335,
				Column = 225,
				Tag = StringTable.GetString(1135012)
			});
			items.Add(new TaggedPoint
			{
				Row = 3336,
				Column = 225,
				Tag = StringTable.GetString(1135038)
			});
			items.Add(new TaggedPoint
			{
				Row = 3337,
				Column = 225,
				Tag = StringTable.GetString(1135030)
			});
			items.Add(new TaggedPoint
			{
				Row = 3338,
				Column = 225,
				Tag = StringTable.GetString(1135052)
			});
			items.Add(new TaggedPoint
			{
				Row = 3339,
				Column = 225,
				Tag = StringTable.GetString(1135047)
			});
			items.Add(new TaggedPoint
			{
				Row = 3340,
				Column = 225,
				Tag = StringTable.GetString(1135069)
			});
			items.Add(new TaggedPoint
			{
				Row = 3341,
				Column = 225,
				Tag = StringTable.GetString(1135058)
			});
			items.Add(new TaggedPoint
			{
				Row = 3342,
				Column = 225,
				Tag = StringTable.GetString(1135082)
			});
			items.Add(new TaggedPoint
			{
				Row = 3343,
				Column = 225,
				Tag = StringTable.GetString(1135073)
			});
			items.Add(new TaggedPoint
			{
				Row = 3344,
				Column = 225,
				Tag = StringTable.GetString(1135076)
			});
			items.Add(new TaggedPoint
			{
				Row = 3345,
				Column = 225,
				Tag = StringTable.GetString(1135100)
			});
			items.Add(new TaggedPoint
			{
				Row = 3346,
				Column = 225,
				Tag = StringTable.GetString(1136137)
			});
			items.Add(new TaggedPoint
			{
				Row = 3347,
				Column = 225,
				Tag = StringTable.GetString(1136131)
			});
			items.Add(new TaggedPoint
			{
				Row = 3348,
				Column = 225,
				Tag = StringTable.GetString(1136134)
			});
			items.Add(new TaggedPoint
			{
				Row = 3349,
				Column = 225,
				Tag = StringTable.GetString(1136145)
			});
			items.Add(new TaggedPoint
			{
				Row = 3350,
				Column = 225,
				Tag = StringTable.GetString(1136173)
			});
			items.Add(new TaggedPoint
			{
				Row = 3351,
				Column = 225,
				Tag = StringTable.GetString(1136165)
			});
			items.Add(new TaggedPoint
			{
				Row = 3352,
				Column = 225,
				Tag = StringTable.GetString(1136186)
			});
			items.Add(new TaggedPoint
			{
				Row = 3353,
				Column = 225,
				Tag = StringTable.GetString(1136176)
			});
			items.Add(new TaggedPoint
			{
				Row = 3354,
				Column = 225,
				Tag = StringTable.GetString(1136200)
			});
			items.Add(new TaggedPoint
			{
				Row = 3355,
				Column = 225,
				Tag = StringTable.GetString(1136194)
			});
			items.Add(new TaggedPoint
			{
				Row = 3356,
				Column = 225,
				Tag = StringTable.GetString(1136216)
			});
			items.Add(new TaggedPoint
			{
				Row = 3357,
				Column = 225,
				Tag = StringTable.GetString(1136223)
			});
			items.Add(new TaggedPoint
			{
				Row = 3358,
				Column = 225,
				Tag = StringTable.GetString(1136212)
			});
			items.Add(new TaggedPoint
			{
				Row = 3359,
				Column = 225,
				Tag = StringTable.GetString(1136237)
			});
			items.Add(new TaggedPoint
			{
				Row = 3360,
				Column = 225,
				Tag = StringTable.GetString(1136226)
			});
			items.Add(new TaggedPoint
			{
				Row = 3361,
				Column = 225,
				Tag = StringTable.GetString(1136253)
			});
			items.Add(new TaggedPoint
			{
				Row = 3362,
				Column = 225,
				Tag = StringTable.GetString(1137113)
			});
			items.Add(new TaggedPoint
			{
				Row = 3363,
				Column = 225,
				Tag = StringTable.GetString(1137105)
			});
			items.Add(new TaggedPoint
			{
				Row = 3364,
				Column = 225,
				Tag = StringTable.GetString(1137129)
			});
			// Column 226 holds sixteen entries, Rows 3365 to 3380.
			items.Add(new TaggedPoint
			{
				Row = 3365,
				Column = 226,
				Tag = StringTable.GetString(1137134)
			});
			items.Add(new TaggedPoint
			{
				Row = 3366,
				Column = 226,
				Tag = StringTable.GetString(1137127)
			});
			items.Add(new TaggedPoint
			{
				Row = 3367,
				Column = 226,
				Tag = StringTable.GetString(1137138)
			});
			items.Add(new TaggedPoint
			{
				Row = 3368,
				Column = 226,
				Tag = StringTable.GetString(1138176)
			});
			items.Add(new TaggedPoint
			{
				Row = 3369,
				Column = 226,
				Tag = StringTable.GetString(1138201)
			});
			items.Add(new TaggedPoint
			{
				Row = 3370,
				Column = 226,
				Tag = StringTable.GetString(1138207)
			});
			items.Add(new TaggedPoint
			{
				Row = 3371,
				Column = 226,
				Tag = StringTable.GetString(1138217)
			});
			items.Add(new TaggedPoint
			{
				Row = 3372,
				Column = 226,
				Tag = StringTable.GetString(1138225)
			});
			items.Add(new TaggedPoint
			{
				Row = 3373,
				Column = 226,
				Tag = StringTable.GetString(1138252)
			});
			items.Add(new TaggedPoint
			{
				Row = 3374,
				Column = 226,
				Tag = StringTable.GetString(1138269)
			});
			items.Add(new TaggedPoint
			{
				Row = 3375,
				Column = 226,
				Tag = StringTable.GetString(1138262)
			});
			items.Add(new TaggedPoint
			{
				Row = 3376,
				Column = 226,
				Tag = StringTable.GetString(1138277)
			});
			items.Add(new TaggedPoint
			{
				Row = 3377,
				Column = 226,
				Tag = StringTable.GetString(1138288)
			});
			items.Add(new TaggedPoint
			{
				Row = 3378,
				Column = 226,
				Tag = StringTable.GetString(1138318)
			});
			items.Add(new TaggedPoint
			{
				Row = 3379,
				Column = 226,
				Tag = StringTable.GetString(1138310)
			});
			items.Add(new TaggedPoint
			{
				Row = 3380,
				Column = 226,
				Tag = StringTable.GetString(1138346)
			});
			// Column 227 holds eight entries, Rows 3381 to 3388.
			items.Add(new TaggedPoint
			{
				Row = 3381,
				Column = 227,
				Tag = StringTable.GetString(1138362)
			});
			items.Add(new TaggedPoint
			{
				Row = 3382,
				Column = 227,
				Tag = StringTable.GetString(1138366)
			});
			items.Add(new TaggedPoint
			{
				Row = 3383,
				Column = 227,
				Tag = StringTable.GetString(1138358)
			});
			items.Add(new TaggedPoint
			{
				Row = 3384,
				Column = 227,
				Tag = StringTable.GetString(1138369)
			});
			items.Add(new TaggedPoint
			{
				Row = 3385,
				Column = 227,
				Tag = StringTable.GetString(1138374)
			});
			items.Add(new TaggedPoint
			{
				Row = 3386,
				Column = 227,
				Tag = StringTable.GetString(1138384)
			});
			items.Add(new TaggedPoint
			{
				Row = 3387,
				Column = 227,
				Tag = StringTable.GetString(1138408)
			});
			items.Add(new TaggedPoint
			{
				Row = 3388,
				Column = 227,
				Tag = StringTable.GetString(1138402)
			});
			// Column 228 holds four entries, Rows 3389 to 3392.
			items.Add(new TaggedPoint
			{
				Row = 3389,
				Column = 228,
				Tag = StringTable.GetString(1138431)
			});
			items.Add(new TaggedPoint
			{
				Row = 3390,
				Column = 228,
				Tag = StringTable.GetString(1138420)
			});
			items.Add(new TaggedPoint
			{
				Row = 3391,
				Column = 228,
				Tag = StringTable.GetString(1138446)
			});
			items.Add(new TaggedPoint
			{
				Row = 3392,
				Column = 228,
				Tag = StringTable.GetString(1138439)
			});
			// Column 229 holds twenty-six entries, Rows 3393 to 3418, consecutive, so
			// GetByCategory(229) returns 26 items.
			items.Add(new TaggedPoint
			{
				Row = 3393,
				Column = 229,
				Tag = StringTable.GetString(1138460)
			});
			items.Add(new TaggedPoint
			{
				Row = 3394,
				Column = 229,
				Tag = StringTable.GetString(1138474)
			});
			items.Add(new TaggedPoint
			{
				Row = 3395,
				Column = 229,
				Tag = StringTable.GetString(1138487)
			});
			items.Add(new TaggedPoint
			{
				Row = 3396,
				Column = 229,
				Tag = StringTable.GetString(1138525)
			});
			items.Add(new TaggedPoint
			{
				Row = 3397,
				Column = 229,
				Tag = StringTable.GetString(1138555)
			});
			items.Add(new TaggedPoint
			{
				Row = 3398,
				Column = 229,
				Tag = StringTable.GetString(1138550)
			});
			items.Add(new TaggedPoint
			{
				Row = 3399,
				Column = 229,
				Tag = StringTable.GetString(1138564)
			});
			items.Add(new TaggedPoint
			{
				Row = 3400,
				Column = 229,
				Tag = StringTable.GetString(1132256)
			});
			items.Add(new TaggedPoint
			{
				Row = 3401,
				Column = 229,
				Tag = StringTable.GetString(1132275)
			});
			items.Add(new TaggedPoint
			{
				Row = 3402,
				Column = 229,
				Tag = StringTable.GetString(1132302)
			});
			items.Add(new TaggedPoint
			{
				Row = 3403,
				Column = 229,
				Tag = StringTable.GetString(1132292)
			});
			items.Add(new TaggedPoint
			{
				Row = 3404,
				Column = 229,
				Tag = StringTable.GetString(1132329)
			});
			items.Add(new TaggedPoint
			{
				Row = 3405,
				Column = 229,
				Tag = StringTable.GetString(1132346)
			});
			items.Add(new TaggedPoint
			{
				Row = 3406,
				Column = 229,
				Tag = StringTable.GetString(1132360)
			});
			items.Add(new TaggedPoint
			{
				Row = 3407,
				Column = 229,
				Tag = StringTable.GetString(1132376)
			});
			items.Add(new TaggedPoint
			{
				Row = 3408,
				Column = 229,
				Tag = StringTable.GetString(1132375)
			});
			items.Add(new TaggedPoint
			{
				Row = 3409,
				Column = 229,
				Tag = StringTable.GetString(1132387)
			});
			items.Add(new TaggedPoint
			{
				Row = 3410,
				Column = 229,
				Tag = StringTable.GetString(1132414)
			});
			items.Add(new TaggedPoint
			{
				Row = 3411,
				Column = 229,
				Tag = StringTable.GetString(1132419)
			});
			items.Add(new TaggedPoint
			{
				Row = 3412,
				Column = 229,
				Tag = StringTable.GetString(1132433)
			});
			items.Add(new TaggedPoint
			{
				Row = 3413,
				Column = 229,
				Tag = StringTable.GetString(1132463)
			});
			items.Add(new TaggedPoint
			{
				Row = 3414,
				Column = 229,
				Tag = StringTable.GetString(1132477)
			});
			items.Add(new TaggedPoint
			{
				Row = 3415,
				Column = 229,
				Tag = StringTable.GetString(1132480)
			});
			items.Add(new TaggedPoint
			{
				Row = 3416,
				Column = 229,
				Tag = StringTable.GetString(1132510)
			});
			items.Add(new TaggedPoint
			{
				Row = 3417,
				Column = 229,
				Tag = StringTable.GetString(1132527)
			});
			items.Add(new TaggedPoint
			{
				Row = 3418,
				Column = 229,
				Tag = StringTable.GetString(1132541)
			});
			// Column 230 holds twenty-seven entries, Rows 3419 to 3445. No entry anywhere uses Row
			// 3446 or 3447.
			items.Add(new TaggedPoint
			{
				Row = 3419,
				Column = 230,
				Tag = StringTable.GetString(1131531)
			});
			items.Add(new TaggedPoint
			{
				Row = 3420,
				Column = 230,
				Tag = StringTable.GetString(1131550)
			});
			items.Add(new TaggedPoint
			{
				Row = 3421,
				Column = 230,
				Tag = StringTable.GetString(1131555)
			});
			items.Add(new TaggedPoint
			{
				Row = 3422,
				Column = 230,
				Tag = StringTable.GetString(1131574)
			});
			items.Add(new TaggedPoint
			{
				Row = 3423,
				Column = 230,
				Tag = StringTable.GetString(1131608)
			});
			items.Add(new TaggedPoint
			{
				Row = 3424,
				Column = 230,
				Tag = StringTable.GetString(1131629)
			});
			items.Add(new TaggedPoint
			{
				Row = 3425,
				Column = 230,
				Tag = StringTable.GetString(1131635)
			});
			items.Add(new TaggedPoint
			{
				Row = 3426,
				Column = 230,
				Tag = StringTable.GetString(1131638)
			});
			items.Add(new TaggedPoint
			{
				Row = 3427,
				Column = 230,
				Tag = StringTable.GetString(1131672)
			});
			items.Add(new TaggedPoint
			{
				Row = 3428,
				Column = 230,
				Tag = StringTable.GetString(1131693)
			});
			items.Add(new TaggedPoint
			{
				Row = 3429,
				Column = 230,
				Tag = StringTable.GetString(1131685)
			});
			items.Add(new TaggedPoint
			{
				Row = 3430,
				Column = 230,
				Tag = StringTable.GetString(1131706)
			});
			items.Add(new TaggedPoint
			{
				Row = 3431,
				Column = 230,
				Tag = StringTable.GetString(1131712)
			});
			items.Add(new TaggedPoint
			{
				Row = 3432,
				Column = 230,
				Tag = StringTable.GetString(1131730)
			});
			items.Add(new TaggedPoint
			{
				Row = 3433,
				Column = 230,
				Tag = StringTable.GetString(1131748)
			});
			items.Add(new TaggedPoint
			{
				Row = 3434,
				Column = 230,
				Tag = StringTable.GetString(1131771)
			});
			items.Add(new TaggedPoint
			{
				Row = 3435,
				Column = 230,
				Tag = StringTable.GetString(1131767)
			});
			items.Add(new TaggedPoint
			{
				Row = 3436,
				Column = 230,
				Tag = StringTable.GetString(1131793)
			});
			items.Add(new TaggedPoint
			{
				Row = 3437,
				Column = 230,
				Tag = StringTable.GetString(1131814)
			});
			items.Add(new TaggedPoint
			{
				Row = 3438,
				Column = 230,
				Tag = StringTable.GetString(1156066)
			});
			items.Add(new TaggedPoint
			{
				Row = 3439,
				Column = 230,
				Tag = StringTable.GetString(1156090)
			});
			items.Add(new TaggedPoint
			{
				Row = 3440,
				Column = 230,
				Tag = StringTable.GetString(1155086)
			});
			items.Add(new TaggedPoint
			{
				Row = 3441,
				Column = 230,
				Tag = StringTable.GetString(1155112)
			});
			items.Add(new TaggedPoint
			{
				Row = 3442,
				Column = 230,
				Tag = StringTable.GetString(1155130)
			});
			items.Add(new TaggedPoint
			{
				Row = 3443,
				Column = 230,
				Tag = StringTable.GetString(1155138)
			});
			items.Add(new TaggedPoint
			{
				Row = 3444,
				Column = 230,
				Tag = StringTable.GetString(1155176)
			});
			items.Add(new TaggedPoint
			{
				Row = 3445,
				Column = 230,
				Tag = StringTable.GetString(1155198)
			});
			// Column 231 holds twenty-five entries: Row 3448, then 3504 to 3516, 3518 to 3520,
			// 3522 to 3525, and 3858 to 3861. Its first and last Rows are 3448 and 3861, but 3861
			// minus 3448 plus one is 414, not 25. Row range therefore cannot stand in for a count
			// or an index in this category.
			items.Add(new TaggedPoint
			{
				Row = 3448,
				Column = 231,
				Tag = StringTable.GetString(1155203)
			});
			// Row jumps here from 3448 to 3504. No entry in the list uses Rows 3449 to 3503, so a
			// search by Row in that range finds nothing.
			items.Add(new TaggedPoint
			{
				Row = 3504,
				Column = 231,
				Tag = StringTable.GetString(1155220)
			});
			items.Add(new TaggedPoint
			{
				Row = 3505,
				Column = 231,
				Tag = StringTable.GetString(1155234)
			});
			items.Add(new TaggedPoint
			{
				Row = 3506,
				Column = 231,
				Tag = StringTable.GetString(1155252)
			});
			items.Add(new TaggedPoint
			{
				Row = 3507,
				Column = 231,
				Tag = StringTable.GetString(1155268)
			});
			items.Add(new TaggedPoint
			{
				Row = 3508,
				Column = 231,
				Tag = StringTable.GetString(1155285)
			});
			items.Add(new TaggedPoint
			{
				Row = 3509,
				Column = 231,
				Tag = StringTable.GetString(1155301)
			});
			items.Add(new TaggedPoint
			{
				Row = 3510,
				Column = 231,
				Tag = StringTable.GetString(1155317)
			});
			items.Add(new TaggedPoint
			{
				Row = 3511,
				Column = 231,
				Tag = StringTable.GetString(1155333)
			});
			items.Add(new TaggedPoint
			{
				Row = 3512,
				Column = 231,
				Tag = StringTable.GetString(1155351)
			});
			items.Add(new TaggedPoint
			{
				Row = 3513,
				Column = 231,
				Tag = StringTable.GetString(1155367)
			});
			items.Add(new TaggedPoint
			{
				Row = 3514,
				Column = 231,
				Tag = StringTable.GetString(1155383)
			});
			items.Add(new TaggedPoint
			{
				Row = 3515,
				Column = 231,
				Tag = StringTable.GetString(1155417)
			});
			items.Add(new TaggedPoint
			{
				Row = 3516,
				Column = 231,
				Tag = StringTable.GetString(1155432)
			});
			// Row 3518 follows 3516, and no entry uses 3517. Within GetByCategory(231) this entry
			// sits at index 14: one entry for 3448 plus thirteen for 3504 to 3516.
			items.Add(new TaggedPoint
			{
				Row = 3518,
				Column = 231,
				Tag = StringTable.GetString(1155448)
			});
			items.Add(new TaggedPoint
			{
				Row = 3519,
				Column = 231,
				Tag = StringTable.GetString(1155464)
			});
			items.Add(new TaggedPoint
			{
				Row = 3520,
				Column = 231,
				Tag = StringTable.GetString(1155485)
			});
			// Row 3522 follows 3520, and no entry uses 3521. This entry sits at index 17 of the
			// Column 231 result.
			items.Add(new TaggedPoint
			{
				Row = 3522,
				Column = 231,
				Tag = StringTable.GetString(1155500)
			});
			items.Add(new TaggedPoint
			{
				Row = 3523,
				Column = 231,
				Tag = StringTable.GetString(1155519)
			});
			items.Add(new TaggedPoint
			{
				Row = 3524,
				Column = 231,
				Tag = StringTable.GetString(1155521)
			});
			items.Add(new TaggedPoint
			{
				Row = 3525,
				Column = 231,
				Tag = StringTable.GetString(1155551)
			});
			// Rows 3858 to 3861 end Column 231 and are returned after Row 3525. The ID 1155564
			// used here is used again at Row 3874 under Column 252, so two records share it.
			items.Add(new TaggedPoint
			{
				Row = 3858,
				Column = 231,
				Tag = StringTable.GetString(1155564)
			});
			items.Add(new TaggedPoint
			{
				Row = 3859,
				Column = 231,
				Tag = StringTable.GetString(1155556)
			});
			items.Add(new TaggedPoint
			{
				Row = 3860,
				Column = 231,
				Tag = StringTable.GetString(1155580)
			});
			items.Add(new TaggedPoint
			{
				Row = 3861,
				Column = 231,
				Tag = StringTable.GetString(1155572)
			});
			// Column 232 holds nine entries, Rows 3526 to 3534. Row drops back from 3861 because
			// the preceding four entries were outside the running sequence.
			items.Add(new TaggedPoint
			{
				Row = 3526,
				Column = 232,
				Tag = StringTable.GetString(1156623)
			});
			items.Add(new TaggedPoint
			{
				Row = 3527,
				Column = 232,
				Tag = StringTable.GetString(1156635)
			});
			items.Add(new TaggedPoint
			{
				Row = 3528,
				Column = 232,
				Tag = StringTable.GetString(1156648)
			});
			items.Add(new TaggedPoint
			{
				Row = 3529,
				Column = 232,
				Tag = StringTable.GetString(1156647)
			});
			items.Add(new TaggedPoint
			{
				Row = 3530,
				Column = 232,
				Tag = StringTable.GetString(1156660)
			});
			items.Add(new TaggedPoint
			{
				Row = 3531,
				Column = 232,
				Tag = StringTable.GetString(1162091)
			});
			items.Add(new TaggedPoint
			{
				Row = 3532,
				Column = 232,
				Tag = StringTable.GetString(1162104)
			});
			items.Add(new TaggedPoint
			{
				Row = 3533,
				Column = 232,
				Tag = StringTable.GetString(1162103)
			});
			items.Add(new TaggedPoint
			{
				Row = 3534,
				Column = 232,
				Tag = StringTable.GetString(1162116)
			});
			// Column 233 holds fifty-one entries, Rows 3535 to 3585 without breaks, so position in
			// GetByCategory(233) is Row minus 3535.
			items.Add(new TaggedPoint
			{
				Row = 3535,
				Column = 233,
				Tag = StringTable.GetString(1162130)
			});
			items.Add(new TaggedPoint
			{
				Row = 3536,
				Column = 233,
				Tag = StringTable.GetString(1162157)
			});
			items.Add(new TaggedPoint
			{
				Row = 3537,
				Column = 233,
				Tag = StringTable.GetString(1162172)
			});
			// ID 1132129 is used here at Row 3538 and again at Row 3598 under Column 234. The two
			// entries get their Tags from separate GetString calls with the same argument, and
			// each appears only in its own category's lookup.
			items.Add(new TaggedPoint
			{
				Row = 3538,
				Column = 233,
				Tag = StringTable.GetString(1132129)
			});
			items.Add(new TaggedPoint
			{
				Row = 3539,
				Column = 233,
				Tag = StringTable.GetString(1162167)
			});
			items.Add(new TaggedPoint
			{
				Row = 3540,
				Column = 233,
				Tag = StringTable.GetString(1162191)
			});
			items.Add(new TaggedPoint
			{
				Row = 3541,
				Column = 233,
				Tag = StringTable.GetString(1162180)
			});
			items.Add(new TaggedPoint
			{
				Row = 3542,
				Column = 233,
				Tag = StringTable.GetString(1162206)
			});
			items.Add(new TaggedPoint
			{
				Row = 3543,
				Column = 233,
				Tag = StringTable.GetString(1162217)
			});
			items.Add(new TaggedPoint
			{
				Row = 3544,
				Column = 233,
				Tag = StringTable.GetString(1162208)
			});
			items.Add(new TaggedPoint
			{
				Row = 3545,
				Column = 233,
				Tag = StringTable.GetString(1162236)
			});
			items.Add(new TaggedPoint
			{
				Row = 3546,
				Column = 233,
				Tag = StringTable.GetString(1161229)
			});
			items.Add(new TaggedPoint
			{
				Row = 3547,
				Column = 233,
				Tag = StringTable.GetString(1161220)
			});
			items.Add(new TaggedPoint
			{
				Row = 3548,
				Column = 233,
				Tag = StringTable.GetString(1161237)
			});
			items.Add(new TaggedPoint
			{
				Row = 3549,
				Column = 233,
				Tag = StringTable.GetString(1161263)
			});
			items.Add(new TaggedPoint
			{
				Row = 3550,
				Column = 233,
				Tag = StringTable.GetString(1161253)
			});
			items.Add(new TaggedPoint
			{
				Row = 3551,
				Column = 233,
				Tag = StringTable.GetString(1161267)
			});
			items.Add(new TaggedPoint
			{
				Row = 3552,
				Column = 233,
				Tag = StringTable.GetString(1161291)
			});
			items.Add(new TaggedPoint
			{
				Row = 3553,
				Column = 233,
				Tag = StringTable.GetString(1161287)
			});
			items.Add(new TaggedPoint
			{
				Row = 3554,
				Column = 233,
				Tag = StringTable.GetString(1161306)
			});
			items.Add(new TaggedPoint
			{
				Row = 3555,
				Column = 233,
				Tag = StringTable.GetString(1161301)
			});
			items.Add(new TaggedPoint
			{
				Row = 3556,
				Column = 233,
				Tag = StringTable.GetString(1161325)
			});
			items.Add(new TaggedPoint
			{
				Row = 3557,
				Column = 233,
				Tag = StringTable.GetString(1161315)
			});
			items.Add(new TaggedPoint
			{
				Row = 3558,
				Column = 233,
				Tag = StringTable.GetString(1161338)
			});
			items.Add(new TaggedPoint
			{
				Row = 3559,
				Column = 233,
				Tag = StringTable.GetString(1161332)
			});
			items.Add(new TaggedPoint
			{
				Row = 3560,
				Column = 233,
				Tag = StringTable.GetString(1161359)
			});
			items.Add(new TaggedPoint
			{
				Row = 3561,
				Column = 233,
				Tag = StringTable.GetString(1161373)
			});
			items.Add(new TaggedPoint
			{
				Row = 3562,
				Column = 233,
				Tag = StringTable.GetString(1161366)
			});
			items.Add(new TaggedPoint
			{
				Row = 3563,
				Column = 233,
				Tag = StringTable.GetString(1161377)
			});
			items.Add(new TaggedPoint
			{
				Row = 3564,
				Column = 233,
				Tag = StringTable.GetString(1161380)
			});
			items.Add(new TaggedPoint
			{
				Row = 3565,
				Column = 233,
				Tag = StringTable.GetString(1161395)
			});
			items.Add(new TaggedPoint
			{
				Row = 3566,
				Column = 233,
				Tag = StringTable.GetString(1161419)
			});
			items.Add(new TaggedPoint
			{
				Row = 3567,
				Column = 233,
				Tag = StringTable.GetString(1161413)
			});
			items.Add(new TaggedPoint
			{
				Row = 3568,
				Column = 233,
				Tag = StringTable.GetString(1161438)
			});
			items.Add(new TaggedPoint
			{
				Row = 3569,
				Column = 233,
				Tag = StringTable.GetString(1130693)
			});
			items.Add(new TaggedPoint
			{
				Row = 3570,
				Column = 233,
				Tag = StringTable.GetString(1130718)
			});
			items.Add(new TaggedPoint
			{
				Row = 3571,
				Column = 233,
				Tag = StringTable.GetString(1130711)
			});
			items.Add(new TaggedPoint
			{
				Row = 3572,
				Column = 233,
				Tag = StringTable.GetString(1130730)
			});
			items.Add(new TaggedPoint
			{
				Row = 3573,
				Column = 233,
				Tag = StringTable.GetString(1130722)
			});
			items.Add(new TaggedPoint
			{
				Row = 3574,
				Column = 233,
				Tag = StringTable.GetString(1130744)
			});
			items.Add(new TaggedPoint
			{
				Row = 3575,
				Column = 233,
				Tag = StringTable.GetString(1130736)
			});
			items.Add(new TaggedPoint
			{
				Row = 3576,
				Column = 233,
				Tag = StringTable.GetString(1130767)
			});
			items.Add(new TaggedPoint
			{
				Row = 3577,
				Column = 233,
				Tag = StringTable.GetString(1130756)
			});
			items.Add(new TaggedPoint
			{
				Row = 3578,
				Column = 233,
				Tag = StringTable.GetString(1130771)
			});
			items.Add(new TaggedPoint
			{
				Row = 3579,
				Column = 233,
				Tag = StringTable.GetString(1130796)
			});
			items.Add(new TaggedPoint
			{
				Row = 3580,
				Column = 233,
				Tag = StringTable.GetString(1130788)
			});
			items.Add(new TaggedPoint
			{
				Row = 3581,
				Column = 233,
				Tag = StringTable.GetString(1130813)
			});
			items.Add(new TaggedPoint
			{
				Row = 3582,
				Column = 233,
				Tag = StringTable.GetString(1130802)
			});
			items.Add(new TaggedPoint
			{
				Row = 3583,
				Column = 233,
				Tag = StringTable.GetString(1130829)
			});
			items.Add(new TaggedPoint
			{
				Row = 3584,
				Column = 233,
				Tag = StringTable.GetString(1130843)
			});
			items.Add(new TaggedPoint
			{
				Row = 3585,
				Column = 233,
				Tag = StringTable.GetString(1130838)
			});
			// Column 234 holds nineteen entries, Rows 3586 to 3604.
			items.Add(new TaggedPoint
			{
				Row = 3586,
				Column = 234,
				Tag = StringTable.GetString(1130849)
			});
			items.Add(new TaggedPoint
			{
				Row = 3587,
				Column = 234,
				Tag = StringTable.GetString(1130894)
			});
			items.Add(new TaggedPoint
			{
				Row = 3588,
				Column = 234,
				Tag = StringTable.GetString(1130923)
			});
			items.Add(new TaggedPoint
			{
				Row = 3589,
				Column = 234,
				Tag = StringTable.GetString(1130915)
			});
			items.Add(new TaggedPoint
			{
				Row = 3590,
				Column = 234,
				Tag = StringTable.GetString(1130954)
			});
			items.Add(new TaggedPoint
			{
				Row = 3591,
				Column = 234,
				Tag = StringTable.GetString(1130960)
			});
			items.Add(new TaggedPoint
			{
				Row = 3592,
				Column = 234,
				Tag = StringTable.GetString(1130982)
			});
			items.Add(new TaggedPoint
			{
				Row = 3593,
				Column = 234,
				Tag = StringTable.GetString(1132047)
			});
			items.Add(new TaggedPoint
			{
				Row = 3594,
				Column = 234,
				Tag = StringTable.GetString(1132073)
			});
			items.Add(new TaggedPoint
			{
				Row = 3595,
				Column = 234,
				Tag = StringTable.GetString(1132080)
			});
			items.Add(new TaggedPoint
			{
				Row = 3596,
				Column = 234,
				Tag = StringTable.GetString(1132125)
			});
			items.Add(new TaggedPoint
			{
				Row = 3597,
				Column = 234,
				Tag = StringTable.GetString(1132119)
			});
			// Second use of ID 1132129, after Row 3538 in Column 233. This entry, Row 3598, is at
			// index 12 of GetByCategory(234).
			items.Add(new TaggedPoint
			{
				Row = 3598,
				Column = 234,
				Tag = StringTable.GetString(1132129)
			});
			items.Add(new TaggedPoint
			{
				Row = 3599,
				Column = 234,
				Tag = StringTable.GetString(1132153)
			});
			items.Add(new TaggedPoint
			{
				Row = 3600,
				Column = 234,
				Tag = StringTable.GetString(1132174)
			});
			items.Add(new TaggedPoint
			{
				Row = 3601,
				Column = 234,
				Tag = StringTable.GetString(1132182)
			});
			items.Add(new TaggedPoint
			{
				Row = 3602,
				Column = 234,
				Tag = StringTable.GetString(1132206)
			});
			items.Add(new TaggedPoint
			{
				Row = 3603,
				Column = 234,
				Tag = StringTable.GetString(1132218)
			});
			items.Add(new TaggedPoint
			{
				Row = 3604,
				Column = 234,
				Tag = StringTable.GetString(1132212)
			});
			// Column 235 holds fourteen entries, Rows 3605 to 3618.
			items.Add(new TaggedPoint
			{
				Row = 3605,
				Column = 235,
				Tag = StringTable.GetString(1132236)
			});
			items.Add(new TaggedPoint
			{
				Row = 3606,
				Column = 235,
				Tag = StringTable.GetString(1132253)
			});
			items.Add(new TaggedPoint
			{
				Row = 3607,
				Column = 235,
				Tag = StringTable.GetString(1131852)
			});
			items.Add(new TaggedPoint
			{
				Row = 3608,
				Column = 235,
				Tag = StringTable.GetString(1131857)
			});
			items.Add(new TaggedPoint
			{
				Row = 3609,
				Column = 235,
				Tag = StringTable.GetString(1131876)
			});
			items.Add(new TaggedPoint
			{
				Row = 3610,
				Column = 235,
				Tag = StringTable.GetString(1131892)
			});
			items.Add(new TaggedPoint
			{
				Row = 3611,
				Column = 235,
				Tag = StringTable.GetString(1131910)
			});
			items.Add(new TaggedPoint
			{
				Row = 3612,
				Column = 235,
				Tag = StringTable.GetString(1131926)
			});
			items.Add(new TaggedPoint
			{
				Row = 3613,
				Column = 235,
				Tag = StringTable.GetString(1131960)
			});
			items.Add(new TaggedPoint
			{
				Row = 3614,
				Column = 235,
				Tag = StringTable.GetString(1131976)
			});
			items.Add(new TaggedPoint
			{
				Row = 3615,
				Column = 235,
				Tag = StringTable.GetString(1131994)
			});
			items.Add(new TaggedPoint
			{
				Row = 3616,
				Column = 235,
				Tag = StringTable.GetString(1132010)
			});
			items.Add(new TaggedPoint
			{
				Row = 3617,
				Column = 235,
				Tag = StringTable.GetString(1132026)
			});
			items.Add(new TaggedPoint
			{
				Row = 3618,
				Column = 235,
				Tag = StringTable.GetString(1137164)
			});
			// Column 236 has a single entry with Row 3867, between the running Rows 3618 and 3619.
			items.Add(new TaggedPoint
			{
				Row = 3867,
				Column = 236,
				Tag = StringTable.GetString(1137183)
			});
			// Column 237 holds six entries, Rows 3619 to 3624.
			items.Add(new TaggedPoint
			{
				Row = 3619,
				Column = 237,
				Tag = StringTable.GetString(1137175)
			});
			items.Add(new TaggedPoint
			{
				Row = 3620,
				Column = 237,
				Tag = StringTable.GetString(1137215)
			});
			items.Add(new TaggedPoint
			{
				Row = 3621,
				Column = 237,
				Tag = StringTable.GetString(1137220)
			});
			items.Add(new TaggedPoint
			{
				Row = 3622,
				Column = 237,
				Tag = StringTable.GetString(1137258)
			});
			items.Add(new TaggedPoint
			{
				Row = 3623,
				Column = 237,
				Tag = StringTable.GetString(1137267)
			});
			items.Add(new TaggedPoint
			{
				Row = 3624,
				Column = 237,
				Tag = StringTable.GetString(1137292)
			});
			// Column 238 holds twenty-five entries, Rows 3625 to 3649.
			items.Add(new TaggedPoint
			{
				Row = 3625,
				Column = 238,
				Tag = StringTable.GetString(1137296)
			});
			items.Add(new TaggedPoint
			{
				Row = 3626,
				Column = 238,
				Tag = StringTable.GetString(1137327)
			});
			items.Add(new TaggedPoint
			{
				Row = 3627,
				Column = 238,
				Tag = StringTable.GetString(1137340)
			});
			items.Add(new TaggedPoint
			{
				Row = 3628,
				Column = 238,
				Tag = StringTable.GetString(1137356)
			});
			items.Add(new TaggedPoint
			{
				Row = 3629,
				Column = 238,
				Tag = StringTable.GetString(1137373)
			});
			items.Add(new TaggedPoint
			{
				Row = 3630,
				Column = 238,
				Tag = StringTable.GetString(1137384)
			});
			items.Add(new TaggedPoint
			{
				Row = 3631,
				Column = 238,
				Tag = StringTable.GetString(1137402)
			});
			items.Add(new TaggedPoint
			{
				Row = 3632,
				Column = 238,
				Tag = StringTable.GetString(1137419)
			});
			items.Add(new TaggedPoint
			{
				Row = 3633,
				Column = 238,
				Tag = StringTable.GetString(1137432)
			});
			items.Add(new TaggedPoint
			{
				Row = 3634,
				Column = 238,
				Tag = StringTable.GetString(1137449)
			});
			items.Add(new TaggedPoint
			{
				Row = 3635,
				Column = 238,
				Tag = StringTable.GetString(1137447)
			});
			items.Add(new TaggedPoint
			{
				Row = 3636,
				Column = 238,
				Tag = StringTable.GetString(1137459)
			});
			items.Add(new TaggedPoint
			{
				Row = 3637,
				Column = 238,
				Tag = StringTable.GetString(1137472)
			});
			items.Add(new TaggedPoint
			{
				Row = 3638,
				Column = 238,
				Tag = StringTable.GetString(1137513)
			});
			items.Add(new TaggedPoint
			{
				Row = 3639,
				Column = 238,
				Tag = StringTable.GetString(1137528)
			});
			items.Add(new TaggedPoint
			{
				Row = 3640,
				Column = 238,
				Tag = StringTable.GetString(1137526)
			});
			items.Add(new TaggedPoint
			{
				Row = 3641,
				Column = 238,
				Tag = StringTable.GetString(1137577)
			});
			items.Add(new TaggedPoint
			{
				Row = 3642,
				Column = 238,
				Tag = StringTable.GetString(1137574)
			});
			items.Add(new TaggedPoint
			{
				Row = 3643,
				Column = 238,
				Tag = StringTable.GetString(1137590)
			});
			items.Add(new TaggedPoint
			{
				Row = 3644,
				Column = 238,
				Tag = StringTable.GetString(1158588)
			});
			items.Add(new TaggedPoint
			{
				Row = 3645,
				Column = 238,
				Tag = StringTable.GetString(1158605)
			});
			items.Add(new TaggedPoint
			{
				Row = 3646,
				Column = 238,
				Tag = StringTable.GetString(1158619)
			});
			items.Add(new TaggedPoint
			{
				Row = 3647,
				Column = 238,
				Tag = StringTable.GetString(1158614)
			});
			items.Add(new TaggedPoint
			{
				Row = 3648,
				Column = 238,
				Tag = StringTable.GetString(1158648)
			});
			items.Add(new TaggedPoint
			{
				Row = 3649,
				Column = 238,
				Tag = StringTable.GetString(1155592)
			});
			// Column 239 holds six entries, Rows 3842 to 3847. The next category resumes at 3650,
			// so this block is out of Row order relative to its neighbours, though in order within
			// itself.
			items.Add(new TaggedPoint
			{
				Row = 3842,
				Column = 239,
				Tag = StringTable.GetString(1155590)
			});
			items.Add(new TaggedPoint
			{
				Row = 3843,
				Column = 239,
				Tag = StringTable.GetString(1155614)
			});
			items.Add(new TaggedPoint
			{
				Row = 3844,
				Column = 239,
				Tag = StringTable.GetString(1155628)
			});
			items.Add(new TaggedPoint
			{
				Row = 3845,
				Column = 239,
				Tag = StringTable.GetString(1155620)
			});
			items.Add(new TaggedPoint
			{
				Row = 3846,
				Column = 239,
				Tag = StringTable.GetString(1155635)
			});
			items.Add(new TaggedPoint
			{
				Row = 3847,
				Column = 239,
				Tag = StringTable.GetString(1155672)
			});
			// Column 240 holds three entries, Rows 3650 to 3652.
			items.Add(new TaggedPoint
			{
				Row = 3650,
				Column = 240,
				Tag = StringTable.GetString(1155670)
			});
			items.Add(new TaggedPoint
			{
				Row = 3651,
				Column = 240,
				Tag = StringTable.GetString(1155707)
			});
			items.Add(new TaggedPoint
			{
				Row = 3652,
				Column = 240,
				Tag = StringTable.GetString(1155725)
			});
			// Column 241 holds sixty-four entries, Rows 3653 to 3716, consecutive, so
			// GetByCategory(241) returns 64 items with index equal to Row minus 3653.
			items.Add(new TaggedPoint
			{
				Row = 3653,
				Column = 241,
				Tag = StringTable.GetString(1155729)
			});
			items.Add(new TaggedPoint
			{
				Row = 3654,
				Column = 241,
				Tag = StringTable.GetString(1155756)
			});
			items.Add(new TaggedPoint
			{
				Row = 3655,
				Column = 241,
				Tag = StringTable.GetString(1155773)
			});
			items.Add(new TaggedPoint
			{
				Row = 3656,
				Column = 241,
				Tag = StringTable.GetString(1155789)
			});
			items.Add(new TaggedPoint
			{
				Row = 3657,
				Column = 241,
				Tag = StringTable.GetString(1155802)
			});
			items.Add(new TaggedPoint
			{
				Row = 3658,
				Column = 241,
				Tag = StringTable.GetString(1155816)
			});
			items.Add(new TaggedPoint
			{
				Row = 3659,
				Column = 241,
				Tag = StringTable.GetString(1155835)
			});
			items.Add(new TaggedPoint
			{
				Row = 3660,
				Column = 241,
				Tag = StringTable.GetString(1155848)
			});
			items.Add(new TaggedPoint
			{
				Row = 3661,
				Column = 241,
				Tag = StringTable.GetString(1155847)
			});
			items.Add(new TaggedPoint
			{
				Row = 3662,
				Column = 241,
				Tag = StringTable.GetString(1155858)
			});
			items.Add(new TaggedPoint
			{
				Row = 3663,
				Column = 241,
				Tag = StringTable.GetString(1155874)
			});
			items.Add(new TaggedPoint
			{
				Row = 3664,
				Column = 241,
				Tag = StringTable.GetString(1155894)
			});
			items.Add(new TaggedPoint
			{
				Row = 3665,
				Column = 241,
				Tag = StringTable.GetString(1155909)
			});
			items.Add(new TaggedPoint
			{
				Row = 3666,
				Column = 241,
				Tag = StringTable.GetString(1155922)
			});
			items.Add(new TaggedPoint
			{
				Row = 3667,
				Column = 241,
				Tag = StringTable.GetString(1155939)
			});
			items.Add(new TaggedPoint
			{
				Row = 3668,
				Column = 241,
				Tag = StringTable.GetString(1155953)
			});
			items.Add(new TaggedPoint
			{
				Row = 3669,
				Column = 241,
				Tag = StringTable.GetString(1155981)
			});
			items.Add(new TaggedPoint
			{
				Row = 3670,
				Column = 241,
				Tag = StringTable.GetString(1155994)
			});
			items.Add(new TaggedPoint
			{
				Row = 3671,
				Column = 241,
				Tag = StringTable.GetString(1156010)
			});
			items.Add(new TaggedPoint
			{
				Row = 3672,
				Column = 241,
				Tag = StringTable.GetString(1156026)
			});
			items.Add(new TaggedPoint
			{
				Row = 3673,
				Column = 241,
				Tag = StringTable.GetString(1156042)
			});
			items.Add(new TaggedPoint
			{
				Row = 3674,
				Column = 241,
				Tag = StringTable.GetString(1156057)
			});
			items.Add(new TaggedPoint
			{
				Row = 3675,
				Column = 241,
				Tag = StringTable.GetString(1156055)
			});
			// From Row 3676 the IDs in this category alternate between stretches such as 1143808,
			// 1144319 and 1133069 in consecutive entries. Each is looked up on its own and the
			// order here is fixed by the statements, not by ID.
			items.Add(new TaggedPoint
			{
				Row = 3676,
				Column = 241,
				Tag = StringTable.GetString(1143808)
			});
			items.Add(new TaggedPoint
			{
				Row = 3677,
				Column = 241,
				Tag = StringTable.GetString(1144319)
			});
			items.Add(new TaggedPoint
			{
				Row = 3678,
				Column = 241,
				Tag = StringTable.GetString(1133069)
			});
			items.Add(new TaggedPoint
			{
				Row = 3679,
				Column = 241,
				Tag = StringTable.GetString(1143952)
			});
			items.Add(new TaggedPoint
			{
				Row = 3680,
				Column = 241,
				Tag = StringTable.GetString(1143968)
			});
			items.Add(new TaggedPoint
			{
				Row = 3681,
				Column = 241,
				Tag = StringTable.GetString(1143985)
			});
			items.Add(new TaggedPoint
			{
				Row = 3682,
				Column = 241,
				Tag = StringTable.GetString(1144007)
			});
			items.Add(new TaggedPoint
			{
				Row = 3683,
				Column = 241,
				Tag = StringTable.GetString(1144093)
			});
			items.Add(new TaggedPoint
			{
				Row = 3684,
				Column = 241,
				Tag = StringTable.GetString(1144105)
			});
			items.Add(new TaggedPoint
			{
				Row = 3685,
				Column = 241,
				Tag = StringTable.GetString(1144134)
			});
			items.Add(new TaggedPoint
			{
				Row = 3686,
				Column = 241,
				Tag = StringTable.GetString(1144149)
			});
			items.Add(new TaggedPoint
			{
				Row = 3687,
				Column = 241,
				Tag = StringTable.GetString(1144103)
			});
			items.Add(new TaggedPoint
			{
				Row = 3688,
				Column = 241,
				Tag = StringTable.GetString(1144114)
			});
			items.Add(new TaggedPoint
			{
				Row = 3689,
				Column = 241,
				Tag = StringTable.GetString(1144060)
			});
			items.Add(new TaggedPoint
			{
				Row = 3690,
				Column = 241,
				Tag = StringTable.GetString(1144076)
			});
			items.Add(new TaggedPoint
			{
				Row = 3691,
				Column = 241,
				Tag = StringTable.GetString(1143847)
			});
			items.Add(new TaggedPoint
			{
				Row = 3692,
				Column = 241,
				Tag = StringTable.GetString(1143861)
			});
			items.Add(new TaggedPoint
			{
				Row = 3693,
				Column = 241,
				Tag = StringTable.GetString(1143872)
			});
			items.Add(new TaggedPoint
			{
				Row = 3694,
				Column = 241,
				Tag = StringTable.GetString(1143895)
			});
			items.Add(new TaggedPoint
			{
				Row = 3695,
				Column = 241,
				Tag = StringTable.GetString(1144275)
			});
			items.Add(new TaggedPoint
			{
				Row = 3696,
				Column = 241,
				Tag = StringTable.GetString(1144288)
			});
			items.Add(new TaggedPoint
			{
				Row = 3697,
				Column = 241,
				Tag = StringTable.GetString(1143838)
			});
			items.Add(new TaggedPoint
			{
				Row = 3698,
				Column = 241,
				Tag = StringTable.GetString(1143852)
			});
			items.Add(new TaggedPoint
			{
				Row = 3699,
				Column = 241,
				Tag = StringTable.GetString(1143909)
			});
			items.Add(new TaggedPoint
			{
				Row = 3700,
				Column = 241,
				Tag = StringTable.GetString(1143925)
			});
			items.Add(new TaggedPoint
			{
				Row = 3701,
				Column = 241,
				Tag = StringTable.GetString(1144204)
			});
			items.Add(new TaggedPoint
			{
				Row = 3702,
				Column = 241,
				Tag = StringTable.GetString(1144221)
			});
			items.Add(new TaggedPoint
			{
				Row = 3703,
				Column = 241,
				Tag = StringTable.GetString(1133083)
			});
			items.Add(new TaggedPoint
			{
				Row = 3704,
				Column = 241,
				Tag = StringTable.GetString(1133099)
			});
			items.Add(new TaggedPoint
			{
				Row = 3705,
				Column = 241,
				Tag = StringTable.GetString(1144232)
			});
			items.Add(new TaggedPoint
			{
				Row = 3706,
				Column = 241,
				Tag = StringTable.GetString(1144251)
			});
			items.Add(new TaggedPoint
			{
				Row = 3707,
				Column = 241,
				Tag = StringTable.GetString(1144163)
			});
			items.Add(new TaggedPoint
			{
				Row = 3708,
				Column = 241,
				Tag = StringTable.GetString(1144190)
			});
			items.Add(new TaggedPoint
			{
				Row = 3709,
				Column = 241,
				Tag = StringTable.GetString(1144264)
			});
			items.Add(new TaggedPoint
			{
				Row = 3710,
				Column = 241,
				Tag = StringTable.GetString(1144260)
			});
			items.Add(new TaggedPoint
			{
				Row = 3711,
				Column = 241,
				Tag = StringTable.GetString(1144018)
			});
			items.Add(new TaggedPoint
			{
				Row = 3712,
				Column = 241,
				Tag = StringTable.GetString(1144032)
			});
			items.Add(new TaggedPoint
			{
				Row = 3713,
				Column = 241,
				Tag = StringTable.GetString(1143939)
			});
			items.Add(new TaggedPoint
			{
				Row = 3714,
				Column = 241,
				Tag = StringTable.GetString(1132759)
			});
			items.Add(new TaggedPoint
			{
				Row = 3715,
				Column = 241,
				Tag = StringTable.GetString(1134316)
			});
			items.Add(new TaggedPoint
			{
				Row = 3716,
				Column = 241,
				Tag = StringTable.GetString(1134333)
			});
			// Column 242 holds six entries, Rows 3717 to 3722.
			items.Add(new TaggedPoint
			{
				Row = 3717,
				Column = 242,
				Tag = StringTable.GetString(1132875)
			});
			items.Add(new TaggedPoint
			{
				Row = 3718,
				Column = 242,
				Tag = StringTable.GetString(1132888)
			});
			items.Add(new TaggedPoint
			{
				Row = 3719,
				Column = 242,
				Tag = StringTable.GetString(1132905)
			});
			items.Add(new TaggedPoint
			{
				Row = 3720,
				Column = 242,
				Tag = StringTable.GetString(1132902)
			});
			items.Add(new TaggedPoint
			{
				Row = 3721,
				Column = 242,
				Tag = StringTable.GetString(1134216)
			});
			items.Add(new TaggedPoint
			{
				Row = 3722,
				Column = 242,
				Tag = StringTable.GetString(1134232)
			});
			// Column 243 holds three entries, Rows 3723 to 3725.
			items.Add(new TaggedPoint
			{
				Row = 3723,
				Column = 243,
				Tag = StringTable.GetString(1133042)
			});
			items.Add(new TaggedPoint
			{
				Row = 3724,
				Column = 243,
				Tag = StringTable.GetString(1134107)
			});
			items.Add(new TaggedPoint
			{
				Row = 3725,
				Column = 243,
				Tag = StringTable.GetString(1134284)
			});
			// Column 244 holds eleven entries, Rows 3726 to 3736. No entry uses Rows 3737 to 3766.
			items.Add(new TaggedPoint
			{
				Row = 3726,
				Column = 244,
				Tag = StringTable.GetString(1134290)
			});
			items.Add(new TaggedPoint
			{
				Row = 3727,
				Column = 244,
				Tag = StringTable.GetString(1132773)
			});
			items.Add(new TaggedPoint
			{
				Row = 3728,
				Column = 244,
				Tag = StringTable.GetString(1132787)
			});
			items.Add(new TaggedPoint
			{
				Row = 3729,
				Column = 244,
				Tag = StringTable.GetString(1132839)
			});
			items.Add(new TaggedPoint
			{
				Row = 3730,
				Column = 244,
				Tag = StringTable.GetString(1132851)
			});
			items.Add(new TaggedPoint
			{
				Row = 3731,
				Column = 244,
				Tag = StringTable.GetString(1134134)
			});
			items.Add(new TaggedPoint
			{
				Row = 3732,
				Column = 244,
				Tag = StringTable.GetString(1134149)
			});
			items.Add(new TaggedPoint
			{
				Row = 3733,
				Column = 244,
				Tag = StringTable.GetString(1134117)
			});
			items.Add(new TaggedPoint
			{
				Row = 3734,
				Column = 244,
				Tag = StringTable.GetString(1134131)
			});
			items.Add(new TaggedPoint
			{
				Row = 3735,
				Column = 244,
				Tag = StringTable.GetString(1132937)
			});
			items.Add(new TaggedPoint
			{
				Row = 3736,
				Column = 244,
				Tag = StringTable.GetString(1132935)
			});
			// Column 245 holds twenty-one entries, Rows 3767 to 3787, consecutive after the jump
			// from 3736.
			items.Add(new TaggedPoint
			{
				Row = 3767,
				Column = 245,
				Tag = StringTable.GetString(1133009)
			});
			items.Add(new TaggedPoint
			{
				Row = 3768,
				Column = 245,
				Tag = StringTable.GetString(1133024)
			});
			items.Add(new TaggedPoint
			{
				Row = 3769,
				Column = 245,
				Tag = StringTable.GetString(1132957)
			});
			items.Add(new TaggedPoint
			{
				Row = 3770,
				Column = 245,
				Tag = StringTable.GetString(1132972)
			});
			items.Add(new TaggedPoint
			{
				Row = 3771,
				Column = 245,
				Tag = StringTable.GetString(1132991)
			});
			items.Add(new TaggedPoint
			{
				Row = 3772,
				Column = 245,
				Tag = StringTable.GetString(1133006)
			});
			items.Add(new TaggedPoint
			{
				Row = 3773,
				Column = 245,
				Tag = StringTable.GetString(1134327)
			});
			items.Add(new TaggedPoint
			{
				Row = 3774,
				Column = 245,
				Tag = StringTable.GetString(1134363)
			});
			items.Add(new TaggedPoint
			{
				Row = 3775,
				Column = 245,
				Tag = StringTable.GetString(1134249)
			});
			items.Add(new TaggedPoint
			{
				Row = 3776,
				Column = 245,
				Tag = StringTable.GetString(1134269)
			});
			items.Add(new TaggedPoint
			{
				Row = 3777,
				Column = 245,
				Tag = StringTable.GetString(1132813)
			});
			items.Add(new TaggedPoint
			{
				Row = 3778,
				Column = 245,
				Tag = StringTable.GetString(1132817)
			});
			items.Add(new TaggedPoint
			{
				Row = 3779,
				Column = 245,
				Tag = StringTable.GetString(1134177)
			});
			items.Add(new TaggedPoint
			{
				Row = 3780,
				Column = 245,
				Tag = StringTable.GetString(1134197)
			});
			items.Add(new TaggedPoint
			{
				Row = 3781,
				Column = 245,
				Tag = StringTable.GetString(1134161)
			});
			items.Add(new TaggedPoint
			{
				Row = 3782,
				Column = 245,
				Tag = StringTable.GetString(1137607)
			});
			items.Add(new TaggedPoint
			{
				Row = 3783,
				Column = 245,
				Tag = StringTable.GetString(1137640)
			});
			items.Add(new TaggedPoint
			{
				Row = 3784,
				Column = 245,
				Tag = StringTable.GetString(1137646)
			});
			items.Add(new TaggedPoint
			{
				Row = 3785,
				Column = 245,
				Tag = StringTable.GetString(1137649)
			});
			items.Add(new TaggedPoint
			{
				Row = 3786,
				Column = 245,
				Tag = StringTable.GetString(1136655)
			});
			items.Add(new TaggedPoint
			{
				Row = 3787,
				Column = 245,
				Tag = StringTable.GetString(1136671)
			});
			// Column 246 holds seventeen entries, Rows 3788 to 3804.
			items.Add(new TaggedPoint
			{
				Row = 3788,
				Column = 246,
				Tag = StringTable.GetString(1136686)
			});
			items.Add(new TaggedPoint
			{
				Row = 3789,
				Column = 246,
				Tag = StringTable.GetString(1136676)
			});
			items.Add(new TaggedPoint
			{
				Row = 3790,
				Column = 246,
				Tag = StringTable.GetString(1136689)
			});
			items.Add(new TaggedPoint
			{
				Row = 3791,
				Column = 246,
				Tag = StringTable.GetString(1136712)
			});
			items.Add(new TaggedPoint
			{
				Row = 3792,
				Column = 246,
				Tag = StringTable.GetString(1136705)
			});
			items.Add(new TaggedPoint
			{
				Row = 3793,
				Column = 246,
				Tag = StringTable.GetString(1136729)
			});
			items.Add(new TaggedPoint
			{
				Row = 3794,
				Column = 246,
				Tag = StringTable.GetString(1136723)
			});
			items.Add(new TaggedPoint
			{
				Row = 3795,
				Column = 246,
				Tag = StringTable.GetString(1136747)
			});
			items.Add(new TaggedPoint
			{
				Row = 3796,
				Column = 246,
				Tag = StringTable.GetString(1136738)
			});
			items.Add(new TaggedPoint
			{
				Row = 3797,
				Column = 246,
				Tag = StringTable.GetString(1136764)
			});
			items.Add(new TaggedPoint
			{
				Row = 3798,
				Column = 246,
				Tag = StringTable.GetString(1136756)
			});
			items.Add(new TaggedPoint
			{
				Row = 3799,
				Column = 246,
				Tag = StringTable.GetString(1136782)
			});
			items.Add(new TaggedPoint
			{
				Row = 3800,
				Column = 246,
				Tag = StringTable.GetString(1136792)
			});
			items.Add(new TaggedPoint
			{
				Row = 3801,
				Column = 246,
				Tag = StringTable.GetString(1136790)
			});
			items.Add(new TaggedPoint
			{
				Row = 3802,
				Column = 246,
				Tag = StringTable.GetString(1136801)
			});
			items.Add(new TaggedPoint
			{
				Row = 3803,
				Column = 246,
				Tag = StringTable.GetString(1136824)
			});
			items.Add(new TaggedPoint
			{
				Row = 3804,
				Column = 246,
				Tag = StringTable.GetString(1136831)
			});
			// Column 247 holds nine entries, Rows 3805 to 3813.
			items.Add(new TaggedPoint
			{
				Row = 3805,
				Column = 247,
				Tag = StringTable.GetString(1136822)
			});
			items.Add(new TaggedPoint
			{
				Row = 3806,
				Column = 247,
				Tag = StringTable.GetString(1136835)
			});
			items.Add(new TaggedPoint
			{
				Row = 3807,
				Column = 247,
				Tag = StringTable.GetString(1136877)
			});
			items.Add(new TaggedPoint
			{
				Row = 3808,
				Column = 247,
				Tag = StringTable.GetString(1136884)
			});
			items.Add(new TaggedPoint
			{
				Row = 3809,
				Column = 247,
				Tag = StringTable.GetString(1136908)
			});
			items.Add(new TaggedPoint
			{
				Row = 3810,
				Column = 247,
				Tag = StringTable.GetString(1136921)
			});
			items.Add(new TaggedPoint
			{
				Row = 3811,
				Column = 247,
				Tag = StringTable.GetString(1136919)
			});
			items.Add(new TaggedPoint
			{
				Row = 3812,
				Column = 247,
				Tag = StringTable.GetString(1136934)
			});
			items.Add(new TaggedPoint
			{
				Row = 3813,
				Column = 247,
				Tag = StringTable.GetString(1136975)
			});
			// Column 248 holds nine entries, Rows 3814 to 3822. Three of them repeat IDs already
			// used in Column 204.
			items.Add(new TaggedPoint
			{
				Row = 3814,
				Column = 248,
				Tag = StringTable.GetString(1137002)
			});
			// Second use of ID 1137021, first seen at Row 3038 under Column 204. Two entries on,
			// Row 3817 repeats 1137044 from Row 3039.
			items.Add(new TaggedPoint
			{
				Row = 3815,
				Column = 248,
				Tag = StringTable.GetString(1137021)
			});
			items.Add(new TaggedPoint
			{
				Row = 3816,
				Column = 248,
				Tag = StringTable.GetString(1137039)
			});
			items.Add(new TaggedPoint
			{
				Row = 3817,
				Column = 248,
				Tag = StringTable.GetString(1137044)
			});
			items.Add(new TaggedPoint
			{
				Row = 3818,
				Column = 248,
				Tag = StringTable.GetString(1137062)
			});
			items.Add(new TaggedPoint
			{
				Row = 3819,
				Column = 248,
				Tag = StringTable.GetString(1137078)
			});
			// Row 3820 repeats ID 1156540 from Row 3040 under Column 204. GetByCategory(248)
			// returns this record and GetByCategory(204) returns the other.
			items.Add(new TaggedPoint
			{
				Row = 3820,
				Column = 248,
				Tag = StringTable.GetString(1156540)
			});
			items.Add(new TaggedPoint
			{
				Row = 3821,
				Column = 248,
				Tag = StringTable.GetString(1163083)
			});
			items.Add(new TaggedPoint
			{
				Row = 3822,
				Column = 248,
				Tag = StringTable.GetString(1163076)
			});
			// Column 249 holds ten entries, Rows 3823 to 3832.
			items.Add(new TaggedPoint
			{
				Row = 3823,
				Column = 249,
				Tag = StringTable.GetString(1163095)
			});
			items.Add(new TaggedPoint
			{
				Row = 3824,
				Column = 249,
				Tag = StringTable.GetString(1163129)
			});
			items.Add(new TaggedPoint
			{
				Row = 3825,
				Column = 249,
				Tag = StringTable.GetString(1163141)
			});
			items.Add(new TaggedPoint
			{
				Row = 3826,
				Column = 249,
				Tag = StringTable.GetString(1163169)
			});
			items.Add(new TaggedPoint
			{
				Row = 3827,
				Column = 249,
				Tag = StringTable.GetString(1163187)
			});
			items.Add(new TaggedPoint
			{
				Row = 3828,
				Column = 249,
				Tag = StringTable.GetString(1163229)
			});
			items.Add(new TaggedPoint
			{
				Row = 3829,
				Column = 249,
				Tag = StringTable.GetString(1163239)
			});
			items.Add(new TaggedPoint
			{
				Row = 3830,
				Column = 249,
				Tag = StringTable.GetString(1162242)
			});
			items.Add(new TaggedPoint
			{
				Row = 3831,
				Column = 249,
				Tag = StringTable.GetString(1162262)
			});
			items.Add(new TaggedPoint
			{
				Row = 3832,
				Column = 249,
				Tag = StringTable.GetString(1162296)
			});
			// Column 252 holds four entries, Rows 3874 to 3877. No entry has Column 250 or 251, so
			// those lookups return empty lists. The ID here, 1155564, is also used at Row 3858 in
			// Column 231.
			items.Add(new TaggedPoint
			{
				Row = 3874,
				Column = 252,
				Tag = StringTable.GetString(1155564)
			});
			items.Add(new TaggedPoint
			{
				Row = 3875,
				Column = 252,
				Tag = StringTable.GetString(1162312)
			});
			items.Add(new TaggedPoint
			{
				Row = 3876,
				Column = 252,
				Tag = StringTable.GetString(1162305)
			});
			// Last entry. After it, items holds 929 records with Column values from 201 to 252,
			// and GetByCategory returns an empty list for any category outside that range.
			items.Add(new TaggedPoint
			{
				Row = 3877,
				Column = 252,
				Tag = StringTable.GetString(1162311)
			});
		}
	}
}
