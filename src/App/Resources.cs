namespace App
{
    /// <summary>
    /// Text resources of the app (the shop's price and count suffixes used by
    /// ConsumableItemViewModel). The resource table is not in the source, so each member returns
    /// its own name.
    /// </summary>
    internal static class Resources
    {
        public static string Shop33 => nameof(Shop33);
        public static string ShopCubesEach => nameof(ShopCubesEach);
        public static string ShopQreditEach => nameof(ShopQreditEach);
        public static string ShopCubeEach => nameof(ShopCubeEach);
        public static string ShopQreditEach9 => nameof(ShopQreditEach9);
        public static string ShopCubeEach8 => nameof(ShopCubeEach8);
        public static string ShopQreditEach25 => nameof(ShopQreditEach25);
        public static string ShopCubeEach31 => nameof(ShopCubeEach31);
        public static string ShopQreditEach33 => nameof(ShopQreditEach33);
    }
}
