namespace App
{
    /// <summary>
    /// Gives the display text of an AppResources entry. The resource table is not in the source,
    /// so the entry's text (its own name, see AppResources) is returned unchanged.
    /// </summary>
    internal static class Localize
    {
        public static string GetString(string resource) => resource;
    }
}
