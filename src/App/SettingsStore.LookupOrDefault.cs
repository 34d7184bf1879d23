/*
 * Maps pairs of numeric string-table ids to NamedAmount entries. The text for the first id is the
 * key used for the lookup. When that lookup fails or yields an entry with no name, the code
 * substitutes a zero-amount entry named by the text for the second id. Every NamedAmount property
 * here goes through one private helper, and each string property reads Name from its paired
 * NamedAmount property. Nothing is cached, so each property read repeats the string fetch and the
 * lookup, and two reads can differ if the store's contents change in between.
 */
using System;

namespace App {
#nullable disable

public partial class SettingsStore
{
    /// <summary>
    /// Returns the stored entry for the text of keyId, or a new entry named by the text of
    /// defaultId with amount 0.0. The result is never null: either a non-null entry with a non-null
    /// Name comes back from Lookup, or the constructor on the fallback path supplies one.
    /// </summary>
    private NamedAmount LookupOrDefault(int keyId, int defaultId)
    {
        // Starting at null lets a thrown exception and a missing entry reach the same fallback
        // test below.
        NamedAmount entry = null;
        try
        {
            // Both the key-text fetch and the lookup sit inside the try, so an exception from
            // either one is discarded. It is treated exactly like an absent entry, and the caller
            // cannot tell a failure from a miss.
            entry = this.Lookup(StringTable.GetString(keyId), false);
        }
        catch (Exception)
        {
        }
        // The null-conditional check covers two cases at once: no entry came back, or an entry
        // came back whose Name is null. A found entry with a null Name is therefore thrown away
        // rather than returned.
        if (entry?.Name == null)
        {
            // This fetch of the default text is outside the try, so any exception raised here
            // reaches the caller. Any amount the discarded entry carried is not kept, and the
            // replacement always has 0.0.
            entry = new NamedAmount(StringTable.GetString(defaultId), 0.0);
        }
        // On the success path the very object returned by Lookup is passed on. Any changes a
        // caller makes to it are whatever Lookup's object allows.
        return entry;
    }

    /// <summary>
    /// Worked trace: the text for 130062 is looked up; if that throws, finds nothing, or finds an
    /// entry without a name, the result is NamedAmount(text of 130053, 0.0).
    /// </summary>
    public NamedAmount Fallback => this.LookupOrDefault(130062, 130053);

    /// <summary>
    /// Reading this calls Setting024 afresh, which repeats the full lookup; callers needing both
    /// the name and the amount should read Setting024 once and use that object.
    /// </summary>
    public string Setting02Text2 => this.Setting024.Name;

    /// <summary>
    /// Example: when the key text for 130072 has a named entry, that entry is returned unchanged;
    /// otherwise Name becomes the text for 130091 and the amount is 0.0.
    /// </summary>
    public NamedAmount Setting024 => this.LookupOrDefault(130072, 130091);

    public string Setting03Text2 => this.Setting034.Name;

    public NamedAmount Setting034 => this.LookupOrDefault(130109, 130122);

    public string Setting04Text2 => this.Setting044.Name;

    /// <summary>
    /// Here the key id and the default id are the same, so on fallback the entry's Name equals the
    /// very text that was used as the failed lookup key.
    /// </summary>
    public NamedAmount Setting044 => this.LookupOrDefault(130142, 130142);

    public string Setting05Text2 => this.Setting054.Name;

    public NamedAmount Setting054 => this.LookupOrDefault(130134, 130150);

    public string Setting06Text2 => this.Setting064.Name;

    public NamedAmount Setting064 => this.LookupOrDefault(130185, 130201);

    public string Setting07Text2 => this.Setting074.Name;

    public NamedAmount Setting074 => this.LookupOrDefault(130219, 130228);

    public string Setting08Text2 => this.Setting084.Name;

    public NamedAmount Setting084 => this.LookupOrDefault(130286, 130298);

    public string Setting09Text2 => this.Setting094.Name;

    public NamedAmount Setting094 => this.LookupOrDefault(130313, 130330);

    /// <summary>
    /// The Text properties from here on follow the same pattern as those above: each one makes a
    /// separate LookupOrDefault call through its NamedAmount property.
    /// </summary>
    public string Setting10Text3 => this.Setting105.Name;

    public NamedAmount Setting105 => this.LookupOrDefault(130337, 130364);

    public string Setting11Text3 => this.Setting115.Name;

    public NamedAmount Setting115 => this.LookupOrDefault(130380, 130392);

    public string Setting12Text3 => this.Setting125.Name;

    public NamedAmount Setting125 => this.LookupOrDefault(130389, 130414);

    public string Setting13Text3 => this.Setting135.Name;

    public NamedAmount Setting135 => this.LookupOrDefault(130428, 130440);

    public string Setting14Text3 => this.Setting145.Name;

    public NamedAmount Setting145 => this.LookupOrDefault(130435, 130462);

    public string Setting15Text3 => this.Setting155.Name;

    public NamedAmount Setting155 => this.LookupOrDefault(130465, 130493);

