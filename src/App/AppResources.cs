namespace App
{
    /// <summary>
    /// Text resources of the app (chat formats and ratings, item names, store and zone texts). The
    /// resource table is not in the source, so each member returns its own name. The names stay
    /// usable where the code needs them: as a custom date format (CHAT_CREATED_DATE_FORMAT), as a
    /// non-empty string to remove (CHAT_ESCAPE_COMMA) and as text to compare.
    /// </summary>
    internal static class AppResources
    {
        public static string CHAT_CREATED_DATE_FORMAT => nameof(CHAT_CREATED_DATE_FORMAT);
        public static string CHAT_CREATED_HOURS_FORMAT => nameof(CHAT_CREATED_HOURS_FORMAT);
        public static string CHAT_ESCAPE_COMMA => nameof(CHAT_ESCAPE_COMMA);
        public static string CHAT_ROOM_RATING_MATURE => nameof(CHAT_ROOM_RATING_MATURE);
        public static string CHAT_ROOM_RATING_TEEN => nameof(CHAT_ROOM_RATING_TEEN);

        public static string char_item_name_agent => nameof(char_item_name_agent);
        public static string char_item_name_lieutenant => nameof(char_item_name_lieutenant);
        public static string char_item_name_lmp => nameof(char_item_name_lmp);
        public static string char_item_name_operative => nameof(char_item_name_operative);
        public static string char_item_name_outside_the_box => nameof(char_item_name_outside_the_box);
        public static string char_item_name_samsung => nameof(char_item_name_samsung);
        public static string db_codename => nameof(db_codename);

        public static string AesirCredit => nameof(AesirCredit);
        public static string Pack => nameof(Pack);
        public static string PackOf => nameof(PackOf);
        public static string PriceCurrencyUSD => nameof(PriceCurrencyUSD);
        public static string QContainer => nameof(QContainer);
        public static string QCredit => nameof(QCredit);

        public static string AndFaceless => nameof(AndFaceless);
        public static string AndLegion => nameof(AndLegion);
        public static string AndSwarm => nameof(AndSwarm);
        public static string Colon => nameof(Colon);
        public static string From => nameof(From);
        public static string In => nameof(In);
    }
}
