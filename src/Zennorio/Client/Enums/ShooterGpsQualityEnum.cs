/*
 * Five implicitly numbered levels, from Unknown 0 up to Excellent 4.
 */
namespace Zennorio.Client.Enums
{
    public enum ShooterGpsQualityEnum
    {
        Unknown,
        Bad,
        Ok,
        Good,
        Excellent
    }
}
