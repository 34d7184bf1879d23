namespace Zennorio.Client.Properties
{
    /// <summary>
    /// Text resources of the client library (the scope upgrade price texts in api-dlls.cs). The
    /// resource table is not in the source, so each member returns its own name.
    /// </summary>
    internal static class Resources
    {
        public static string CoinText => nameof(CoinText);
        public static string ScopeUpgrade_CubesPluralText => nameof(ScopeUpgrade_CubesPluralText);
        public static string ScopeUpgrade_EarnCoins => nameof(ScopeUpgrade_EarnCoins);
        public static string ScopeUpgrade_EarnCubes => nameof(ScopeUpgrade_EarnCubes);
        public static string ScopeUpgrade_EarnQredits => nameof(ScopeUpgrade_EarnQredits);
        public static string ScopeUpgrade_QreditsPluralText => nameof(ScopeUpgrade_QreditsPluralText);
    }
}
