/*
 * Builds and hands out a shared, lazily created list of numbered captions, and routes a category
 * number to one of five catalog lookups. SafeRecords reads the static Records field and calls
 * PopulateRecords only when that field is null. The first read therefore pays for 251 StringTable
 * lookups, and later reads return the same list instance. GetEntries picks a catalog by which band
 * the category falls in, then puts a header entry at the front of the result. Records is a public
 * field, so outside code can replace it, and setting it to null makes the next SafeRecords read
 * rebuild it.
 */
using System.Collections.Generic;

namespace App
{
	/// <summary>
	/// Every member is static, so there is no per-instance state. All callers share the one Records
	/// list, and GetEntries depends only on its arguments and the external tables it calls.
	/// </summary>
	public class RecordCatalog
	{
		/// <summary>
		/// Returns Records, building it first if needed. Callers get the live shared list, not a
		/// copy, so adding, removing or reordering items through this property changes what every
		/// later caller sees. The list stays cached until something assigns Records again.
		/// </summary>
		public static List<LabeledValue> SafeRecords
		{
			get
			{
				List<LabeledValue> list;
				// Null is the only "not built yet" signal. An empty list counts as built, so
				// clearing the list with Clear() leaves it empty for good, while assigning null
				// forces a full rebuild on the next read.
				if (RecordCatalog.Records == null)
				{
					// PopulateRecords assigns a fresh list to Records before adding entries. When
					// it returns, the field is non-null and holds 251 entries.
					RecordCatalog.PopulateRecords();
				}
				// Reads the field again after the optional populate. On the first call this picks
				// up the list PopulateRecords just created; on later calls it is the cached
				// instance.
				list = RecordCatalog.Records;
				return list;
			}
		}

		/// <summary>
		/// Returns the entries for one category, always with a header entry at index 0. The
		/// category picks one of five lookups by range: 1–50, 51–100, 101–150, 151–200, and
		/// anything above 200. Each boundary value belongs to the lower band. Any value below 1
		/// skips the lookups entirely. The flag parameter plays no part in the result.
		/// </summary>
		public static List<TaggedPoint> GetEntries(int category, bool flag = true)
		{
			List<TaggedPoint> list;
			// Guard for zero and negative categories. These never reach a catalog lookup; they get
			// a new empty list, so the method returns exactly one element, the header. For
			// example, category 0 returns a single entry with Column 0 and Row 0.
			if (category < 1)
			{
				// A fresh list is created here, so the header insert below cannot affect any other
				// list in this branch.
				list = new List<TaggedPoint>();
			}
			else if (category <= 50)
			{
				// Band 1 to 50 inclusive. For example, category 50 lands here because the test is
				// less-than-or-equal, and category 51 falls through to the next test.
				list = ItemCatalog6.GetByCategory(category);
			}
			else if (category <= 100)
			{
				// Band 51 to 100. For example, category 75 fails the "<= 50" test and passes "<=
				// 100", so ItemTable.FilterByCategory(75) supplies the rows.
				list = ItemTable.FilterByCategory(category);
			}
			else if (category <= 150)
			{
				// Band 101 to 150. Category 150 lands here, and category 151 moves on to the next
				// band.
				list = ItemCatalog4.GetByCategory(category);
			}
			else if (category <= 200)
			{
				// Band 151 to 200. This lookup is the one spelled ListByCategory rather than
				// GetByCategory or FilterByCategory; all five calls take the same int and return a
				// List of TaggedPoint.
				list = ItemCatalog5.ListByCategory(category);
			}
			else
			{
				// Catch-all for every category above 200 with no upper limit. Values such as 201,
				// 252 or int.MaxValue all go to this catalog, which must handle any category it
				// does not know.
				list = ItemCatalog7.GetByCategory(category);
			}
			// Inserts the header at index 0, shifting every row from the lookup one place down. A
			// row that was at index 0 is now at index 1, and Count grows by one. Whether the list
			// returned by a catalog call is reused elsewhere depends on that catalog, so this
			// insert changes whatever list instance it handed back. Column carries the requested
			// category and Row is fixed at 0. The Tag joins two StringTable strings around
			// SettingsStore.Instance.SettingValue00; string.Concat treats a null element as an
			// empty string, so a null setting leaves just the two table strings side by side.
			list.Insert(0, new TaggedPoint
			{
				Column = category,
				Row = 0,
				Tag = string.Concat(new string[]
				{
					StringTable.GetString(1086420),
					SettingsStore.Instance.SettingValue00,
					StringTable.GetString(1086441)
				})
			});
			// The caller receives the list with the header first. For example, if the 1–50 lookup
			// for category 12 returned three rows, the result has four entries, with the header at
			// index 0 and the rows at indexes 1 to 3.
			return list;
		}

