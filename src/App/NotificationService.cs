/*
 * Wraps the push-notification server calls with the same pattern as the other ServiceHandlerBase
 * subclasses. Each call builds an empty response, takes an action label and a path from
 * StringTable, sets the communicating flag, and adds a handler that forwards the typed result and
 * the callback to ProcessResponse. RegisterNotifications is the only call that sends a request
 * body; the other two pass null. An exception while attaching the handler is reported, and the
 * callback receives the empty response.
 */
using System.Collections.Generic;
using Zennorio.Client.Interfaces;
using Zennorio.Client.Models.Svc;

namespace App
{
    internal class NotificationService : ServiceHandlerBase
    {
        internal NotificationService(
            ApiClientBase apiClient,
            ICommunicationStatus communicationStatus,
            IErrorReporter errorReporter,
            IUserSession userSession,
            bool runInline = default)
            : base(apiClient, communicationStatus, errorReporter, userSession, runInline)
        {
        }


        /// <summary>
        /// Packs its arguments into a NotificationRegisterRequest; the disabled iOS type list,
        /// culture and onlyUpdateToken pass through unchanged, including null list or culture.
        /// </summary>
        public void RegisterNotifications(string installationId, string token, List<int> disableIosNotificationTypes,
            bool onlyUpdateToken, string culture, ResultCallback<ResponseBase> callback)
        {
            var response = new ResponseBase();
            var action = StringTable.GetString(1087625);
            // A null token becomes an empty string, so the body always carries a Token, while a
            // null InstallationId is sent as is.
            var exc = SendRequest(StringTable.GetString(1087634), null, true, false, new NotificationRegisterRequest
            {
                Token = token ?? string.Empty,
                InstallationId = installationId,
                DisableIosNotificationTypes = disableIosNotificationTypes,
                OnlyUpdateToken = onlyUpdateToken,
                Culture = culture
            });
            CommunicationStatus.IsCommunicating = true;
            try
            {
                exc.Handle<ResponseBase>(
                    delegate (ApiResponse<ResponseBase> result)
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
        /// Sends no body, so no argument here picks which registration the server removes.
        /// </summary>
        public void UnregisterNotifications(ResultCallback<ResponseBase> callback)
        {
            var response = new ResponseBase();
            var action = StringTable.GetString(1087678);
            var exc = SendRequest(StringTable.GetString(1087709), null, true, false, null);
            CommunicationStatus.IsCommunicating = true;
            try
            {
                exc.Handle<ResponseBase>(
                    delegate (ApiResponse<ResponseBase> result)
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
        /// Expects a NotificationDisabledListResponse and, like GetMissions, passes false as the
        /// third SendRequest argument.
        /// </summary>
        public void GetDisabledNotifications(ResultCallback<NotificationDisabledListResponse> callback)
        {
            var response = new NotificationDisabledListResponse();
            var action = StringTable.GetString(1087763);
            var exc = SendRequest(StringTable.GetString(1087741), null, false, false, null);
            CommunicationStatus.IsCommunicating = true;
            try
            {
                exc.Handle<NotificationDisabledListResponse>(
                    delegate (ApiResponse<NotificationDisabledListResponse> result)
                    {
                        ProcessResponse(result, response, action, callback, true, null);
                    });
            }
            catch (System.Exception exception)
            {
                // On this path the callback gets the list response exactly as constructed, with
                // none of the server data filled in.
                ReportFailure(action, exception, response, null);
                InvokeCallback(response, callback);
            }
        }
    }
}
