/*
 * Turns pairs of numeric string-table ids into NamedAmount values for a long run of read-only
 * SettingsStore properties. Each NamedAmount property passes its key id and fallback id to
 * ReadOrDefault. ReadOrDefault resolves the key id to a string and asks Lookup for a matching
 * entry. When that fails or yields no name, it builds a zero-amount entry named by the fallback
 * string instead. Each companion text property reads its paired NamedAmount property and returns
 * only its Name, and nothing is cached, so every read repeats the whole resolution.
 */
using System;

namespace App;
public partial class SettingsStore
{
    /// <summary>
    /// Returns the entry Lookup finds for the string behind keyId, or else a new entry named by the
    /// string behind fallbackId with amount 0d. Either way the caller gets a non-null entry,
    /// provided the fallback string resolves without throwing.
    /// </summary>
    private NamedAmount ReadOrDefault(int keyId, int fallbackId)
    {
        // Starting at null lets a lookup that throws fall through to the fallback test below with
        // nothing assigned.
        NamedAmount entry = null;
        try
        {
            // The string resolution and Lookup both run inside the try, so an exception from
            // either is swallowed and leaves entry null. The second argument is false on every
            // call made from this file.
            entry = Lookup(StringTable.GetString(keyId), false);
        }
        catch (Exception)
        {
        }
        // One test covers two cases: no entry at all, and an entry whose Name is null. In the
        // second case the found entry and its amount are dropped. For example, an entry with a
        // null Name and amount 5 comes back as the fallback name with amount 0.
        if (entry?.Name == null)
        {
            // The fallback string is resolved outside the try, so an exception thrown while
            // resolving fallbackId reaches the caller instead of being swallowed.
            entry = new NamedAmount(StringTable.GetString(fallbackId), 0d);
        }
        return entry;
    }

