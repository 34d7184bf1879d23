/*
 * Sends requests to a remote service and turns the replies into typed results. Most calls follow
 * the same pattern: build a request object or a list of name-value pairs, pass it to SendRequest
 * from the base class, set CommunicationStatus.IsCommunicating, then give the returned handler a
 * lambda. That lambda calls ProcessResponse with a preset empty or failed response and the
 * caller's callback. If an exception is caught, ReportFailure records it and the callback still
 * gets a fallback object. Login, LoginJwtAsync and CreateAccount then run the same steps on
 * success: store the log token, save credentials, dispatch content and apply mission actions.
 * LoadRootHud and OnRootHudLoaded share two fields to drive a repeating refresh of the root HUD.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Interfaces;
using Zennorio.Client.Models.Svc;

namespace App
{
    /// <summary>
    /// Adds the login, account, content and HUD calls to the shared request and response handling
    /// of ServiceHandlerBase.
    /// </summary>
    internal class ServiceClient : ServiceHandlerBase
    {
        /// <summary>
        /// Repeating action that re-runs LoadRootHud. It is non-null only while a refresh cycle
        /// started by OnRootHudLoaded is active.
        /// </summary>
        private IScheduledAction refreshTimer;
        /// <summary>
        /// Counts root HUD callbacks in the current refresh cycle. A value of 0 means no cycle has
        /// counted a callback yet, so the next callback may start one.
        /// </summary>
        private int refreshAttempts;

        /// <summary>
        /// The location tracker supplies the latitude and longitude that are passed to StoreLocation
        /// before several requests.
        /// </summary>
        internal ServiceClient(ApiClientBase apiClient, ICommunicationStatus communicationStatus, ILocationTracker context, IErrorReporter errorReporter, IUserSession userSession, bool runInline = false)
            : base(apiClient, communicationStatus, errorReporter, userSession, runInline)
        {
            // Kept so that StoreLocation can read Latitude and Longitude at the moment each
            // request is sent.
            Context = context;
        }

        /// <summary>
        /// The setter is private, so only the constructor can replace the tracker.
        /// </summary>
        protected ILocationTracker Context { get; private set; }

        public void SignInWithSso(string url, ResultCallback<SingleSignOnResponse> callback)
        {
            string methodName = StringTable.GetString(1085010);
            // The fallback carries the caller's url, so even a failed or thrown call returns the
            // url that was asked for.
            var emptyResponse = new SingleSignOnResponse { Url = url };
            // SendRequest runs before the try, so an exception from it reaches the caller instead
            // of ReportFailure.
            IResponseHandler handler = SendRequest(StringTable.GetString(1085049), null, false, false, null);
            CommunicationStatus.IsCommunicating = true;

            try
            {
                handler.Handle<SingleSignOnResponse>(result =>
                {
                    if (result.Data != null)
                    {
                        // Copies the url onto the returned data so the callback sees the same url
                        // that was requested, whatever the server sent.
                        result.Data.Url = url;
                    }
                    if (result.Data != null && result.Data.Success)
                    {
                        // The shared static AuthToken changes only on a successful reply. A failed
                        // sign-in leaves the previous token in place.
                        ServiceHandlerBase.AuthToken = result.Data.Token;
                    }
                    // The callback is passed straight through, so any post-processing has to
                    // happen above this call.
                    ProcessResponse<SingleSignOnResponse>(result, emptyResponse, methodName, callback, true, null);
                });
            }
            catch (Exception ex)
            {
                ReportFailure(methodName, ex, emptyResponse, null);
                InvokeCallback<SingleSignOnResponse>(emptyResponse, callback);
            }
        }

        public void RecoverCodename(string tempPassword, ResultCallback<LostCodenameResponse> callback = null)
        {
            string methodName = StringTable.GetString(1085046);

            try
            {
                // Unlike SignInWithSso, the fallback and SendRequest are created inside the try,
                // so a failure while sending also goes to ReportFailure and the callback.
                var emptyResponse = new LostCodenameResponse();
                IResponseHandler handler = SendRequest(StringTable.GetString(1085061), null, true, false, new LostCodenameRequest { TempPassword = tempPassword });
                CommunicationStatus.IsCommunicating = true;
                handler.Handle<LostCodenameResponse>(result =>
                {
                    TraceWriter.WriteTrace(ProgramTraceType.OtherServiceRequest, StringTable.GetString(1084479));
                    // Wraps the callback in InvokeCallback rather than passing it directly,
                    // because callback may be null here by default.
                    ProcessResponse<LostCodenameResponse>(result, emptyResponse, methodName, response => InvokeCallback<LostCodenameResponse>(response, callback), true, null);
                });
            }
            catch (Exception ex)
            {
                var failedResponse = new LostCodenameResponse();
                ReportFailure(methodName, ex, failedResponse, null);
                InvokeCallback<LostCodenameResponse>(failedResponse, callback);
            }
        }

        /// <summary>
        /// Awaitable version of Login that sends codename and password inside a LoginJwtRequest
        /// body instead of as name-value pairs. It also sends device info and returns the processed
        /// response as well as invoking the optional callback.
        /// </summary>
        public async Task<LoginResponse> LoginJwtAsync(string codename, string password, DateTime lastContentSync, string accountId, string accountName, string deviceInfo, ResultCallback<LoginResponse> callback = null)
        {
            string methodName = StringTable.GetString(1084585);

            try
            {
                // Any path that does not reach a successful ProcessResponse result sees
                // AuthorizationFailed set to true.
                var failedResponse = new LoginResponse { AuthorizationFailed = true };
                IResponseHandler handler = SendRequest(StringTable.GetString(1084576), null, true, true, new LoginJwtRequest
                {
                    Codename = codename,
                    Password = password,
                    AccountName = accountName,
                    AccountId = accountId,
                    LastContentSynchDateTime = lastContentSync.ToString(StringTable.GetString(1084607), CultureInfo.InvariantCulture),
                    DeviceInfo = deviceInfo
                });
                // The location is stored after SendRequest has built the request but before the
                // reply is awaited.
                StoreLocation(Context.Latitude, Context.Longitude);
                CommunicationStatus.IsCommunicating = true;

                ApiResponse<LoginResponse> result = await handler.Handle<LoginResponse>();

                TraceWriter.WriteTrace(ProgramTraceType.OtherServiceRequest, StringTable.GetString(1084593));
                // No callback is passed here, so the callback is invoked only once, at the end of
                // the method, after the success or failure work has run.
                LoginResponse response = ProcessResponse<LoginResponse>(result, failedResponse, methodName, null, true, null);
                TraceWriter.WriteTrace(ProgramTraceType.OtherServiceRequest, StringTable.GetString(1084615));

                // These success steps match CompleteLogin, except that content is dispatched from
                // result.Data instead of from the processed response.
                if (response.Success)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.OtherServiceRequest, StringTable.GetString(1084652));
                    ApplyLogToken(response);
                    SaveCredentials(codename, password, response);
                    AppContext.Api.LogServiceRequest(codename, password, response.Jwt, DateTimeHelper.ParseDateOrMin(response.JwtExpiresUtc));
                    DispatchLoginContent(result.Data);
                    ApplyMissionActions(response);
                }
                else
                {
                    TraceWriter.WriteTrace(ProgramTraceType.OtherServiceRequest, StringTable.GetString(1084666));
                    // Counts the status entries only for the trace message, for example 2 statuses
                    // gives a trace of the form prefix, "2", suffix.
                    int statusCount = response.ResponseStatuses.Count();
                    TraceWriter.WriteTrace(ProgramTraceType.ServiceError, string.Concat(StringTable.GetString(1084681), statusCount.ToString(), StringTable.GetString(1084686)));
                    response.AuthorizationFailed = true;
                    // Clears the stored location after a refused login, so the coordinates sent
                    // with this attempt are not kept.
                    StoreLocation(0d, 0d);
                }

                // The null check means a caller that only awaits the task is never called back.
                if (callback != null)
                {
                    InvokeCallback<LoginResponse>(response, callback);
                }
                return response;
            }
            catch (Exception ex)
            {
                var failedResponse = new LoginResponse { AuthorizationFailed = true };
                ReportFailure(methodName, ex, failedResponse, null);
                if (callback != null)
                {
                    InvokeCallback<LoginResponse>(failedResponse, callback);
                }
                return failedResponse;
            }
        }

        /// <summary>
        /// Callback-based login that sends codename and password as name-value pairs next to a
        /// LoginRequest body. All follow-up work runs inside the callback given to ProcessResponse.
        /// </summary>
        public void Login(string codename, string password, DateTime lastContentSync, string accountId, string accountName, ResultCallback<LoginResponse> callback = null)
        {
            string methodName = StringTable.GetString(1085099);

            try
            {
                var failedResponse = new LoginResponse { AuthorizationFailed = true };
                var parameters = new List<NamePair>
                {
                    new NamePair(StringTable.GetString(1085114), codename),
                    new NamePair(StringTable.GetString(1085109), password)
                };
                IResponseHandler handler = SendRequest(StringTable.GetString(1085089), parameters, true, false, new LoginRequest
                {
                    AccountName = accountName,
                    AccountId = accountId,
                    LastContentSynchDateTime = lastContentSync.ToString(StringTable.GetString(1085112), CultureInfo.InvariantCulture)
                });
                StoreLocation(Context.Latitude, Context.Longitude);
                CommunicationStatus.IsCommunicating = true;
                handler.Handle<LoginResponse>(result =>
                {
                    TraceWriter.WriteTrace(ProgramTraceType.OtherServiceRequest, StringTable.GetString(1084547));
                    // Success or failure handling runs inside this lambda, and the caller's
                    // callback is invoked only after it finishes. The caller therefore sees saved
                    // credentials and AuthorizationFailed already set.
                    ProcessResponse<LoginResponse>(result, failedResponse, methodName, response =>
                    {
                        TraceWriter.WriteTrace(ProgramTraceType.OtherServiceRequest, StringTable.GetString(1084485));
                        if (response.Success)
                        {
                            CompleteLogin(codename, password, response);
                        }
                        else
                        {
                            TraceWriter.WriteTrace(ProgramTraceType.OtherServiceRequest, StringTable.GetString(1084522));
                            int statusCount = response.ResponseStatuses.Count();
                            TraceWriter.WriteTrace(ProgramTraceType.ServiceError, string.Concat(StringTable.GetString(1084537), statusCount.ToString(), StringTable.GetString(1084542)));
                            response.AuthorizationFailed = true;
                            StoreLocation(0d, 0d);
                        }
                        // Runs on both branches, so the caller always gets the response, whether
                        // the login succeeded or was refused.
                        InvokeCallback<LoginResponse>(response, callback);
                    }, true, null);
                });
            }
            catch (Exception ex)
            {
                var failedResponse = new LoginResponse { AuthorizationFailed = true };
                ReportFailure(methodName, ex, failedResponse, null);
                InvokeCallback<LoginResponse>(failedResponse, callback);
            }
        }

        /// <summary>
        /// Finishes a successful login. The token is applied first, then credentials and settings
        /// are saved, the request is logged with the JWT and its parsed expiry, and content and
        /// mission actions are dispatched. Apart from the logging call, each step catches its own
        /// exceptions, so a failure in one does not stop the next.
        /// </summary>
        private void CompleteLogin(string username, string password, LoginResponse response)
        {
            TraceWriter.WriteTrace(ProgramTraceType.OtherServiceRequest, StringTable.GetString(1085132));
            ApplyLogToken(response);
            SaveCredentials(username, password, response);
            // ParseDateOrMin is used for the expiry, so a missing or unparsable JwtExpiresUtc does
            // not throw here.
            AppContext.Api.LogServiceRequest(username, password, response.Jwt, DateTimeHelper.ParseDateOrMin(response.JwtExpiresUtc));
            DispatchLoginContent(response);
            ApplyMissionActions(response);
        }

        /// <summary>
        /// Copies mission actions from the login reply onto the map overlay. Only values above zero
        /// are applied: 0 or a negative number keeps the overlay's current value, while 3 sets the
        /// matching MissionActionEnum.
        /// </summary>
        private static void ApplyMissionActions(LoginResponse response)
        {
            try
            {
                if (response.DailyMissionAction > 0)
                {
                    AppContext.GameState.MapOverlay.DailyMissionEnum = (MissionActionEnum)response.DailyMissionAction;
                }
                if (response.PrimaryMissionAction > 0)
                {
                    AppContext.GameState.MapOverlay.PrimaryMissionEnum = (MissionActionEnum)response.PrimaryMissionAction;
                }
            }
            catch (Exception)
            {
                // The exception is swallowed. Execution stops only when a debugger is attached, so
                // release behaviour carries on without mission updates.
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
        }

        /// <summary>
        /// Syncs profile settings with the login reply and the credentials that were used. The
        /// formations are cleared once if any setting changed.
        /// </summary>
        private void SaveCredentials(string username, string password, LoginResponse response)
        {
            try
            {
                bool changed = false;

                // The profile flag DisableCustomMapServerOverride mirrors the response flag
                // DisableGoogleMapsOnIos. It is written only when the two differ, so an unchanged
                // value does not count as a change.
                if (AppContext.Services.Profile.Settings.DisableCustomMapServerOverride != response.DisableGoogleMapsOnIos)
                {
                    AppContext.Services.Profile.Settings.DisableCustomMapServerOverride = response.DisableGoogleMapsOnIos;
                    changed = true;
                }

                if (AppContext.Services.Profile.Settings.RecentPruchaseMade != response.RecentPruchaseMade)
                {
                    AppContext.Services.Profile.Settings.RecentPruchaseMade = response.RecentPruchaseMade;
                    changed = true;
                }

                // A new codename or password also replaces the stored PlayerId. If username is
                // null, Equals throws and the catch shows an alert.
                if (!username.Equals(AppContext.Services.Profile.Settings.Username) || !password.Equals(AppContext.Services.Profile.Settings.Password))
                {
                    // PlayerId is assigned first, so if response.HUD is null the exception stops
                    // the update before Username and Password change.
                    AppContext.Services.Profile.Settings.PlayerId = response.HUD.PlayerId;
                    AppContext.Services.Profile.Settings.Username = username;
                    AppContext.Services.Profile.Settings.Password = password;
                    changed = true;
                }

                if (changed)
                {
                    // Runs at most once, even when several settings changed in the same call.
                    AppContext.Services.Profile.ClearFormations();
                }
            }
            catch (Exception)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                AppContext.GameState.Overlay.ShowAlert(SettingsStore.Instance.SettingText283, null);
            }
        }

        /// <summary>
        /// Stores the log token as the shared AuthToken and derives ApiClientBase.RequestCount from
        /// it. Any exception shows an alert instead of reaching the login flow.
        /// </summary>
        private void ApplyLogToken(LoginResponse response)
        {
            try
            {
                // The token is assigned even when it is null. In that case RequestCount is left
                // unchanged.
                ServiceHandlerBase.AuthToken = response.LogToken;
                if (ServiceHandlerBase.AuthToken != null)
                {
                    var regex = new Regex(StringTable.GetString(1085146));
                    // Removes every match of the table pattern before the characters are summed.
                    string stripped = regex.Replace(ServiceHandlerBase.AuthToken, "");
                    // Sums the character codes of the stripped token and keeps the last digit, so
                    // RequestCount always ends up from 0 to 9. For example "ab" gives 97 + 98 =
                    // 195, and 195 % 10 = 5.
                    ApiClientBase.RequestCount = stripped.ToCharArray().Select(c => Convert.ToInt32(c)).Sum() % 10;
                }
            }
            catch (Exception)
            {
                AppContext.GameState.Overlay.ShowAlert(SettingsStore.Instance.SettingText293, null);
            }
        }

        /// <summary>
        /// Passes the content, upgrades and inventory parts of the login reply to DispatchResponse,
        /// each together with the whole response.
        /// </summary>
        private void DispatchLoginContent(LoginResponse response)
        {
            try
            {
                DispatchResponse<Content>(response.GameContent, response);
                DispatchResponse<PlayerScopeUpgradesResponse>(response.PlayerUpgrades, response);
                // All three calls share one try, so an exception in an earlier dispatch skips the
                // ones after it and shows a single alert.
                DispatchResponse<PlayerInventoryResponse>(response.PlayerInventory, response);
            }
            catch (Exception)
            {
                AppContext.GameState.Overlay.ShowAlert(SettingsStore.Instance.SettingText273, null);
            }
        }

        /// <summary>
        /// Asks for content changed since lastContentSync, sending the date as an invariant-culture
        /// string in a name-value pair.
        /// </summary>
        public void GetContent(DateTime lastContentSync, ResultCallback<Content> callback = null)
        {
            string methodName = StringTable.GetString(1085139);

            try
            {
                var emptyResponse = new Content();
                var parameters = new List<NamePair>
                {
                    new NamePair(StringTable.GetString(1085182), lastContentSync.ToString(StringTable.GetString(1085209), CultureInfo.InvariantCulture))
                };
                IResponseHandler handler = SendRequest(StringTable.GetString(1085167), parameters, false, false, null);
                StoreLocation(Context.Latitude, Context.Longitude);
                CommunicationStatus.IsCommunicating = true;
                handler.Handle<Content>(result =>
                {
                    ProcessResponse<Content>(result, emptyResponse, methodName, content =>
                    {
                        // Dispatches the raw result.Data rather than the processed content, and
                        // does so before the caller's callback runs.
                        DispatchResponse<Content>(result.Data, result.Data);
                        InvokeCallback<Content>(content, callback);
                    }, true, null);
                });
            }
            catch (Exception ex)
            {
                var failedResponse = new Content();
                ReportFailure(methodName, ex, failedResponse, null);
                InvokeCallback<Content>(failedResponse, callback);
            }
        }

        /// <summary>
        /// Creates an account and, on success, logs the new user in through CompleteLogin, so the
        /// new credentials are saved before the callback runs.
        /// </summary>
        public void CreateAccount(string codename, string email, string password, string birthDate, string gender, int factionId, string referralCode, string accountId, string accountName, string deviceInfo, ResultCallback<CreateAccountResponse> callback)
        {
            string methodName = StringTable.GetString(1085211);

            try
            {
                var emptyResponse = new CreateAccountResponse();
                var request = new CreateAccountRequest
                {
                    AcceptedEULA = true,
                    BirthDate = birthDate,
                    Codename = codename,
                    ConfirmedOldEnough = true,
                    Email = email,
                    FactionId = factionId,
                    Gender = gender,
                    Password = password,
                    ReferralCode = referralCode,
                    AccountId = accountId,
                    AccountName = accountName,
                    DeviceInfo = deviceInfo
                };
                var parameters = new List<NamePair>
                {
                    new NamePair(StringTable.GetString(1085206), codename)
                };
                IResponseHandler handler = SendRequest(StringTable.GetString(1085217), parameters, true, true, request);
                CommunicationStatus.IsCommunicating = true;
                handler.Handle<CreateAccountResponse>(result =>
                {
                    ProcessResponse<CreateAccountResponse>(result, emptyResponse, methodName, response =>
                    {
                        if (response.Success)
                        {
                            // CreateAccountResponse is accepted where a LoginResponse is expected,
                            // so the same completion steps run as for a normal login.
                            CompleteLogin(codename, password, response);
                        }
                        // The callback runs on both success and failure. Failure does not set
                        // AuthorizationFailed here, unlike the login methods.
                        InvokeCallback<CreateAccountResponse>(response, callback);
                    }, true, null);
                });
            }
            catch (Exception ex)
            {
                var failedResponse = new CreateAccountResponse();
                ReportFailure(methodName, ex, failedResponse, null);
                InvokeCallback<CreateAccountResponse>(failedResponse, callback);
            }
        }

        public void GetRootHud(ResultCallback<RootHudNode> callback = null)
        {
            string methodName = StringTable.GetString(1085257);
            var emptyResponse = new RootHudNode();
            // As in SignInWithSso, SendRequest is outside the try, so only a failure inside Handle
            // reaches ReportFailure.
            IResponseHandler handler = SendRequest(StringTable.GetString(1085250), null, false, false, null);
            CommunicationStatus.IsCommunicating = true;

            try
            {
                // ProcessResponse gets the caller's callback directly. LoadRootHud uses this to
                // route replies into OnRootHudLoaded.
                handler.Handle<RootHudNode>(result => ProcessResponse<RootHudNode>(result, emptyResponse, methodName, callback, true, null));
            }
            catch (Exception ex)
            {
                ReportFailure(methodName, ex, emptyResponse, null);
                InvokeCallback<RootHudNode>(emptyResponse, callback);
            }
        }

        public void VerifyReferralCode(string referralCode, ResultCallback<ReferralVerificationResponse> callback)
        {
            string methodName = StringTable.GetString(1085275);
            var emptyResponse = new ReferralVerificationResponse();
            // Shares the request type with SubmitReferralCheck. The two differ in the request name
            // and in the fourth SendRequest flag.
            var request = new VerifyReferralCodeRequest { ReferralCode = referralCode };
            IResponseHandler handler = SendRequest(StringTable.GetString(1085294), null, true, true, request);
            CommunicationStatus.IsCommunicating = true;

            try
            {
                handler.Handle<ReferralVerificationResponse>(result => ProcessResponse<ReferralVerificationResponse>(result, emptyResponse, methodName, callback, true, null));
            }
            catch (Exception ex)
            {
                ReportFailure(methodName, ex, emptyResponse, null);
                InvokeCallback<ReferralVerificationResponse>(emptyResponse, callback);
            }
        }

        public void SubmitReferralCheck(string referralCode, ResultCallback<ResponseBase> callback)
        {
            string methodName = StringTable.GetString(1085343);
            var emptyResponse = new ResponseBase();
            var request = new VerifyReferralCodeRequest { ReferralCode = referralCode };
            // The reply is read only as a ResponseBase, so the caller sees status but no referral
            // details.
            IResponseHandler handler = SendRequest(StringTable.GetString(1085303), null, true, false, request);
            CommunicationStatus.IsCommunicating = true;

            try
            {
                handler.Handle<ResponseBase>(result => ProcessResponse<ResponseBase>(result, emptyResponse, methodName, callback, true, null));
            }
            catch (Exception ex)
            {
                ReportFailure(methodName, ex, emptyResponse, null);
                InvokeCallback<ResponseBase>(emptyResponse, callback);
            }
        }

        public void GetCurrentZoneState(ResultCallback<CurrentZoneStateResponse> callback)
        {
            string methodName = StringTable.GetString(1085358);
            var emptyResponse = new CurrentZoneStateResponse();
            // No body or parameters are sent. Only the request name and the two flags select what
            // is fetched.
            IResponseHandler handler = SendRequest(StringTable.GetString(1085364), null, false, true, null);
            CommunicationStatus.IsCommunicating = true;

            try
            {
                handler.Handle<CurrentZoneStateResponse>(result => ProcessResponse<CurrentZoneStateResponse>(result, emptyResponse, methodName, callback, true, null));
            }
            catch (Exception ex)
            {
                ReportFailure(methodName, ex, emptyResponse, null);
                InvokeCallback<CurrentZoneStateResponse>(emptyResponse, callback);
            }
        }

        public void SavePreferences(ResultCallback<ResponseBase> callback, string culture)
        {
            string methodName = StringTable.GetString(1085436);
            var emptyResponse = new ResponseBase();
            // Only the culture is sent. The callback comes first in the parameters, so it is not
            // optional here, unlike other methods.
            var request = new SavePreferencesRequest { Culture = culture };
            IResponseHandler handler = SendRequest(StringTable.GetString(1085399), null, true, false, request);
            CommunicationStatus.IsCommunicating = true;

            try
            {
                handler.Handle<ResponseBase>(result => ProcessResponse<ResponseBase>(result, emptyResponse, methodName, callback, true, null));
            }
            catch (Exception ex)
            {
                ReportFailure(methodName, ex, emptyResponse, null);
                InvokeCallback<ResponseBase>(emptyResponse, callback);
            }
        }

        /// <summary>
        /// Entry point for the root HUD refresh cycle. The scheduled timer also calls this method
        /// again on each tick.
        /// </summary>
        internal void LoadRootHud()
        {
            try
            {
                GetRootHud(new ResultCallback<RootHudNode>(OnRootHudLoaded));
            }
            catch (Exception ex)
            {
                // Reports synchronous failures through the error service instead of rethrowing, so
                // a failing tick does not break the timer that called it.
                AppContext.Services.Errors.ReportError(StringTable.GetString(1084424), ex);
            }
        }

        /// <summary>
        /// Callback for each root HUD reply. The first reply in a cycle shows an info message and
        /// starts a repeating action that calls LoadRootHud. The next replies only count. The first
        /// reply to find the counter at 24 cancels the action and resets both fields, so a cycle
        /// handles 25 replies. After a reset, the next reply can start a new cycle.
        /// </summary>
        private void OnRootHudLoaded(RootHudNode node)
        {
            if (refreshAttempts != 0)
            {
                // Counts from 1 up to 24. Replies 2 to 24 of a cycle only increment the counter
                // and return.
                if (refreshAttempts < 24)
                {
                    refreshAttempts++;
                    return;
                }

                // Reached on reply 25. Clearing refreshTimer and refreshAttempts together makes
                // the state look like no cycle has run.
                AppContext.Services.PropertyNotifier.CancelAction(refreshTimer);
                refreshTimer = null;
                refreshAttempts = 0;
                return;
            }

            // Guards against starting a second timer when a reply arrives with the counter at 0
            // but a timer already set.
            if (refreshTimer != null)
            {
                return;
            }

            AppContext.GameState.Overlay.ShowInfo(SettingsStore.Instance.CacheEntry12Text, null);
            // The timer is stored before it is scheduled, so a reply arriving during scheduling
            // takes the guard above rather than creating a second timer.
            refreshTimer = AppContext.Services.PropertyNotifier.CreateAction(10, 0, StringTable.GetString(1084461));
            refreshTimer.IsRepeating = true;
            refreshTimer.Schedule(new Action(LoadRootHud));
            // Moves the counter off 0, so later replies take the counting branch instead of
            // starting another cycle.
            refreshAttempts++;
        }
    }
}
