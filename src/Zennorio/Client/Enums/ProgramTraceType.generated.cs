namespace Zennorio.Client.Enums
{
    /// <summary>
    /// Values are sequential from 0 and in alphabetical order by name, so inserting a member shifts
    /// every later value. The kinds from 24 on were added after the list and follow it.
    /// </summary>
    public enum ProgramTraceType
    {
        AppState = 0,
        AsyncTrapper = 1,
        Binding = 2,
        Chat = 3,
        CustomListView = 4,
        CustomRenderer = 5,
        Diagnostics = 6,
        Gesture = 7,
        GPS = 8,
        HUD = 9,
        ImageSource = 10,
        MapTimer = 11,
        NotifyPropertyChanged = 12,
        ObjectTracker = 13,
        OkToIgnore = 14,
        OtherCustomControl = 15,
        OtherServiceRequest = 16,
        Performance = 17,
        Pins = 18,
        ServiceError = 19,
        Storage = 20,
        Timer = 21,
        UnexpectedProgramException = 22,
        ZoneHistoryList = 23,
        BugCatcher = 24,
        ErrorsAndCrashes = 25,
        HandledRecoverable = 26,
        JsonError = 27,
        PopupPageError = 28,
    }
}
