namespace App
{
    /// <summary>
    /// Display names of the chat colours that the client makes itself rather than reading from the
    /// server's catalog (MessagingViewModel). Their text is lost, so each returns its own name.
    /// </summary>
    internal static class Locale
    {
        /// <summary>
        /// The dark background added to the front of the chat upgrade catalog for two codenames.
        /// </summary>
        public static string backgroundBralevioDark => nameof(backgroundBralevioDark);

        /// <summary>
        /// The default font colour when the player owns none.
        /// </summary>
        public static string white => nameof(white);

        /// <summary>
        /// The default background colour when the player owns none.
        /// </summary>
        public static string completelyBlack => nameof(completelyBlack);
    }
}
