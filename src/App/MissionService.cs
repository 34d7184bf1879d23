/*
 * Wraps the mission server calls, and each one follows the same asynchronous pattern inherited
 * from ServiceHandlerBase. It builds an empty MissionResponse, looks up an action label and a
 * request path from StringTable, sends the request, marks CommunicationStatus as communicating,
 * then registers a handler that passes the typed ApiResponse to ProcessResponse along with the
 * caller's callback. If registering the handler throws, the failure is reported under the same
 * action label and the callback receives the still-empty response. StartMission alone does extra
 * work in its handler: it requests a reward screen before the shared processing runs.
 */
using Zennorio.Client.Interfaces;
using Zennorio.Client.Models.Svc;

namespace App
{
    internal class MissionService : ServiceHandlerBase
    {
        /// <summary>
        /// All dependencies and the runInline flag go unchanged to the base class, and this class
        /// keeps no fields of its own.
        /// </summary>
        internal MissionService(
            ApiClientBase apiClient,
            ICommunicationStatus communicationStatus,
            IErrorReporter errorReporter,
            IUserSession userSession,
            bool runInline = default)
            : base(apiClient, communicationStatus, errorReporter, userSession, runInline)
        {
        }

        /// <summary>
        /// Takes no mission argument and passes false as the third SendRequest argument, where the
        /// id-based calls below pass true.
        /// </summary>
        internal void GetMissions(ResultCallback<MissionResponse> callback)
        {
            // The response exists before the request is sent, so the catch block has an object to
            // report into and hand back even when no server data arrives.
            var response = new MissionResponse();
            var action = StringTable.GetString(1088385);
            var exc = SendRequest(StringTable.GetString(1088403), null, false, false, null);
            // Set after the request is created but before the handler is attached; nothing in this
            // class clears the flag again.
            CommunicationStatus.IsCommunicating = true;
            try
            {
                exc.Handle<MissionResponse>(
                    delegate (ApiResponse<MissionResponse> result)
                    {
                        ProcessResponse(result, response, action, callback, true, null);
                    });
            }
            catch (System.Exception exception)
            {
                // SendRequest sits outside the try, so only exceptions thrown while attaching the
                // handler arrive here. The caller's callback is then invoked directly with the
                // response created above.
                ReportFailure(action, exception, response, null);
                InvokeCallback(response, callback);
            }
        }

        internal void GetCurrentMissions(ResultCallback<MissionResponse> callback)
        {
            var response = new MissionResponse();
            var action = StringTable.GetString(1088431);
            var exc = SendRequest(StringTable.GetString(1088435), null, true, false, null);
            CommunicationStatus.IsCommunicating = true;
            try
            {
                exc.Handle<MissionResponse>(
                    delegate (ApiResponse<MissionResponse> result)
                    {
                        ProcessResponse(result, response, action, callback, true, null);
                    });
            }
            catch (System.Exception exception)
            {
                ReportFailure(action, exception, response, null);
                InvokeCallback(response, callback);
            }
        }

        /// <summary>
        /// Same flow as GetCurrentMissions, except that the request path depends on the mission id.
        /// </summary>
        internal void GetMissionById(int missionId, ResultCallback<MissionResponse> callback)
        {
            var response = new MissionResponse();
            var action = StringTable.GetString(1088504);
            // The id is formatted into a path template taken from StringTable, so id 42 places the
            // text 42 wherever the template's first placeholder sits.
            var exc = SendRequest(string.Format(StringTable.GetString(1088477), missionId.ToString()),
                null, true, false, null);
            CommunicationStatus.IsCommunicating = true;
            try
            {
                exc.Handle<MissionResponse>(
                    delegate (ApiResponse<MissionResponse> result)
                    {
                        ProcessResponse(result, response, action, callback, true, null);
                    });
            }
            catch (System.Exception exception)
            {
                ReportFailure(action, exception, response, null);
                InvokeCallback(response, callback);
            }
        }

        /// <summary>
        /// Uses its own action label and path template but otherwise repeats the id-based flow of
        /// GetMissionById.
        /// </summary>
        internal void GetMissionDetails(int missionId, ResultCallback<MissionResponse> callback)
        {
            var response = new MissionResponse();
            var action = StringTable.GetString(1087507);
            var exc = SendRequest(string.Format(StringTable.GetString(1088503), missionId.ToString()),
                null, true, false, null);
            CommunicationStatus.IsCommunicating = true;
            try
            {
                exc.Handle<MissionResponse>(
                    delegate (ApiResponse<MissionResponse> result)
                    {
                        ProcessResponse(result, response, action, callback, true, null);
                    });
            }
            catch (System.Exception exception)
            {
                ReportFailure(action, exception, response, null);
                InvokeCallback(response, callback);
            }
        }

        internal void CompleteMission(int missionId, ResultCallback<MissionResponse> callback)
        {
            var response = new MissionResponse();
            var action = StringTable.GetString(1087562);
            // The id fills the path template the same way as in GetMissionById, with the same
            // third argument of true.
            var exc = SendRequest(string.Format(StringTable.GetString(1087535), missionId.ToString()),
                null, true, false, null);
            CommunicationStatus.IsCommunicating = true;
            try
            {
                exc.Handle<MissionResponse>(
                    delegate (ApiResponse<MissionResponse> result)
                    {
                        ProcessResponse(result, response, action, callback, true, null);
                    });
            }
            catch (System.Exception exception)
            {
                ReportFailure(action, exception, response, null);
                InvokeCallback(response, callback);
            }
        }

        /// <summary>
        /// The only method here whose handler acts on the result before ProcessResponse sees it.
        /// </summary>
        internal void StartMission(int id, ResultCallback<MissionResponse> callback)
        {
            var response = new MissionResponse();
            var action = StringTable.GetString(1087577);
            var exc = SendRequest(string.Format(StringTable.GetString(1087593), id.ToString()),
                null, true, false, null);
            CommunicationStatus.IsCommunicating = true;
            try
            {
                exc.Handle<MissionResponse>(
                    delegate (ApiResponse<MissionResponse> result)
                    {
                        var resultObject = result.Data;

                        // A result with null Data skips the reward check entirely and goes
                        // straight to ProcessResponse.
                        if (resultObject != null)
                        {
                            if (result.Data.MissionReward != null)
                            {
                                // A reward screen is requested only when both Data and its
                                // MissionReward are non-null. Because this runs before
                                // ProcessResponse, the screen is requested before the result is
                                // handed on with the callback.
                                global::App.AppContext.Services.Navigation.ShowMissionReward(result.Data.MissionReward);
                            }
                        }

                        // Reached whether or not a reward was shown, so the callback path matches
                        // the other methods.
                        ProcessResponse(result, response, action, callback, true, null);
                    });
            }
            catch (System.Exception exception)
            {
                ReportFailure(action, exception, response, null);
                InvokeCallback(response, callback);
            }
        }
    }
}
