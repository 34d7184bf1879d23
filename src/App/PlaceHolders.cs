namespace App
{
    /// <summary>
    /// Fallback values used where a real one cannot be had. Their text is lost, so each returns its
    /// own name.
    /// </summary>
    internal static class PlaceHolders
    {
        /// <summary>
        /// Returned by RegistrationViewModel.TempPassword when the device serial is too short.
        /// </summary>
        public static string PlaceholderTempPassword => nameof(PlaceholderTempPassword);
    }
}
