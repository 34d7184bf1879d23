/*
 * Issues zone-related server requests on top of ServiceHandlerBase and hands each typed result to
 * an optional callback once its response arrives. Each fetch method builds a request path,
 * sometimes formatted with a zone id, plus optional name/value parameters or a body, and passes
 * them to SendRequest. It then marks CommunicationStatus as busy and registers a delegate with the
 * returned handler. That delegate either checks the response itself through HandleResponse or
 * hands it to ProcessResponse. LastRequestKey lets the bounds query drop responses that a newer
 * query has replaced, and the location stored in the base class lets CheckConnection skip repeat
 * checks. When an exception is caught, a fresh response object goes to ReportFailure and then to
 * the callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Zennorio.Client.Enums;
using Zennorio.Client.Interfaces;
using Zennorio.Client.Models.Svc;
namespace App
{
    /// <summary>
    /// All requests share the base class's client, communication status, error reporter and user
    /// session given to the constructor, so calls made through one instance update the same
    /// IsCommunicating flag.
    /// </summary>
    internal class ZoneService : ServiceHandlerBase
    {
        /// <summary>
        /// Holds the key of the most recent FetchZonesInBounds call and is written only there. A
        /// response is delivered only if the key rebuilt from its own bounds still equals this
        /// value.
        /// </summary>
        public string LastRequestKey;

        /// <summary>
        /// Source of the Latitude and Longitude that CheckConnection compares and stores. It is set
        /// once in the constructor.
        /// </summary>
        private ILocationTracker config;

        /// <summary>
        /// Backing field for IsBusy. In this class only CheckConnection writes it.
        /// </summary>
        private bool isBusy;

        protected ILocationTracker Config
        {
            get => config;
            private set => config = value;
        }

        /// <summary>
        /// The tracker becomes Config. All other dependencies and the option flag go unchanged to
        /// ServiceHandlerBase.
        /// </summary>
        internal ZoneService(ApiClientBase apiClient, ICommunicationStatus communicationStatus, ILocationTracker location, IErrorReporter errorReporter, IUserSession userSession, bool option = false)
            : base(apiClient, communicationStatus, errorReporter, userSession, option)
        {
            Config = location;
        }

        /// <summary>
        /// Only the latest call's response reaches its callback. A response from an earlier call
        /// whose bounds differ is traced and then dropped, without calling its callback or clearing
        /// IsCommunicating.
        /// </summary>
        public void FetchZonesInBounds(double minLatitude, double minLongitude, double maxLatitude, double maxLongitude, ResultCallback<ZoneListResponse> callback = null)
        {
            IResponseHandler handler = null;
            // Label handed to ReportFailure by both catch blocks, so failures before sending and
            // while handling the response are reported under the same name.
            string text = StringTable.GetString(1081855);
            try
            {
                // The key is stored before the request is sent, so any later call replaces it
                // before this request's response can arrive and be compared.
                LastRequestKey = BuildRequestKey(minLatitude, minLongitude, maxLatitude, maxLongitude);
                string message = StringTable.GetString(1082946);
                DateTime now = DateTime.Now;
                // The timestamp uses InvariantCulture, so its format in the trace stays the same
                // on every machine locale.
                TraceWriter.WriteTrace(ProgramTraceType.Pins, message + now.ToString(StringTable.GetString(1082960), CultureInfo.InvariantCulture) + StringTable.GetString(1082966) + LastRequestKey);
                // The parameters are listed as min latitude, max latitude, min longitude, max
                // longitude. This order differs from the argument order and from the order
                // BuildRequestKey uses.
                List<NamePair> parameters = new List<NamePair>
                {
                    new NamePair(StringTable.GetString(1082888), ApiClientBase.FormatNumber(minLatitude)),
new NamePair(StringTable.GetString(1082904), ApiClientBase.FormatNumber(maxLatitude)),
new NamePair(StringTable.GetString(1082923), ApiClientBase.FormatNumber(minLongitude)),
new NamePair(StringTable.GetString(1082943), ApiClientBase.FormatNumber(maxLongitude))
                };
                // SendRequest is inside the try, so an exception while building or sending is
                // caught below and still reaches the callback.
                handler = SendRequest(StringTable.GetString(1082984), parameters, false, false, null);
                CommunicationStatus.IsCommunicating = true;
                handler.Handle(delegate (ApiResponse<ZoneListResponse> response)
                {
                    // The delegate captures this call's four bounds, so rebuilding the key here
                    // gives the key of this request rather than the latest one.
                    string key = BuildRequestKey(minLatitude, minLongitude, maxLatitude, maxLongitude);
                    TraceWriter.WriteTrace(ProgramTraceType.Pins, StringTable.GetString(1082446) + DateTime.Now.ToString(StringTable.GetString(1082463), CultureInfo.InvariantCulture) + StringTable.GetString(1082453) + key);
                    // For example, bounds (1, 2, 3, 4) are sent and then bounds (1, 2, 3, 5) are
                    // sent before the first reply. When the first reply arrives, its rebuilt key
                    // no longer equals LastRequestKey, so it is discarded.
                    if (!key.Equals(LastRequestKey))
                    {
                        TraceWriter.WriteTrace(ProgramTraceType.Pins, StringTable.GetString(1082527) + DateTime.Now.ToString(StringTable.GetString(1082463), CultureInfo.InvariantCulture));
                        return;
                    }
                    try
                    {
                        CommunicationStatus.IsCommunicating = false;
                        // HandleResponse decides success from the parsed data, status code,
                        // content length and raw body. Only a successful result lets the server's
                        // own data through.
                        IResponseBase responseBase = HandleResponse(response.Data, response.StatusCode, response.ContentLength, response.Body);
                        if (responseBase.Success)
                        {
                            // This reads response.Data.Zones.Count directly. A successful response
                            // whose Zones is null would throw here and be handled by the catch
                            // below.
                            TraceWriter.WriteTrace(ProgramTraceType.Pins, StringTable.GetString(1082455) + response.Data.Zones.Count);
                            InvokeCallback(response.Data, callback);
                        }
                        else
                        {
                            // Wraps the failure result in a ZoneListResponse, so the caller always
                            // gets the list type whether the call succeeded or failed.
                            InvokeCallback(new ZoneListResponse(responseBase), callback);
                        }
                        TraceWriter.WriteTrace(ProgramTraceType.Pins, StringTable.GetString(1082490) + DateTime.Now.ToString(StringTable.GetString(1082463), CultureInfo.InvariantCulture));
                    }
                    catch (Exception ex)
                    {
                        // A response that throws during handling gets an empty list response.
                        // ReportFailure fills in or records the failure before the callback sees
                        // it.
                        ZoneListResponse failedResponse = new ZoneListResponse();
                        ReportFailure(text, ex, failedResponse, null);
                        InvokeCallback(failedResponse, callback);
                    }
                });
            }
            catch (Exception ex)
            {
                // Reached when building the key, writing the trace, creating the parameters,
                // sending or registering the handler throws. No response delegate will run in that
                // case.
                ZoneListResponse zoneListResponse = new ZoneListResponse();
                ReportFailure(text, ex, zoneListResponse, null);
                InvokeCallback(zoneListResponse, callback);
            }
        }

        /// <summary>
        /// Joins the four bounds in min latitude, min longitude, max latitude, max longitude order
        /// with the same separator string. The doubles are converted with the current culture,
        /// which is consistent because both key builds run in the same process.
        /// </summary>
        private static string BuildRequestKey(double minLatitude, double minLongitude, double maxLatitude, double maxLongitude)
        {
            return minLatitude + StringTable.GetString(1082982) + minLongitude + StringTable.GetString(1082982) + maxLatitude + StringTable.GetString(1082982) + maxLongitude;
        }

        /// <summary>
        /// SendRequest is called before the try, so an exception it throws reaches the caller, not
        /// the callback.
        /// </summary>
        public void FetchZone(int zoneId, ResultCallback<Zone> callback = null)
        {
            IResponseHandler handler = null;
            Zone zone = new Zone();
            // The zone id is placed into a format string with string.Format, using the current
            // culture.
            handler = SendRequest(string.Format(StringTable.GetString(1082994), zoneId), null, false, false, null);
            CommunicationStatus.IsCommunicating = true;
            try
            {
                CommunicationStatus.IsCommunicating = false;
                handler.Handle(delegate (ApiResponse<Zone> response)
                {
                    // The pre-built empty zone goes to ProcessResponse along with the label and
                    // the callback. The catch below also reports and returns that same zone
                    // object.
                    ProcessResponse(response, zone, StringTable.GetString(1083002), callback, true, null);
                });
            }
            catch (Exception ex)
            {
                ReportFailure(StringTable.GetString(1083002), ex, zone, null);
                InvokeCallback(zone, callback);
            }
        }

        /// <summary>
        /// Set to true when CheckConnection sends its request and back to false when that response
        /// is handled. The setter is public, so other code can change it too.
        /// </summary>
        public bool IsBusy
        {
            get => isBusy;
            set => isBusy = value;
        }

        /// <summary>
        /// Calls back with null instead of sending a request when the location has not changed.
        /// Callers must therefore accept a null result as meaning the check was skipped.
        /// </summary>
        public void CheckConnection(ResultCallback<IResponseBase> callback = null)
        {
            IResponseHandler handler = null;
            string text = StringTable.GetString(1083009);
            try
            {
                // The connection check runs only when the stored location differs from the Latitude
                // and Longitude values on Config. The new values are stored before the request is
                // sent, so a second call with the same values returns early even while the first
                // request is still in flight.
                if (ServiceHandlerBase.HasLocationChanged(Config.Latitude, Config.Longitude))
                {
                    ServiceHandlerBase.StoreLocation(Config.Latitude, Config.Longitude);
                }
                else
                {
                    // The explicit type argument is needed because a bare null gives the compiler
                    // no type to infer for the generic callback.
                    InvokeCallback<IResponseBase>(null, callback);
                    return;
                }
                // Only the path is sent, with no parameters and no body.
                handler = SendRequest(StringTable.GetString(1083038), null, false, false, null);
                CommunicationStatus.IsCommunicating = true;
                // IsBusy is raised only after SendRequest returns. If SendRequest throws, the
                // catch runs and IsBusy stays as it was.
                IsBusy = true;
                if (Debugger.IsAttached)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.OtherServiceRequest, StringTable.GetString(1083041));
                }
                // This delegate clears both IsCommunicating and IsBusy before checking the result,
                // so both flags are reset on success and on failure alike.
                handler.Handle(delegate (ApiResponse<ResponseBase> response)
                {
                    try
                    {
                        CommunicationStatus.IsCommunicating = false;
                        IsBusy = false;
                        IResponseBase responseBase = HandleResponse(response.Data, response.StatusCode, response.ContentLength, response.Body);
                        if (responseBase.Success)
                        {
                            InvokeCallback<IResponseBase>(response.Data, callback);
                        }
                        else
                        {
                            // Resetting the stored location to (0, 0) after a failed check means
                            // the next call with a real location passes the change test and
                            // retries the check.
                            ServiceHandlerBase.StoreLocation(0.0, 0.0);
                            InvokeCallback(responseBase, callback);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions while handling the response end in a plain ResponseBase,
                        // which matches the IResponseBase type the callback expects.
                        ResponseBase failedResponse = new ResponseBase();
                        ReportFailure(text, ex, failedResponse, null);
                        InvokeCallback<IResponseBase>(failedResponse, callback);
                    }
                });
            }
            catch (Exception ex)
            {
                ResponseBase responseBase = new ResponseBase();
                ReportFailure(text, ex, responseBase, null);
                InvokeCallback<IResponseBase>(responseBase, callback);
            }
        }

        /// <summary>
        /// Follows the same pattern as FetchZone but with a different path format and label. Here
        /// too SendRequest runs outside the try.
        /// </summary>
        public void FetchZoneDetails(int zoneId, ResultCallback<Zone> callback = null)
        {
            IResponseHandler handler = null;
            Zone zone = new Zone();
            handler = SendRequest(string.Format(StringTable.GetString(1083081), zoneId), null, false, false, null);
            CommunicationStatus.IsCommunicating = true;
            try
            {
                CommunicationStatus.IsCommunicating = false;
                handler.Handle(delegate (ApiResponse<Zone> response)
                {
                    ProcessResponse(response, zone, StringTable.GetString(1083076), callback, true, null);
                });
            }
            catch (Exception ex)
            {
                ReportFailure(StringTable.GetString(1083076), ex, zone, null);
                InvokeCallback(zone, callback);
            }
        }

        /// <summary>
        /// Unlike FetchZone, this method does not clear IsCommunicating before Handle, so the flag
        /// is left for ProcessResponse or later code to change.
        /// </summary>
        public void FetchLeaderboard(int zoneId, ResultCallback<LeaderboardResponse> callback = null)
        {
            IResponseHandler handler = null;
            LeaderboardResponse leaderboardResponse = new LeaderboardResponse();
            handler = SendRequest(string.Format(StringTable.GetString(1083094), zoneId), null, false, false, null);
            CommunicationStatus.IsCommunicating = true;
            try
            {
                handler.Handle(delegate (ApiResponse<LeaderboardResponse> response)
                {
                    ProcessResponse(response, leaderboardResponse, StringTable.GetString(1083120), callback, true, null);
                });
            }
            catch (Exception ex)
            {
                ReportFailure(StringTable.GetString(1083120), ex, leaderboardResponse, null);
                InvokeCallback(leaderboardResponse, callback);
            }
        }

        /// <summary>
        /// Despite its name, this overload sends a zone request formatted with zoneId and routes
        /// the leaderboard result through ProcessResponse. Other calls named InvokeCallback in this
        /// class pass a result object and resolve to the base method, not to this one.
        /// </summary>
        public void InvokeCallback(int zoneId, ResultCallback<LeaderboardResponse> callback = null)
        {
            IResponseHandler handler = null;
            LeaderboardResponse leaderboardResponse = new LeaderboardResponse();
            string text = StringTable.GetString(1083137);
            handler = SendRequest(string.Format(StringTable.GetString(1083152), zoneId), null, false, false, null);
            CommunicationStatus.IsCommunicating = true;
            try
            {
                handler.Handle(delegate (ApiResponse<LeaderboardResponse> response)
                {
                    ProcessResponse(response, leaderboardResponse, text, callback, true, null);
                });
            }
            catch (Exception ex)
            {
                ReportFailure(text, ex, leaderboardResponse, null);
                InvokeCallback(leaderboardResponse, callback);
            }
        }

        /// <summary>
        /// Has the same shape as the InvokeCallback overload above, with its own path format and
        /// label. The zone id is the only input sent.
        /// </summary>
        public void FetchLeaderboardRank(int zoneId, ResultCallback<LeaderboardResponse> callback = null)
        {
            IResponseHandler handler = null;
            LeaderboardResponse leaderboardResponse = new LeaderboardResponse();
            string text = StringTable.GetString(1083197);
            handler = SendRequest(string.Format(StringTable.GetString(1083215), zoneId), null, false, false, null);
            CommunicationStatus.IsCommunicating = true;
            try
            {
                handler.Handle(delegate (ApiResponse<LeaderboardResponse> response)
                {
                    ProcessResponse(response, leaderboardResponse, text, callback, true, null);
                });
            }
            catch (Exception ex)
            {
                ReportFailure(text, ex, leaderboardResponse, null);
                InvokeCallback(leaderboardResponse, callback);
            }
        }

        /// <summary>
        /// Sets the stored location to (0, 0), so the next CheckConnection with a non-zero location
        /// is not skipped as unchanged.
        /// </summary>
        public void ClearLocation()
        {
            ServiceHandlerBase.StoreLocation(0.0, 0.0);
        }

        /// <summary>
        /// The query is percent-escaped with Uri.EscapeDataString, so "a b" is sent as "a%20b". A
        /// null query makes EscapeDataString throw inside the try, and the outer catch then reports
        /// it to the callback.
        /// </summary>
        public void SearchZones(string query, int page, int pageSize, ResultCallback<ZoneListResponse> callback = null)
        {
            IResponseHandler handler = null;
            string text = StringTable.GetString(1083243);
            try
            {
                List<NamePair> parameters = new List<NamePair>
                {
                    new NamePair(StringTable.GetString(1083236), Uri.EscapeDataString(query)),
new NamePair(StringTable.GetString(1083255), page.ToString()),
new NamePair(StringTable.GetString(1083268), pageSize.ToString())
                };
                // Page and page size are sent as their plain integer strings. This method does not
                // check their range.
                handler = SendRequest(StringTable.GetString(1083284), parameters, false, false, null);
                CommunicationStatus.IsCommunicating = true;
                handler.Handle(delegate (ApiResponse<ZoneListResponse> response)
                {
                    try
                    {
                        CommunicationStatus.IsCommunicating = false;
                        IResponseBase responseBase = HandleResponse(response.Data, response.StatusCode, response.ContentLength, response.Body);
                        if (responseBase.Success)
                        {
                            InvokeCallback(response.Data, callback);
                        }
                        else
                        {
                            InvokeCallback(new ZoneListResponse(responseBase), callback);
                        }
                    }
                    catch (Exception ex)
                    {
                        ZoneListResponse failedResponse = new ZoneListResponse();
                        ReportFailure(text, ex, failedResponse, null);
                        InvokeCallback(failedResponse, callback);
                    }
                });
            }
            catch (Exception ex)
            {
                ZoneListResponse zoneListResponse = new ZoneListResponse();
                ReportFailure(text, ex, zoneListResponse, null);
                InvokeCallback(zoneListResponse, callback);
            }
        }

        /// <summary>
        /// Requests tactical data for one zone. The empty TacticalResponse is both the object given
        /// to ProcessResponse and the result the catch returns if Handle throws.
        /// </summary>
        public void FetchTactical(int zoneId, ResultCallback<TacticalResponse> callback = null)
        {
            IResponseHandler handler = null;
            TacticalResponse tacticalResponse = new TacticalResponse();
            string text = StringTable.GetString(1083300);
            handler = SendRequest(string.Format(StringTable.GetString(1083316), zoneId), null, false, false, null);
            CommunicationStatus.IsCommunicating = true;
            try
            {
                handler.Handle(delegate (ApiResponse<TacticalResponse> response)
                {
                    ProcessResponse(response, tacticalResponse, text, callback, true, null);
                });
            }
            catch (Exception ex)
            {
                ReportFailure(text, ex, tacticalResponse, null);
                InvokeCallback(tacticalResponse, callback);
            }
        }

        /// <summary>
        /// Sends a request with no parameters and handles the response inline, the same way
        /// SearchZones does. No bounds key is set, so these responses are never dropped as stale.
        /// </summary>
        internal void FetchZoneList(ResultCallback<ZoneListResponse> callback)
        {
            IResponseHandler handler = null;
            string text = StringTable.GetString(1083354);
            try
            {
                handler = SendRequest(StringTable.GetString(1083373), null, false, false, null);
                CommunicationStatus.IsCommunicating = true;
                handler.Handle(delegate (ApiResponse<ZoneListResponse> response)
                {
                    try
                    {
                        CommunicationStatus.IsCommunicating = false;
                        IResponseBase responseBase = HandleResponse(response.Data, response.StatusCode, response.ContentLength, response.Body);
                        if (responseBase.Success)
                        {
                            InvokeCallback(response.Data, callback);
                        }
                        else
                        {
                            InvokeCallback(new ZoneListResponse(responseBase), callback);
                        }
                    }
                    catch (Exception ex)
                    {
                        ZoneListResponse failedResponse = new ZoneListResponse();
                        ReportFailure(text, ex, failedResponse, null);
                        InvokeCallback(failedResponse, callback);
                    }
                });
            }
            catch (Exception ex)
            {
                ZoneListResponse zoneListResponse = new ZoneListResponse();
                ReportFailure(text, ex, zoneListResponse, null);
                InvokeCallback(zoneListResponse, callback);
            }
        }

        /// <summary>
        /// Sends a SaveFavoriteZonesRequest body holding only the zone id. The third SendRequest
        /// argument is true here, unlike in the query methods, which pass the parameters list
        /// instead.
        /// </summary>
        internal void SaveFavoriteZone(int zoneId, ResultCallback<ZoneListResponse> callback)
        {
            IResponseHandler handler = null;
            ZoneListResponse zoneListResponse = new ZoneListResponse();
            string text = StringTable.GetString(1083390);
            SaveFavoriteZonesRequest body = new SaveFavoriteZonesRequest
            {
                ZoneId = zoneId
            };
            // SendRequest is called before the try, so its exceptions go to the caller, while a
            // failure registering the handler is reported through the callback.
            handler = SendRequest(StringTable.GetString(1082382), null, true, false, body);
            CommunicationStatus.IsCommunicating = true;
            try
            {
                handler.Handle(delegate (ApiResponse<ZoneListResponse> response)
                {
                    ProcessResponse(response, zoneListResponse, text, callback, true, null);
                });
            }
            catch (Exception ex)
            {
                ReportFailure(text, ex, zoneListResponse, null);
                InvokeCallback(zoneListResponse, callback);
            }
        }

        /// <summary>
        /// Uses the same SaveFavoriteZonesRequest body type as SaveFavoriteZone. The two methods
        /// differ only in the request path string and the failure label.
        /// </summary>
        internal void DeleteFavoriteZone(int zoneId, ResultCallback<ZoneListResponse> callback)
        {
            IResponseHandler handler = null;
            string text = StringTable.GetString(1082429);
            ZoneListResponse zoneListResponse = new ZoneListResponse();
            SaveFavoriteZonesRequest body = new SaveFavoriteZonesRequest
            {
                ZoneId = zoneId
            };
            // As in SaveFavoriteZone, the body carries the zone id and the third argument is true,
            // while the parameter list is null.
            handler = SendRequest(StringTable.GetString(1082389), null, true, false, body);
            CommunicationStatus.IsCommunicating = true;
            try
            {
                handler.Handle(delegate (ApiResponse<ZoneListResponse> response)
                {
                    ProcessResponse(response, zoneListResponse, text, callback, true, null);
                });
            }
            catch (Exception ex)
            {
                ReportFailure(text, ex, zoneListResponse, null);
                InvokeCallback(zoneListResponse, callback);
            }
        }
    }
}
