/*
 * Medal tiers numbered from 1, so the default value 0 matches no named tier.
 */
namespace App
{
    public enum MedalTier
    {
        Bronze = 1,
        Silver = 2,
        Gold = 3,
        Platinum = 4,
    }
}
