/*
 * Turns raw HTTP results from the API connection into response objects for the app, and delivers
 * them to callers and to the message bus. ProcessResponse is the main path: it calls
 * HandleResponse to map the status code to a response or a failure response, strips expected
 * success statuses, then passes the result to the callback through InvokeCallback. Failures fall
 * back to a caller-supplied seed object, which ReportFailure marks with a -6 status. The auth
 * token and the last rounded location are static, so every handler instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;

using Zennorio.Client.Enums;
using Zennorio.Client.Interfaces;
using Zennorio.Client.Models.Svc;

namespace App
{
	internal abstract class ServiceHandlerBase
	{
		protected ApiClientBase Connection;
		protected IUserSession Session;

		private ICommunicationStatus _CommunicationStatus;
		private IErrorReporter _ClientLogger;
		protected bool RunInline;

		protected ICommunicationStatus CommunicationStatus
		{
			get { return this._CommunicationStatus; }
			private set { this._CommunicationStatus = value; }
		}
		protected IErrorReporter Logger
		{
			get { return this._ClientLogger; }
			private set { this._ClientLogger = value; }
		}

		/// <summary>
		/// Registers the handler with the app logger; the finalizer releases it, so each
		/// constructed handler is tracked until it is collected.
		/// </summary>
		protected ServiceHandlerBase(
			ApiClientBase connection, ICommunicationStatus communicationStatus, IErrorReporter clientLogger, IUserSession session, bool runInline = false)
		{
			this.CommunicationStatus = communicationStatus;
		  this.Connection = connection;
			this.Session = session;
			this.Logger = clientLogger;
			RunInline = runInline;
			AppContext.Services.Logger.Track(this);
		}

		~ServiceHandlerBase()
		{
			AppContext.Services.Logger.Release(this);
		}

		static private string _AuthToken;
		protected static string AuthToken
		{
			get { return _AuthToken; }
			set { _AuthToken = value; }
		}
		/// <summary>
		/// AuthToken is static and shared by all handlers, so it must be set before this is read;
		/// Uri.EscapeDataString throws on a null string.
		/// </summary>
		public string EscapedAuthToken
		{
			get { return Uri.EscapeDataString(AuthToken); }
		}
		private static double _Round_Latitude = 0;
		private static double _Round_Longitude = 0;
		private static DateTime _LastClockTick;
		/// <summary>
		/// NaN coordinates reset the stored location to 0,0 but leave the timestamp alone, so the
		/// five-minute window in HasLocationChanged keeps running from the last valid fix.
		/// </summary>
		public static void StoreLocation(double Latitude, double Longitude)
		{
			if (double.IsNaN(Latitude) || double.IsNaN(Longitude))
			{
				_Round_Latitude = 0;
				_Round_Longitude = 0;
				return;
			}
			_Round_Latitude = Math.Round(Latitude, 4);
			_Round_Longitude = Math.Round(Longitude, 4);
			_LastClockTick = DateTime.UtcNow;
		}
		/// <summary>
		/// Returns true if nothing was stored in the last five minutes, which includes the case
		/// where StoreLocation was never called. Otherwise it compares at four decimals: 51.50731
		/// and 51.50734 both round to 51.5073 and count as unchanged, while 51.50738 rounds to
		/// 51.5074 and counts as changed.
		/// </summary>
		public static bool HasLocationChanged(double Latitude, double Longitude)
		{
			if (_LastClockTick < DateTime.UtcNow.AddMinutes(-5))
				return true;

			return (Math.Round(Latitude, 4) != _Round_Latitude || Math.Round(Longitude, 4) != _Round_Longitude);
		}

		protected IResponseHandler SendRequest(string URL, List<NamePair> headers = null, bool useGet= false, bool corsRequest=false, RequestBase hitMap=null)
		{
		return Connection.SendRequest(URL, headers, useGet, corsRequest, hitMap);
	}

    /// <summary>
    /// Maps the HTTP status to a response that callers can test for Success. Codes 401, 404 and 500
    /// each get their own branch. Codes 200 and 403 with a parsed body return that body. Anything
    /// else falls through to the generic failure handling at the end.
    /// </summary>
    protected IResponseBase HandleResponse(IResponseBase response, HttpStatusCode statusCode, long contentLength, string body)
		{
		  CommunicationStatus.IsCommunicating = false;

			if ((int)statusCode == 401)
			{
				// User Unauthorized
				AppContext.Services.PropertyNotifier.Notify<NullRecord>(new Action<NullRecord>(AppContext.Services.Messages.Publish), new NullRecord(), StringTable.GetString(1089462));

				var unauthorized = new ResponseBase() { AuthorizationFailed = true };
				unauthorized.ResponseStatuses = new List<CommandResult>();

				// A banned user or device returns the unauthorized result with an empty status
				// list, after publishing the server's own message. Other server statuses are
				// copied across unchanged.
				if (response != null && response.ResponseStatuses != null && response.ResponseStatuses.Count > 0)
				{
					var first = response.ResponseStatuses.First();
					if (first.CodeType == ResultCodes.BannedUserOrDevice)
					{
						AppContext.Services.PropertyNotifier.Notify<TextModel>(new Action<TextModel>(AppContext.Services.Messages.Publish), new TextModel() { Text = first.Message }, StringTable.GetString(1089462));
						return unauthorized;
					}
					unauthorized.ResponseStatuses.AddRange(response.ResponseStatuses);
					return unauthorized;
				}

				unauthorized.ResponseStatuses.Add(new CommandResult() { MessageType = MessageTypes.Failure, Code = -5, Message = StringTable.GetString(1089498) + SettingsStore.Instance.SettingValue13 });
				return unauthorized;
			}

			if ((int)statusCode == 404)
			{
				// Signed-in non-guest sessions get the -7 message here and in the 500 and
				// fall-through paths; guests get -8 here.
				if (Session != null && !Session.IsGuest)
					return new ResponseBase() { ResponseStatuses = new List<CommandResult>() { new CommandResult() { Code = -7, Message = SettingsStore.Instance.SettingValue18, MessageType = MessageTypes.Failure } } };

				return new ResponseBase() { ResponseStatuses = new List<CommandResult>() { new CommandResult() { Code = -8, Message = SettingsStore.Instance.SettingValue20, MessageType = MessageTypes.Failure } } };
			}

			if ((int)statusCode == 500)
			{
				if (Debugger.IsAttached)
				{
					TraceWriter.WriteTrace(ProgramTraceType.ServiceError, body);
					Debugger.Break();
				}

				var err = new ResponseBase();

				if (response != null && response.ResponseStatuses != null && response.ResponseStatuses.Count > 0)
					err.ResponseStatuses.AddRange(response.ResponseStatuses);

				// Server statuses are kept only if at least one of them is a failure. Otherwise a
				// failure is synthesized so the result cannot look successful.
				if (err.ResponseStatuses.Where(o => o.MessageType == MessageTypes.Failure).Count() == 0)
				{
					if (Session != null && !Session.IsGuest)
						return new ResponseBase() { ResponseStatuses = new List<CommandResult>() { new CommandResult() { Code = -7, Message = SettingsStore.Instance.SettingValue18, MessageType = MessageTypes.Failure } } };

					return new ResponseBase() { ResponseStatuses = new List<CommandResult>() { new CommandResult() { Code = -2, Message = SettingsStore.Instance.SettingValue23, MessageType = MessageTypes.Failure } } };
				}
				return err;
			}

			if ((int)statusCode == 200 || (int)statusCode == 403)
			{
				if (response != null)
				{
					// Zone Status /////////////////////////////////////////////////
					if (response.HUD != null && response.HUD.FactionId > 0)
					  AppContext.Services.Messages.Publish(response.HUD);

					if (response.CurrentZone != null)
					{
						response.CurrentZone.IsCurrent = true;
						AppContext.Services.Messages.Publish(response.CurrentZone);
					}

					// A 403 whose body still reports success gets a -1 failure appended, so the
					// denial is not lost.
					if (response.Success && (int)statusCode == 403)
					{
						response.ResponseStatuses.Add(new CommandResult()
						{
							MessageType = MessageTypes.Failure,
							Code = -1,
							Message = SettingsStore.Instance.Text59
						});
					}
					return response;
				}
			}

			// Reached for status codes not handled above, or for 200/403 when no body was parsed.
			if (Session != null && !Session.IsGuest)
				return new ResponseBase() { ResponseStatuses = new List<CommandResult>() { new CommandResult() { Code = -7, Message = SettingsStore.Instance.SettingValue18, MessageType = MessageTypes.Failure } } };

			if (response == null)
			{
				// With no parsed body and zero content length, -2 is returned. With content that
				// did not parse, an empty response is built instead and receives the generic -1
				// failure below.
				if (contentLength == 0)
				{
					return new ResponseBase() { ResponseStatuses = new List<CommandResult>() { new CommandResult() { Code = -2, MessageType = MessageTypes.Failure, Message = SettingsStore.Instance.SettingValue17 } } };
				}
				response = new ResponseBase();
			}

			if (response.ResponseStatuses == null)
				response.ResponseStatuses = new List<CommandResult>();

			if (response.ResponseStatuses.Where(o => o.MessageType == MessageTypes.Failure).Count() == 0)
				response.ResponseStatuses.Add(new CommandResult() { MessageType = MessageTypes.Failure, Code = -1, Message = SettingsStore.Instance.SettingValue16 });

			return response;
		}

		/// <summary>
		/// On success it returns and calls back with request.Data. On failure it seeds fallback
		/// from the mapped response. On an exception it marks fallback with -6, logs, and still
		/// invokes the callback with fallback.
		/// </summary>
		internal T ProcessResponse<T>(ApiResponse<T> request, T fallback, string message, ResultCallback<T> callback, bool stripStatuses = true, List<ResultCodes> allowedResultCodes = null) where T : IResponseBase
		{
		  IResponseBase response;
			try
			{
		    CommunicationStatus.IsCommunicating = false;

				response = HandleResponse(request.Data, request.StatusCode, request.ContentLength, request.Body);

				if (response.Success)
				{
					// Only request.Data is stripped. In the 200/403 path this is the same object
					// HandleResponse returned.
					if (stripStatuses)
					  StripIgnoredStatuses(request.Data, allowedResultCodes);

					ProcessCommandResults(response.ResponseStatuses);

					if (callback != null)
					{
						InvokeCallback(request.Data, callback);
					}
					return request.Data;
				}

				fallback.UpdateResponseBaseFromSeed(response);

				if (callback != null)
				{
					InvokeCallback(fallback, callback);
				}
				return fallback;
			}
			catch (Exception e)
			{
				if (Debugger.IsAttached) Debugger.Break();

				ReportFailure(message, e, fallback, null);

				if (callback != null)
				{
					InvokeCallback(fallback, callback);
				}
				return fallback;
			}
		}

		private void ProcessCommandResults(List<CommandResult> list)
		{
		}

		internal void InvokeCallback<T>(T response, ResultCallback<T> route)
		{
			if (route != null)
			{
				// With RunInline the callback's exception propagates. Inside ProcessResponse that
				// lands in its catch block, which calls the callback again with fallback.
				if (RunInline)
				{
					route(response);
					return;
				}

				try
				{
					route(response);
				}
				catch (System.NullReferenceException e)
				{
					TraceWriter.WriteTrace(ProgramTraceType.OtherServiceRequest, "routeResponse: " + e.Message + ": " + e.StackTrace);
				}
				catch (Exception e)
				{
				if (Logger != null)
					Logger.ReportError("routeResponse", e);

				if (Debugger.IsAttached)
						Debugger.Break();

				TraceWriter.WriteTrace(ProgramTraceType.OtherServiceRequest, "routeResponse: " + e.Message + ": "+e.StackTrace);

			  }
			}
		}

		/// <summary>
		/// Publishing failures do not propagate; they add a -6 status with the detail prefix to the
		/// given response and are logged.
		/// </summary>
		internal void DispatchResponse<T>(T data, ResponseBase response)
		{
			if (data != null)
			{
				try 
				{ 
					AppContext.Services.Messages.Publish(data);
				}
				catch (Exception e)
				{
					string typeName = data.GetType().Name;
					ReportFailure("processDetailRequestObject: " + typeName + " exception: ", e, response, SettingsStore.Instance.SettingValue22);
				}
			}
		}

		/// <summary>
		/// Adds a -6 failure status to the response, creating the list if needed and defaulting the
		/// prefix, then logs the message and exception at Error severity.
		/// </summary>
		internal void ReportFailure(string message, Exception e, IResponseBase response, string descriptionPrefix = null)
		{
			if (Debugger.IsAttached) Debugger.Break();

			if (response != null)
			{
				if (response.ResponseStatuses == null)
					response.ResponseStatuses = new List<CommandResult>();
				if (descriptionPrefix == null)
					descriptionPrefix = SettingsStore.Instance.SettingValue21;

				response.ResponseStatuses.Add(new CommandResult() { Code = -6, Message = descriptionPrefix, MessageType = MessageTypes.Failure });
			}

			AppContext.Services.Storage.Log(LogSeverityEnum.Error, message + StringTable.GetString(1088570) + (e != null ? e.Message : null ?? string.Empty), e);
		}

		public virtual void OnReset()
		{
		}

		/// <summary>
		/// Built lazily once per instance and then reused. Callers that need extra codes must copy
		/// it rather than add to it.
		/// </summary>
		internal List<ResultCodes> SuccessResultCodes
		{
			get
			{
				if (_PermissibleResultCodes == null)
				{
					_PermissibleResultCodes = new List<ResultCodes>()
					{ 
						ResultCodes.GenericSuccess,
ResultCodes.CodenameNotExists,
ResultCodes.FortCreated,
ResultCodes.FortDeleted,
ResultCodes.HarvestSuccess,
ResultCodes.ItemPurchasedSuccesfully,
ResultCodes.LaunchSuccessful,
ResultCodes.MessageDeleted,
ResultCodes.MessageRead,
ResultCodes.MessageSent,
ResultCodes.MessageSettingsSaved,
ResultCodes.PictureUpdatedSuccess,
ResultCodes.PlayerSettingsSaveSuccess,
ResultCodes.RegistrationSuccessful,
ResultCodes.RelationshipAlreadyAccepted,
ResultCodes.RelationshipAlreadyBlocked,
ResultCodes.RelationshipAlreadyInvited,
ResultCodes.RelationshipAlreadyRejected,
ResultCodes.RelationshipAlreadyUnfriended,
ResultCodes.RelationshipFriendSuccess,
					  ResultCodes.RelationshipUnfriendSuccess
					};

				}
				return _PermissibleResultCodes;
			}
		}
		private List<ResultCodes> _PermissibleResultCodes;

		/// <summary>
		/// True if any status code is in the success list. A null response or a null list gives
		/// false.
		/// </summary>
		internal bool HasSuccessStatus(IResponseBase clientFailures)
		{
		  if (clientFailures == null || clientFailures.ResponseStatuses == null)
				return false;

			foreach (var o in clientFailures.ResponseStatuses)
			{
				if (!SuccessResultCodes.Contains(o.CodeType))
					continue;

				return true;
			}
			return false;
		}

		internal bool StripIgnoredStatuses(IResponseBase thisRequestsUpdates, List<ResultCodes> responseCodesToAuthorize = null)
		{
			var removals = new List<CommandResult>();

			if (thisRequestsUpdates == null || thisRequestsUpdates.ResponseStatuses == null)
				return false;

			var perms = SuccessResultCodes;

			var hasMatches = false;

			if (responseCodesToAuthorize != null)
			{
				// Copies the list so that the extra codes for this request do not enter the cached
				// success list used by later calls.
				perms = new List<ResultCodes>(perms);
				perms.AddRange(responseCodesToAuthorize);
			}

			// Matches are collected first and removed after the loop, because removing from a List
			// while a foreach runs over it throws. For example, with statuses [MessageSent, X]
			// where X is not allowed, MessageSent is removed, only X remains, and the method
			// returns true.
			foreach (var o in thisRequestsUpdates.ResponseStatuses)
			{
				if (!perms.Contains(o.CodeType))
					continue;

				hasMatches = true;
				removals.Add(o);
			}

			foreach (var o in removals)
				thisRequestsUpdates.ResponseStatuses.Remove(o);

			return hasMatches;
		}
	}
}
