/*
 * Wraps five chat and news API calls that share one pattern and report results only through
 * callbacks. Each method fills a private per-call state object with itself, an empty response of
 * the expected type, an endpoint label and the caller's callback. It then sends the request, sets
 * IsCommunicating and registers the state's OnResponse with the returned handler. Query values
 * travel as NamePair lists, while the two invite calls send a request object instead.
 */
using Zennorio.Client.Interfaces;
using Zennorio.Client.Models.Svc;
using System;
using System.Collections.Generic;

namespace App {
	internal class ChatService : ServiceHandlerBase {
		internal ChatService(ApiClientBase apiClient, ICommunicationStatus communicationStatus, IErrorReporter errorReporter, IUserSession userSession, bool runInline = false):base(apiClient, communicationStatus, errorReporter, userSession, runInline) { }
		public void GetChatRooms(int codeName,int timestamp,ResultCallback<ChatRoomsResponse>callback) {
			List<NamePair>list = null;
			// The response object is created before sending so the failure path below can still
			// hand the caller a non-null ChatRoomsResponse.
			var state=new ChatRoomsRequestState();state.Owner=this;state.Response=new ChatRoomsResponse();state.Endpoint=StringTable.GetString(1084813);state.Callback=callback;
			// Both integers become name/value pairs through ToString, so codeName 42 and timestamp
			// 1000 go out as the strings "42" and "1000".
			list = new List<NamePair>() { new NamePair(StringTable.GetString(1084824),codeName.ToString()),new NamePair(StringTable.GetString(1084819),timestamp.ToString())};
			// SendRequest runs outside the try block, so an exception from it reaches the caller
			// directly and IsCommunicating is not set.
			var handler=this.SendRequest(StringTable.GetString(1084845),list,false,false,null);
			CommunicationStatus.IsCommunicating=true;
			// Handle is given the state's OnResponse; if Handle itself throws, ReportFailure
			// records it under the endpoint label and the callback receives the still-empty
			// response.
			try{handler.Handle<ChatRoomsResponse>(new ResultCallback<ApiResponse<ChatRoomsResponse>>(state.OnResponse));
			}catch(Exception ex){state.Owner.ReportFailure(state.Endpoint,ex,state.Response,null);state.Owner.InvokeCallback<ChatRoomsResponse>(state.Response,state.Callback);}}
		public void GetChatRoomInfo(string roomKey,ResultCallback<ChatRoomInfoResponse>callback) {
			List<NamePair>list = null;
			var state=new ChatRoomInfoRequestState();state.Owner=this;state.Response=new ChatRoomInfoResponse();state.Endpoint=StringTable.GetString(1084876);state.Callback=callback;
			list = new List<NamePair>() { new NamePair(StringTable.GetString(1084852), roomKey) };
			var handler=this.SendRequest(StringTable.GetString(1084837),list,false,false,null);
			CommunicationStatus.IsCommunicating=true;
			try{handler.Handle<ChatRoomInfoResponse>(new ResultCallback<ApiResponse<ChatRoomInfoResponse>>(state.OnResponse));
			}catch(Exception ex){state.Owner.ReportFailure(state.Endpoint,ex,state.Response,null);state.Owner.InvokeCallback<ChatRoomInfoResponse>(state.Response,state.Callback);}}
		public void SendChatInviteAction(string roomKey,bool acceptInvite,ResultCallback<ResponseBase>callback) {
			ChatInviteActionRequest request = null;
			var state=new ChatInviteActionRequestState();state.Owner=this;state.Response=new ResponseBase();state.Endpoint=StringTable.GetString(1084911);state.Callback=callback;
			// The accept flag and room key travel as a ChatInviteActionRequest object, not a pair
			// list; SendRequest gets a null list, true for its first flag and the object as its
			// last argument.
			request=new ChatInviteActionRequest() { AcceptInvite=acceptInvite, RoomKey = roomKey };
			var handler=this.SendRequest(StringTable.GetString(1084888),null,true,false,request);
			CommunicationStatus.IsCommunicating=true;
			try{handler.Handle<ResponseBase>(new ResultCallback<ApiResponse<ResponseBase>>(state.OnResponse));
			}catch(Exception ex){state.Owner.ReportFailure(state.Endpoint,ex,state.Response,null);state.Owner.InvokeCallback<ResponseBase>(state.Response,state.Callback);}}
		/// <summary>
		/// Takes the callback first, unlike the other methods in this class, so callers must pass
		/// arguments in this order.
		/// </summary>
		public void SendChatInvite(ResultCallback<ResponseBase>callback,string fullRoomKey,string inviteCodename) {
			ChatInviteRequest request = null;
			var state=new ChatInviteRequestState();state.Owner=this;state.Response=new ResponseBase();state.Endpoint=StringTable.GetString(1084926);state.Callback=callback;
			ChatInviteRequest invite=new ChatInviteRequest();
			// The invite is assigned to request, which SendRequest receives with true for its
			// first flag, the same way SendChatInviteAction sends its object.
			invite.InviteCodename=inviteCodename;invite.FullRoomKey=fullRoomKey;request=invite;
			var handler=this.SendRequest(StringTable.GetString(1081857),null,true,false,request);
			CommunicationStatus.IsCommunicating=true;
			try{handler.Handle<ResponseBase>(new ResultCallback<ApiResponse<ResponseBase>>(state.OnResponse));
			}catch(Exception ex){state.Owner.ReportFailure(state.Endpoint,ex,state.Response,null);state.Owner.InvokeCallback<ResponseBase>(state.Response,state.Callback);}}
		/// <summary>
		/// Internal rather than public, and sends neither pairs nor a request object.
		/// </summary>
		internal void GetNews(ResultCallback<NewsResponse>callback){
			var state=new NewsRequestState();state.Owner=this;state.Response=new NewsResponse();state.Endpoint=StringTable.GetString(1081891);state.Callback=callback;
			var handler=this.SendRequest(StringTable.GetString(1081876),null,false,false,null);
			base.CommunicationStatus.IsCommunicating=true;
			try{handler.Handle<NewsResponse>(new ResultCallback<ApiResponse<NewsResponse>>(state.OnResponse));
			}catch(Exception ex){state.Owner.ReportFailure(state.Endpoint,ex,state.Response,null);state.Owner.InvokeCallback<NewsResponse>(state.Response,state.Callback);}
		}
		/// <summary>
		/// Each call gets its own state instance, so its response, label and callback are kept
		/// separate from other calls. OnResponse forwards the reply to ProcessResponse with those
		/// values, true and null; the four classes below repeat this shape for their own response
		/// types.
		/// </summary>
		private sealed class ChatRoomsRequestState{public ChatService Owner;public ChatRoomsResponse Response;public string Endpoint;public ResultCallback<ChatRoomsResponse>Callback;public ChatRoomsRequestState(){}internal void OnResponse(ApiResponse<ChatRoomsResponse>response){Owner.ProcessResponse<ChatRoomsResponse>(response,this.Response,this.Endpoint,this.Callback,true,null);}}
			private sealed class ChatRoomInfoRequestState{public ChatService Owner;public ChatRoomInfoResponse Response;public string Endpoint;public ResultCallback<ChatRoomInfoResponse>Callback;public ChatRoomInfoRequestState(){}internal void OnResponse(ApiResponse<ChatRoomInfoResponse>response){Owner.ProcessResponse<ChatRoomInfoResponse>(response,this.Response,this.Endpoint,this.Callback,true,null);}}
			private sealed class ChatInviteActionRequestState{public ChatService Owner;public ResponseBase Response;public string Endpoint;public ResultCallback<ResponseBase>Callback;public ChatInviteActionRequestState(){}internal void OnResponse(ApiResponse<ResponseBase>response){Owner.ProcessResponse<ResponseBase>(response,this.Response,this.Endpoint,this.Callback,true,null);}}
			private sealed class ChatInviteRequestState{public ChatService Owner;public ResponseBase Response;public string Endpoint;public ResultCallback<ResponseBase>Callback;public ChatInviteRequestState(){}internal void OnResponse(ApiResponse<ResponseBase>response){Owner.ProcessResponse<ResponseBase>(response,this.Response,this.Endpoint,this.Callback,true,null);}}
			private sealed class NewsRequestState{public ChatService Owner;public NewsResponse Response;public string Endpoint;public ResultCallback<NewsResponse>Callback;public NewsRequestState(){}internal void OnResponse(ApiResponse<NewsResponse>response){Owner.ProcessResponse<NewsResponse>(response,this.Response,this.Endpoint,this.Callback,true,null);}}}}
