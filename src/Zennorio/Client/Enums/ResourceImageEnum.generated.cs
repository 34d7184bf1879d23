/*
 * Image values run from 0 to 25 without gaps. Values 0 to 11 come in Legion, Swarm, Faceless
 * triples, so the value mod 3 gives the position within a triple; for example, SwarmLargeArc is 4,
 * and 4 mod 3 gives 1.
 */
namespace Zennorio.Client.Enums
{
    public enum ResourceImageEnum
    {
        LegionBottom = 0,
        SwarmBottom = 1,
        FacelessBottom = 2,
        LegionLargeArc = 3,
        SwarmLargeArc = 4,
        FacelessLargeArc = 5,
        LegionMediumArc = 6,
        SwarmMediumArc = 7,
        FacelessMediumArc = 8,
        LegionSmallArc = 9,
        SwarmSmallArc = 10,
        FacelessSmallArc = 11,
        BarLine = 12,
        BarNode = 13,
        ColumnBg = 14,
        /// <summary>
        /// Values 15 to 25 order the formation images differently from FormationFamilyEnum, so no
        /// fixed offset maps one to the other.
        /// </summary>
        Assault = 15,
        Shockwave = 16,
        PlasmaBeam = 17,
        Nanomissile = 18,
        Deflection = 19,
        Seekers = 20,
        Absorber = 21,
        Lattice = 22,
        Divert = 23,
        Strengthen = 24,
        Boosters = 25,
    }
}
