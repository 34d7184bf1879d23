using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Http.Connections.Client;
using Microsoft.AspNetCore.SignalR.Client;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App;

/// <summary>
/// The SyncLock game connection, a SignalR hub on the game server. The hub's path and its method
/// and event names are not in the source, so each one is the name of the client member that uses
/// it. Every request is stamped with the device id and the current GPS fix before it is sent.
/// </summary>
public class ShooterGameClient : ShooterGameHandler
{
	private IUserSession userSession;

	private ILocationTracker location;

	private HubConnection hubConnection;

	internal ShooterGameClient(IUserSession session, ILocationTracker location)
	{
		userSession = session;
		this.location = location;
	}

	public override async Task<bool> LeaveGame()
	{
		// Without a live connection there is no game to leave.
		if (hubConnection == null || hubConnection.State != HubConnectionState.Connected)
		{
			return false;
		}
		try
		{
			await hubConnection.InvokeAsync(nameof(LeaveGame), default(System.Threading.CancellationToken));
			return true;
		}
		catch (Exception ex)
		{
			TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, ex.Message);
			return false;
		}
	}

	public override Task<bool> JoinGame(ShooterJoinGameRequest Request)
	{
		return SendAsync(nameof(JoinGame), Request);
	}

	public override Task<bool> SendRequest(ShooterRequestBase Request)
	{
		return SendAsync(nameof(SendRequest), Request);
	}

	public override Task<bool> SendWeaponRequest(ShooterWeaponRequest Request)
	{
		return SendAsync(nameof(SendWeaponRequest), Request);
	}

	public override Task<bool> SendMoveRequest(ShooterRequestBase Request)
	{
		return SendAsync(nameof(SendMoveRequest), Request);
	}

	public override Task<bool> SendActionRequest(ShooterRequestBase Request)
	{
		return SendAsync(nameof(SendActionRequest), Request);
	}

	/// <summary>
	/// The connection is stopped but kept, with its handlers, so the next request restarts it.
	/// </summary>
	public override async Task Disconnect()
	{
		try
		{
			if (hubConnection != null)
			{
				await hubConnection.StopAsync(default(System.Threading.CancellationToken));
			}
		}
		catch (Exception ex)
		{
			TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, ex.Message);
		}
		UpdateConnectionStatus(ChatConnectionStatusEnum.Disconnected);
	}

	/// <summary>
	/// Connects first when needed; true only when the request reached the hub.
	/// </summary>
	private async Task<bool> SendAsync(string methodName, ShooterRequestBase request)
	{
		if (!await CheckConnectionAsync())
		{
			return false;
		}
		request.DeviceId = userSession.RefreshToken;
		request.Latitude = location.Latitude;
		request.Longitude = location.Longitude;
		request.AccuracyM = (int)location.AccuracyMeters;
		request.Timestamp = DateTimeHelper.ToUnixSeconds(location.LastFixUtc);
		try
		{
			await hubConnection.InvokeAsync(methodName, request, default(System.Threading.CancellationToken));
			return true;
		}
		catch (Exception ex)
		{
			TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, ex.Message);
			return false;
		}
	}

	private async Task<bool> CheckConnectionAsync()
	{
		if (hubConnection != null && hubConnection.State == HubConnectionState.Connected)
		{
			return true;
		}
		SetFailedToConnect(false);
		try
		{
			// Handlers are registered only when the connection is built, so a restarted
			// connection does not deliver each message twice.
			if (hubConnection == null)
			{
				string url = ApiClientBase.FallbackHost + nameof(ShooterGameClient);
				if (ApiClientBase.TlsLevel == 1)
				{
					hubConnection = new HubConnectionBuilder().WithUrl(url, ConfigureDefaultTransport).Build();
				}
				else
				{
					hubConnection = new HubConnectionBuilder().WithUrl(url, ConfigureLongPollingTransport).Build();
				}
				hubConnection.Closed += OnConnectionClosedAsync;
				hubConnection.On<ShooterGameStateResponse>(nameof(HandleGameState), HandleGameState);
				hubConnection.On<ShooterResponseBase>(nameof(HandleResponse), HandleResponse);
				hubConnection.On<ShooterErrorMessageResponse>(nameof(HandleError), HandleError);
				hubConnection.On<ShooterDistanceStatusResponse>(nameof(HandleDistanceStatus), HandleDistanceStatus);
			}
			UpdateConnectionStatus(ChatConnectionStatusEnum.Connecting);
			await hubConnection.StartAsync(default(System.Threading.CancellationToken));
			UpdateConnectionStatus(hubConnection.State == HubConnectionState.Connected ? ChatConnectionStatusEnum.Connected : ChatConnectionStatusEnum.Disconnected);
			return hubConnection.State == HubConnectionState.Connected;
		}
		catch (Exception ex)
		{
			TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, ex.Message);
			SetFailedToConnect(true);
			UpdateConnectionStatus(ChatConnectionStatusEnum.Disconnected);
			return false;
		}
	}

	/// <summary>
	/// The session id is read on each access request, so a later SetSession supplies the current
	/// one.
	/// </summary>
	private Task<string> GetAccessTokenAsync()
	{
		return Task.FromResult(SessionId);
	}

	private void ConfigureDefaultTransport(HttpConnectionOptions options)
	{
		options.AccessTokenProvider = GetAccessTokenAsync;
	}

	/// <summary>
	/// Used when TlsLevel is not 1, as for the chat hub: long polling only.
	/// </summary>
	private void ConfigureLongPollingTransport(HttpConnectionOptions options)
	{
		options.Transports = HttpTransportType.LongPolling;
		options.AccessTokenProvider = GetAccessTokenAsync;
	}

	private Task OnConnectionClosedAsync(Exception error)
	{
		UpdateConnectionStatus(ChatConnectionStatusEnum.Disconnected);
		return Task.CompletedTask;
	}

	/// <summary>
	/// The game screen hears of connection changes only while it exists; none is created for them.
	/// </summary>
	private void UpdateConnectionStatus(ChatConnectionStatusEnum status)
	{
		if (AppContext.GameState.IsShooterCreated)
		{
			AppContext.GameState.Shooter.OnChatConnectionStatusChanged(status);
		}
	}

	private void SetFailedToConnect(bool failed)
	{
		if (AppContext.GameState.IsShooterCreated)
		{
			AppContext.GameState.Shooter.FailedToConnect = failed;
		}
	}
}
