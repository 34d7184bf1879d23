/*
 * Holds the relative REST paths that the client's service classes send requests to, plus eight
 * negative integer constants. Every path starts with "v2/" and none begins with a slash, so the
 * request layer must join each one to a base address. Templates that contain {0} are filled with
 * string.Format before sending, as SkinService does with SkinConfig; the other paths are sent as
 * written. All members are internal const, so their values are compiled into each place in the
 * assembly that uses them.
 */
using System.Linq;

namespace App
{
    internal class ApiRoutes
    {
        /// <summary>
        /// {0} takes one value, inserted as given: string.Format with "abc" gives
        /// "v2/QRCode/RecruitCodename/abc". A value containing "/" or "?" therefore changes the
        /// path unless the caller escapes it first.
        /// </summary>
        internal const string RecruitCodenameQrCode = "v2/QRCode/RecruitCodename/{0}";

        internal const string Login = "v2/Login";

        internal const string JwtLogin = "v2/Login/Jwt";

        internal const string LostCodenameLogin = "v2/Login/LostCodename";

        internal const string LoginContent = "v2/Login/Content";

        /// <summary>
        /// This is the only route here that ends in "/". Adding or removing that slash changes the
        /// exact URL that is sent.
        /// </summary>
        internal const string CreateRegistration = "v2/Registration/Create/";

        internal const string VerifyRegistration = "v2/Registration/Verify";

        internal const string ReferralCode = "v2/Players/ReferralCode";

        internal const string CurrentZoneState = "v2/Registration/CurrentZoneState";

        internal const string LoginToken = "v2/Login/Token";

        internal const string LoginTips = "v2/Login/Tips";

        internal const string PlayerPreferences = "v2/Players/Preferences";

        internal const string ZonePins = "v2/Zones/Pins";

        internal const string CurrentZone = "v2/Zones/Current";

        /// <summary>
        /// The placeholder sits mid-path, so these templates need string.Format rather than
        /// appending: string.Format(ZoneLeaderboards, 42) yields "v2/Zones/42/Leaderboards".
        /// </summary>
        internal const string ZoneLeaderboards = "v2/Zones/{0}/Leaderboards";

        internal const string SearchZones = "v2/Zones/Search";

        /// <summary>
        /// ZoneById shares the "v2/Zones/" prefix with literal routes such as Search, Favorites and
        /// Current. An id spelled like one of those words produces the same path.
        /// </summary>
        internal const string ZoneById = "v2/Zones/{0}";

        internal const string ZoneTactical = "v2/Zones/{0}/Tactical";

        internal const string FavoriteZones = "v2/Zones/Favorites";

        internal const string AddFavoriteZone = "v2/Zones/AddFavorite";

        internal const string RemoveFavoriteZone = "v2/Zones/RemoveFavorite";

        internal const string CountryLeaderboards = "v2/Country/{0}/Leaderboards";

        internal const string RegionLeaderboards = "v2/Region/{0}/Leaderboards";

        internal const string LaunchDeployment = "v2/Deployments/Launch";

        internal const string VerifyDeviceDeployment = "v2/Deployments/VerifyDevice";

        internal const string VerifyDeviceIntegrity = "v2/Deployments/VerifyDeviceIntegrity";

        internal const string DeploymentNonce = "v2/Deployments/Nonce";

        internal const string Hud = "v2/Hud";

        internal const string UseItem = "v2/Players/UseItem";

        internal const string UseFullEnergyRecharge = "v2/Players/UseFullEnergyRecharge";

        internal const string UseFullBotRefresh = "v2/Players/UseFullBotRefresh";

        internal const string NameSearch = "v2/Players/NameSearch";

        /// <summary>
        /// PlayerById has the same overlap with the literal "v2/Players/..." routes such as
        /// NameSearch, UseItem and Preferences.
        /// </summary>
        internal const string PlayerById = "v2/Players/{0}";

        internal const string PlayerLookup = "v2/Players/Lookup/{0}";

        internal const string PlayerAchievements = "v2/Players/{0}/Achievements";

        internal const string PlayerRanks = "v2/Players/{0}/Ranks";

        internal const string UploadProfilePicture = "v2/Players/UploadProfilePicture";

        internal const string MemorialLaunch = "v2/Players/MemorialLaunch";

        internal const string Forts = "v2/Forts";

        /// <summary>
        /// HarvestFort needs an id in the middle; HarvestAllForts is a fixed path and takes no
        /// argument.
        /// </summary>
        internal const string HarvestFort = "v2/Forts/{0}/Harvest";

        internal const string HarvestAllForts = "v2/Forts/HarvestAll";

        internal const string CreateFort = "v2/Forts/Create";

        internal const string CreateHeadquarters = "v2/Forts/CreateHQ";

        /// <summary>
        /// The id goes before the action segment, unlike CreateFort and CreateHeadquarters, which
        /// take none.
        /// </summary>
        internal const string DeleteFort = "v2/Forts/{0}/Delete";

