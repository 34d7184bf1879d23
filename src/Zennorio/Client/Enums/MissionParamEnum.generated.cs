/*
 * Names concrete mission goals, numbered 0 to 35 without gaps, with None as zero. Each name fixes
 * its own count or scope, such as Harvest50k or Deploy10Days, so a goal with a different number
 * needs a new member.
 */
namespace Zennorio.Client.Enums
{
    public enum MissionParamEnum
    {
        None = 0,
        Capture20AtlantisZones = 1,
        Capture25ZonesWithNanomissle = 2,
        Deploy50Zones = 3,
        Deploy100Zones = 4,
        Deploy20Regions = 5,
        /// <summary>
        /// The Deploy counts do not follow value order: Deploy500 is 6, Deploy200 is 7, Deploy20 is
        /// 12 and Deploy50 is 13.
        /// </summary>
        Deploy500 = 6,
        Deploy200 = 7,
        DeployAllFormations = 8,
        Deploy10Days = 9,
        Deploy30Days = 10,
        Deploy5Days = 11,
        Deploy20 = 12,
        Deploy50 = 13,
        Harvest50k = 14,
        Harvest100k = 15,
        HarvestFullBases4 = 16,
        HarvestFullBases8 = 17,
        KillOneMil = 18,
        KillHalfMil = 19,
        Kill50kSeekers = 20,
        Kill20k = 21,
        Kill50k = 22,
        Kill50kAbsorbers = 23,
        Kill200kWithSeekers = 24,
        Kill200kWithZoneAssault = 25,
        Kill200kWithShockwave = 26,
        Kill200kWithNanomissile = 27,
        Kill200kWithPlasma = 28,
        Kill200kAtlantisBots = 29,
        Stack25kLattice = 30,
        Stack50kSeekers = 31,
        Stack40kBoosters = 32,
        Stack40kStrengthen = 33,
        TakeLead10Zones = 34,
        TakeLead25Zones = 35,
    }
}
