/*
 * Builds health, weapon and star snapshots for a shooter game from service responses. One
 * constructor reads a boss response and the other reads a player response. Each value is stored
 * with a fraction of its matching maximum, not scaled by 100. Fields whose guards fail keep their
 * default of zero. ShooterRoundResult holds per-round outcome values alongside a ShooterStats
 * snapshot.
 */
using System.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App
{
    public class ShooterRoundResult
    {
        #region Attack Response Model

        #region Player Data
        public bool FireWeapon { get; set; }
        public bool ShowWeapon { get; set; }
        public bool UpdateHealth { get; set; }
        public ShooterWeaponEnum Weapon { get; set; }
        public int Round { get; set; }
        public int HealthDamage { get; set; }
        public int ResultingHealth { get; set; }
        public double ResultingHealthPct { get; set; }
        public int WeaponDamage { get; set; }
        public int ResultingWeaponHealth { get; set; }
        public double ResultingWeaponHealthPct { get; set; }
        public int ShieldDamage { get; set; }
        public int StarsEarned { get; set; }
        public int ResultingShieldHealth { get; set; }
        public double ResultingShieldHealthPct { get; set; }
        #endregion Player Data

        /// <summary>
        /// Set by whatever builds the round result; this class does not fill it itself.
        /// </summary>
        public ShooterStats PlayerStats { get; set; }
        #endregion Attack Response Model
    }

    /// <summary>
    /// Has no parameterless constructor, so every instance comes from a boss or player response.
    /// </summary>
    public class ShooterStats
    {
        #region Health / Star Count / Weapon Health
        public int Health { get; set; }
        public double HealthPct { get; set; }
        public int WeaponHealth { get; set; }
        public double WeaponHealthPct { get; set; }
        public int ShieldHealth { get; set; }
        public double ShieldHealthPct { get; set; }
        public int StarCount { get; set; }
        public double StarCountPct { get; set; }
        #endregion Health / Star Count / Weapon Health

        #region Weapon Details
        public int GunCannonHealth { get; set; }
        public int GunLaserHealth { get; set; }
        public int GunElectHealth { get; set; }
        public int ShieldCannonHealth { get; set; }
        public int ShieldLaserHealth { get; set; }
        public int ShieldElectHealth { get; set; }
        public double GunCannonHealthPct { get; set; }
        public double GunLaserHealthPct { get; set; }
        public double GunElectHealthPct { get; set; }
        public double ShieldCannonHealthPct { get; set; }
        public double ShieldLaserHealthPct { get; set; }
        public double ShieldElectHealthPct { get; set; }
        #endregion Weapon Details

        #region Constructor
        /// <summary>
        /// Fills nothing unless the boss is alive and owns at least one weapon with a positive
        /// maximum. For example, health 50 of 200 gives HealthPct 0.25, and weapons at 30/40 and
        /// 10/60 give WeaponHealth 40 and WeaponHealthPct 40/100 = 0.4.
        /// </summary>
        public ShooterStats(ShooterBossResponse npc)
        {
            if (npc.Health > 0)
            {
                // Weapon health is summed over every weapon, but only with at least one positive
                // maximum in the list.
                if (npc.Weapons.Where(x => x.MaxHealth > 0).Count() > 0)
                {
                    Health = npc.Health;
                    HealthPct = (double)npc.Health / (double)npc.MaxHealth;
                    WeaponHealth = npc.Weapons.Sum(x => x.Health);
                    WeaponHealthPct = (double)WeaponHealth / (double)npc.Weapons.Sum(x => x.MaxHealth);
                }
            }
        }

        public ShooterStats(ShooterPlayerResponse player)
        {
            // StarCount is copied before any health guard, so a player with zero health still gets
            // star values.
            StarCount = player.StarCount;
            // Below the requirement the fraction is count over required, so 3 of 12 gives 0.25. At
            // or above it, the fraction is 1, so 15 of 12 also gives 1.
            if (player.StarCount < player.StarsRequired)
            {
                // A requirement of zero with a lower count takes this branch and yields 0 instead
                // of dividing.
                if (player.StarsRequired == 0)
                { StarCountPct = 0; }
                else
                { StarCountPct = (double)player.StarCount / (double)player.StarsRequired; }
            }
            else
            {
                StarCountPct = 1;
            }

            if (player.Health > 0)
            {
                Health = player.Health;
                HealthPct = (double)player.Health / (double)player.MaxHealth;
                // Health is set already, but gun and shield totals need at least one shield and
                // one non-shield weapon, each with a positive maximum. Otherwise they stay zero.
                if (player.Weapons.Where(x => x.IsShield && x.MaxHealth > 0).Count() > 0 && player.Weapons.Where(x => !x.IsShield && x.MaxHealth > 0).Count() > 0)
                {
                    // Guns and shields are summed separately, so guns at 20/50 and 30/50 give
                    // WeaponHealth 50 and WeaponHealthPct 0.5.
                    WeaponHealth = player.Weapons.Where(x => !x.IsShield).Sum(x => x.Health);
                    WeaponHealthPct = (double)WeaponHealth / (double)player.Weapons.Where(x => !x.IsShield).Sum(x => x.MaxHealth);
                    ShieldHealth = player.Weapons.Where(x => x.IsShield).Sum(x => x.Health);
                    ShieldHealthPct = (double)ShieldHealth / (double)player.Weapons.Where(x => x.IsShield).Sum(x => x.MaxHealth);

                    // Takes the first weapon of each type. A missing type gives health 0.
                    GunCannonHealth = player.Weapons.Where(x => x.WeaponType == ShooterWeaponEnum.GunCannon).FirstOrDefault()?.Health ?? 0;
                    GunLaserHealth = player.Weapons.Where(x => x.WeaponType == ShooterWeaponEnum.GunLaser).FirstOrDefault()?.Health ?? 0;
                    GunElectHealth = player.Weapons.Where(x => x.WeaponType == ShooterWeaponEnum.GunElect).FirstOrDefault()?.Health ?? 0;
                    ShieldCannonHealth = player.Weapons.Where(x => x.WeaponType == ShooterWeaponEnum.ShieldCannon).FirstOrDefault()?.Health ?? 0;
                    ShieldLaserHealth = player.Weapons.Where(x => x.WeaponType == ShooterWeaponEnum.ShieldLaser).FirstOrDefault()?.Health ?? 0;
                    ShieldElectHealth = player.Weapons.Where(x => x.WeaponType == ShooterWeaponEnum.ShieldElect).FirstOrDefault()?.Health ?? 0;
                    // The divisor falls back to 100 when the type is missing, so the fraction is
                    // 0/100 = 0. The cast on the numerator makes this floating-point division
                    // rather than integer division.
                    GunCannonHealthPct = (double)GunCannonHealth / (player.Weapons.Where(x => x.WeaponType == ShooterWeaponEnum.GunCannon).FirstOrDefault()?.MaxHealth ?? 100);
                    GunLaserHealthPct = (double)GunLaserHealth / (player.Weapons.Where(x => x.WeaponType == ShooterWeaponEnum.GunLaser).FirstOrDefault()?.MaxHealth ?? 100);
                    GunElectHealthPct = (double)GunElectHealth / (player.Weapons.Where(x => x.WeaponType == ShooterWeaponEnum.GunElect).FirstOrDefault()?.MaxHealth ?? 100);
                    ShieldCannonHealthPct = (double)ShieldCannonHealth / (player.Weapons.Where(x => x.WeaponType == ShooterWeaponEnum.ShieldCannon).FirstOrDefault()?.MaxHealth ?? 100);
                    ShieldLaserHealthPct = (double)ShieldLaserHealth / (player.Weapons.Where(x => x.WeaponType == ShooterWeaponEnum.ShieldLaser).FirstOrDefault()?.MaxHealth ?? 100);
                    ShieldElectHealthPct = (double)ShieldElectHealth / (player.Weapons.Where(x => x.WeaponType == ShooterWeaponEnum.ShieldElect).FirstOrDefault()?.MaxHealth ?? 100);
                }
            }
        }
        #endregion Constructor
    }
}
