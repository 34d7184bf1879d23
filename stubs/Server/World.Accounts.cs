// Stand-in for the game server's accounts: registration, sign-in with codename and password or a
// JWT, lost codename, referral codes, preferences, the HUD, profiles, achievements and ranks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace Zennorio.Server
{
    internal sealed partial class World
    {
        private static readonly Regex CodenamePattern = new Regex("^[A-Za-z0-9_]{3,16}$");

        /// <summary>A JWT is good for this long; the client sends it while it has a minute left.</summary>
        private static readonly TimeSpan JwtLifetime = TimeSpan.FromHours(12);

        /// <summary>The human check comes back after this many launches.</summary>
        private const int LaunchesPerHumanCheck = 25;

        #region Sign-in

        /// <summary>The player a request's headers sign in, or null: the bearer JWT, else codename and password.</summary>
        internal Account Authenticate(Func<string, string> header)
        {
            string authorization = header(Tokens.AuthorizationHeader);
            if (!string.IsNullOrEmpty(authorization) && authorization.StartsWith(Tokens.BearerPrefix, StringComparison.Ordinal))
            {
                Account byToken = ValidateJwt(authorization.Substring(Tokens.BearerPrefix.Length).Trim());
                if (byToken != null)
                {
                    return byToken;
                }
            }
            return SignIn(header(Tokens.CodenameHeader), header(Tokens.PasswordHeader));
        }

        internal Account SignIn(string codename, string password)
        {
            Account account = FindAccount(codename);
            if (account == null || account.IsComputer || string.IsNullOrEmpty(password) || account.Password != password)
            {
                return null;
            }
            return account;
        }

        /// <summary>What a banned player is told, on sign-in and on every other request.</summary>
        internal const string Banned = "This account is banned.";

        internal string IssueJwt(Account account, DateTime expiresUtc)
        {
            string header = Base64Url(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"));
            var payload = new JObject
            {
                ["sub"] = account.PlayerId.ToString(CultureInfo.InvariantCulture),
                ["name"] = account.Codename,
                ["exp"] = new DateTimeOffset(expiresUtc).ToUnixTimeSeconds(),
            };
            string body = Base64Url(Encoding.UTF8.GetBytes(payload.ToString(Newtonsoft.Json.Formatting.None)));
            string signature = Base64Url(Sign(header + "." + body));
            return header + "." + body + "." + signature;
        }

        internal Account ValidateJwt(string jwt)
        {
            string[] parts = (jwt ?? string.Empty).Split('.');
            if (parts.Length != 3)
            {
                return null;
            }
            byte[] expected = Sign(parts[0] + "." + parts[1]);
            byte[] given;
            try
            {
                given = FromBase64Url(parts[2]);
            }
            catch (FormatException)
            {
                return null;
            }
            if (!CryptographicOperations.FixedTimeEquals(expected, given))
            {
                return null;
            }
            JObject payload = JObject.Parse(Encoding.UTF8.GetString(FromBase64Url(parts[1])));
            if (DateTimeOffset.FromUnixTimeSeconds((long)payload["exp"]) <= DateTimeOffset.UtcNow)
            {
                return null;
            }
            return int.TryParse((string)payload["sub"], NumberStyles.Integer, CultureInfo.InvariantCulture, out int playerId) ? FindAccount(playerId) : null;
        }

        private byte[] Sign(string text)
        {
            using (var hmac = new HMACSHA256(jwtKey))
            {
                return hmac.ComputeHash(Encoding.ASCII.GetBytes(text));
            }
        }

        private static string Base64Url(byte[] bytes) => Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        private static byte[] FromBase64Url(string text)
        {
            string padded = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(padded + new string('=', (4 - padded.Length % 4) % 4));
        }

        /// <summary>ServiceClient.LoginJwtAsync / Login: a bad codename or password is a 401.</summary>
        internal LoginResponse Login(Call call, string codename, string password, string lastContentSync)
        {
            Account account = SignIn(codename, password);
            if (account == null)
            {
                call.StatusCode = 401;
                return new LoginResponse { AuthorizationFailed = true }.Fail(ResultCodes.UsernamePasswordFailure, "Wrong codename or password.");
            }
            if (account.Banned)
            {
                call.StatusCode = 401;
                return new LoginResponse { AuthorizationFailed = true }.Fail(ResultCodes.BannedUserOrDevice, Banned);
            }
            call.Player = account;
            return FillLogin(new LoginResponse(), account, lastContentSync);
        }

        private T FillLogin<T>(T response, Account account, string lastContentSync) where T : LoginResponse
        {
            DateTime expires = DateTime.UtcNow.Add(JwtLifetime);
            account.LaunchesUntilHumanCheck = 0;
            // Content newer than the client's copy goes along; a date the server cannot read gets it all.
            bool stale = !DateTime.TryParse(lastContentSync, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out DateTime synced)
                || synced < StartedUtc;
            response.GameContent = stale ? GameContent() : null;
            response.PlayerUpgrades = UpgradesModel(account);
            response.PlayerInventory = InventoryModel(account);
            response.LogToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(8));
            response.RecentPruchaseMade = account.RecentPurchase;
            response.DailyMissionAction = (int)(account.Missions[0].Parameters?.ActionEnum ?? MissionActionEnum.None);
            response.PrimaryMissionAction = (int)(account.Missions[1].Parameters?.ActionEnum ?? MissionActionEnum.None);
            response.SecondaryMissionAction = (int)(account.Missions[2].Parameters?.ActionEnum ?? MissionActionEnum.None);
            DateTime? lastMessage = Dispatches.Where(m => m.ToId == account.PlayerId && !m.Deleted).Select(m => (DateTime?)m.SentUtc).Max();
            response.LastMessageDateUtc = Wire.Utc(lastMessage);
            response.Jwt = IssueJwt(account, expires);
            response.JwtExpiresUtc = Wire.Utc(expires);
            return response;
        }

        /// <summary>ServiceClient.CreateAccount: the codename comes in the query and in the body.</summary>
        internal CreateAccountResponse CreateAccount(Call call, string queryCodename, CreateAccountRequest request)
        {
            var response = new CreateAccountResponse();
            if (request == null)
            {
                return response.Fail(ResultCodes.RegistrationGeneralFailure, "No registration details came with the request.");
            }
            string codename = request.Codename ?? queryCodename;
            if (string.IsNullOrEmpty(codename) || !CodenamePattern.IsMatch(codename)
                || (!string.IsNullOrEmpty(queryCodename) && !string.Equals(queryCodename, codename, StringComparison.Ordinal)))
            {
                return response.Fail(ResultCodes.CodenameIsInvalid, "A codename is 3 to 16 letters, digits or underscores.");
            }
            if (FindAccount(codename) != null)
            {
                return response.Fail(ResultCodes.CodenameIsNotAvailable, "That codename is taken.");
            }
            if (string.IsNullOrEmpty(request.Password) || request.Password.Length < 4)
            {
                return response.Fail(ResultCodes.PasswordIsInvalid, "The password needs at least 4 characters.");
            }
            if (!string.IsNullOrEmpty(request.Email) && !request.Email.Contains('@'))
            {
                return response.Fail(ResultCodes.EmailAddressIsInvalid, "That email address is not valid.");
            }
            if (!request.AcceptedEULA)
            {
                return response.Fail(ResultCodes.EULANotAccepted, "The terms must be accepted.");
            }
            if (!request.ConfirmedOldEnough)
            {
                return response.Fail(ResultCodes.NoProofOfAge, "Players must be old enough.");
            }
            if (request.FactionId < 1 || request.FactionId > 3)
            {
                return response.Fail(ResultCodes.PlayerMustBelongToAFaction, "Choose a faction.");
            }
            Account recruiter = null;
            if (!string.IsNullOrEmpty(request.ReferralCode))
            {
                recruiter = FindByReferralCode(request.ReferralCode);
                if (recruiter == null)
                {
                    return response.Fail(ResultCodes.ReferralCodeNotValid, "That referral code is not valid.");
                }
                if (recruiter.FactionId != request.FactionId)
                {
                    return response.Fail(ResultCodes.PlayerFactionMustMatchRecruiter, "Join your recruiter's faction.");
                }
            }

            Account account = NewAccount(codename, request.Password, request.FactionId);
            account.Email = request.Email;
            account.DeviceId = call.DeviceId;
            account.RecruiterId = recruiter?.PlayerId ?? 0;
            Room ops = Rooms.FirstOrDefault(r => r.RoomType == (int)ChatRoomTypeEnum.Invite);
            if (ops != null)
            {
                ops.Members[account.PlayerId] = ChatRoomStatusEnum.Invited;
            }
            SendDispatch(null, account, MessageCategoryEnum.SupportMessage, "Welcome, " + codename + ". Your scope is charged: pick a zone and launch.");
            call.Player = account;
            FillLogin(response, account, null);
            return response.Info(ResultCodes.RegistrationSuccessful, "Welcome to the front.");
        }

        /// <summary>
        /// ServiceClient.RecoverCodename: the temporary password is the one the client derives from the
        /// device; the account registered from this device is found, and the password goes back only
        /// while it is still that temporary one.
        /// </summary>
        internal LostCodenameResponse RecoverCodename(Call call, LostCodenameRequest request)
        {
            var response = new LostCodenameResponse();
            Account account = Accounts.Values
                .Where(a => !a.IsComputer && !string.IsNullOrEmpty(a.DeviceId) && a.DeviceId == call.DeviceId)
                .OrderByDescending(a => a.CreatedUtc)
                .FirstOrDefault();
            if (account == null)
            {
                return response.Fail(ResultCodes.PlayerAccountNotFound, "No account was registered from this device.");
            }
            response.Codename = account.Codename;
            if (!string.IsNullOrEmpty(request?.TempPassword) && account.Password == request.TempPassword)
            {
                response.TempPassword = account.Password;
                account.MustChangePassword = true;
            }
            return response;
        }

        internal Account FindByReferralCode(string code) =>
            Accounts.Values.FirstOrDefault(a => string.Equals(ReferralCode(a), code?.Trim(), StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// A recruiter's code is the codename: the client fills the recruiter entry with the codename of
        /// the player picked in its search (ProfileView.OnPlayerSelected), and the recruit link carries it.
        /// </summary>
        internal static string ReferralCode(Account account) => account.Codename;

        /// <summary>ServiceClient.VerifyReferralCode: before registration, so no login.</summary>
        internal ReferralVerificationResponse VerifyReferral(VerifyReferralCodeRequest request)
        {
            var response = new ReferralVerificationResponse();
            Account recruiter = FindByReferralCode(request?.ReferralCode);
            if (recruiter == null)
            {
                return response.Fail(ResultCodes.ReferralCodeNotValid, "That referral code is not valid.");
            }
            response.FactionId = recruiter.FactionId;
            response.PlayerCanSetFaction = false;
            response.Message = "Recruited by " + recruiter.Codename + ".";
            return response;
        }

        /// <summary>ServiceClient.SubmitReferralCheck: a signed-in player names a recruiter once.</summary>
        internal ResponseBase SubmitReferral(Account account, VerifyReferralCodeRequest request)
        {
            var response = new ResponseBase();
            Account recruiter = FindByReferralCode(request?.ReferralCode);
            if (recruiter == null || recruiter == account)
            {
                return response.Fail(ResultCodes.ReferralCodeNotValid, "That referral code is not valid.");
            }
            if (account.RecruiterId != 0)
            {
                return response.Fail(ResultCodes.ReferralCodeNotValid, "A recruiter is already set.");
            }
            if (recruiter.FactionId != account.FactionId)
            {
                return response.Fail(ResultCodes.PlayerFactionMustMatchRecruiter, "The recruiter is in another faction.");
            }
            account.RecruiterId = recruiter.PlayerId;
            recruiter.Cubes += 1;
            return response.Info(ResultCodes.GenericSuccess, "Recruiter saved.");
        }

        /// <summary>ServiceClient.GetCurrentZoneState: the zones around the position, before registration.</summary>
        internal CurrentZoneStateResponse CurrentZoneState(Call call)
        {
            var response = new CurrentZoneStateResponse();
            List<WorldZone> near = Zones.Values
                .Where(z => !call.HasPosition || Miles(call.Latitude.Value, call.Longitude.Value, z.Latitude, z.Longitude) <= 25)
                .ToList();
            response.NearZoneCount = near.Count;
            response.NearZoneLegionCount = near.Count(z => z.ControlState == 1);
            response.NearZoneSwarmCount = near.Count(z => z.ControlState == 2);
            response.NearZoneFacelessCount = near.Count(z => z.ControlState == 3);
            // The faction holding the fewest of these zones needs recruits most.
            int[] held = { response.NearZoneLegionCount, response.NearZoneSwarmCount, response.NearZoneFacelessCount };
            response.RecommendedFactionId = Array.IndexOf(held, held.Min()) + 1;
            string suggestion;
            do
            {
                suggestion = "Agent" + Random.Next(1000, 10000).ToString(CultureInfo.InvariantCulture);
            }
            while (FindAccount(suggestion) != null);
            response.SuggestedCodename = suggestion;
            return response;
        }

        internal ResponseBase SavePreferences(Account account, SavePreferencesRequest request)
        {
            if (request == null || string.IsNullOrEmpty(request.Culture))
            {
                return new ResponseBase().Fail(ResultCodes.PlayerSettingsSaveFailed, "No culture was given.");
            }
            account.Culture = request.Culture;
            return new ResponseBase().Info(ResultCodes.PlayerSettingsSaveSuccess, "Preferences saved.");
        }

        /// <summary>ServiceClient.SignInWithSso: a one-time token for the web pages.</summary>
        internal SingleSignOnResponse SingleSignOn(Account account)
        {
            account.SsoToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            return new SingleSignOnResponse { Token = account.SsoToken };
        }

        #endregion

        #region HUD and profiles

        internal HudResponse Hud(Account account)
        {
            DateTime now = DateTime.UtcNow;
            int level = LevelOf(account.Xp);
            return new HudResponse
            {
                PlayerId = account.PlayerId,
                Codename = account.Codename,
                FactionId = account.FactionId,
                Qredits = account.Qredits,
                Cubes = account.Cubes,
                Coins = account.Coins,
                Experience = account.Xp,
                LevelXpLowerBound = XpForLevel(level),
                LevelXpUpperBound = XpForLevel(level + 1),
                Level = level,
                RankName = Rank(account).Name,
                RankPoints = RankPoints(account),
                // The recruiter's code once one is set: the client offers the recruiter entry while it is empty.
                ReferralCode = account.RecruiterId != 0 ? ReferralCode(FindAccount(account.RecruiterId)) : null,
                AllowPublicDispatches = account.AllowPublicDispatches,
                BotCapacity = BotCapacity(account),
                BotsPerSecond = (decimal)BotsPerSecond,
                BotCountAfterLastDeployment = (int)account.BotsAfterDeploy,
                EnergyCapacity = EnergyCapacity(account),
                EnergyPerSecond = (decimal)EnergyPerSecond,
                EnergyCountAfterLastDeployment = (int)account.EnergyAfterDeploy,
                LastDeployTimeUTC = Wire.Utc(account.LastDeployUtc),
                HeatLevel = (decimal)account.HeatLevel,
                ServerTimeUTC = Wire.Utc(now),
                NewPersonalMessageCount = Dispatches.Count(m => m.ToId == account.PlayerId && !m.Deleted && m.SentUtc > account.InboxReadUtc),
                DeployCountTodayUtc = account.DeployDayUtc == now.Date ? account.DeploymentsToday : 0,
                WeekKillCount = account.WeekKills,
                AtlantisKillCount = account.AtlantisKills,
                TotalZonesCaptured = account.Captures,
                ZonesCurrentlyLeading = Zones.Values.Count(z => z.LeaderId == account.PlayerId),
            };
        }

        internal PlayerProfile Profile(Account account) => new PlayerProfile
        {
            PlayerId = account.PlayerId,
            Codename = account.Codename,
            FactionId = account.FactionId,
            Level = LevelOf(account.Xp),
            RankName = Rank(account).Name,
            TotalZonesCaptured = account.Captures,
            ZonesCurrentlyLeading = Zones.Values.Count(z => z.LeaderId == account.PlayerId),
            ActiveStatus = account.ActiveStatus,
            IsNew = (DateTime.UtcNow - account.CreatedUtc).TotalDays < 7,
            ScopeUpgradePercent = 100 * account.Upgrades.Keys.Sum(f => UpgradeLevel(account, (ScopeUpgradeFamilyEnum)f)) / ScopeUpgrades.Length,
            RankPoints = RankPoints(account),
            CurrentXP = account.Xp,
            MinXP = XpForLevel(LevelOf(account.Xp)),
            MaxXP = XpForLevel(LevelOf(account.Xp) + 1),
        };

        internal PlayerSearchResponse SearchPlayers(string query)
        {
            string text = (query ?? string.Empty).Trim();
            return new PlayerSearchResponse
            {
                Players = Accounts.Values
                    .Where(a => text.Length > 0 && a.Codename.Contains(text, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(a => a.Codename.Length).ThenBy(a => a.Codename, StringComparer.OrdinalIgnoreCase)
                    .Take(25)
                    .Select(Profile)
                    .ToList(),
            };
        }

        /// <summary>Achievements worked out from the player's record.</summary>
        private IEnumerable<(int Id, int Group, string GroupName, string Name, string Description, int Points, long Current, int Target)> AchievementRecord(Account account)
        {
            yield return (1, 1, "Deployments", "First Launch", "Launch a formation", 5, account.Deployments, 1);
            yield return (2, 1, "Deployments", "Veteran", "Launch 50 formations", 20, account.Deployments, 50);
            yield return (3, 2, "Captures", "Flag Planter", "Capture a zone", 10, account.Captures, 1);
            yield return (4, 3, "Kills", "Bot Breaker", "Destroy 1,000 enemy bots", 10, account.Kills, 1000);
            yield return (5, 4, "Resources", "Harvester", "Harvest 1,000 qredits", 5, account.QreditsHarvested, 1000);
            yield return (6, 5, "Recruiting", "Recruiter", "Recruit a player", 15, Accounts.Values.Count(a => a.RecruiterId == account.PlayerId), 1);
        }

        internal int RankPoints(Account account) => AchievementRecord(account).Where(a => a.Current >= a.Target).Sum(a => a.Points);

        internal (int Id, string Name, string ShortName, int Points) Rank(Account account)
        {
            int points = RankPoints(account);
            return Ranks.Last(r => r.Points <= points);
        }

        internal AchievementsResponse Achievements(Account account) => new AchievementsResponse
        {
            PlayerId = account.PlayerId,
            AchievementList = AchievementRecord(account).Select((a, index) => new Achievement
            {
                MedalId = a.Id,
                GroupId = a.Group,
                GroupName = a.GroupName,
                Name = a.Name,
                Description = a.Description,
                RankPoints = a.Points,
                GroupDisplayOrder = a.Group,
                DisplayOrder = index + 1,
                AwardedOn = a.Current >= a.Target ? Wire.Utc(DateTime.UtcNow) : null,
                CurrentLevel = a.Current,
                TargetLevel = a.Target,
            }).ToList(),
        };

        internal PlayerRanksResponse PlayerRanks(Account account)
        {
            int points = RankPoints(account);
            return new PlayerRanksResponse
            {
                PlayerId = account.PlayerId,
                Ranks = Ranks.Select(r => new PlayerRank
                {
                    Id = r.Id,
                    Name = r.Name,
                    ShortName = r.ShortName,
                    RankPointsNeeded = r.Points,
                    DateEarnedUtc = r.Points <= points ? Wire.Utc(account.CreatedUtc) : null,
                }).ToList(),
            };
        }

        /// <summary>PlayerApi.LaunchMemorial: a salute launched at a deceased player's memorial.</summary>
        internal RootHudNode MemorialLaunch(Account account, MemorialLaunchRequest request)
        {
            var response = new RootHudNode();
            Account fallen = FindAccount(request?.Codename);
            if (fallen == null)
            {
                return response.Fail(ResultCodes.PlayerAccountNotFound, "No such player.");
            }
            if (fallen.ActiveStatus != (int)PlayerActivityStatusEnum.Deceased)
            {
                return response.Fail(ResultCodes.FeatureDisabled, fallen.Codename + " has no memorial.");
            }
            double energy = CurrentEnergy(account);
            if (energy < 1)
            {
                return response.Fail(ResultCodes.NotEnoughEnergy, "Not enough energy.");
            }
            SetScope(account, CurrentBots(account), energy - 1);
            fallen.MemorialLaunches++;
            return response.Info(ResultCodes.LaunchSuccessful, "A salute for " + fallen.Codename + ".");
        }

        #endregion
    }
}
