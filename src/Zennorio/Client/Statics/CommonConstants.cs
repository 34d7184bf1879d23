namespace Zennorio.Client.Statics
{
    /// <summary>
    /// Shared text constants of the client's models. Formation passes EnergyMath as the text shown
    /// when an energy cost is missing. The text is not in the source, so each member returns its
    /// own name.
    /// </summary>
    internal static class CommonConstants
    {
        public static string EnergyMath => nameof(EnergyMath);
    }
}
