/*
 * Keeps one SignalR hub connection for chat and copies its state into the shared CommCenter status
 * fields. CheckConnectionAsync is the main path: it logs in again when needed, builds the
 * connection once with a transport picked by TlsLevel, registers the server-event handlers, starts
 * it and rejoins the stored room. The send methods call hub methods only while connected;
 * otherwise they start a reconnect and drop that call. CheckConnectionAsync and StopHubAsync share
 * failedConnectionCount, which decides when the connection object is thrown away rather than
 * reused.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Http.Connections.Client;
using Microsoft.AspNetCore.SignalR.Client;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App;

public class ChatHubClient : ChatServiceBase
{
	private IUserSession userSession;

	private HubConnection hubConnection;

	/// <summary>
	/// Counts failed starts. A successful start does not reset it; only StopHubAsync sets it back
	/// to 0, after the count passes 3.
	/// </summary>
	private int failedConnectionCount;

	internal ChatHubClient(IUserSession session)
	{
		userSession = session;
	}

	/// <summary>
	/// Stops any existing connection. The object is kept for reuse unless more than 3 failures have
	/// built up.
	/// </summary>
	public override async Task InitializeAsync()
	{
		await StopHubAsync();
	}

	public override async Task<bool> CheckConnectionAsync()
	{
		// Cleared on every attempt so that the flag shows only this attempt's result.
		AppContext.GameState.CommCenter.FailedToConnect = false;
		if (hubConnection != null && hubConnection.State == HubConnectionState.Connected)
		{
			UpdateConnectionStatus(hubConnection.State);
			AppContext.GameState.CommCenter.ShowChatAuthExpired = false;
			return true;
		}
		// Logs in first when there is no token or when sessionStart is earlier than now. A failed
		// login sets the auth-expired flag, reports disconnected and returns without touching the
		// hub.
		if (sessionToken == null || sessionStart < DateTime.UtcNow)
		{
			AppContext.GameState.CommCenter.ChatHubConnectionStatus = ChatConnectionStatusEnum.Connecting;
			await AppContext.GameState.Login.LoginAsync(false);
			if (!AppContext.GameState.Login.LoginSuccess)
			{
				AppContext.GameState.CommCenter.ShowChatAuthExpired = true;
				UpdateConnectionStatus(HubConnectionState.Disconnected);
				return false;
			}
		}
		AppContext.GameState.CommCenter.ShowChatAuthExpired = false;
		try
		{
			AppContext.GameState.CommCenter.ChatHubConnectionStatus = ChatConnectionStatusEnum.Connecting;
			// The connection is built and its handlers registered only here. A reused connection
			// therefore keeps a single set of handlers instead of adding duplicates on each retry.
			if (hubConnection == null)
			{
				string host = ApiClientBase.FallbackHost;
				// With TlsLevel 1 the client negotiates its transport. Any other value limits the
				// connection to long polling.
				if (ApiClientBase.TlsLevel == 1)
				{
					hubConnection = new HubConnectionBuilder().WithUrl(host + StringTable.GetString(1177906), ConfigureDefaultTransport).Build();
				}
				else
				{
					hubConnection = new HubConnectionBuilder().WithUrl(host + StringTable.GetString(1177930), ConfigureLongPollingTransport).Build();
				}
				hubConnection.Closed += OnConnectionClosedAsync;
				hubConnection.On<InitChatRoomDto>(StringTable.GetString(1178045), OnChatRoomInitialized);
				hubConnection.On<ChatRoomMessageDto>(StringTable.GetString(1177961), OnChatRoomMessage);
				hubConnection.On<ChatMessageModifiedDto>(StringTable.GetString(1178028), OnChatMessageModified);
				hubConnection.On<ChatMessageModifiedDto>(StringTable.GetString(1178008), OnChatMessageDeleted);
				hubConnection.On<ChatMessageModifiedDto>(StringTable.GetString(1177980), OnChatMessageEdited);
				hubConnection.On<ChatMessageModifiedDto>(StringTable.GetString(1177926), OnChatMessageHidden);
				hubConnection.On<string>(StringTable.GetString(1178036), ShowNotice);
			}
			AppContext.GameState.CommCenter.ChatHubConnectionStatus = ChatConnectionStatusEnum.Connecting;
			await hubConnection.StartAsync(default(System.Threading.CancellationToken));
			UpdateConnectionStatus(hubConnection.State);
			// Restores room membership after a start, but only if a room or a chat status was
			// stored earlier.
			if (!string.IsNullOrEmpty(RoomId) || !string.IsNullOrEmpty(ChatStatus))
			{
				await SafeTaskRunner.RunLoggedAsync(RejoinRoomsAsync, StringTable.GetString(1178053), LogSeverityEnum.Verbose);
			}
			// Checked again because the connection may have dropped during the rejoin.
			UpdateConnectionStatus(hubConnection.State);
			return true;
		}
		catch (Exception ex)
		{
			// Example: the fourth failed start makes the count 4, so StopHubAsync disposes the
			// connection, clears it and resets the count. The next call then builds a new
			// connection. The first three failures only stop the connection and keep the object.
			failedConnectionCount++;
			TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1178076) + ex.Message);
			AppContext.GameState.CommCenter.FailedToConnect = true;
			await StopHubAsync();
		}
		return false;
	}

	/// <summary>
	/// The transport calls this when it connects, so it sends whatever sessionToken holds at that
	/// moment, including a token set by the login above.
	/// </summary>
	private async Task<string> GetAccessTokenAsync()
	{
		await Task.Delay(0);
		return sessionToken;
	}

	/// <summary>
	/// Raised by the connection when it closes. It only updates the status and does not reconnect.
	/// </summary>
	private async Task OnConnectionClosedAsync(Exception error)
	{
		await Task.Delay(0);
		UpdateConnectionStatus(HubConnectionState.Disconnected);
	}

	private void UpdateConnectionStatus(HubConnectionState state)
	{
		if (state == HubConnectionState.Connected)
		{
			AppContext.GameState.CommCenter.ChatHubConnectionStatus = ChatConnectionStatusEnum.Connected;
		}
		else
		{
			AppContext.GameState.CommCenter.ChatHubConnectionStatus = ChatConnectionStatusEnum.Disconnected;
		}
	}

	/// <summary>
	/// Errors from stopping are logged and swallowed. The finally block applies the discard rule
	/// even when StopAsync throws.
	/// </summary>
	private async Task StopHubAsync()
	{
		try
		{
			if (hubConnection != null)
			{
				await hubConnection.StopAsync(default(System.Threading.CancellationToken));
				if (failedConnectionCount > 3)
				{
					await hubConnection.DisposeAsync();
				}
			}
			UpdateConnectionStatus(HubConnectionState.Disconnected);
		}
		catch (Exception ex)
		{
			TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1177746) + ex.Message);
		}
		finally
		{
			if (failedConnectionCount > 3)
			{
				hubConnection = null;
				failedConnectionCount = 0;
			}
		}
	}

	/// <summary>
	/// Sends the current and monitored room keys, plus up to two rooms to leave, to the hub.
	/// </summary>
	protected override async Task PersistRoomStateAsync(string currentRoomKey, string monitoringRoomKey, string disconnect1RoomKey = "", string disconnect2RoomKey = "")
	{
		try
		{
			if (hubConnection != null && hubConnection.State == HubConnectionState.Connected)
			{
				ChatRoomConnectDto connectDto = new ChatRoomConnectDto
				{
					CurrentRoomFullKey = currentRoomKey,
					MonitoringRoomFullKey = monitoringRoomKey
				};
				// Null or empty keys to leave are not set, so those DTO fields keep their default
				// values.
				if (!string.IsNullOrEmpty(disconnect1RoomKey))
				{
					connectDto.Disconnect1RoomFullKey = disconnect1RoomKey;
				}
				if (!string.IsNullOrEmpty(disconnect2RoomKey))
				{
					connectDto.Disconnect2RoomFullKey = disconnect2RoomKey;
				}
				await hubConnection.InvokeAsync(StringTable.GetString(1177828), connectDto, default(System.Threading.CancellationToken));
			}
			else
			{
				// When not connected, this only reconnects. The room state is not sent during this
				// call.
				await CheckConnectionAsync();
			}
		}
		catch (InvalidOperationException ex)
		{
			TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1177864) + ex.Message);
		}
		catch (Exception ex)
		{
			TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1177864) + ex.Message);
		}
	}

	private void ConfigureDefaultTransport(HttpConnectionOptions options)
	{
		options.AccessTokenProvider = GetAccessTokenAsync;
	}

	private void ConfigureLongPollingTransport(HttpConnectionOptions options)
	{
		options.Transports = HttpTransportType.LongPolling;
		options.AccessTokenProvider = GetAccessTokenAsync;
	}

	private async Task RejoinRoomsAsync()
	{
		await ChangeRoomStatusAsync(RoomId, ChatStatus);
	}

	/// <summary>
	/// Sends a chat message to the given room while connected. Otherwise it starts a reconnect, and
	/// the message is not sent.
	/// </summary>
	public override async Task RegisterRoomAsync(string fullRoomKey, string codename, string message, string foreground, string background)
	{
		try
		{
			if (hubConnection != null && hubConnection.State == HubConnectionState.Connected)
			{
				await hubConnection.InvokeAsync(StringTable.GetString(1177884), new ChatRoomMessageDto
				{
					FullRoomKey = fullRoomKey,
					Codename = codename,
					Message = message,
					Foreground = foreground,
					Background = background
				}, default(System.Threading.CancellationToken));
			}
			else
			{
				await CheckConnectionAsync();
			}
		}
		catch (Exception ex)
		{
			TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1177902) + ex.Message);
			// Breaks into the debugger only when one is attached. Otherwise the failure is just
			// logged.
			if (System.Diagnostics.Debugger.IsAttached)
			{
				System.Diagnostics.Debugger.Break();
			}
		}
	}

	/// <summary>
	/// Sends a message-modification request for the given reverse-timestamp key. It uses the same
	/// connected-or-reconnect pattern, and nothing is resent after a reconnect.
	/// </summary>
	public override async Task UpdateMemberAsync(string fullRoomKey, string byCodename, string messageReverseTimestampKey)
	{
		try
		{
			if (hubConnection != null && hubConnection.State == HubConnectionState.Connected)
			{
				await hubConnection.InvokeAsync(StringTable.GetString(1177796), new ChatMessageModifiedDto
				{
					FullRoomKey = fullRoomKey,
					ByCodename = byCodename,
					MessageReverseTimestampKey = messageReverseTimestampKey
				}, default(System.Threading.CancellationToken));
			}
			else
			{
				await CheckConnectionAsync();
			}
		}
		catch (Exception ex)
		{
			TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1177808) + ex.Message);
			if (System.Diagnostics.Debugger.IsAttached)
			{
				System.Diagnostics.Debugger.Break();
			}
		}
	}

	/// <summary>
	/// Uses the same pattern as UpdateMemberAsync with a different hub method name and log text.
	/// </summary>
	public override async Task RemoveMemberAsync(string fullRoomKey, string byCodename, string messageReverseTimestampKey)
	{
		try
		{
			if (hubConnection != null && hubConnection.State == HubConnectionState.Connected)
			{
				await hubConnection.InvokeAsync(StringTable.GetString(1177766), new ChatMessageModifiedDto
				{
					FullRoomKey = fullRoomKey,
					ByCodename = byCodename,
					MessageReverseTimestampKey = messageReverseTimestampKey
				}, default(System.Threading.CancellationToken));
			}
			else
			{
				await CheckConnectionAsync();
			}
		}
		catch (Exception ex)
		{
			TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1177776) + ex.Message);
			if (System.Diagnostics.Debugger.IsAttached)
			{
				System.Diagnostics.Debugger.Break();
			}
		}
	}
}
