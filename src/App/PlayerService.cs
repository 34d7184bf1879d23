/*
 * Requests a player's achievements or ranks by numeric id and delivers each reply through a
 * callback. Both methods follow one sequence. They fill a per-call state object with the service,
 * an empty response, an endpoint label and the callback, then send a request whose first argument
 * is formatted from the id. Finally they set IsCommunicating and register the state's OnResponse
 * with the handler.
 */
using Zennorio.Client.Interfaces;
using Zennorio.Client.Models.Svc;
using System;

namespace App {
	internal class PlayerService:ServiceHandlerBase{
		internal PlayerService(ApiClientBase apiClient,ICommunicationStatus communicationStatus,IErrorReporter errorReporter,IUserSession userSession,bool runInline=false):base(apiClient,communicationStatus,errorReporter,userSession,runInline){}
		public void GetAchievements(int playerId,ResultCallback<AchievementsResponse>callback){
			var state=new AchievementsRequestState();state.Owner=this;state.Response=new AchievementsResponse();state.Endpoint=StringTable.GetString(1084723);state.Callback=callback;
			// The id is not sent as a pair; string.Format places it into a StringTable format
			// string, which becomes SendRequest's first argument, and the pair list is null.
			var handler=this.SendRequest(string.Format(StringTable.GetString(1084739),playerId),null,false,false,null);
			base.CommunicationStatus.IsCommunicating=true;
			try{handler.Handle<AchievementsResponse>(new ResultCallback<ApiResponse<AchievementsResponse>>(state.OnResponse));
			}catch(Exception ex){state.Owner.ReportFailure(state.Endpoint,ex,state.Response,null);state.Owner.InvokeCallback<AchievementsResponse>(state.Response,state.Callback);}}
		public void GetPlayerRanks(int playerId,ResultCallback<PlayerRanksResponse>callback){
			var state=new PlayerRanksRequestState();state.Owner=this;state.Response=new PlayerRanksResponse();state.Endpoint=StringTable.GetString(1084783);state.Callback=callback;
			var handler=this.SendRequest(string.Format(StringTable.GetString(1084774),playerId),null,false,false,null);
			base.CommunicationStatus.IsCommunicating=true;
			// A throw from Handle is reported under the endpoint label and answered with the empty
			// PlayerRanksResponse.
			try{handler.Handle<PlayerRanksResponse>(new ResultCallback<ApiResponse<PlayerRanksResponse>>(state.OnResponse));
			}catch(Exception ex){state.Owner.ReportFailure(state.Endpoint,ex,state.Response,null);state.Owner.InvokeCallback<PlayerRanksResponse>(state.Response,state.Callback);}}
		/// <summary>
		/// Holds one call's context until the reply arrives; OnResponse passes it to
		/// ProcessResponse.
		/// </summary>
		private sealed class AchievementsRequestState{public PlayerService Owner;public AchievementsResponse Response;public string Endpoint;public ResultCallback<AchievementsResponse>Callback;public AchievementsRequestState(){}internal void OnResponse(ApiResponse<AchievementsResponse>response){Owner.ProcessResponse<AchievementsResponse>(response,this.Response,this.Endpoint,this.Callback,true,null);}}
		private sealed class PlayerRanksRequestState{public PlayerService Owner;public PlayerRanksResponse Response;public string Endpoint;public ResultCallback<PlayerRanksResponse>Callback;public PlayerRanksRequestState(){}internal void OnResponse(ApiResponse<PlayerRanksResponse>response){Owner.ProcessResponse<PlayerRanksResponse>(response,this.Response,this.Endpoint,this.Callback,true,null);}}}}
