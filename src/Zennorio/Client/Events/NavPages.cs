namespace Zennorio.Client.Events
{
    /// <summary>
    /// Values are implicit, so only append at the end; inserting shifts every later page number if
    /// they are persisted or compared numerically.
    /// </summary>
    public enum NavPages
    {
        Unknown,
        AcceptRoomInvite,
        Atlantis,
        Bank,
        Chat_RoomInfo,
        Chat_Settings,
        Chat,
        Wire,
        ComCenter,
        Exchange,
        Forums,
        Profile_InviteToChatRoom,
        JoinFaction,
        Launch,
        Launch_Results,
        Launch_Verification,
        Leaderboard,
        Login,
        MapBattle,
        MapBases,
        PasswordReset,
        PersonalProfile,
        Profile_Search,
        PrivacyPolicy,
        Profile,
        RegistrationOne,
        RegistrationTwo,
        Scope,
        Scope_ItemDesc,
        ScopeReset,
        SelectFaction,
        Profile_SignalHelp,
        SwitchFactions,
        Tactical,
        Tactical_Copy,
        TermsOfUse,
        WebChangePassword,
        WebLaunchVerification,
        WebPortal,
        WebProfilePic,
        WebSyncLoc,
        WebDepot,
        WelcomeFour,
        WelcomeOne,
        WelcomeThree,
        WelcomeTwo,
        UnhandledApplicationException,
        ZoneList,
        ZoneList_Search,
        WebChat,
        WebChatSettings,
        /// <summary>
        /// Entries from here on were appended out of alphabetical order to keep earlier numbers
        /// stable.
        /// </summary>
        Launch_FormationInfo,
        Wire_Compose,
        WebChatDepot,
        GettingStarted,
        Wire_Disclaimer,
        MissionCenter,
        SyncLock_MiniGame,
        Memorial,
    }
}
