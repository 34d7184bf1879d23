/*
 * Factions are numbered 0 to 3 in declaration order, so reordering them changes their numeric
 * values.
 */
namespace Zennorio.Client.Enums
{
    // DO NOT REORDER
    public enum FactionEnum
    {
        Undetermined,
        Legion,
        Swarm,
        Faceless
    }
}
