/*
 * Persisted client preferences and account state, derived from StorageModelBase like the other
 * storage models. It only holds values: every member is an auto-property with no logic, so each
 * starts at its type's default (false, 0 or null) until something assigns it.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Storage
{
    public class AppSettings : StorageModelBase
    {
        /// <summary>
        /// Bounds for MapPinWidth run from 6 to 12, with 9 as their midpoint; nothing in this class
        /// clamps MapPinWidth to them, so any range check lies with whoever sets it.
        /// </summary>
        public const int MAP_PIN_WIDTH_MAX = 12;
        public const int MAP_PIN_WIDTH_MIN = 6;
        public const int MAP_PIN_WIDTH_AVG = 9;

        /// <summary>
        /// DisableGPSByUser and UseRealGPS are independent flags; this class does not resolve them
        /// against each other.
        /// </summary>
        public bool DisableGPSByUser { get; set; }
        public int ServerTargetOverride { get; set; }
        public bool UseKilometersUOM { get; set; }
        public bool UseRealGPS { get; set; }
        public float SoundVolume { get; set; }
        public float MusicVolume { get; set; }
        /// <summary>
        /// Both lists start null, so code that adds to them has to create the list first.
        /// </summary>
        public List<string> TutorialsViewed { get; set; }
        public List<string> WalkthroughsViewed { get; set; }
        public bool RecentPruchaseMade { get; set; }
        public double FontOffset { get; set; }
        public bool UseSimplifiedLaunch { get; set; }
        public int PlayerId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string LiveTileImageUrl { get; set; }
        public string LastHarvestUtcStructured { get; set; }
        public bool MarketReviewComplete { get; set; }
        public int NextMarketPromptLevel { get; set; }
        public bool DisableAnimations { get; set; }
        public bool DisableCustomMap { get; set; }
        public bool DisableCustomMapServerOverride { get; set; }
        public string PlatformAccountId { get; set; }
        public string LastPlatformAccountCheckUtcStructured { get; set; }
        public string SelectedCulture { get; set; }
        public string DispatchesLastReadUtcStructured { get; set; }
        public string ChatBackgroundColor { get; set; }
        public string ChatFontColor { get; set; }
        public long CPUCycles { get; set; }
        public int CPULevel { get; set; }
        public string CPUFingerPrint { get; set; }
        public long CPUEnv { get; set; }
        public int LastZoneTab { get; set; }
        public string LastPushToken { get; set; }
        public long LastPushTokenSaveEpoch { get; set; }
        public int PushStatusId { get; set; }
        public string SelectedSkin { get; set; }
        public int MapPinWidth { get; set; }
    }
}
