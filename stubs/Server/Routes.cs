// Stand-in for the game server's REST routes: each route the client's service classes send (by its
// token, from the same string stand-in), its method, whether it needs a login, and what answers it.
// A route written with "{0}" takes the value there; when the client's route string has no "{0}"
// (the stand-in's tokens have none), the value is missing and the handler says so or, where the
// player's state leaves one choice, uses that.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace Zennorio.Server
{
    internal sealed class Route
    {
        internal Route(string template, bool post, bool login, Func<World, Call, ResponseBase> handle)
        {
            Template = template;
            Post = post;
            Login = login;
            Handle = handle;
            int placeholder = template.IndexOf("{0}", StringComparison.Ordinal);
            string route = placeholder < 0
                ? Regex.Escape(template)
                : Regex.Escape(template.Substring(0, placeholder)) + "(?<arg>[^/]*?)" + Regex.Escape(template.Substring(placeholder + 3));
            Pattern = new Regex("^" + route + "(?:" + Regex.Escape(Tokens.QueryStart) + "(?<query>.*))?$", RegexOptions.CultureInvariant);
        }

        internal string Template { get; }

        internal bool Post { get; }

        internal bool Login { get; }

        internal Func<World, Call, ResponseBase> Handle { get; }

        internal Regex Pattern { get; }
    }

    internal static class Routes
    {
        private static Route Get(int id, Func<World, Call, ResponseBase> handle) => new Route(Tokens.Of(id), false, true, handle);

        private static Route Post(int id, Func<World, Call, ResponseBase> handle) => new Route(Tokens.Of(id), true, true, handle);

        /// <summary>The routes the client sends without a login (skipCredentials, or before any login).</summary>
        private static Route Open(int id, bool post, Func<World, Call, ResponseBase> handle) => new Route(Tokens.Of(id), post, false, handle);

        internal static List<Route> All() => new List<Route>
        {
            // ServiceClient
            Get(1085049, (w, c) => w.SingleSignOn(c.Player)),
            Open(1085061, true, (w, c) => w.RecoverCodename(c, c.Body<LostCodenameRequest>())),
            Open(1084576, true, (w, c) =>
            {
                LoginJwtRequest request = c.Body<LoginJwtRequest>();
                return w.Login(c, request?.Codename, request?.Password, request?.LastContentSynchDateTime);
            }),
            Open(1085089, true, (w, c) => w.Login(c, c.Query(1085114), c.Query(1085109), c.Body<LoginRequest>()?.LastContentSynchDateTime)),
            Get(1085167, (w, c) =>
            {
                bool fresh = DateTime.TryParse(c.Query(1085182), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal, out DateTime synced)
                    && synced >= w.StartedUtc;
                return fresh ? new Content { GameContentRefreshDateUTC = Wire.Utc(w.StartedUtc) } : w.GameContent();
            }),
            Open(1085217, true, (w, c) => w.CreateAccount(c, c.Query(1085206), c.Body<CreateAccountRequest>())),
            Get(1085250, (w, c) => new RootHudNode()),
            Open(1085294, true, (w, c) => w.VerifyReferral(c.Body<VerifyReferralCodeRequest>())),
            Post(1085303, (w, c) => w.SubmitReferral(c.Player, c.Body<VerifyReferralCodeRequest>())),
            Open(1085364, false, (w, c) => w.CurrentZoneState(c)),
            Post(1085399, (w, c) => w.SavePreferences(c.Player, c.Body<SavePreferencesRequest>())),

            // ZoneService
            Get(1082984, (w, c) => w.ZonesInBounds(c.QueryNumber(1082888), c.QueryNumber(1082904), c.QueryNumber(1082923), c.QueryNumber(1082943))),
            Get(1082994, (w, c) => w.ZoneById(c.ArgInt)),
            Get(1083038, (w, c) => w.CurrentZone(c)),
            Get(1083081, (w, c) => w.ZoneById(c.ArgInt)),
            Get(1083094, (w, c) => w.ZoneLeaderboard(c.ArgInt)),
            Get(1083152, (w, c) => w.CountryLeaderboard(c.ArgInt)),
            Get(1083215, (w, c) => w.RegionLeaderboard(c.ArgInt)),
            Get(1083284, (w, c) => w.SearchZones(c.Query(1083236), c.QueryInt(1083255), c.QueryInt(1083268))),
            Get(1083316, (w, c) => w.Tactical(c.Player, c.ArgInt)),
            Get(1083373, (w, c) => w.Favorites(c.Player)),
            Post(1082382, (w, c) => w.AddFavorite(c.Player, c.Body<SaveFavoriteZonesRequest>())),
            Post(1082389, (w, c) => w.RemoveFavorite(c.Player, c.Body<SaveFavoriteZonesRequest>())),

            // LaunchService
            Get(1081941, (w, c) => w.Nonce()),
            Post(1081975, (w, c) => w.VerifyDevice(c.Body<DeviceVerificationRequest>())),
            Post(1082017, (w, c) => w.VerifyDevice(c.Body<DeviceVerificationRequest>())),
            Post(1081915, (w, c) => w.Launch(c, c.Body<LaunchRequest>())),

            // FortRequestHandler
            Get(1081665, (w, c) => w.PlayerForts(c.Player)),
            Post(1081696, (w, c) => w.Harvest(c.Player, null, true)),
            Post(1081728, (w, c) => w.Harvest(c.Player, c.ArgInt ?? OnlyFort(w, c.Player), false)),
            Post(1081760, (w, c) => w.CreateFort(c, false)),
            Post(1081776, (w, c) => w.CreateFort(c, true)),
            Post(1081823, (w, c) => w.DeleteFort(c.Player, c.ArgInt ?? OnlyFort(w, c.Player))),

            // StoreClient
            Get(1081507, (w, c) => w.Skus()),
            Post(1082260, (w, c) => w.UseItem(c.Player, ConsumableEnum.EnergyRecharge)),
            Post(1082291, (w, c) => w.UseItem(c.Player, ConsumableEnum.BotRefresh)),
            Post(1081344, (w, c) => w.ValidateReceipt(c.Player, c.Body<ValidateReceiptRequest>())),
            Post(1081585, (w, c) => w.ValidateReceipt(c.Player, c.Body<ValidateReceiptRequest>())),
            Post(1081637, (w, c) => w.ValidateReceipt(c.Player, c.Body<ValidateReceiptRequest>())),
            Get(1081390, (w, c) => w.MyChatUpgrades(c.Player)),
            Get(1081414, (w, c) => w.AllChatUpgrades()),
            Post(1081475, (w, c) => w.BuyChatUpgrade(c.Player, c.Body<PurchaseGameItemRequest>())),
            Post(1082066, (w, c) => w.BuyConsumable(c.Player, c.Body<PurchaseConsumableRequest>())),
            Get(1082107, (w, c) => w.Upgrades(c.Player)),
            Post(1082134, (w, c) => w.BuyUpgrade(c.Player, c.Body<PurchaseUpgradeRequest>())),
            Get(1082170, (w, c) => w.ExchangeRate()),
            Post(1082197, (w, c) => w.ExchangeCubes(c.Player, c.Body<ExchangeCubesForQreditsRequest>())),

            // MessagingClient
            Get(1082578, (w, c) => w.DispatchList(c.Player)),
            Post(1082606, (w, c) => w.DeleteDispatch(c.Player, c.Body<DispatchRequest>())),
            Post(1082649, (w, c) => w.DeleteDispatches(c.Player, c.Body<MultipleMessageDeleteRequest>())),
            Post(1082686, (w, c) => w.SendMessage(c.Player, c.Body<SendMessageRequest>())),
            Post(1082706, (w, c) => w.RequestSupport(c.Player, c.Body<DispatchRequest>())),
            Post(1082766, (w, c) => w.OfferSupport(c.Player, c.Body<DispatchRequest>())),
            Post(1082803, (w, c) => w.Acknowledge(c.Player, c.Body<DispatchRequest>(), MessageCategoryEnum.RequestAssistance)),
            Post(1082865, (w, c) => w.Acknowledge(c.Player, c.Body<DispatchRequest>(), MessageCategoryEnum.OfferAssistance)),
            Post(1088037, (w, c) => w.Block(c.Player, c.ArgInt, true)),
            Post(1088084, (w, c) => w.Block(c.Player, c.ArgInt, false)),
            Get(1088134, (w, c) => w.MessagingStatus(c.Player, c.ArgInt)),
            Post(1088202, (w, c) => w.DispatchSettings(c.Player, c.Body<DispatchSettingsRequest>())),
            Get(1088226, (w, c) => w.MessageById(c.Player, c.Arg)),
            Post(1088272, (w, c) => w.ReportAbuse(c.Player, c.Body<ReportAbuseRequest>())),
            Post(1088334, (w, c) => w.AppealAbuse(c.Player, c.Body<AppealAbuseRequest>())),
            Get(1088342, (w, c) => w.CommSettings(c.Player)),

            // ChatService
            Get(1084845, (w, c) => w.ChatRooms(c.Player, c.QueryInt(1084824), c.QueryInt(1084819))),
            Get(1084837, (w, c) => w.ChatRoomInfo(c.Player, c.Query(1084852))),
            Post(1084888, (w, c) => w.ChatInviteAction(c.Player, c.Body<ChatInviteActionRequest>())),
            Post(1081857, (w, c) => w.ChatInvite(c.Player, c.Body<ChatInviteRequest>())),
            Get(1081876, (w, c) => w.NewsList()),

            // PlayerApi, PlayerService, AtlantisService
            Get(1087818, (w, c) => w.SearchPlayers(c.Query(1087824))),
            Get(1087869, (w, c) => PlayerOr(w, c.ArgInt.HasValue ? w.FindAccount(c.ArgInt.Value) : null, w.Profile, new PlayerProfile())),
            Get(1087882, (w, c) => PlayerOr(w, w.FindAccount(c.Arg), w.Profile, new PlayerProfile())),
            Post(1087945, (w, c) => w.MemorialLaunch(c.Player, c.Body<MemorialLaunchRequest>())),
            Get(1084739, (w, c) => PlayerOr(w, c.ArgInt.HasValue ? w.FindAccount(c.ArgInt.Value) : null, w.Achievements, new AchievementsResponse())),
            Get(1084774, (w, c) => PlayerOr(w, c.ArgInt.HasValue ? w.FindAccount(c.ArgInt.Value) : null, w.PlayerRanks, new PlayerRanksResponse())),
            Get(1084719, (w, c) => w.Atlantis()),

            // NotificationService
            Post(1087634, (w, c) => w.RegisterPush(c.Player, c.Body<NotificationRegisterRequest>())),
            Post(1087709, (w, c) => w.RevokePush(c.Player)),
            Get(1087741, (w, c) => w.DisabledNotifications(c.Player)),

            // MissionService: "{0}" is the slot, 1 daily, 2 primary, 3 secondary.
            Get(1088403, (w, c) => w.Missions(c.Player)),
            Post(1088435, (w, c) => w.UnlockMission(c.Player)),
            Post(1088477, (w, c) => w.StartMission(c.Player, c.ArgInt)),
            Post(1088503, (w, c) => w.SkipMission(c.Player, c.ArgInt)),
            Post(1087535, (w, c) => w.AbortMission(c.Player, c.ArgInt)),
            Post(1087593, (w, c) => w.CompleteMission(c.Player, c.ArgInt)),

            // SkinService: ApiRoutes.SkinConfig is the one route the client writes out.
            new Route("v2/Skin/Config/{0}", false, true, (w, c) => w.Skin(c.Arg)),
        };

        /// <summary>The player's only fort, when no fort id came.</summary>
        private static int? OnlyFort(World world, Account player)
        {
            List<WorldFort> forts = world.Forts.Where(f => f.OwnerId == player.PlayerId).ToList();
            return forts.Count == 1 ? forts[0].FortId : null;
        }

        private static ResponseBase PlayerOr<T>(World world, Account account, Func<Account, T> answer, T unknown) where T : ResponseBase =>
            account != null ? answer(account) : unknown.Fail(ResultCodes.PlayerAccountNotFound, "No such player.");
    }
}