        internal const string BuyConsumable = "v2/Depot/BuyConsumable";

        internal const string BuyUpgrade = "v2/Depot/BuyUpgrade";

        internal const string DepotUpgrades = "v2/Depot/Upgrades";

        internal const string GetExchangeRate = "v2/Depot/GetExchangeRate";

        internal const string ExchangeCubesForQredits = "v2/Depot/ExchangeCubesForQredits";

        internal const string VerifyWindowsReceipt = "v2/Depot/VerifyWindowsReceipt";

        internal const string VerifyAndroidReceipt = "v2/Depot/VerifyAndroidReceipt";

        internal const string VerifyAppleReceipt = "v2/Depot/VerifyAppleReceipt";

        internal const string UpdateNotificationToken = "v2/Notification/UpdateToken";

        internal const string RevokeAllTokens = "v2/Notification/RevokeAllTokens";

        internal const string DisabledNotifications = "v2/Notification/DisabledNotifications";

        internal const string LogError = "v2/Errors/Log";

        internal const string StoreSkus = "v2/Depot/StoreSkus";

        internal const string Messages = "v2/Messages";

        internal const string DeleteMessage = "v2/Messages/Delete";

        internal const string DeleteMessages = "v2/Messages/DeleteMultiple";

        internal const string SendMessage = "v2/Messages/Send";

        internal const string MessageById = "v2/Messages/Message/{0}";

        internal const string ReportAbuse = "v2/Messages/ReportAbuse";

        internal const string AppealAbuse = "v2/Messages/AppealAbuse";

        internal const string RequestSupport = "v2/Messages/RequestSupport";

        internal const string OfferSupport = "v2/Messages/OfferSupport";

        internal const string AcknowledgeSupportRequest = "v2/Messages/AcknowledgeSupportRequest";

        internal const string AcknowledgeSupportOffer = "v2/Messages/AcknowledgeSupportOffer";

        /// <summary>
        /// BlockMessaging, UnBlockMessaging and MessagingSettings each take their value as the
        /// segment after "v2/Messages/". DispatchSettings and CommSettings are fixed paths.
        /// </summary>
        internal const string BlockMessaging = "v2/Messages/{0}/BlockMessaging";

        internal const string UnBlockMessaging = "v2/Messages/{0}/UnBlockMessaging";

        internal const string MessagingSettings = "v2/Messages/{0}/MessagingSettings";

        internal const string DispatchSettings = "v2/Messages/DispatchSettings";

        internal const string CommSettings = "v2/Messages/CommSettings";

        internal const string AtlantisSummary = "v2/Atlantis/Summary";

        internal const string Chat = "v2/Chat";

        internal const string ChatRoomInfo = "v2/Chat/RoomInfo";

        internal const string ChatActionInvite = "v2/Chat/ActionInvite";

        internal const string ChatInvitePlayer = "v2/Chat/InvitePlayer";

        internal const string ChatNews = "v2/Chat/News";

        /// <summary>
        /// The chat upgrade routes live under "v2/Depot/" rather than "v2/Chat/".
        /// </summary>
        internal const string MyChatUpgrades = "v2/Depot/MyChatUpgrades";

        internal const string AllChatUpgrades = "v2/Depot/AllChatUpgrades";

        internal const string BuyChatUpgrade = "v2/Depot/BuyChatUpgrade";

        internal const string Missions = "v2/Missions";

        /// <summary>
        /// UnlockMission is a fixed path, while the four mission actions below need an id formatted
        /// into the middle segment.
        /// </summary>
        internal const string UnlockMission = "v2/Missions/UnlockMission";

        internal const string StartMission = "v2/Missions/{0}/StartMission";

        internal const string SkipMission = "v2/Missions/{0}/SkipMission";

        internal const string AbortMission = "v2/Missions/{0}/AbortMission";

        internal const string CompleteMission = "v2/Missions/{0}/CompleteMission";

        /// <summary>
        /// Formatted by SkinService.GetSkinDefinition with the skin name as {0}.
        /// </summary>
        internal const string SkinConfig = "v2/Skin/Config/{0}";

        /// <summary>
        /// These are eight consecutive codes from -1 to -8, and each name only repeats its value.
        /// Nothing in this class ties them to a meaning, so check the code that compares against
        /// them before renumbering.
        /// </summary>
        internal const int ErrorCodeMinus1 = -1;
        internal const int ErrorCodeMinus2 = -2;
        internal const int ErrorCodeMinus3 = -3;
        internal const int ErrorCodeMinus4 = -4;
        internal const int ErrorCodeMinus5 = -5;
        internal const int ErrorCodeMinus6 = -6;
        internal const int ErrorCodeMinus7 = -7;
        internal const int ErrorCodeMinus8 = -8;
    }
}
