/*
 * Names three currencies numbered 1 to 3, with Unspecified as the zero default.
 */
namespace Zennorio.Client.Enums
{
    public enum InGameCurrencyEnum
    {
        Unspecified = 0,
        Qredits = 1,
        Cubes = 2,
        Coins = 3,
    }
}
