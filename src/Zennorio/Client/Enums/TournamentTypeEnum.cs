/*
 * Unknown is 0, the next two members are 1 and 2, and Special is 99.
 */
namespace Zennorio.Client.Enums
{
    public enum TournamentTypeEnum
    {
        Unknown,
        AtlantisTraditional,
        AtlantisFormationDuals,
        Special = 99
    }
}
