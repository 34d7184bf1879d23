/*
 * Status values numbered 0 to 5 in declaration order, with Unknown as 0.
 */
namespace Zennorio.Client.Enums
{
    public enum AtlantisStatusEnum
    {
        Unknown,
        AtlantisNotFound,
        AtlantisFoundButNotPublic,
        StackingPhase,
        BattlePhase,
        AtlantisEnded
    }
}
