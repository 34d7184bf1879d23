/*
 * Plain data-transfer types for a location-based shooter game and a few related client calls:
 * search, player messaging, single sign-on and skin definitions. Shooter calls use their own pair
 * of bases. ShooterRequestBase sends the game key, codename, device identity and a GPS fix with
 * its accuracy and timestamp, and ShooterResponseBase returns the game key, UUID and server time.
 * ShooterGameStateResponse nests players, a boss and game-over stats. Players and the boss both
 * hold Weapon objects, which add values derived from WeaponTypeId.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class SearchRequest : BaseHeaderRequest
    {
        public string SearchString { get; set; }
    }

    /// <summary>
    /// Inherits the RequestBase fields. The recipient is given by both id and codename, the zone by
    /// both id and name, and the colors as strings.
    /// </summary>
    public class SendMessageRequest : RequestBase
    {
        public int ToPlayerId { get; set; }

        public string ToPlayerCodename { get; set; }

        public string MessageBody { get; set; }

        public int ZoneId { get; set; }

        public string ZoneName { get; set; }

        public string ForegroundColor { get; set; }

        public string BackgroundColor { get; set; }
    }

    /// <summary>
    /// Adds each player's GPS age and accuracy status, a further separation still required in
    /// meters, and a countdown to the game key, UUID and server time from ShooterResponseBase.
    /// </summary>
    public class ShooterDistanceStatusResponse : ShooterResponseBase
    {
        public List<PlayerDistanceStats> PlayerStats { get; set; }

        public int AdditionalSeparationMetersAfterPenaltiesRequired { get; set; }

        public double CountDown { get; set; }
    }

    public class PlayerDistanceStats
    {
        public string Codename { get; set; }

        public int GpsAgeSeconds { get; set; }

        public int GpsAgeStatusId { get; set; }

        public int GpsAccuracyStatusId { get; set; }
    }

    public class ShooterErrorMessageResponse
    {
        public bool IsWarning { get; set; }

        public int MessageKeyId { get; set; }

        public string FailoverMessage { get; set; }
    }

    public class ShooterGameStateResponse : ShooterResponseBase
    {
        public int GameStatusId { get; set; }

        public double CountDown { get; set; }

        public int Level { get; set; }

        public int BattleRound { get; set; }

        public List<ShooterPlayerResponse> Players { get; set; }

        public ShooterBossResponse Boss { get; set; }

        public GameOverStats GameOver { get; set; }

        public double SpeedBoost { get; set; }
    }

    public class ShooterPlayerResponse
    {
        public int PlayerId { get; set; }

        public string Codename { get; set; }

        public string ImageUrl { get; set; }

        public int Health { get; set; }

        public int MaxHealth { get; set; }

        public List<Weapon> Weapons { get; set; }

        public int CurrentWeaponId { get; set; }

        public int StarCount { get; set; }

        /// <summary>
        /// Fixed at 10 on the client and has no setter, so it reads 10 whatever the server sends.
        /// GameOverPlayerStats.StarsRequired, by contrast, is settable.
        /// </summary>
        public int StarsRequired => 10;
    }

    public class ShooterWeaponResponse
    {
        public int WeaponTypeId { get; set; }

        public int Health { get; set; }

        public int MaxHealth { get; set; }
    }

    public class ShooterBossResponse
    {
        public int Health { get; set; }

        public int MaxHealth { get; set; }

        public List<Weapon> Weapons { get; set; }

        public int CurrentWeaponId { get; set; }

        public int TargettingPlayerId { get; set; }

        public List<ShooterPlayerRoundHealthModifier> PlayerRoundHealthModifier { get; set; }
    }

    public class ShooterPlayerRoundHealthModifier
    {
        public int PlayerId { get; set; }

        public int Round { get; set; }

        public int ModifierId { get; set; }

        public int Health { get; set; }
    }

    /// <summary>
    /// Pairs pass and fail flags with the required and reported distances in meters. It also holds,
    /// for each player, the level, boss damage percentage and star count reached, each set against
    /// its minimum.
    /// </summary>
    public class GameOverStats
    {
        public bool SyncProtectionPassed { get; set; }

        public bool PassedDistance { get; set; }

        public bool FailedDistanceBecauseMoving { get; set; }

        public bool FailedBecauseUnexpectedError { get; set; }

        public int RequiredDistanceMeters { get; set; }

        public int ReportedDistanceMeters { get; set; }

        public List<GameOverPlayerStats> PlayerStats { get; set; }
    }

    public class GameOverPlayerStats
    {
        public int PlayerId { get; set; }

        public int Level { get; set; }

        public int MinRequiredLevel { get; set; }

        public int BossDamagePct { get; set; }

        public int MinRequiredBossDamagePct { get; set; }

        public int StarsCount { get; set; }

        public int StarsRequired { get; set; }
    }

    /// <summary>
    /// Extends the server weapon payload. WeaponType is converted from WeaponTypeId on every read,
    /// so a changed WeaponTypeId shows up at once in WeaponType and IsShield.
    /// </summary>
    public class Weapon : ShooterWeaponResponse
    {
        public Enums.ShooterWeaponEnum WeaponType => Enums.ShooterWeaponConverter.GetEnum(WeaponTypeId);

        public bool IsShield
        {
            get
            {
                // Only ShieldCannon, ShieldLaser and ShieldElect count as shields. Every other
                // weapon type, including ones added later, returns false.
                switch (WeaponType)
                {
                    case Enums.ShooterWeaponEnum.ShieldCannon:
                    case Enums.ShooterWeaponEnum.ShieldLaser:
                    case Enums.ShooterWeaponEnum.ShieldElect:
                        return true;
                    default:
                        return false;
                }
            }
        }
    }

    public class ShooterJoinGameRequest : ShooterRequestBase
    {
        public string JoinCodename { get; set; }
    }

    public class ShooterMasterDto
    {
    }

    /// <summary>
    /// Separate from RequestBase, so shooter requests carry none of its signal log, channel, size
    /// or signature fields. Instead each one carries a position as latitude and longitude, a GPS
    /// accuracy in whole meters and a timestamp.
    /// </summary>
    public class ShooterRequestBase
    {
        public string UUID { get; set; }

        public string Version { get; set; }

        public bool PingBack { get; set; }

        public string GameKey { get; set; }

        public string Codename { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public long Timestamp { get; set; }

        public int AccuracyM { get; set; }

        public string Snapshot { get; set; }

        public string DeviceId { get; set; }
    }

    /// <summary>
    /// Does not derive from ResponseBase, so shooter responses have no Success, ResponseStatuses or
    /// AuthorizationFailed.
    /// </summary>
    public class ShooterResponseBase
    {
        public string GameKey { get; set; }

        public string UUID { get; set; }

        public long ServerTimeUtcEpoch { get; set; }
    }

    public class ShooterWeaponRequest : ShooterRequestBase
    {
        public int WeaponTypeId { get; set; }
    }

    public class SingleSignOnResponse : ResponseBase
    {
        public string Url { get; set; }

        public string Token { get; set; }
    }

    public class SkinDefinitionDto
    {
        public string Name { get; set; }

        public string Author { get; set; }

        public string GlobalColorTint { get; set; }

        public string MapStyleUrl { get; set; }

        public Dictionary<string, string> Text { get; set; }

        /// <summary>
        /// Images is keyed twice by string, with an inner string map under each outer key. Text and
        /// Colors are flat string maps.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> Images { get; set; }

        public Dictionary<string, string> Colors { get; set; }
    }

    public class SkinDefinitionResponse : ResponseBase
    {
        public SkinDefinitionDto Config { get; set; }
    }
}
