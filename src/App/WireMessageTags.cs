namespace App
{
    /// <summary>
    /// Markers written into wire message text.
    /// </summary>
    internal static class WireMessageTags
    {
        /// <summary>
        /// Start of the zone tag that a message carries when a zone is attached; the zone id follows
        /// it (MessagingViewModel.getZoneIdTag). It is the same tag that the chat composer writes
        /// (ChatPage2.InsertZoneTag: " [z:" followed by the id, no closing bracket).
        /// </summary>
        internal const string ZONE_ID_QUOTED_TEMPLATE = " [z:";
    }
}
