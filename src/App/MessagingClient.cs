/*
 * Wraps messaging and dispatch operations of the service, each in one method that sends a request
 * through SendRequest and reports the result to a typed callback. Every method creates an empty
 * response object first, sends, then attaches a handler whose lambda passes the server data, that
 * same response object and a label string to ProcessResponse. If attaching the handler throws,
 * ReportFailure gets the exception with the label and response, and the callback is invoked
 * directly, so the caller still hears back. An exception thrown by SendRequest itself happens
 * before each try block and reaches the caller.
 */
using System;
using System.Collections.Generic;
using Zennorio.Client.Interfaces;
using Zennorio.Client.Models.Svc;

namespace App
{
	/// <summary>
	/// Declares no fields; SendRequest, ProcessResponse, ReportFailure, InvokeCallback and
	/// CommunicationStatus are not declared here and come through ServiceHandlerBase.
	/// </summary>
	internal class MessagingClient: ServiceHandlerBase
	{
		/// <summary>
		/// The optional runInline is passed unchanged to ServiceHandlerBase.
		/// </summary>
		internal MessagingClient(ApiClientBase apiClient, ICommunicationStatus communicationStatus, IErrorReporter errorReporter, IUserSession userSession, bool runInline = false) : base(apiClient, communicationStatus, errorReporter, userSession, runInline)
		{
		}

		/// <summary>
		/// Sends no request object; the reply fills a DispatchListResponse.
		/// </summary>
		public void GetDispatchList(ResultCallback<DispatchListResponse> listCallback)
		{
			var response = new DispatchListResponse();
			// The label from the table is used only for ProcessResponse and ReportFailure,
			// separate from the method string given to SendRequest.
			String apiCall = StringTable.GetString(1082566);

			IResponseHandler deferred = SendRequest(StringTable.GetString(1082578), null, false, false, null);
			// The communicating flag is set after SendRequest returns and before the handler is
			// attached; only this method, DeleteMessage, DeleteMessages and GetCommSettings set it
			// here.
			CommunicationStatus.IsCommunicating = true;

			try
			{
				// The lambda captures response, apiCall and the callback, so ProcessResponse works
				// on the object created above whenever the data arrives.
				deferred.Handle<DispatchListResponse>(data => ProcessResponse(data, response, apiCall, listCallback, true, null));
			}
			catch (Exception e) {
				// ReportFailure runs before the callback so anything it records against response
				// is in place when the callback receives that object.
				ReportFailure(apiCall, e, response, null);
				InvokeCallback(response, listCallback);
			}
		}

		public void DeleteMessage(String messageId, ResultCallback<ResponseBase> responseCallback)
		{
			var response = new ResponseBase();
			// Only MessageId is set; the other DispatchRequest members keep their defaults.
			var request = new DispatchRequest { MessageId = messageId };
			String apiCall = StringTable.GetString(1082599);
			String methodName = StringTable.GetString(1082606);

			// Every call with a request object passes true as the third argument; of the calls
			// without one, only BlockPlayerMessaging and UnblockPlayerMessaging also pass true.
			IResponseHandler deferred = SendRequest(methodName, null, true, false, request);
			CommunicationStatus.IsCommunicating = true;

			try
			{
				deferred.Handle<ResponseBase>(data => ProcessResponse(data, response, apiCall, responseCallback, true, null));
			}
			catch (Exception e) {
				ReportFailure(apiCall, e, response, null);
				InvokeCallback(response, responseCallback);
			}
		}

		public void DeleteMessages(List<String> deleteMessageIds, ResultCallback<DispatchListResponse> listCallback)
		{
			var response = new DispatchListResponse();
			// The list is placed in the request as given, with no check here for null, empty or
			// duplicate ids.
			var request = new MultipleMessageDeleteRequest { MessageIds = deleteMessageIds };
			String apiCall = StringTable.GetString(1082632);
			String methodName = StringTable.GetString(1082649);

			IResponseHandler deferred = SendRequest(methodName, null, true, false, request);
			CommunicationStatus.IsCommunicating = true;

			try
			{
				// Unlike DeleteMessage, the reply is read as a DispatchListResponse, so the
				// callback receives a list result.
				deferred.Handle<DispatchListResponse>(data => ProcessResponse(data, response, apiCall, listCallback, true, null));
			}
			catch (Exception e) {
				ReportFailure(apiCall, e, response, null);
				InvokeCallback(response, listCallback);
			}
		}

