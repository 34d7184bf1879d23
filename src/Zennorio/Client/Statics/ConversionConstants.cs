namespace Zennorio.Client.Statics
{
    /// <summary>
    /// Text constants for converted amounts. Formation passes Bot as the text shown when a bot cost
    /// is missing. The text is not in the source, so each member returns its own name.
    /// </summary>
    internal static class ConversionConstants
    {
        public static string Bot => nameof(Bot);
    }
}
