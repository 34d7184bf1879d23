/*
 * Base for a shooter game client connection. Subclasses implement the server calls (join, leave,
 * the request senders and disconnect), while the shared handlers forward server messages into the
 * shooter state on AppContext.GameState. Session id and time come from SetSession and are kept for
 * subclasses.
 */
using Newtonsoft.Json;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using System.Runtime.CompilerServices;
using Microsoft.AppCenter.Crashes;

namespace App
{
	public abstract class ShooterGameHandler
	{
		/// <summary>
		/// Stays null until SetSession is called.
		/// </summary>
		protected string SessionId;
		protected DateTime SessionTime;

		#region invoke server functions

		public abstract Task<bool> LeaveGame();

		public abstract Task<bool> JoinGame(ShooterJoinGameRequest Request);

		public abstract Task<bool> SendRequest(ShooterRequestBase Request);

		public abstract Task<bool> SendWeaponRequest(ShooterWeaponRequest Request);

		public abstract Task<bool> SendMoveRequest(ShooterRequestBase Request);

		public abstract Task<bool> SendActionRequest(ShooterRequestBase Request);

		public abstract Task Disconnect();

		internal void SetSession(string sessionId, DateTime sessionTime)
		{
			SessionId = sessionId;
			SessionTime = sessionTime;
		}

		public void HandleGameState(ShooterGameStateResponse Response)
        {
			// A null response, or one without a status id, falls back to None, so the shared
			// shooter state is updated only when the converted status is something other than
			// None.
			if((GameStatusEnum) GameStatusConverter.GetEnum(Response?.GameStatusId ?? (int) GameStatusEnum.None) != GameStatusEnum.None)
				AppContext.GameState.Shooter.UpdateFromGameState(Response);
		}

		public void HandleResponse(ShooterResponseBase Response)
        {
			// Every response is passed on for ping measurement, whatever its content.
			AppContext.GameState.Shooter.MeasurePing(Response);
        }

		public void HandleError(ShooterErrorMessageResponse Response)
        {
			AppContext.GameState.Shooter.ShowErrorMessage(Response);
        }

		public void HandleDistanceStatus(ShooterDistanceStatusResponse Response)
        {
			AppContext.GameState.Shooter.ShowDistanceStatus(Response);
        }

		protected ShooterGameHandler()
		{
		}

		#endregion

	}
}
