/*
 * Lists twelve mission target kinds, numbered 0 to 11 without gaps, with None as the zero default.
 */
namespace Zennorio.Client.Enums
{
    public enum MissionTargetEnum
    {
        None = 0,
        Bots = 1,
        Qredits = 2,
        FullBases = 3,
        Zones = 4,
        Regions = 5,
        Countries = 6,
        Atlantis = 7,
        Formation = 8,
        AllFormations = 9,
        Deployments = 10,
        Days = 11,
    }
}
