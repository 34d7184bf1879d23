namespace Zennorio.Client.Enums
{
    /// <summary>
    /// Values are grouped by hundreds: 1xx for Assault through EMP, 2xx for Deflection through
    /// Seekers, 3xx for Boosters through Neutralize. Keep new members inside the matching block.
    /// </summary>
    public enum FormationFamilyEnum
    {
        None = 0,
        Assault = 101,
        Shockwave = 102,
        PlasmaBeam = 103,
        Bombard = 104,
        Sear = 105,
        Nanomissile = 106,
        EMP = 107,
        Deflection = 201,
        Absorber = 202,
        Lattice = 203,
        Extinguish = 204,
        Divert = 205,
        Hype = 206,
        Seekers = 207,
        Boosters = 301,
        Strengthen = 302,
        Jammers = 303,
        Weaken = 304,
        Armor = 305,
        Battery = 306,
        Neutralize = 307,
    }
}
