/*
 * Implicitly numbered modifier kinds, running from None 0 to EarnedStar 13.
 */
namespace Zennorio.Client.Enums
{
    public enum ShooterHealthModifierEnum
    {
        // no explicit initialized value; default is 0
        None,
        DamageToPlayerWeapon,
        DamageToPlayerShield,
        DamageToPlayerTurret,
        DamageToBossWeapon,
        DamageToBossTurret,
        WeaponFatigue, 
        GunCannonRecovery,
        GunLaserRecovery,
        GunElectRecovery,
        ShieldCannonRecovery,
        ShieldLaserRecovery,
        ShieldElectRecovery,
        /// <summary>
        /// EarnedStar is 13; inserting any member above it renumbers it and every member after the
        /// insertion point.
        /// </summary>
        EarnedStar,

    }
}
