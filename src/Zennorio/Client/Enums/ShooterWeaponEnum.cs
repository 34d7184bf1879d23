namespace Zennorio.Client.Enums
{
    /// <summary>
    /// Implicit values from 0; reordering changes the numbers exchanged with other code.
    /// </summary>
    public enum ShooterWeaponEnum
    {
        // no explicit initialized value; default is 0
        None,
        ShieldCannon,
        ShieldLaser,
        ShieldElect,
        GunCannon,
        GunLaser,
        GunElect
    }
}
