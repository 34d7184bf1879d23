namespace Zennorio.Client.Resources
{
    /// <summary>
    /// Text resources of the client's models. The resource table is not in the source, so each
    /// member returns its own name.
    /// </summary>
    internal static class GameText
    {
        public static string Ui_00998 => nameof(Ui_00998);
        public static string Ui_01012 => nameof(Ui_01012);
        public static string Ui_01015 => nameof(Ui_01015);
        public static string Ui_01017 => nameof(Ui_01017);
    }
}