    public string Setting16Text3 => this.Setting165.Name;

    public NamedAmount Setting165 => this.LookupOrDefault(130506, 130503);

    public string Setting17Text3 => this.Setting175.Name;

    public NamedAmount Setting175 => this.LookupOrDefault(130517, 130541);

    public string Setting18Text3 => this.Setting185.Name;

    public NamedAmount Setting185 => this.LookupOrDefault(130532, 127499);

    public string Setting19Text3 => this.Setting195.Name;

    public NamedAmount Setting195 => this.LookupOrDefault(127504, 127523);

    public string Setting20Text3 => this.Setting205.Name;

    public NamedAmount Setting205 => this.LookupOrDefault(127541, 127581);

    public string Setting21Text3 => this.Setting215.Name;

    public NamedAmount Setting215 => this.LookupOrDefault(127590, 127607);

    public string Setting22Text3 => this.Setting225.Name;

    public NamedAmount Setting225 => this.LookupOrDefault(127623, 127647);

    public string Setting23Text3 => this.Setting235.Name;

    public NamedAmount Setting235 => this.LookupOrDefault(127657, 127654);

    public string Setting24Text3 => this.Setting245.Name;

    public NamedAmount Setting245 => this.LookupOrDefault(127670, 127685);

    public string Setting25Text3 => this.Setting255.Name;

    public NamedAmount Setting255 => this.LookupOrDefault(127703, 127739);

    public string Setting26Text3 => this.Setting265.Name;

    /// <summary>
    /// Same key and default id again: a missing or failed lookup produces an entry named with the
    /// key text itself and amount 0.0.
    /// </summary>
    public NamedAmount Setting265 => this.LookupOrDefault(127798, 127798);

    public string Setting27Text3 => this.Setting275.Name;

    public NamedAmount Setting275 => this.LookupOrDefault(127809, 127836);

    public string Setting28Text3 => this.Setting285.Name;

    public NamedAmount Setting285 => this.LookupOrDefault(127850, 127850);

    public string Setting29Text3 => this.Setting295.Name;

    public NamedAmount Setting295 => this.LookupOrDefault(127842, 127881);

    public string Setting30Text3 => this.Setting305.Name;

    public NamedAmount Setting305 => this.LookupOrDefault(127895, 127895);

    public string Setting31Text3 => this.Setting315.Name;

    public NamedAmount Setting315 => this.LookupOrDefault(127918, 127918);

    public string Setting32Text3 => this.Setting325.Name;

    public NamedAmount Setting325 => this.LookupOrDefault(127928, 127928);

    public string Setting33Text3 => this.Setting335.Name;

    public NamedAmount Setting335 => this.LookupOrDefault(127921, 127949);

    public string Setting34Text3 => this.Setting345.Name;

    public NamedAmount Setting345 => this.LookupOrDefault(127960, 127981);

    public string Setting35Text3 => this.Setting355.Name;

    public NamedAmount Setting355 => this.LookupOrDefault(126978, 127004);

    public string Setting36Text3 => this.Setting365.Name;

    public NamedAmount Setting365 => this.LookupOrDefault(127018, 127018);

    public string Setting37Text3 => this.Setting375.Name;

    public NamedAmount Setting375 => this.LookupOrDefault(127010, 127026);

    public string Setting38Text3 => this.Setting385.Name;

    public NamedAmount Setting385 => this.LookupOrDefault(127040, 127056);

    public string Setting39Text3 => this.Setting395.Name;

    public NamedAmount Setting395 => this.LookupOrDefault(127100, 127100);

    public string Setting40Text3 => this.Setting405.Name;

    public NamedAmount Setting405 => this.LookupOrDefault(127095, 127123);

    public string Setting41Text3 => this.Setting415.Name;

    /// <summary>
    /// The key and default ids match here as well, so the fallback Name equals the lookup key text.
    /// </summary>
    public NamedAmount Setting415 => this.LookupOrDefault(127127, 127127);

    public string Setting42Text3 => this.Setting425.Name;

    public NamedAmount Setting425 => this.LookupOrDefault(127149, 127149);

    public string Setting43Text3 => this.Setting435.Name;

    public NamedAmount Setting435 => this.LookupOrDefault(127139, 127139);

    public string Setting44Text3 => this.Setting445.Name;

    public NamedAmount Setting445 => this.LookupOrDefault(127163, 127170);

    public string Setting45Text3 => this.Setting455.Name;

    public NamedAmount Setting455 => this.LookupOrDefault(127373, 127384);

    public string Setting46Text3 => this.Setting465.Name;

    public NamedAmount Setting465 => this.LookupOrDefault(127377, 127404);

    public string Setting47Text3 => this.Setting475.Name;

    public NamedAmount Setting475 => this.LookupOrDefault(127418, 127418);

    public string Setting48Text3 => this.Setting485.Name;

    public NamedAmount Setting485 => this.LookupOrDefault(127410, 127429);

    public string Setting49Text3 => this.Setting495.Name;

    public NamedAmount Setting495 => this.LookupOrDefault(127465, 127463);

