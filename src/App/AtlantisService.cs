/*
 * Fetches one AtlantisResponse from the API with no parameters and hands it to the caller's
 * callback. RequestAtlantis stores itself, a fresh response, an endpoint label and the callback in
 * a per-call state object. It then sends the request, marks communication as active, and lets the
 * state's OnResponse forward the reply to ProcessResponse.
 */
using Zennorio.Client.Interfaces;
using Zennorio.Client.Models.Svc;
using System;

namespace App {
	internal class AtlantisService:ServiceHandlerBase{
		internal AtlantisService(ApiClientBase apiClient,ICommunicationStatus communicationStatus,IErrorReporter errorReporter,IUserSession userSession,bool runInline=false):base(apiClient,communicationStatus,errorReporter,userSession,runInline){}
		public void RequestAtlantis(ResultCallback<AtlantisResponse>callback){
			var state=new AtlantisRequestState();state.Owner=this;state.Response=new AtlantisResponse();state.Endpoint=StringTable.GetString(1084691);state.Callback=callback;
			var handler=this.SendRequest(StringTable.GetString(1084719),null,false,false,null);
			base.CommunicationStatus.IsCommunicating=true;
			// If Handle throws, the failure is reported under the endpoint label and the callback
			// still receives the empty response built above.
			try{handler.Handle<AtlantisResponse>(new ResultCallback<ApiResponse<AtlantisResponse>>(state.OnResponse));
			}catch(Exception ex){state.Owner.ReportFailure(state.Endpoint,ex,state.Response,null);state.Owner.InvokeCallback<AtlantisResponse>(state.Response,state.Callback);}}
		private sealed class AtlantisRequestState{public AtlantisService Owner;public AtlantisResponse Response;public string Endpoint;public ResultCallback<AtlantisResponse>Callback;public AtlantisRequestState(){}internal void OnResponse(ApiResponse<AtlantisResponse>response){Owner.ProcessResponse<AtlantisResponse>(response,this.Response,this.Endpoint,this.Callback,true,null);}}}}
