/*
 * Names nine images numbered 0 to 8. The art values put Swarm before Legion, while the pin values
 * put Legion before Swarm.
 */
namespace Zennorio.Client.Enums
{
    public enum ScaledImageEnum
    {
        Welcome = 0,
        SwarmArt = 1,
        LegionArt = 2,
        FacelessArt = 3,
        ArtQ = 4,
        LegionPin = 5,
        SwarmPin = 6,
        FacelessPin = 7,
        Glory = 8,
    }
}