		public void SendMessage(int toPlayerId, String toPlayerCodename, String messageBody, String foregroundColor, String backgroundColor, int zoneId, String zoneName, ResultCallback<ResponseBase> responseCallback)
		{
			var response = new ResponseBase();
			// All seven values are copied into the request unchecked; the colours and body are
			// sent as strings exactly as passed.
			var request = new SendMessageRequest { ToPlayerId = toPlayerId, ToPlayerCodename = toPlayerCodename, ZoneId = zoneId, ZoneName = zoneName, MessageBody = messageBody, BackgroundColor = backgroundColor, ForegroundColor = foregroundColor };
			String apiCall = StringTable.GetString(1082658);
			String methodName = StringTable.GetString(1082686);

			IResponseHandler deferred = SendRequest(methodName, null, true, false, request);

			try
			{
				deferred.Handle<ResponseBase>(data => ProcessResponse(data, response, apiCall, responseCallback, true, null));
			}
			catch (Exception e) {
				ReportFailure(apiCall, e, response, null);
				InvokeCallback(response, responseCallback);
			}
		}

		public void RequestZoneDispatch(String codename, int zoneId, ResultCallback<ResponseBase> responseCallback)
		{
			var response = new ResponseBase();
			// Sets Codename and ZoneId; RequestCodenameDispatch below sends the same request type
			// with only Codename.
			var request = new DispatchRequest { Codename = codename, ZoneId = zoneId };
			String apiCall = StringTable.GetString(1082689);
			String methodName = StringTable.GetString(1082706);

			IResponseHandler deferred = SendRequest(methodName, null, true, false, request);

			try
			{
				deferred.Handle<ResponseBase>(data => ProcessResponse(data, response, apiCall, responseCallback, true, null));
			}
			catch (Exception e) {
				ReportFailure(apiCall, e, response, null);
				InvokeCallback(response, responseCallback);
			}
		}

		public void RequestCodenameDispatch(String codename, ResultCallback<ResponseBase> responseCallback)
		{
			var response = new ResponseBase();
			// ZoneId is left at its default because only the codename is given.
			var request = new DispatchRequest { Codename = codename };
			String apiCall = StringTable.GetString(1082751);
			String methodName = StringTable.GetString(1082766);

			IResponseHandler deferred = SendRequest(methodName, null, true, false, request);

			try
			{
				deferred.Handle<ResponseBase>(data => ProcessResponse(data, response, apiCall, responseCallback, true, null));
			}
			catch (Exception e) {
				ReportFailure(apiCall, e, response, null);
				InvokeCallback(response, responseCallback);
			}
		}

		/// <summary>
		/// Shares its name with the callback helper used in the catch blocks, but this overload
		/// sends a DispatchRequest carrying only MessageId.
		/// </summary>
		public void InvokeCallback(String messageId, ResultCallback<ResponseBase> responseCallback)
		{
			var response = new ResponseBase();
			var request = new DispatchRequest { MessageId = messageId };
			String apiCall = StringTable.GetString(1082793);
			String methodName = StringTable.GetString(1082803);

			IResponseHandler deferred = SendRequest(methodName, null, true, false, request);

			try
			{
				deferred.Handle<ResponseBase>(data => ProcessResponse(data, response, apiCall, responseCallback, true, null));
			}
			catch (Exception e) {
				ReportFailure(apiCall, e, response, null);
				// The explicit type argument picks the generic callback helper, so the call cannot
				// be read as a recursive call to this method.
				InvokeCallback<ResponseBase>(response, responseCallback);
			}
		}

		public void RequestMessageDispatch(String messageId, ResultCallback<ResponseBase> responseCallback)
		{
			var response = new ResponseBase();
			var request = new DispatchRequest { MessageId = messageId };
			// Sends the same request shape as the method above, with a different label and method
			// string.
			String apiCall = StringTable.GetString(1082857);
			String methodName = StringTable.GetString(1082865);

			IResponseHandler deferred = SendRequest(methodName, null, true, false, request);

			try
			{
				deferred.Handle<ResponseBase>(data => ProcessResponse(data, response, apiCall, responseCallback, true, null));
			}
			catch (Exception e) {
				ReportFailure(apiCall, e, response, null);
				InvokeCallback(response, responseCallback);
			}
		}

		public void BlockPlayerMessaging(int playerId, ResultCallback<BlockMessagingResponse> responseCallback)
		{
			var response = new BlockMessagingResponse();
			String apiCall = StringTable.GetString(1088021);

			// The player id is turned into text and put into the method string with string.Format;
			// no request object is sent, so the id travels only in that string.
			IResponseHandler deferred = SendRequest(string.Format(StringTable.GetString(1088037), playerId.ToString()), null, true, false, null);

			try
			{
				deferred.Handle<BlockMessagingResponse>(data => ProcessResponse(data, response, apiCall, responseCallback, true, null));
			}
			catch (Exception e) {
				ReportFailure(apiCall, e, response, null);
				InvokeCallback(response, responseCallback);
			}
		}

