/*
 * Getter-only picture facts: whether an image exists, its URL, two weekly gold flags and four
 * faction flags.
 */
namespace Zennorio.Client.Models.Interfaces
{
    public interface IProfilePicture
    {
        bool HasPlayerImage { get; }
        string ImageUrl { get; }
        bool LastWeekIsGoldStatus { get; }
        bool ThisWeekIsGoldStatus { get; }
        bool IsLegion { get; }
        bool IsSwarm { get; }
        bool IsFaceless { get; }
        bool IsNoFaction { get; }
    }
}
