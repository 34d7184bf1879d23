/*
 * Backs a sign-in screen: it holds the codename, password, error text and busy flag that the view
 * binds to, and runs the sign-in against the profile service. LoginAsync first refreshes the
 * linked platform account when it is missing or stale, checks that both credentials are present,
 * then sends the request and passes the reply to HandleLoginResponseAsync. That handler either
 * retries LoginAsync once on certain failure codes, clears the HUD and shows the errors, or
 * records the signed-in state. Codename recovery follows a separate callback path that can fill in
 * a temporary password and sign in again on its own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Zennorio.Client.Models.Storage;

namespace App
{
    /// <summary>
    /// Property setters go through SetProperty or RaisePropertyChanged from the base class, so a
    /// bound view sees each change.
    /// </summary>
    public class LoginViewModel : DateParser
    {
        private string password;

        /// <summary>
        /// When the field is empty, the getter reads the password saved in the profile settings, so
        /// a stored value shows up without any explicit load step.
        /// </summary>
        public string Password
        {
            get
            {
                if (string.IsNullOrEmpty(password))
                {
                    password = global::App.AppContext.Services.Profile.Settings.Password;
                }
                return password;
            }
            set
            {
                // The value is trimmed before it is stored, so a null value throws here rather
                // than being saved.
                SetProperty<string>(ref password, value.Trim(), StringTable.GetString(14360));
            }
        }
        private string codename;

        /// <summary>
        /// Falls back to the saved username in the same way as Password, and trims on set.
        /// </summary>
        public string Codename
        {
            get
            {
                if (string.IsNullOrEmpty(codename))
                {
                    codename = global::App.AppContext.Services.Profile.Settings.Username;
                }
                return codename;
            }
            set
            {
                SetProperty<string>(ref codename, value.Trim(), StringTable.GetString(14355));
            }
        }
        private bool loginSuccess;

        public bool LoginSuccess
        {
            set
            {
                loginSuccess = value;
                RaisePropertyChanged<bool>(() => LoginSuccess);
            }
            get
            {
                return loginSuccess;
            }
        }
        private bool isAuthenticating;

        public bool IsAuthenticating
        {
            get
            {
                return isAuthenticating;
            }
            set
            {
                SetProperty<bool>(ref isAuthenticating, value);
            }
        }
        private string errorText;

        /// <summary>
        /// Derived only from ErrorText, so the ErrorText setter raises the change for this property
        /// as well.
        /// </summary>
        public bool ShowLoginFailedErrors
        {
            get
            {
                return !string.IsNullOrEmpty(ErrorText);
            }
        }
        /// <summary>
        /// The cap on automatic retries: HandleLoginResponseAsync retries only while the count
        /// before an attempt is below this value, which allows one retry.
        /// </summary>
        private int retryCount = 1;

        public string ErrorText
        {
            get
            {
                return errorText;
            }
            set
            {
                SetProperty<string>(ref errorText, value);
                RaisePropertyChanged<bool>(() => ShowLoginFailedErrors);
            }
        }
        /// <summary>
        /// Counts failed sign-in replies and is raised by one on each failure; it also picks the
        /// wait before the next step.
        /// </summary>
        private int loginRetryCount;

        public int RetryCount
        {
            get
            {
                return retryCount;
            }
        }
        private string tipOfTheDay;

        public int LoginRetryCount
        {
            get
            {
                return loginRetryCount;
            }
            set
            {
                SetProperty<int>(ref loginRetryCount, value, StringTable.GetString(14391));
            }
        }
        private System.DateTime triggerRecoveredLostCodename;

        public async Task LoginAsync(bool rememberMe)
        {
            string integrityToken = null;
            // A session integrity token is requested only on this session retry count and when the
            // caller asked to be remembered; otherwise null is sent with the sign-in.
            if (global::App.AppContext.Services.Session.RetryCount == 2 && rememberMe)
            {
                string nonce = global::App.AppContext.Services.Session.RefreshToken;
                // The refresh token is repeated until the nonce is at least 18 characters long,
                // for example a 7-character token grows to 14 and then to 21.
                while (nonce.Length < 18)
                {
                    nonce += global::App.AppContext.Services.Session.RefreshToken;
                }
                try
                {
                    integrityToken = await global::App.AppContext.Services.Session.CreateTokenAsync(nonce, true);
                }
                catch (Exception)
                {
                    // If creating the token fails, the sign-in stops here with a settings error
                    // text, and no request is sent.
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                    ErrorText = SettingsStore.Instance.SettingThirtyFiveText;
                    LoginSuccess = false;
                    return;
                }
            }
            AppSettings settings = global::App.AppContext.Services.Profile.Settings;
            string platformUserName = null;
            DateTime lastCheck = DateTime.MinValue;
            // A missing or unparseable stored check time counts as DateTime.MinValue, which forces
            // a platform account check below.
            if (!string.IsNullOrEmpty(settings.LastPlatformAccountCheckUtcStructured))
            {
                DateTime? dt = DateTimeHelper.ParseExactOrNull(settings.LastPlatformAccountCheckUtcStructured);
                lastCheck = ((!dt.HasValue) ? DateTime.MinValue : dt.GetValueOrDefault());
            }
            // The platform account is fetched again when no id is stored or the last check is more
            // than 10 minutes old.
            if (string.IsNullOrEmpty(settings.PlatformAccountId) || lastCheck < DateTime.Now.AddMinutes(-10.0))
            {
                PlatformUserState fetchedState = await global::App.AppContext.Services.PlatformUser.GetPlatformUserAsync();
                PlatformUserState userState = fetchedState;
                // Only a state with an id and no connection failure replaces the stored id,
                // records the check time and keeps the platform name for the request; both this
                // branch and the one below clear the saved formations.
                if (userState != null && !string.IsNullOrEmpty(userState.Id) && string.IsNullOrEmpty(userState.LastConnectAttemptFailure))
                {
                    userState.Id = userState.Id.Replace(StringTable.GetString(14646), StringTable.GetString(14664)).Replace(StringTable.GetString(14671), StringTable.GetString(14657));
                    settings.PlatformAccountId = userState.Id;
                    settings.LastPlatformAccountCheckUtcStructured = DateTimeHelper.ToIsoString(DateTime.Now);
                    platformUserName = userState.Name;
                    global::App.AppContext.Services.Profile.ClearFormations();
                }
                else if (!string.IsNullOrEmpty(settings.PlatformAccountId))
                {
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                    settings.PlatformAccountId = string.Empty;
                    global::App.AppContext.Services.Profile.ClearFormations();
                }
            }
            // Missing credentials set a formatted error and return before IsAuthenticating is set,
            // so no request is made.
            if (string.IsNullOrEmpty(Codename))
            {
                ErrorText = string.Format(SettingsStore.Instance.SettingValue46, SettingsStore.Instance.Text103);
                return;
            }
            if (string.IsNullOrEmpty(Password))
            {
                ErrorText = string.Format(SettingsStore.Instance.SettingValue46, SettingsStore.Instance.CacheEntry07Text);
                return;
            }
            LoginSuccess = false;
            IsAuthenticating = true;
            // The reply is handled in HandleLoginResponseAsync, which may call this method again
            // for a retry.
            LoginResponse loginResponse = await global::App.AppContext.Api.ProfileClient.LoginJwtAsync(Codename, Password, GetContentRefreshDate(), settings.PlatformAccountId, platformUserName, integrityToken, null);
            await HandleLoginResponseAsync(loginResponse);

        }
        /// <summary>
        /// Returns the date of the stored game content, or a date 20 years before now when there is
        /// no content date or the stored one is later than the current UTC time.
        /// </summary>
        public static DateTime GetContentRefreshDate()
        {
            DateTime? lastRefreshDateUTC = global::App.AppContext.Services.Profile.CurrentContent?.GameContentRefreshDateUTCDateTime;
            DateTime result = (lastRefreshDateUTC.HasValue) ? lastRefreshDateUTC.GetValueOrDefault() : DateTime.Now.AddYears(-20);
            if (lastRefreshDateUTC == null)
            {
                return DateTime.Now.AddYears(-20);
            }
            if (lastRefreshDateUTC.Value > DateTime.UtcNow)
            {
                return DateTime.Now.AddYears(-20);
            }
            return result;
        }
        /// <summary>
        /// Requests content changed since GetContentRefreshDate and shows each returned status
        /// message in the overlay.
        /// </summary>
        public void RefreshGameContent()
        {
            global::App.AppContext.Api.ProfileClient.GetContent(GetContentRefreshDate(), delegate (Content content)
            {
                foreach (CommandResult result in content.ResponseStatuses)
                {
                    global::App.AppContext.GameState.Overlay.ShowInfo(result.Message, null);
                }
            });
        }
        private async Task HandleLoginResponseAsync(LoginResponse response)
        {
            TraceWriter.WriteTrace(ProgramTraceType.HUD, StringTable.GetString(14473) + response.Success.ToString());
            if (!response.Success)
            {
                // On the first failure num is 0, so the count becomes 1, the retry check is 0 < 1
                // and is true, and the wait is 2 seconds. On the second failure the check is 1 < 1
                // and is false, and the wait is 5 seconds.
                int num = LoginRetryCount;
                LoginRetryCount = num + 1;
                bool shouldRetry = num < RetryCount;
                if (LoginRetryCount == 1)
                {
                    await Task.Delay(2000);
                }
                else if (LoginRetryCount == 2)
                {
                    await Task.Delay(5000);
                }
                // A retry happens only when a status has code -8, -7, -2 or -1; when no status
                // list is present at all, the earlier retry decision stands.
                if (response.ResponseStatuses != null && response.ResponseStatuses.Where((CommandResult status) => status.Code == -8 || status.Code == -7 || status.Code == -2 || status.Code == -1).Count() == 0)
                {
                    shouldRetry = false;
                }
                if (shouldRetry)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.HUD, StringTable.GetString(14497) + LoginRetryCount);
                    // The retry sends no integrity token, because rememberMe is false.
                    await LoginAsync(false);
                }
                else
                {
                    // The final failure marks the HUD as signed out, clears it, collects the
                    // status messages into ErrorText and turns off the busy flag.
                    global::App.AppContext.GameState.Hud.IsAuthenticated = false;
                    TraceWriter.WriteTrace(ProgramTraceType.HUD, StringTable.GetString(14524));
                    global::App.AppContext.GameState.ClearHud();
                    string errors = string.Empty;
                    // A failed response reaching this point with null ResponseStatuses is treated
                    // here as having no statuses.
                    foreach (CommandResult responseStatus in response.ResponseStatuses ?? Enumerable.Empty<CommandResult>())
                    {
                        errors = errors + responseStatus.Message + StringTable.GetString(14518);
                    }
                    // Sets a fixed settings text as the tip shown after a failed sign-in.
                    TipOfTheDay = SettingsStore.Instance.Setting44Text3;
                    // A banned sign-in comes back with no statuses: its message is the error text
                    // already (ResetSession), so it is kept.
                    if (!string.IsNullOrEmpty(errors))
                    {
                        ErrorText = errors;
                    }
                    IsAuthenticating = false;
                }
                return;
            }
            // On success the player is recorded in storage, the HUD is marked as signed in with
            // the current UTC time, and older overlay messages are cleared.
            global::App.AppContext.Services.Storage.RecordDeployment(response.HUD.PlayerId, response.HUD.Codename, null, null, response.HUD.ImageUrl);
            global::App.AppContext.GameState.Hud.IsAuthenticated = true;
            global::App.AppContext.GameState.Hud.LastLoginDateUtc = DateTime.UtcNow;
            global::App.AppContext.GameState.Overlay.ClearMessages();
            // The catalog refresh is scheduled through the property notifier rather than run
            // inline.
            global::App.AppContext.Services.PropertyNotifier.ScheduleAction(5, 0, delegate
            {
                global::App.AppContext.Services.Catalog.Refresh();
            }, StringTable.GetString(14539), false);
            if (response.LastMessageDateUtc != null)
            {
                // The server's last message time is converted to UTC and compared with the saved
                // last-read time. A missing or unparseable last-read time counts as
                // DateTime.MinValue, so any message date then marks the dispatches as unread.
                DateTimeOffset result = DateTimeOffset.Parse(response.LastMessageDateUtc);
                DateTime dateTime = result.UtcDateTime;
                DateTime valueOrDefault = DateTimeHelper.ParseExactOrNull(global::App.AppContext.Services.Profile.Settings.DispatchesLastReadUtcStructured) ?? DateTime.MinValue;
                if (dateTime > valueOrDefault)
                {
                    global::App.AppContext.GameState.CommCenter.HasUnreadDispatches = true;
                }
            }
            global::App.AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
            TraceWriter.WriteTrace(ProgramTraceType.HUD, StringTable.GetString(14546) + response.Success.ToString());
            // LoginSuccess is set only after the HUD state and the overlay results are in place,
            // so anything that reacts to it sees them.
            LoginSuccess = true;
            TraceWriter.WriteTrace(ProgramTraceType.HUD, StringTable.GetString(14598) + response.Success.ToString());
            IsAuthenticating = false;
        }
        internal string TipOfTheDay
        {
            get
            {
                // A tip with priority 1 is preferred; otherwise a random tip is picked using the
                // current ticks as the seed. The value is cached until something sets this
                // property.
                if (string.IsNullOrEmpty(tipOfTheDay))
                {
                    List<Tip> list = global::App.AppContext.Services.Profile.Tips;
                    Tip tip = list.Where((Tip candidate) => candidate.Priority == 1).FirstOrDefault();
                    if (tip == null)
                    {
                        DateTime utcNow = DateTime.UtcNow;
                        Random random = new Random((int)utcNow.Ticks);
                        // With no priority tip, the profile must hold at least one tip, or this
                        // index throws.
                        tip = list[random.Next(0, list.Count)];
                    }
                    tipOfTheDay = tip.Text;
                }
                return tipOfTheDay;
            }
            set
            {
                SetProperty<string>(ref tipOfTheDay, value, StringTable.GetString(14407));
            }
        }
        /// <summary>
        /// Sets the busy flag; HandleLostCodenameResponse clears it when the reply arrives.
        /// </summary>
        internal void RequestLostCodename()
        {
            IsAuthenticating = true;
            global::App.AppContext.Api.ProfileClient.RecoverCodename(RegistrationViewModel.TempPassword, HandleLostCodenameResponse);
        }
        /// <summary>
        /// Set to the current UTC time whenever a codename or password is recovered, so the view
        /// gets a change notice even when the text stays the same.
        /// </summary>
        public DateTime TriggerRecoveredLostCodename
        {
            get
            {
                return triggerRecoveredLostCodename;
            }
            set
            {
                SetProperty<DateTime>(ref triggerRecoveredLostCodename, value);
            }
        }
        public string CurrentServerTarget
        {
            get
            {
                // Host 0 and host 1 each get their own label; any other index reuses the second
                // label followed by the index number.
                switch (ApiClientBase.HostIndex)
                {
                    case 0:
                        return SettingsStore.Instance.Setting50Text3 + StringTable.GetString(14462) + SettingsStore.Instance.Setting49Text3;
                    case 1:
                        return SettingsStore.Instance.Setting50Text3 + StringTable.GetString(14462) + SettingsStore.Instance.Setting45Text3;
                    default:
                        return SettingsStore.Instance.Setting50Text3 + StringTable.GetString(14462) + SettingsStore.Instance.Setting45Text3 + ApiClientBase.HostIndex;
                }
            }
        }
        public void ResetServerTarget()
        {
            // The label is raised after the host changes so that the bound text shows the new
            // target.
            ApiClientBase.RotateHost();
            RaisePropertyChanged<string>(() => CurrentServerTarget);
        }
        private void HandleLostCodenameResponse(LostCodenameResponse response)
        {
            IsAuthenticating = false;
            // A reply with neither a temporary password nor a codename returns early, so nothing
            // is shown in the overlay.
            if (string.IsNullOrEmpty(response.TempPassword))
            {
                if (string.IsNullOrEmpty(response.Codename))
                {
                    return;
                }
                Codename = response.Codename;
                if (response.ResponseStatuses == null)
                {
                    response.ResponseStatuses = new List<CommandResult>();
                }
                // An information message naming the recovered codename is added to the reply's
                // statuses, which are shown at the end of this method.
                response.ResponseStatuses.Add(new CommandResult
                {
                    MessageType = MessageTypes.Information,
                    Message = string.Format(SettingsStore.Instance.Setting68Value, response.Codename)
                });
                TriggerRecoveredLostCodename = DateTime.UtcNow;
            }
            else
            {
                // The sign-in runs in the background, and its 2-second delay lets the Password and
                // Codename assignments below take effect before LoginAsync reads them.
                SafeTaskRunner.FireAndForget(async delegate
                {
                    await this.ReauthenticateAsync();
                }, StringTable.GetString(14451), LogSeverityEnum.Error);
                Password = response.TempPassword;
                TriggerRecoveredLostCodename = DateTime.UtcNow;
                if (!string.IsNullOrEmpty(response.Codename))
                {
                    Codename = response.Codename;
                }
            }
            global::App.AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
        }
        /// <summary>
        /// Waits 2 seconds and then signs in without the integrity token path.
        /// </summary>
        private async Task ReauthenticateAsync()
        {
            await Task.Delay(2000);
            await LoginAsync(false);
        }
    }
}