		public void UnblockPlayerMessaging(int playerId, ResultCallback<BlockMessagingResponse> responseCallback)
		{
			var response = new BlockMessagingResponse();
			String apiCall = StringTable.GetString(1088066);

			// Same shape as BlockPlayerMessaging, with a different label and format string.
			IResponseHandler deferred = SendRequest(string.Format(StringTable.GetString(1088084), playerId.ToString()), null, true, false, null);

			try
			{
				deferred.Handle<BlockMessagingResponse>(data => ProcessResponse(data, response, apiCall, responseCallback, true, null));
			}
			catch (Exception e) {
				ReportFailure(apiCall, e, response, null);
				InvokeCallback(response, responseCallback);
			}
		}

		public void MutePlayer(int playerId, ResultCallback<ResponseBase> responseCallback)
		{
			var response = new ResponseBase();
			String apiCall = StringTable.GetString(1088119);

			// Builds its method string the same way as the block calls but passes false as the
			// third argument.
			IResponseHandler deferred = SendRequest(string.Format(StringTable.GetString(1088134), playerId.ToString()), null, false, false, null);

			try
			{
				deferred.Handle<ResponseBase>(data => ProcessResponse(data, response, apiCall, responseCallback, true, null));
			}
			catch (Exception e) {
				ReportFailure(apiCall, e, response, null);
				InvokeCallback(response, responseCallback);
			}
		}

		public void SetAllowPublicDispatches(Boolean allowPublicDispatches, ResultCallback<ResponseBase> responseCallback)
		{
			var response = new ResponseBase();
			// The boolean is the only value sent; the reply is read as a plain ResponseBase.
			var request = new DispatchSettingsRequest { AllowPublicDispatches = allowPublicDispatches };
			String apiCall = StringTable.GetString(1088184);
			String methodName = StringTable.GetString(1088202);

			IResponseHandler deferred = SendRequest(methodName, null, true, false, request);

			try
			{
				deferred.Handle<ResponseBase>(data => ProcessResponse(data, response, apiCall, responseCallback, true, null));
			}
			catch (Exception e) {
				ReportFailure(apiCall, e, response, null);
				InvokeCallback(response, responseCallback);
			}
		}

		public void GetCodenameDispatches(String codename, ResultCallback<DispatchListResponse> responseCallback)
		{
			var response = new DispatchListResponse();
			String apiCall = StringTable.GetString(1088233);

			// The codename is inserted into the format string as given, with no escaping or empty
			// check here.
			IResponseHandler deferred = SendRequest(string.Format(StringTable.GetString(1088226), codename), null, false, false, null);

			try
			{
				deferred.Handle<DispatchListResponse>(data => ProcessResponse(data, response, apiCall, responseCallback, true, null));
			}
			catch (Exception e) {
				ReportFailure(apiCall, e, response, null);
				InvokeCallback(response, responseCallback);
			}
		}

		public void ReportAbuse(String messageId, int abuseTypeId, ResultCallback<ResponseBase> responseCallback)
		{
			var response = new ResponseBase();
			// abuseTypeId is sent without a range check.
			var request = new ReportAbuseRequest { MessageId = messageId, AbuseTypeId = abuseTypeId };
			String apiCall = StringTable.GetString(1088266);
			String methodName = StringTable.GetString(1088272);

			IResponseHandler deferred = SendRequest(methodName, null, true, false, request);

			try
			{
				deferred.Handle<ResponseBase>(data => ProcessResponse(data, response, apiCall, responseCallback, true, null));
			}
			catch (Exception e) {
				ReportFailure(apiCall, e, response, null);
				InvokeCallback(response, responseCallback);
			}
		}

		public void AppealAbuse(String messageId, ResultCallback<ResponseBase> responseCallback)
		{
			var response = new ResponseBase();
			// Only the message id is sent.
			var request = new AppealAbuseRequest { MessageId = messageId };
			String apiCall = StringTable.GetString(1088312);
			String methodName = StringTable.GetString(1088334);

			IResponseHandler deferred = SendRequest(methodName, null, true, false, request);

			try
			{
				deferred.Handle<ResponseBase>(data => ProcessResponse(data, response, apiCall, responseCallback, true, null));
			}
			catch (Exception e) {
				ReportFailure(apiCall, e, response, null);
				InvokeCallback(response, responseCallback);
			}
		}

		public void GetCommSettings(ResultCallback<CommSettingsResponse> responseCallback)
		{
			var response = new CommSettingsResponse();
			String apiCall = StringTable.GetString(1088369);

			// No request object is sent; the reply fills a CommSettingsResponse.
			IResponseHandler deferred = SendRequest(StringTable.GetString(1088342), null, false, false, null);
			// Sets the communicating flag in the same order as GetDispatchList, after sending and
			// before attaching the handler.
			CommunicationStatus.IsCommunicating = true;

			try
			{
				deferred.Handle<CommSettingsResponse>(data => ProcessResponse(data, response, apiCall, responseCallback, true, null));
			}
			catch (Exception e) {
				ReportFailure(apiCall, e, response, null);
				InvokeCallback(response, responseCallback);
			}
		}
	}
}
