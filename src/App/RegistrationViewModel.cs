/*
 * Drives a registration screen: it looks up the player's current zone from the device location,
 * checks an optional referral code, validates the form and submits the account creation. The zone
 * and referral lookups, and the account creation, pass their results to callbacks
 * (OnCurrentZoneChecked, OnReferralVerified, OnRegistrationComplete), which fill the bound
 * properties. RecommendedFactionId, SelectedFaction and FactionIsLocked are shared by the zone and
 * referral paths, and a later callback overwrites what an earlier one set. Timestamp properties
 * such as LastRegisterDateUtc and LastVerificationDateUtc are set when an attempt finishes,
 * whether it passed or failed.
 */
using System;
using Zennorio.Client.Models.Storage;
using System.Runtime.CompilerServices;
using Zennorio.Client.Enums;
using Newtonsoft.Json;
using Microsoft.AspNetCore.SignalR.Client;
using System.Collections.Generic;
using Zennorio.Client.Models.Svc;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace App
{
    /// <summary>
    /// Bound view model whose setters notify through SetProperty or RaisePropertyChanged. The
    /// ReferralCode setter uses the bool result of SetProperty.
    /// </summary>
    public class RegistrationViewModel : DateParser
    {
        string _ReferralCode;

        public string ReferralCode
        {
            get { return _ReferralCode; }

            set
            {
                // Trimming happens only when SetProperty reports a change, and it writes the field
                // directly after SetProperty returns.
                if (SetProperty(ref _ReferralCode, value))
                {
                    if (_ReferralCode != null)
                        _ReferralCode = _ReferralCode.Trim();
                }
            }
        }

        string _ReferralMessage;

        public string ReferralMessage
        {
            get { return _ReferralMessage; }

            set { SetProperty(ref _ReferralMessage, value); }
        }

        string _ReferralImageUrl;

        public string ReferralImageUrl
        {
            get { return _ReferralImageUrl; }

            set { SetProperty(ref _ReferralImageUrl, value); }
        }

        bool _ReferralValidated;

        public bool ReferralValidated
        {
            get { return _ReferralValidated; }
            set { SetProperty(ref _ReferralValidated, value); }
        }

        int _SelectedFaction;

        public int SelectedFaction
        {
            get { return _SelectedFaction; }
            set { SetProperty(ref _SelectedFaction, value); }
        }

        bool _FactionIsLocked;
        public bool FactionIsLocked
        {
            get { return _FactionIsLocked; }
            set { SetProperty(ref _FactionIsLocked, value); }
        }

        DateTime _LastVerificationDateUtc;

        public DateTime LastVerificationDateUtc
        {
            get { return _LastVerificationDateUtc; }
            set { SetProperty(ref _LastVerificationDateUtc, value); }
        }

        /// <summary>
        /// Recommendation from the last successful zone check, kept apart from RecommendedFactionId
        /// so that ResetReferral can restore it after a referral has overridden the faction.
        /// </summary>
        int _ServerRecommendedFactionId;

        int _RecommendedFactionId;

        public int RecommendedFactionId
        {
            get { return _RecommendedFactionId; }
            set { SetProperty(ref _RecommendedFactionId, value); }
        }

        /// <summary>
        /// An empty or null code shows the CacheEntry24Text message and makes no server call.
        /// Otherwise the result arrives later in OnReferralVerified.
        /// </summary>
        public void VerifyReferralCode()
        {
            if (string.IsNullOrEmpty(ReferralCode))
            {
                ReferralMessage = SettingsStore.Instance.CacheEntry24Text;
                return;
            }

            AppContext.Api.ProfileClient.VerifyReferralCode(ReferralCode,
                (result) => OnReferralVerified(result));
        }

        /// <summary>
        /// Undoes a referral's effect: the faction lock is lifted and the recommendation goes back
        /// to the zone-based value. It stays 0 if no zone check has succeeded yet.
        /// </summary>
        public void ResetReferral()
        {
            ReferralCode = string.Empty;
            RecommendedFactionId = _ServerRecommendedFactionId;
            FactionIsLocked = false;
        }

        DateTime _LastCurrentZoneCheck;

        public DateTime LastCurrentZoneCheck
        {
            get { return _LastCurrentZoneCheck; }
            set { SetProperty(ref _LastCurrentZoneCheck, value); }
        }

        bool _ZoneCheckSuccess;

        /// <summary>
        /// Unlike most properties, this setter raises change notification on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public bool ZoneCheckSuccess
        {
            get { return _ZoneCheckSuccess; }
            set
            {
                _ZoneCheckSuccess = value;
                RaisePropertyChanged(() => ZoneCheckSuccess);
            }
        }

        bool _ZoneCheckInProgress;

        public bool ZoneCheckInProgress
        {
            get { return _ZoneCheckInProgress; }
            set
            {
                _ZoneCheckInProgress = value;
                RaisePropertyChanged(() => ZoneCheckInProgress);
            }
        }

        string _ZoneCheckErrorMessage;

        public string ZoneCheckErrorMessage
        {
            get { return _ZoneCheckErrorMessage; }
            set { SetProperty(ref _ZoneCheckErrorMessage, value); }
        }

        string _SuggestedCodename;

        public string SuggestedCodename
        {
            get { return _SuggestedCodename; }
            set { SetProperty(ref _SuggestedCodename, value); }
        }

        string _CurrentZoneName = SettingsStore.Instance.CacheEntry77Text;

        public string CurrentZoneName
        {
            get { return _CurrentZoneName; }
            set { SetProperty(ref _CurrentZoneName, value); }
        }

        int _CurrentZoneFaction;

        public int CurrentZoneFaction
        {
            get {  return _CurrentZoneFaction; }
            set { SetProperty(ref _CurrentZoneFaction, value); }
        }

        string _CurrentRegionName;

        public string CurrentRegionName
        {
            get { return _CurrentRegionName; }
            set { SetProperty(ref _CurrentRegionName, value); }
        }

        string _CurrentCountryName;

        public string CurrentCountryName
        {
            get { return _CurrentCountryName; }
            set { SetProperty(ref _CurrentCountryName, value); }
        }

        /// <summary>
        /// The near-zone counts are auto-properties with no change notification. They are filled in
        /// OnCurrentZoneChecked before DominantFactionId is derived from them.
        /// </summary>
        public int ZoneCount { get; set; }

        public int FacelessZoneCount { get; set; }

        public int SwarmZoneCount { get; set; }

        public int LegionZoneCount { get; set; }

        public int DominantFactionId { get; set; }

        /// <summary>
        /// Coordinates used for the last zone request, rounded to three decimals, so CheckZone can
        /// tell whether the device has moved since.
        /// </summary>
        private double CurrentLatitude;
        private double CurrentLongitude;

        /// <summary>
        /// Joins name, region and country with ", ". Parts that are null come out empty, for
        /// example "Zone, , Country".
        /// </summary>
        public string CurrentZoneFullName { get { return CurrentZoneName + ", " + CurrentRegionName + ", " + CurrentCountryName; } }

        /// <summary>
        /// Does nothing while a request is pending. Without location permission it asks for it and,
        /// if no codename has been suggested yet, still requests the zone. After a success it
        /// requests again only if the rounded position changed. Otherwise, after a failure or on
        /// the first call, it requests.
        /// </summary>
        public void CheckZone()
        {
            if (!ZoneCheckInProgress)
            {
                if (!AppContext.Services.Location.HasLocationPermissions())
                {
                    AppContext.Services.Location.RequestLocationPermissions();

                    if (string.IsNullOrEmpty(SuggestedCodename))
                    {
                        RetrieveCurrentZone();
                    }

                    return;
                }

                if (ZoneCheckSuccess)
                {
                    // Rounding to three decimals ignores tiny movements: 47.12341 and 47.12349
                    // both become 47.123, so no new request is sent.
                    var nowLatitude = Math.Round(AppContext.Services.Location.Latitude, 3);
                    var nowLongitude = Math.Round(AppContext.Services.Location.Longitude, 3);

                    if (nowLatitude != CurrentLatitude || nowLongitude != CurrentLongitude)
                    {
                        // Update current zone information
                        RetrieveCurrentZone();
                    }

                    return;
                }

                RetrieveCurrentZone();
            }
        }

        public void EnsureRecommendedFaction()
        {
            // Keeps the recommendation non-zero, using 1 as the fallback, the same default the
            // zone callback applies.
            if (RecommendedFactionId == 0)
            {
                RecommendedFactionId = 1;
            }
        }

        void RetrieveCurrentZone()
        {
            // Set before the call so that overlapping CheckZone calls are ignored until
            // OnCurrentZoneChecked clears the flag.
            ZoneCheckInProgress = true;

            // The recorded position is the one at request time, not the one the response
            // describes.
            CurrentLatitude = Math.Round(AppContext.Services.Location.Latitude, 3);
            CurrentLongitude = Math.Round(AppContext.Services.Location.Longitude, 3);


            AppContext.Api.ProfileClient.GetCurrentZoneState(
                (currentZoneResponse) => OnCurrentZoneChecked(currentZoneResponse));
        }

        /// <summary>
        /// True only when none of the six validation flags is raised. It reflects the last
        /// IsValidParameters or server result, not the current field values.
        /// </summary>
        public bool IsRegistrationValid
        {
            get
            {
                return (!ShowCodenameValidation &&
                    !ShowPasswordValidation &&
                    !ShowConfirmValidation &&
                    !ShowEmailValidation &&
                    !ShowAgeValidation && 
                    !ShowTermsOfServiceValidation);
            }
        }

        public bool ShowCodenameValidation { get { return !string.IsNullOrEmpty(CodenameValidation); } }

        string _CodenameValidation;

        public string CodenameValidation
        {
            get { return _CodenameValidation; }
            set { SetProperty(ref _CodenameValidation, value); }
        }

        public bool ShowPasswordValidation { get { return !string.IsNullOrEmpty(PasswordValidation); } }

        string _PasswordValidation;

        public string PasswordValidation
        {
            get { return _PasswordValidation; }
            set { SetProperty(ref _PasswordValidation, value); }
        }

        public bool ShowConfirmValidation { get { return !string.IsNullOrEmpty(ConfirmValidation); } }

        public bool ShowValidationMessage { get { return !string.IsNullOrEmpty(ValidationMessage); } }

        string _ConfirmValidation;

        public string ConfirmValidation
        {
            get { return _ConfirmValidation; }
            set { SetProperty(ref _ConfirmValidation, value); }
        }

        /// <summary>
        /// The email, terms and age flags are plain booleans set by IsValidParameters, with no
        /// message text and no change notification.
        /// </summary>
        public bool ShowEmailValidation { get; set; } = false;

        public bool ShowTermsOfServiceValidation { get; set; } = false;

        public bool ShowAgeValidation { get; set; } = false;

        string _Codename;

        public string Codename
        {
            get { return _Codename; }
            set { SetProperty(ref _Codename, value); }
        }

        string _Password;

        public string Password
        {
            get { return _Password; }
            set { SetProperty(ref _Password, value); }
        }

        string _Confirm;

        public string Confirm
        {
            get { return _Confirm; }
            set { SetProperty(ref _Confirm, value); }
        }

        bool _AgeVerified;

        public bool AgeVerified
        {
            get { return _AgeVerified; }
            set { SetProperty(ref _AgeVerified, value); }
        }

        bool _TermsOfServiceVerified;

        public bool TermsOfServiceVerified
        {
            get { return _TermsOfServiceVerified; }
            set { SetProperty(ref _TermsOfServiceVerified, value); }
        }

        string _Email;

        public string Email
        {
            get { return _Email; }
            set { SetProperty(ref _Email, value); }
        }

        string _ValidationMessage;

        public string ValidationMessage
        {
            get { return _ValidationMessage; }
            set { SetProperty(ref _ValidationMessage, value); }
        }

        DateTime _LastRegisterDateUtc;

        public DateTime LastRegisterDateUtc
        {
            get { return _LastRegisterDateUtc; }
            set { SetProperty(ref _LastRegisterDateUtc, value); }
        }

        bool _RegistrationSuccess;

        public bool RegistrationSuccess
        {
            get { return _RegistrationSuccess; }
            set { SetProperty(ref _RegistrationSuccess, value); }
        }

        /// <summary>
        /// Sequence: load a saved username into Codename, clear old errors, validate, optionally
        /// create a registration token, refresh the platform account at most once a day, then send
        /// CreateAccount. The outcome is handled in OnRegistrationComplete. When validation fails,
        /// only LastRegisterDateUtc is touched, so the view can react to the attempt.
        /// </summary>
        public async Task RegisterAsync()
        {
            RegistrationSuccess = false;

            // Populate the form from previous sessions
            if (AppContext.Services.Profile.Settings != null)
            {
                if (AppContext.Services.Profile.Settings.Username != null)
                {
                    Codename = AppContext.Services.Profile.Settings.Username;
                }
            }

            ResetValidation();

            if (IsValidParameters())
            {
                string registrationToken = null;

                // The token is created only when RetryCount equals the LicenseTypes.APP_CENTER
                // value. Otherwise registrationToken stays null and is sent as null.
                if (AppContext.Services.Session.RetryCount == (int)LicenseTypes.APP_CENTER)
                {
                    var tempPassword = AppContext.Services.Session.RefreshToken;


                    // Repeats the refresh token until it has at least 18 characters. An
                    // 8-character token becomes 16 and then 24 characters. A null or empty token
                    // skips the loop.
                    while (!string.IsNullOrEmpty(tempPassword) && tempPassword.Length < 18)
                        tempPassword += AppContext.Services.Session.RefreshToken;

                    try
                    {
                        registrationToken = await AppContext.Services.Session.CreateTokenAsync(tempPassword, true);
                    }
                    catch (Exception)
                    {
                        // A token failure stops registration: the message is shown, the attempt
                        // time is recorded, and CreateAccount is never called.
                        if (Debugger.IsAttached)
                            Debugger.Break();

                        ValidationMessage = SettingsStore.Instance.SettingThirtyFiveText;
                        LastRegisterDateUtc = DateTime.UtcNow;

                        return;
                    }
                }

                var currentAppSettings = AppContext.Services.Profile.Settings;

                string platformUserId = null;

                var lastCheck = DateTime.MinValue;

                // A missing or unparsable stored time counts as DateTime.MinValue, which forces a
                // platform refresh below.
                if (!string.IsNullOrEmpty(currentAppSettings.LastPlatformAccountCheckUtcStructured))
                    lastCheck = (DateTimeHelper.ParseExactOrNull(currentAppSettings.LastPlatformAccountCheckUtcStructured) ?? DateTime.MinValue);

                var diffTime = (DateTime.Now - lastCheck);

                // Refreshes when no platform id is stored or the last check was more than a day
                // ago. Both sides of the comparison use local DateTime.Now.
                if (string.IsNullOrEmpty(currentAppSettings.PlatformAccountId) || diffTime > TimeSpan.FromDays(1))
                {
                    var platformUser = await AppContext.Services.PlatformUser.GetPlatformUserAsync();

                    // Only a user with an id and no connection failure updates the stored
                    // settings. On any other result the old PlatformAccountId is kept and
                    // platformUserId stays null.
                    if (platformUser != null && !string.IsNullOrEmpty(platformUser.Id)
                        && string.IsNullOrEmpty(platformUser.LastConnectAttemptFailure))
                    {
                        // Both forward and back slashes become "|", so "a/b\c" is stored as
                        // "a|b|c".
                        platformUser.Id = platformUser.Id
                            .Replace("/", "|")
                            .Replace("\\", "|");

                        currentAppSettings.LastPlatformAccountCheckUtcStructured = DateTimeHelper.ToIsoString(DateTime.Now);

                        currentAppSettings.PlatformAccountId = platformUser.Id;

                        platformUserId = platformUser.Name;
                    }

                    // Runs every time a refresh is attempted, whether or not the platform lookup
                    // succeeded.
                    AppContext.Services.Profile.ClearFormations();
                }

                // Then issue the register
                AppContext.Api.ProfileClient.CreateAccount(Codename, Email, Password, null, null,
                    SelectedFaction, ReferralCode, currentAppSettings.PlatformAccountId, platformUserId, registrationToken,
                (results) => OnRegistrationComplete(results));
            }
            else
            {
                LastRegisterDateUtc = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Checks every field without stopping at the first error, so all messages appear together.
        /// Each failed check sets its own message or flag and clears isValid.
        /// </summary>
        bool IsValidParameters()
        {
            var isValid = true;

            if (string.IsNullOrEmpty(Codename))
            {
                CodenameValidation = SettingsStore.Instance.ConfigValue282;
                isValid = false;
            }
            else
            {
                // Codename length is checked before pattern: more than 25 characters gives
                // ConfigValue312. Otherwise it must start with a letter and contain only ASCII
                // letters and digits, so "Abc7" passes and "7abc" or "ab_c" fail.
                if (Codename.Length > 25)
                {
                    CodenameValidation = SettingsStore.Instance.ConfigValue312;
                    isValid = false;
                }
                else if (!Regex.IsMatch(Codename, "^([a-zA-Z][a-zA-Z0-9]*)$"))
                {
                    CodenameValidation = SettingsStore.Instance.SettingValue14;
                    isValid = false;
                }
            }

            if (string.IsNullOrEmpty(Password))
            {
                isValid = false;
                PasswordValidation = SettingsStore.Instance.ConfigValue292;
            }
            else
            {
                // A 5-character password fails and a 6-character one passes. There is no upper
                // limit or character rule.
                if (Password.Length < 6)
                {
                    PasswordValidation = SettingsStore.Instance.ConfigValue262;
                    isValid = false;
                }
            }

            // The confirmation is compared only when the password itself passed, so a short
            // password shows one error instead of two.
            if (!ShowPasswordValidation && Password != Confirm)
            {
                ConfirmValidation = SettingsStore.Instance.ConfigValue302;
                isValid = false;
            }

            // Email is not required but if given it must be valid
            if (!string.IsNullOrEmpty(Email))
            {
                try
                {
                    if (!IsValidEmail(Email))
                    {
                        ShowEmailValidation = true;
                        isValid = false;
                    }
                }
                catch (RegexMatchTimeoutException ex)
                {
                    // A regex timeout is only traced and leaves isValid unchanged, so an email
                    // that cannot be evaluated in time is accepted.
                    TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "Unable to evaluate email for regex matching: " + ex.Message);
                }
            }

            if (!AgeVerified)
            {
                ShowAgeValidation = true;
                isValid = false;
            }

            if (!TermsOfServiceVerified)
            {
                ShowTermsOfServiceValidation = true;
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Case-insensitive match with a 250 ms timeout. When the timeout is exceeded,
        /// RegexMatchTimeoutException is thrown to the caller, which catches it.
        /// </summary>
        bool IsValidEmail(string email)
        {
            return Regex.IsMatch(email,
                    @"^((([a-z]|\d|[!#\$%&'\*\+\-\/=\?\^_`{\|}~]|[\u00A0-\uD7FF\uF900-\uFDCF\uFDF0-\uFFEF])+(\.([a-z]|\d|[!#\$%&'\*\+\-\/=\?\^_`{\|}~]|[\u00A0-\uD7FF\uF900-\uFDCF\uFDF0-\uFFEF])+)*)|((\x22)((((\x20|\x09)*(\x0d\x0a))?(\x20|\x09)+)?(([\x01-\x08\x0b\x0c\x0e-\x1f\x7f]|\x21|[\x23-\x5b]|[\x5d-\x7e]|[\u00A0-\uD7FF\uF900-\uFDCF\uFDF0-\uFFEF])|(\\([\x01-\x09\x0b\x0c\x0d-\x7f]|[\u00A0-\uD7FF\uF900-\uFDCF\uFDF0-\uFFEF]))))*(((\x20|\x09)*(\x0d\x0a))?(\x20|\x09)+)?(\x22)))@((([a-z]|\d|[\u00A0-\uD7FF\uF900-\uFDCF\uFDF0-\uFFEF])|(([a-z]|\d|[\u00A0-\uD7FF\uF900-\uFDCF\uFDF0-\uFFEF])([a-z]|\d|-|\.|_|~|[\u00A0-\uD7FF\uF900-\uFDCF\uFDF0-\uFFEF])*([a-z]|\d|[\u00A0-\uD7FF\uF900-\uFDCF\uFDF0-\uFFEF])))\.)+(([a-z]|[\u00A0-\uD7FF\uF900-\uFDCF\uFDF0-\uFFEF])|(([a-z]|[\u00A0-\uD7FF\uF900-\uFDCF\uFDF0-\uFFEF])([a-z]|\d|-|\.|_|~|[\u00A0-\uD7FF\uF900-\uFDCF\uFDF0-\uFFEF])*([a-z]|[\u00A0-\uD7FF\uF900-\uFDCF\uFDF0-\uFFEF])))\.?$",
        RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
        }

        /// <summary>
        /// Runs before every validation pass so that errors from an earlier attempt or server
        /// response do not linger once fixed.
        /// </summary>
        void ResetValidation()
        {
            CodenameValidation = null;
            PasswordValidation = null;
            ConfirmValidation = null;
            ShowEmailValidation = false;
            ShowTermsOfServiceValidation = false;
            ShowAgeValidation = false;
            ValidationMessage = null;
        }

        /// <summary>
        /// Derives a short alphanumeric value from the session refresh token.
        /// OnRegistrationComplete compares it with the entered Password.
        /// </summary>
        public static string TempPassword
        {
            get
            {
                var result = AppContext.Services.Session.RefreshToken;

                if (!string.IsNullOrEmpty(result))
                {
                    // Removes the listed substrings wherever they appear, in this order,
                    // case-sensitively except for the explicit lower- and upper-case pairs.
                    result = result.Replace("unavailable", string.Empty);
                    result = result.Replace("Unavailable", string.Empty);
                    result = result.Replace("unknown", string.Empty);
                    result = result.Replace("Unknown", string.Empty);
                    result = result.Replace("00000000", string.Empty);
                    result = result.Replace("0000000000000000", string.Empty);
                    result = result.Replace("noserial", string.Empty);
                    result = result.Replace("YT91Z600E", string.Empty);
                }

                // The length check runs before unsupported characters are stripped, so the
                // returned value can still be shorter than 6. For example "ab-cd-e" has 7
                // characters and becomes "abcde".
                if (string.IsNullOrEmpty(result) || result.Length < 6)
                {
                    return PlaceHolders.PlaceholderTempPassword;
                }

                // Keeps only underscore, ASCII letters and digits, then caps the result at 8
                // characters. "ab-cd-ef-gh-ij" becomes "abcdefghij" and then "abcdefgh".
                var regex = new Regex("[^_a-zA-Z0-9]");
                result = regex.Replace(result, string.Empty);

                if (result.Length > 8)
                {
                    result = result.Substring(0, 8);
                }

                return result;
            }
        }

        /// <summary>
        /// A successful code with a positive faction forces SelectedFaction and the recommendation
        /// to that faction and locks the choice. A successful code without a faction only unlocks.
        /// A failure clears the selection, image and lock.
        /// </summary>
        void OnReferralVerified(ReferralVerificationResponse response)
        {
            if (response.Success)
            {
                if (response.FactionId.GetValueOrDefault() > 0)
                {
                    SelectedFaction = response.FactionId ?? 1;
                    RecommendedFactionId = SelectedFaction;
                    FactionIsLocked = true;
                }
                else
                {
                    FactionIsLocked = false;
                }

                ReferralValidated = true;
                ReferralImageUrl = response.ImageUrl;
                ReferralMessage = response.Message;
            }
            else
            {
                SelectedFaction = 0;
                FactionIsLocked = false;
                ReferralValidated = false;
                ReferralImageUrl = null;
                ReferralMessage = string.Empty;

                // Status messages are joined with no separator, so "Expired" and "Unknown" become
                // "ExpiredUnknown".
                foreach (CommandResult status in response.ResponseStatuses)
                {
                    ReferralMessage += status.Message;
                }
            }

            LastVerificationDateUtc = DateTime.UtcNow;
        }

        /// <summary>
        /// Clears the in-progress flag first, so a failed response also lets CheckZone retry. A
        /// failure sets the recommendation to 1 and shows the first status message, if any.
        /// </summary>
        void OnCurrentZoneChecked(CurrentZoneStateResponse response)
        {
            ZoneCheckInProgress = false;

            if (!response.Success)
            {
                var status = response.ResponseStatuses.FirstOrDefault();

                if (status != null)
                {
                    ZoneCheckErrorMessage = status.Message;
                }

                RecommendedFactionId = 1;
                ZoneCheckSuccess = false;
                return;
            }

            // A successful response without a zone still sets ZoneCheckSuccess, but leaves the
            // zone fields, counts and suggested codename untouched.
            if (response.CurrentZone != null)
            {
                CurrentZoneName = response.CurrentZone.ZoneName;
                CurrentZoneFaction = response.CurrentZone.ControlState;
                CurrentRegionName = response.CurrentZone.RegionName;
                CurrentCountryName = response.CurrentZone.CountryName;

                ZoneCount = response.NearZoneCount;
                FacelessZoneCount = response.NearZoneFacelessCount;
                SwarmZoneCount = response.NearZoneSwarmCount;
                LegionZoneCount = response.NearZoneLegionCount;

                RecommendedFactionId = response.RecommendedFactionId;
                // The raw server value is saved before the 0-to-1 fallback, so ResetReferral can
                // restore 0.
                _ServerRecommendedFactionId = response.RecommendedFactionId;

                if (RecommendedFactionId == 0)
                {
                    RecommendedFactionId = 1;
                }

                // DominantFactionId is the larger of the two factions other than the recommended
                // one, and a tie goes to the second option. With recommendation 1, Swarm 5 and
                // Faceless 3 give 2, while Swarm 3 and Faceless 3 give 3.
                if (RecommendedFactionId == 1)
                {
                    DominantFactionId = SwarmZoneCount > FacelessZoneCount ? 2 : 3;
                }
                else if (RecommendedFactionId == 2)
                {
                    DominantFactionId = LegionZoneCount > FacelessZoneCount ? 1 : 3;
                }
                else
                {
                    DominantFactionId = LegionZoneCount > SwarmZoneCount ? 1 : 2;
                }

                SuggestedCodename = response.SuggestedCodename;
                // Overwrites whatever the user typed in Codename with the server suggestion on
                // every successful zone check that returns a zone.
                Codename = response.SuggestedCodename;
                LastCurrentZoneCheck = DateTime.UtcNow;
            }

            ZoneCheckSuccess = true;
        }

        /// <summary>
        /// On success it records the flags and the deployment and marks the session authenticated.
        /// On failure it maps codename status codes onto CodenameValidation. In both cases all
        /// status messages are then joined into ValidationMessage and the attempt time is recorded.
        /// </summary>
        void OnRegistrationComplete(CreateAccountResponse response)
        {
            if (response.Success)
            {
                // The first flag is true when the entered password equals TempPassword as derived
                // now. The second is true when any referral code was entered, validated or not.
                AppContext.Services.Storage.SetFlags(Password == TempPassword, !string.IsNullOrEmpty(ReferralCode));

                RegistrationSuccess = true;

                AppContext.Services.Storage.RecordDeployment(response.HUD.PlayerId, Codename, null, null, response.HUD.ImageUrl);

                AppContext.GameState.Login.LoginSuccess = true;
                AppContext.GameState.Hud.IsAuthenticated = true;
            }
            else
            {
                foreach (CommandResult status in response.ResponseStatuses)
                {
                    // Only codename-related codes set a field error. Other failures appear only in
                    // the combined ValidationMessage below.
                    if (status.CodeType == ResultCodes.CodenameIsNotAvailable
                        || status.CodeType == ResultCodes.CodenameExists)
                    {
                        CodenameValidation = SettingsStore.Instance.SettingValue15;
                    }
                    else if (status.CodeType == ResultCodes.CodenameIsInvalid)
                    {
                        CodenameValidation = SettingsStore.Instance.SettingValue14;
                    }
                }
            }

            var message = string.Empty;

            // Runs for success too, so any status messages on a successful response are also
            // shown. An empty status list leaves ValidationMessage empty.
            foreach (CommandResult status in response.ResponseStatuses)
            {
                message += status.Message;
            }

            ValidationMessage = message;
            LastRegisterDateUtc = DateTime.UtcNow;
        }
    }
}