    /// <summary>
    /// Every NamedAmount property is an expression body, so each read calls ReadOrDefault anew. Two
    /// reads can therefore return different entries if what Lookup finds changes between them.
    /// </summary>
    public NamedAmount Setting01 => ReadOrDefault(126559, 126563);
    /// <summary>
    /// Each text property reads the NamedAmount property named on its right-hand side, so every
    /// access performs a full lookup. Reading an entry and then its text costs two lookups. The
    /// dereference is safe from a null entry because ReadOrDefault always returns an object.
    /// </summary>
    public string SettingText0211 => Setting023.Name;
    public NamedAmount Setting023 => ReadOrDefault(126582, 126598);
    public string SettingText0311 => Setting033.Name;
    public NamedAmount Setting033 => ReadOrDefault(126633, 126630);
    public string SettingText0411 => Setting043.Name;
    public NamedAmount Setting043 => ReadOrDefault(126646, 126681);
    public string SettingText0511 => Setting053.Name;
    public NamedAmount Setting053 => ReadOrDefault(126700, 126705);
    public string SettingText0611 => Setting063.Name;
    public NamedAmount Setting063 => ReadOrDefault(126724, 126742);
    public string SettingText0711 => Setting073.Name;
    /// <summary>
    /// When the key id and fallback id are equal, a failed or nameless lookup yields an entry named
    /// by the very string that was looked up, with amount 0d. The name alone then cannot tell a
    /// found entry from a fallback; only the amount might.
    /// </summary>
    public NamedAmount Setting073 => ReadOrDefault(126781, 126781);
    public string SettingText083 => Setting083.Name;
    public NamedAmount Setting083 => ReadOrDefault(126771, 126798);
    public string SettingText093 => Setting093.Name;
    public NamedAmount Setting093 => ReadOrDefault(126815, 126826);
    public string SettingText103 => Setting104.Name;
    public NamedAmount Setting104 => ReadOrDefault(126843, 126856);
    public string SettingText113 => Setting114.Name;
    public NamedAmount Setting114 => ReadOrDefault(126875, 126890);
    public string SettingText123 => Setting124.Name;
    public NamedAmount Setting124 => ReadOrDefault(126911, 126922);
    public string SettingText133 => Setting134.Name;
    public NamedAmount Setting134 => ReadOrDefault(126939, 126953);
    public string SettingText143 => Setting144.Name;
    public NamedAmount Setting144 => ReadOrDefault(126022, 126048);
    public string SettingText153 => Setting154.Name;
    public NamedAmount Setting154 => ReadOrDefault(126094, 126110);
    public string SettingText163 => Setting164.Name;
    public NamedAmount Setting164 => ReadOrDefault(126113, 126134);
    public string SettingText173 => Setting174.Name;
    public NamedAmount Setting174 => ReadOrDefault(126200, 126218);
    public string SettingText183 => Setting184.Name;
    public NamedAmount Setting184 => ReadOrDefault(126239, 126252);
    public string SettingText193 => Setting194.Name;
    public NamedAmount Setting194 => ReadOrDefault(126268, 126284);
    public string SettingText203 => Setting204.Name;
    public NamedAmount Setting204 => ReadOrDefault(126303, 126303);
    public string SettingText213 => Setting214.Name;
    public NamedAmount Setting214 => ReadOrDefault(126292, 126304);
    public string SettingText223 => Setting224.Name;
    public NamedAmount Setting224 => ReadOrDefault(126335, 126349);
    public string SettingText233 => Setting234.Name;
    public NamedAmount Setting234 => ReadOrDefault(126362, 126380);
    public string SettingText243 => Setting244.Name;
    public NamedAmount Setting244 => ReadOrDefault(126447, 126449);
    public string SettingText253 => Setting254.Name;
    /// <summary>
    /// ReadOrDefault puts no relation on the two ids of a pair: the fallback id may be higher,
    /// lower or equal, and the properties are not listed in id order.
    /// </summary>
    public NamedAmount Setting254 => ReadOrDefault(123554, 123572);
    public string SettingText263 => Setting264.Name;
    public NamedAmount Setting264 => ReadOrDefault(123740, 123758);
    public string SettingText273 => Setting274.Name;
    public NamedAmount Setting274 => ReadOrDefault(122956, 122984);
    public string SettingText283 => Setting284.Name;
    public NamedAmount Setting284 => ReadOrDefault(123177, 123198);
    public string SettingText293 => Setting294.Name;
    public NamedAmount Setting294 => ReadOrDefault(124482, 124522);
    public string SettingText303 => Setting304.Name;
    public NamedAmount Setting304 => ReadOrDefault(124668, 124672);
    public string SettingText313 => Setting314.Name;
    public NamedAmount Setting314 => ReadOrDefault(124695, 124731);
    public string SettingText323 => Setting324.Name;
    public NamedAmount Setting324 => ReadOrDefault(124793, 124810);
    public string SettingText333 => Setting334.Name;
    public NamedAmount Setting334 => ReadOrDefault(124830, 124836);
    public string SettingText343 => Setting344.Name;
    public NamedAmount Setting344 => ReadOrDefault(124876, 124885);
    public string SettingText353 => Setting354.Name;
    public NamedAmount Setting354 => ReadOrDefault(123917, 123910);
    public string SettingText363 => Setting364.Name;
    public NamedAmount Setting364 => ReadOrDefault(123922, 123922);
    public string SettingText373 => Setting374.Name;
    public NamedAmount Setting374 => ReadOrDefault(123949, 123949);
    public string SettingText383 => Setting384.Name;
    public NamedAmount Setting384 => ReadOrDefault(123938, 123978);
    public string SettingText393 => Setting394.Name;
    public NamedAmount Setting394 => ReadOrDefault(124057, 124077);
    public string SettingText403 => Setting404.Name;
    public NamedAmount Setting404 => ReadOrDefault(124152, 124174);
    public string SettingText413 => Setting414.Name;
    public NamedAmount Setting414 => ReadOrDefault(124255, 124263);
    public string SettingText423 => Setting424.Name;
    public NamedAmount Setting424 => ReadOrDefault(124332, 124340);
    public string SettingText433 => Setting434.Name;
    public NamedAmount Setting434 => ReadOrDefault(124382, 124382);
    public string SettingText443 => Setting444.Name;
    public NamedAmount Setting444 => ReadOrDefault(124373, 124384);
    public string SettingText453 => Setting454.Name;
    public NamedAmount Setting454 => ReadOrDefault(124406, 124406);
    public string SettingText463 => Setting464.Name;
    public NamedAmount Setting464 => ReadOrDefault(129551, 129541);
    public string SettingText473 => Setting474.Name;
    public NamedAmount Setting474 => ReadOrDefault(129563, 129563);
    public string SettingText483 => Setting484.Name;
    public NamedAmount Setting484 => ReadOrDefault(129553, 129569);
    public string SettingText493 => Setting494.Name;
    public NamedAmount Setting494 => ReadOrDefault(129584, 129626);
    public string SettingText503 => Setting504.Name;
    public NamedAmount Setting504 => ReadOrDefault(129638, 129638);
    public string SettingText513 => Setting514.Name;
    public NamedAmount Setting514 => ReadOrDefault(129658, 129650);
    public string SettingText523 => Setting524.Name;
    public NamedAmount Setting524 => ReadOrDefault(129677, 129692);
    public string SettingText533 => Setting534.Name;
    public NamedAmount Setting534 => ReadOrDefault(129746, 129773);
    public string SettingText543 => Setting544.Name;
    public NamedAmount Setting544 => ReadOrDefault(129786, 129803);
    public string SettingText553 => Setting554.Name;
    public NamedAmount Setting554 => ReadOrDefault(129925, 129941);
    public string SettingText563 => Setting564.Name;
    public NamedAmount Setting564 => ReadOrDefault(129109, 129148);
    public string SettingText573 => Setting574.Name;
    public NamedAmount Setting574 => ReadOrDefault(129158, 129158);
    public string SettingText583 => Setting584.Name;
    public NamedAmount Setting584 => ReadOrDefault(129169, 129169);
    public string SettingText593 => Setting594.Name;
    public NamedAmount Setting594 => ReadOrDefault(129195, 129227);
    public string SettingText603 => Setting604.Name;
    public NamedAmount Setting604 => ReadOrDefault(129293, 129327);
    public string SettingText613 => Setting614.Name;
    public NamedAmount Setting614 => ReadOrDefault(129404, 129439);
    public string SettingText623 => Setting624.Name;
    public NamedAmount Setting624 => ReadOrDefault(129498, 129531);
    public string SettingText633 => Setting634.Name;
    public NamedAmount Setting634 => ReadOrDefault(130713, 130709);
    public string SettingText643 => Setting644.Name;
    public NamedAmount Setting644 => ReadOrDefault(130720, 130750);
    public string SettingText653 => Setting654.Name;
    public NamedAmount Setting654 => ReadOrDefault(130776, 130797);
    public string SettingText663 => Setting664.Name;
    public NamedAmount Setting664 => ReadOrDefault(130878, 130883);
    public string SettingText673 => Setting674.Name;
    public NamedAmount Setting674 => ReadOrDefault(130903, 130924);
    public string SettingText683 => Setting684.Name;
    public NamedAmount Setting684 => ReadOrDefault(130916, 130916);
    public string SettingText693 => Setting694.Name;
    public NamedAmount Setting694 => ReadOrDefault(130940, 130935);
    public string SettingText703 => Setting704.Name;
    public NamedAmount Setting704 => ReadOrDefault(130945, 130963);
    public string SettingText713 => Setting714.Name;
    public NamedAmount Setting714 => ReadOrDefault(130980, 130996);
    public string SettingText723 => Setting724.Name;
    public NamedAmount Setting724 => ReadOrDefault(131015, 131038);
    public string SettingText733 => Setting734.Name;
    public NamedAmount Setting734 => ReadOrDefault(131048, 131048);
    public string SettingText743 => Setting744.Name;
    public NamedAmount Setting744 => ReadOrDefault(131055, 131055);
    public string SettingText753 => Setting754.Name;
    public NamedAmount Setting754 => ReadOrDefault(131043, 131043);
    public string SettingText763 => Setting764.Name;
    public NamedAmount Setting764 => ReadOrDefault(131066, 131066);
    public string SettingText773 => Setting774.Name;
    public NamedAmount Setting774 => ReadOrDefault(131061, 131061);
    public string SettingText783 => Setting784.Name;
    /// <summary>
    /// The fallback id is only resolved when the lookup path fails or yields no name. A successful
    /// lookup therefore never touches the string for the second id.
    /// </summary>
    public NamedAmount Setting784 => ReadOrDefault(130059, 130059);
    /// <summary>
    /// This reads Name straight from Fallback rather than going through ReadOrDefault. So this line
    /// itself adds no null check and no zero-amount default of its own.
    /// </summary>
    public string FallbackText2 => Fallback.Name;
}
