/*
 * SKU categories explicitly numbered 0 to 10, with Undefined 0 as the default value.
 */
namespace Zennorio.Client.Enums
{
    public enum SkuTypeEnum
    {
        Undefined = 0,
        CubeV1 = 1,
        WeaponsCache = 2,
        NameToken = 3,
        Upgrade = 4,
        ChatForeground = 5,
        ChatBackground = 6,
        ChatEmoticon = 7,
        CubeV2 = 8,
        Coin = 9,
        Subscription = 10
    }
}