    public string Setting50Text3 => this.Setting505.Name;

    public NamedAmount Setting505 => this.LookupOrDefault(127487, 127487);

    public string Setting51Text3 => this.Setting515.Name;

    /// <summary>
    /// The key id and the default id here lie in different numeric ranges; the helper treats them
    /// purely as independent string-table ids, with no relation between them assumed.
    /// </summary>
    public NamedAmount Setting515 => this.LookupOrDefault(127476, 128530);

    public string Setting52Text3 => this.Setting525.Name;

    public NamedAmount Setting525 => this.LookupOrDefault(128622, 128633);

    public string Setting53Text3 => this.Setting535.Name;

    public NamedAmount Setting535 => this.LookupOrDefault(128627, 128647);

    public string Setting54Text3 => this.Setting545.Name;

    public NamedAmount Setting545 => this.LookupOrDefault(128684, 128696);

    public string Setting55Text3 => this.Setting555.Name;

    public NamedAmount Setting555 => this.LookupOrDefault(128785, 128811);

    public string Setting56Text3 => this.Setting565.Name;

    public NamedAmount Setting565 => this.LookupOrDefault(128804, 128830);

    public string Setting57Text3 => this.Setting575.Name;

    public NamedAmount Setting575 => this.LookupOrDefault(128843, 128838);

    public string Setting58Text3 => this.Setting585.Name;

    public NamedAmount Setting585 => this.LookupOrDefault(128854, 128869);

    public string Setting59Text3 => this.Setting595.Name;

    public NamedAmount Setting595 => this.LookupOrDefault(128883, 128920);

    public string Setting60Text3 => this.Setting605.Name;

    public NamedAmount Setting605 => this.LookupOrDefault(128959, 128972);

    public string Setting61Text3 => this.Setting615.Name;

    /// <summary>
    /// The default id is smaller than the key id here; order carries no meaning, because each id is
    /// only passed to StringTable.GetString.
    /// </summary>
    public NamedAmount Setting615 => this.LookupOrDefault(129011, 128015);

    public string Setting62Text3 => this.Setting625.Name;

    public NamedAmount Setting625 => this.LookupOrDefault(128026, 128023);

    public string Setting63Text3 => this.Setting635.Name;

    public NamedAmount Setting635 => this.LookupOrDefault(128035, 128049);

    public string Setting64Text3 => this.Setting645.Name;

    public NamedAmount Setting645 => this.LookupOrDefault(128175, 128177);

    public string Setting65Text3 => this.Setting655.Name;

    public NamedAmount Setting655 => this.LookupOrDefault(128199, 128226);

    public string Setting66Text3 => this.Setting665.Name;

    public NamedAmount Setting665 => this.LookupOrDefault(128385, 128413);

    public string Setting67Text3 => this.Setting675.Name;

    public NamedAmount Setting675 => this.LookupOrDefault(128424, 128418);

    public string Setting68Text3 => this.Setting685.Name;

    public NamedAmount Setting685 => this.LookupOrDefault(128447, 128438);

    public string Setting69Text3 => this.Setting695.Name;

    public NamedAmount Setting695 => this.LookupOrDefault(128448, 128483);

    public string Setting70Text3 => this.Setting705.Name;

    /// <summary>
    /// Unlike the properties above, this and the following properties use ids in a lower range; the
    /// lookup and fallback steps are unchanged.
    /// </summary>
    public NamedAmount Setting705 => this.LookupOrDefault(117447, 117491);

    public string Setting71Text3 => this.Setting715.Name;

    public NamedAmount Setting715 => this.LookupOrDefault(117705, 117723);

    public string Setting72Text3 => this.Setting725.Name;

    public NamedAmount Setting725 => this.LookupOrDefault(117740, 116747);

    public string Setting73Text3 => this.Setting735.Name;

    public NamedAmount Setting735 => this.LookupOrDefault(116776, 116788);

    public string Setting74Text3 => this.Setting745.Name;

    public NamedAmount Setting745 => this.LookupOrDefault(117032, 117047);

    public string Setting75Text3 => this.Setting755.Name;

    public NamedAmount Setting755 => this.LookupOrDefault(118315, 118336);

    public string Setting76Text3 => this.Setting765.Name;

    public NamedAmount Setting765 => this.LookupOrDefault(118534, 118590);

    public string Setting77Text3 => this.Setting775.Name;

    public NamedAmount Setting775 => this.LookupOrDefault(118772, 117788);

    public string Setting78Text3 => this.Setting785.Name;

    /// <summary>
    /// Last helper-backed pair: the text for 117947 is looked up, and the text for 117954 names the
    /// zero-amount fallback.
    /// </summary>
    public NamedAmount Setting785 => this.LookupOrDefault(117947, 117954);

    /// <summary>
    /// This reads Name from Setting012, which does not go through LookupOrDefault here. If
    /// Setting012 returns null, this getter throws NullReferenceException.
    /// </summary>
    public string Setting79Text2 => this.Setting012.Name;
}
}