		/// <summary>
		/// Rebuilds the full caption list from scratch every time it is called. Each caption is
		/// resolved through StringTable at build time, so the text reflects the string table's
		/// state when the list is built. Later changes to the table show up only after another
		/// call. Entries are appended in ascending Amount order, and code that adds entries should
		/// keep that order so index and Amount stay aligned as described further down.
		/// </summary>
		public static void PopulateRecords()
		{
			// Assigns a new list before adding anything. A list obtained earlier through
			// SafeRecords keeps its old contents and is no longer the one in the field. Callers
			// holding the old reference will not see the rebuilt captions.
			RecordCatalog.Records = new List<LabeledValue>();
			// First entry: Amount 1 at index 0. Through Amount 181, each entry's index is its
			// Amount minus 1.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 1,
				Caption = StringTable.GetString(1085859)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 2,
				Caption = StringTable.GetString(1085883)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 3,
				Caption = StringTable.GetString(1085902)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 4,
				Caption = StringTable.GetString(1085914)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 5,
				Caption = StringTable.GetString(1085934)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 6,
				Caption = StringTable.GetString(1085945)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 7,
				Caption = StringTable.GetString(1085937)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 8,
				Caption = StringTable.GetString(1086985)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 9,
				Caption = StringTable.GetString(1086990)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 10,
				Caption = StringTable.GetString(1087003)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 11,
				Caption = StringTable.GetString(1086997)
			});
			// Amount 12 is at index 11. The caption IDs jump between number ranges from entry to
			// entry, so the list order follows Amount, not the string IDs.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 12,
				Caption = StringTable.GetString(1108694)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 13,
				Caption = StringTable.GetString(1108718)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 14,
				Caption = StringTable.GetString(1108728)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 15,
				Caption = StringTable.GetString(1108734)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 16,
				Caption = StringTable.GetString(1108748)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 17,
				Caption = StringTable.GetString(1108761)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 18,
				Caption = StringTable.GetString(1108782)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 19,
				Caption = StringTable.GetString(1108793)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 20,
				Caption = StringTable.GetString(1108786)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 21,
				Caption = StringTable.GetString(1108810)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 22,
				Caption = StringTable.GetString(1108825)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 23,
				Caption = StringTable.GetString(1087276)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 24,
				Caption = StringTable.GetString(1087268)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 25,
				Caption = StringTable.GetString(1087292)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 26,
				Caption = StringTable.GetString(1087282)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 27,
				Caption = StringTable.GetString(1087301)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 28,
				Caption = StringTable.GetString(1087325)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 29,
				Caption = StringTable.GetString(1087314)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 30,
				Caption = StringTable.GetString(1087338)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 31,
				Caption = StringTable.GetString(1087375)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 32,
				Caption = StringTable.GetString(1087364)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 33,
				Caption = StringTable.GetString(1087388)
			});
			// Amount 34 is at index 33. The alignment of index to Amount minus 1 still holds here,
			// because no value has been skipped since Amount 1.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 34,
				Caption = StringTable.GetString(1108262)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 35,
				Caption = StringTable.GetString(1108276)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 36,
				Caption = StringTable.GetString(1108303)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 37,
				Caption = StringTable.GetString(1108295)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 38,
				Caption = StringTable.GetString(1108316)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 39,
				Caption = StringTable.GetString(1108309)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 40,
				Caption = StringTable.GetString(1108323)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 41,
				Caption = StringTable.GetString(1108354)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 42,
				Caption = StringTable.GetString(1108397)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 43,
				Caption = StringTable.GetString(1108403)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 44,
				Caption = StringTable.GetString(1108431)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 45,
				Caption = StringTable.GetString(1108443)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 46,
				Caption = StringTable.GetString(1108438)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 47,
				Caption = StringTable.GetString(1108460)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 48,
				Caption = StringTable.GetString(1108455)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 49,
				Caption = StringTable.GetString(1108477)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 50,
				Caption = StringTable.GetString(1108468)
			});
			// Amount 51 starts the second band of fifty, the same width as the band GetEntries
			// sends to ItemTable. Nothing in this method ties an Amount to those catalogs.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 51,
				Caption = StringTable.GetString(1109505)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 52,
				Caption = StringTable.GetString(1109508)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 53,
				Caption = StringTable.GetString(1109521)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 54,
				Caption = StringTable.GetString(1109545)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 55,
				Caption = StringTable.GetString(1109560)
			});
			// Amount 56 at index 55. The caption IDs change range again here, but the Amount
			// sequence continues by one at each step.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 56,
				Caption = StringTable.GetString(1085509)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 57,
				Caption = StringTable.GetString(1085604)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 58,
				Caption = StringTable.GetString(1085560)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 59,
				Caption = StringTable.GetString(1085544)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 60,
				Caption = StringTable.GetString(1085555)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 61,
				Caption = StringTable.GetString(1085587)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 62,
				Caption = StringTable.GetString(1085536)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 63,
				Caption = StringTable.GetString(1085578)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 64,
				Caption = StringTable.GetString(1085628)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 65,
				Caption = StringTable.GetString(1085522)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 66,
				Caption = StringTable.GetString(1085570)
			});
			// Amount 67 at index 66. Each Add both builds the LabeledValue and appends it, so the
			// entry is visible in the list right away.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 67,
				Caption = StringTable.GetString(1108816)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 68,
				Caption = StringTable.GetString(1108840)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 69,
				Caption = StringTable.GetString(1108846)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 70,
				Caption = StringTable.GetString(1108857)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 71,
				Caption = StringTable.GetString(1108849)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 72,
				Caption = StringTable.GetString(1108852)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 73,
				Caption = StringTable.GetString(1108871)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 74,
				Caption = StringTable.GetString(1108880)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 75,
				Caption = StringTable.GetString(1108910)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 76,
				Caption = StringTable.GetString(1108903)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 77,
				Caption = StringTable.GetString(1108925)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 78,
				Caption = StringTable.GetString(1108602)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 79,
				Caption = StringTable.GetString(1108594)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 80,
				Caption = StringTable.GetString(1108618)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 81,
				Caption = StringTable.GetString(1108632)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 82,
				Caption = StringTable.GetString(1108627)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 83,
				Caption = StringTable.GetString(1108649)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 84,
				Caption = StringTable.GetString(1108643)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 85,
				Caption = StringTable.GetString(1108669)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 86,
				Caption = StringTable.GetString(1108658)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 87,
				Caption = StringTable.GetString(1108683)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 88,
				Caption = StringTable.GetString(1108676)
			});
			// Amount 89 at index 88. Because every caption lookup runs during population, the
			// first SafeRecords read pays for all of them at once.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 89,
				Caption = StringTable.GetString(1086728)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 90,
				Caption = StringTable.GetString(1086721)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 91,
				Caption = StringTable.GetString(1086780)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 92,
				Caption = StringTable.GetString(1086774)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 93,
				Caption = StringTable.GetString(1086797)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 94,
				Caption = StringTable.GetString(1086811)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 95,
				Caption = StringTable.GetString(1086800)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 96,
				Caption = StringTable.GetString(1086826)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 97,
				Caption = StringTable.GetString(1086860)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 98,
				Caption = StringTable.GetString(1086855)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 99,
				Caption = StringTable.GetString(1086879)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 100,
				Caption = StringTable.GetString(1086869)
			});
			// Amount 101 opens the third band of fifty; by this point the list holds 100 entries.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 101,
				Caption = StringTable.GetString(1086893)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 102,
				Caption = StringTable.GetString(1086887)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 103,
				Caption = StringTable.GetString(1086911)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 104,
				Caption = StringTable.GetString(1086900)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 105,
				Caption = StringTable.GetString(1086912)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 106,
				Caption = StringTable.GetString(1086918)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 107,
				Caption = StringTable.GetString(1086951)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 108,
				Caption = StringTable.GetString(1086970)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 109,
				Caption = StringTable.GetString(1086961)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 110,
				Caption = StringTable.GetString(1108489)
			});
			// Amount 111 at index 110. The pattern of one entry per Amount from 1 upward still
			// holds here.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 111,
				Caption = StringTable.GetString(1086442)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 112,
				Caption = StringTable.GetString(1085489)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 113,
				Caption = StringTable.GetString(1085458)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 114,
				Caption = StringTable.GetString(1085444)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 115,
				Caption = StringTable.GetString(1086458)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 116,
				Caption = StringTable.GetString(1085451)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 117,
				Caption = StringTable.GetString(1086435)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 118,
				Caption = StringTable.GetString(1086448)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 119,
				Caption = StringTable.GetString(1085466)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 120,
				Caption = StringTable.GetString(1085483)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 121,
				Caption = StringTable.GetString(1085513)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 122,
				Caption = StringTable.GetString(1108495)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 123,
				Caption = StringTable.GetString(1108507)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 124,
				Caption = StringTable.GetString(1108496)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 125,
				Caption = StringTable.GetString(1108521)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 126,
				Caption = StringTable.GetString(1108518)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 127,
				Caption = StringTable.GetString(1108531)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 128,
				Caption = StringTable.GetString(1108534)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 129,
				Caption = StringTable.GetString(1108558)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 130,
				Caption = StringTable.GetString(1108570)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 131,
				Caption = StringTable.GetString(1108584)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 132,
				Caption = StringTable.GetString(1108578)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 133,
				Caption = StringTable.GetString(1108938)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 134,
				Caption = StringTable.GetString(1108930)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 135,
				Caption = StringTable.GetString(1108956)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 136,
				Caption = StringTable.GetString(1108969)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 137,
				Caption = StringTable.GetString(1108974)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 138,
				Caption = StringTable.GetString(1108964)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 139,
				Caption = StringTable.GetString(1108988)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 140,
				Caption = StringTable.GetString(1108981)
			});
			// Amount 141 at index 140. Caption IDs in this stretch come from a lower range than
			// the entries just before them, but this does not affect ordering, because entries are
			// ordered by Amount, not by caption ID.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 141,
				Caption = StringTable.GetString(1107981)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 142,
				Caption = StringTable.GetString(1107974)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 143,
				Caption = StringTable.GetString(1107989)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 144,
				Caption = StringTable.GetString(1087143)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 145,
				Caption = StringTable.GetString(1087158)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 146,
				Caption = StringTable.GetString(1087168)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 147,
				Caption = StringTable.GetString(1087175)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 148,
				Caption = StringTable.GetString(1087199)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 149,
				Caption = StringTable.GetString(1087190)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 150,
				Caption = StringTable.GetString(1087212)
			});
			// Amount 151 starts the fourth band of fifty; by this point the list holds 150
			// entries.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 151,
				Caption = StringTable.GetString(1087223)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 152,
				Caption = StringTable.GetString(1087232)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 153,
				Caption = StringTable.GetString(1087261)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 154,
				Caption = StringTable.GetString(1087254)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 155,
				Caption = StringTable.GetString(1086608)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 156,
				Caption = StringTable.GetString(1086634)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 157,
				Caption = StringTable.GetString(1086629)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 158,
				Caption = StringTable.GetString(1086650)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 159,
				Caption = StringTable.GetString(1086643)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 160,
				Caption = StringTable.GetString(1086666)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 161,
				Caption = StringTable.GetString(1086663)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 162,
				Caption = StringTable.GetString(1086687)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 163,
				Caption = StringTable.GetString(1086701)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 164,
				Caption = StringTable.GetString(1086691)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 165,
				Caption = StringTable.GetString(1086704)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 166,
				Caption = StringTable.GetString(1087381)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 167,
				Caption = StringTable.GetString(1087407)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 168,
				Caption = StringTable.GetString(1087419)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 169,
				Caption = StringTable.GetString(1087408)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 170,
				Caption = StringTable.GetString(1087414)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 171,
				Caption = StringTable.GetString(1087436)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 172,
				Caption = StringTable.GetString(1087427)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 173,
				Caption = StringTable.GetString(1087455)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 174,
				Caption = StringTable.GetString(1087442)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 175,
				Caption = StringTable.GetString(1087467)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 176,
				Caption = StringTable.GetString(1087470)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 177,
				Caption = StringTable.GetString(1108129)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 178,
				Caption = StringTable.GetString(1108144)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 179,
				Caption = StringTable.GetString(1108172)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 180,
				Caption = StringTable.GetString(1108167)
			});
			// Amount 181 at index 180 is the last entry where the index equals Amount minus 1.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 181,
				Caption = StringTable.GetString(1108188)
			});
			// The Amount goes from 181 straight to 183, so no entry has Amount 182. From here on
			// the index is Amount minus 2: Amount 183 sits at index 181. A search by Amount for
			// 182 finds nothing, and indexing by Amount minus 1 from here on returns the entry one
			// step ahead.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 183,
				Caption = StringTable.GetString(1108198)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 184,
				Caption = StringTable.GetString(1108210)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 185,
				Caption = StringTable.GetString(1108248)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 186,
				Caption = StringTable.GetString(1108243)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 187,
				Caption = StringTable.GetString(1108265)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 188,
				Caption = StringTable.GetString(1108256)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 189,
				Caption = StringTable.GetString(1085775)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 190,
				Caption = StringTable.GetString(1085767)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 191,
				Caption = StringTable.GetString(1085791)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 192,
				Caption = StringTable.GetString(1085780)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 193,
				Caption = StringTable.GetString(1085805)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 194,
				Caption = StringTable.GetString(1085794)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 195,
				Caption = StringTable.GetString(1085809)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 196,
				Caption = StringTable.GetString(1085825)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 197,
				Caption = StringTable.GetString(1085850)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 198,
				Caption = StringTable.GetString(1085840)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 199,
				Caption = StringTable.GetString(1085865)
			});
			// Amount 200 at index 198, which is 200 minus 2 because 182 is missing. This is the
			// last Amount in the fourth band of fifty.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 200,
				Caption = StringTable.GetString(1085620)
			});
			// Amount 201 at index 199 is the first Amount above 200. In GetEntries, every category
			// above 200 goes to the catch-all catalog.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 201,
				Caption = StringTable.GetString(1085635)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 202,
				Caption = StringTable.GetString(1085658)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 203,
				Caption = StringTable.GetString(1085667)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 204,
				Caption = StringTable.GetString(1085690)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 205,
				Caption = StringTable.GetString(1085705)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 206,
				Caption = StringTable.GetString(1085698)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 207,
				Caption = StringTable.GetString(1085722)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 208,
				Caption = StringTable.GetString(1085714)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 209,
				Caption = StringTable.GetString(1085741)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 210,
				Caption = StringTable.GetString(1085747)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 211,
				Caption = StringTable.GetString(1087010)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 212,
				Caption = StringTable.GetString(1087025)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 213,
				Caption = StringTable.GetString(1087031)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 214,
				Caption = StringTable.GetString(1087041)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 215,
				Caption = StringTable.GetString(1087080)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 216,
				Caption = StringTable.GetString(1087087)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 217,
				Caption = StringTable.GetString(1087115)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 218,
				Caption = StringTable.GetString(1087118)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 219,
				Caption = StringTable.GetString(1087129)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 220,
				Caption = StringTable.GetString(1087122)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 221,
				Caption = StringTable.GetString(1087146)
			});
			// Amount 222 at index 220. The offset of 2 stays fixed for the rest of the list
			// because no other value is skipped.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 222,
				Caption = StringTable.GetString(1108014)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 223,
				Caption = StringTable.GetString(1108029)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 224,
				Caption = StringTable.GetString(1108021)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 225,
				Caption = StringTable.GetString(1108043)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 226,
				Caption = StringTable.GetString(1108032)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 227,
				Caption = StringTable.GetString(1108052)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 228,
				Caption = StringTable.GetString(1108077)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 229,
				Caption = StringTable.GetString(1108066)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 230,
				Caption = StringTable.GetString(1108093)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 231,
				Caption = StringTable.GetString(1108085)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 232,
				Caption = StringTable.GetString(1108106)
			});
			// Amount 233 at index 231. Its caption ID is close to the IDs used near Amounts
			// 166–176, but each entry does its own lookup, so there is no sharing between them.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 233,
				Caption = StringTable.GetString(1087473)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 234,
				Caption = StringTable.GetString(1086479)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 235,
				Caption = StringTable.GetString(1086471)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 236,
				Caption = StringTable.GetString(1086480)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 237,
				Caption = StringTable.GetString(1086504)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 238,
				Caption = StringTable.GetString(1086539)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 239,
				Caption = StringTable.GetString(1086533)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 240,
				Caption = StringTable.GetString(1086570)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 241,
				Caption = StringTable.GetString(1086590)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 242,
				Caption = StringTable.GetString(1086582)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 243,
				Caption = StringTable.GetString(1086606)
			});
			// Amount 244 at index 242. This stretch uses caption IDs from the same range as
			// Amounts 51–55.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 244,
				Caption = StringTable.GetString(1109553)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 245,
				Caption = StringTable.GetString(1109559)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 246,
				Caption = StringTable.GetString(1109581)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 247,
				Caption = StringTable.GetString(1109573)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 248,
				Caption = StringTable.GetString(1109584)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 249,
				Caption = StringTable.GetString(1109609)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 250,
				Caption = StringTable.GetString(1109600)
			});
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 251,
				Caption = StringTable.GetString(1109622)
			});
			// Last entry: Amount 252 at index 250. The finished list holds 251 entries, which is
			// 252 Amounts minus the missing 182, so Count is one less than the highest Amount.
			RecordCatalog.Records.Add(new LabeledValue
			{
				Amount = 252,
				Caption = StringTable.GetString(1109661)
			});
		}

		/// <summary>
		/// Backing store for SafeRecords. It starts as null, PopulateRecords fills it, and because
		/// it is public, outside code can read it directly. A direct read does not trigger
		/// population, so it can still be null where SafeRecords never would be.
		/// </summary>
		public static List<LabeledValue> Records;
	}
}
