/*
 * Sends this client's API calls: three awaitable request methods and LaunchGame, which reports
 * back through a callback. Each method builds its request, passes it to the base SendRequest, sets
 * CommunicationStatus.IsCommunicating, and then hands the reply to ProcessResponse along with a
 * freshly created response object. If an exception is thrown, ReportFailure receives that same
 * object, and it is returned or sent to the callback without being filled. LaunchGame keeps its
 * state in a LaunchContext. When the reply arrives, that context processes the result, forwards
 * the zone and inventory data, and applies level and missile range changes.
 */
namespace App
{
  using global::Zennorio.Client.Interfaces;
  using global::Zennorio.Client.Models.Svc;
  using System;
  using System.Collections.Generic;
  using System.Threading.Tasks;

  #nullable disable
  internal class LaunchService : ServiceHandlerBase, IApiClient
  {
    internal LaunchService(
      ApiClientBase apiClient,
      ICommunicationStatus communicationStatus,
      IErrorReporter errorReporter,
      IUserSession userSession,
      bool runInline = false)
      : base(apiClient, communicationStatus, errorReporter, userSession, runInline)
    {
    }

    public async Task<NumberResponse> GetNumberAsync()
    {
      // The StringTable text is used as the context for ProcessResponse and ReportFailure, not as
      // a route.
      string context = StringTable.GetString(1081946);
      NumberResponse numberResponse = new NumberResponse();
      // Unlike the other calls, this one passes no request body and false as the third argument.
      IResponseHandler handler = this.SendRequest(StringTable.GetString(1081941), null, false, false, null);
      this.CommunicationStatus.IsCommunicating = true;
      try
      {
        ApiResponse<NumberResponse> result = await handler.Handle<NumberResponse>();
        return this.ProcessResponse<NumberResponse>(result, numberResponse, context, null, true, null);
      }
      catch (Exception ex)
      {
        // Exceptions are not rethrown, so the caller always gets a response object and must check
        // its fields instead of catching.
        this.ReportFailure(context, ex, numberResponse, null);
        return numberResponse;
      }
    }

    public async Task<ResponseBase> SubmitAsync(string deviceInfo)
    {
      string context = StringTable.GetString(1081976);
      ResponseBase responseBase = new ResponseBase();
      DeviceVerificationRequest deviceVerificationRequest = new DeviceVerificationRequest()
      {
        DeviceInfo = deviceInfo
      };
      // SubmitAsync and ValidateAsync build the same DeviceVerificationRequest and differ only in
      // the StringTable entries they pass.
      IResponseHandler handler = this.SendRequest(StringTable.GetString(1081975), null, true, false, deviceVerificationRequest);
      this.CommunicationStatus.IsCommunicating = true;
      try
      {
        ApiResponse<ResponseBase> restCallResult = await handler.Handle<ResponseBase>();
        return this.ProcessResponse<ResponseBase>(restCallResult, responseBase, context, null, true, null);
      }
      catch (Exception ex)
      {
        this.ReportFailure(context, ex, responseBase, null);
        return responseBase;
      }
    }

    public async Task<ResponseBase> ValidateAsync(string deviceInfo)
    {
      string context = StringTable.GetString(1082003);
      ResponseBase responseBase = new ResponseBase();
      DeviceVerificationRequest deviceVerificationRequest = new DeviceVerificationRequest()
      {
        DeviceInfo = deviceInfo
      };
      IResponseHandler handler = this.SendRequest(StringTable.GetString(1082017), null, true, false, deviceVerificationRequest);
      this.CommunicationStatus.IsCommunicating = true;
      try
      {
        ApiResponse<ResponseBase> restCallResult = await handler.Handle<ResponseBase>();
        return this.ProcessResponse<ResponseBase>(restCallResult, responseBase, context, null, true, null);
      }
      catch (Exception ex)
      {
        this.ReportFailure(context, ex, responseBase, null);
        return responseBase;
      }
    }

    /// <summary>
    /// Returns right away; the outcome reaches the caller only through callback, either via
    /// ProcessResponse in HandleLaunchResponse or via InvokeCallback on failure.
    /// </summary>
    public void LaunchGame(int zoneId, int formationId, string launchAuth, string deviceInfo, ResultCallback<LaunchResponse> callback)
    {
      LaunchService.LaunchContext launchContext = new LaunchService.LaunchContext();
      launchContext.Owner = this;
      launchContext.Callback = callback;
      // The AuthToken field holds this context string, and ProcessResponse and ReportFailure
      // receive it in the position where the other methods pass context.
      launchContext.AuthToken = StringTable.GetString(1081921);
      launchContext.Response = new LaunchResponse();
      LaunchRequest request = new LaunchRequest()
      {
        ZoneId = zoneId,
        FormationId = formationId,
        LaunchAuth = launchAuth,
        DeviceInfo = deviceInfo
      };
      IResponseHandler result = this.SendRequest(StringTable.GetString(1081915), null, true, false, request);
      this.CommunicationStatus.IsCommunicating = true;
      try
      {
        // Handle is given the context's method rather than awaited, so HandleLaunchResponse runs
        // whenever the reply is delivered.
        result.Handle<LaunchResponse>(new ResultCallback<ApiResponse<LaunchResponse>>(launchContext.HandleLaunchResponse));
      }
      catch (Exception ex)
      {
        // If Handle throws synchronously, the failure is reported and the callback is still
        // invoked with the empty LaunchResponse, so the caller is not left waiting.
        this.ReportFailure(launchContext.AuthToken, ex, launchContext.Response, null);
        this.InvokeCallback<LaunchResponse>(launchContext.Response, launchContext.Callback);
      }
    }

    /// <summary>
    /// Carries per-call state into HandleLaunchResponse, because the Handle callback receives only
    /// the ApiResponse.
    /// </summary>
    private sealed class LaunchContext
    {
      public LaunchResponse Response;
      public LaunchService Owner;
      public string AuthToken;
      public ResultCallback<LaunchResponse> Callback;

      internal void HandleLaunchResponse(ApiResponse<LaunchResponse> response)
      {
        // The nonce is copied before ProcessResponse, which is given the callback, so the response
        // already holds it; it is 0 when there is no payload.
        this.Response.Nonce = response.Data != null ? response.Data.Nonce : 0L;
        // LeveledUp and RankedUp are passed as extra result codes so that these outcomes go
        // through ProcessResponse along with the launch result. A reply with no payload goes
        // through it too, so the callback gets the failure.
        this.Owner.ProcessResponse<LaunchResponse>(response, this.Response, this.AuthToken, this.Callback, true, new List<ResultCodes>()
        {
          ResultCodes.LeveledUp,
          ResultCodes.RankedUp
        });
        if (response.Data != null)
        {
          // Zone and PlayerInventory are forwarded to DispatchResponse one at a time, and only
          // when present, with the whole payload as the second argument.
          if (response.Data.Zone != null)
            this.Owner.DispatchResponse<Zone>(response.Data.Zone, response.Data);
          if (response.Data.PlayerInventory != null)
            this.Owner.DispatchResponse<PlayerInventoryResponse>(response.Data.PlayerInventory, response.Data);
          if (response.Data.LeveledUp)
          {
            AppContext.Services.Navigation.ShowLevelUp(response.Data.NewLevel, response.Data.LeveledUpUnlocks, response.Data.Zone.ZoneFullName);
            // Only milestone levels are saved to Storage: 10, 50, and every tenth level from 100
            // to 200. For example, NewLevel 120 is stored, but 60 or 125 is ignored.
            switch (response.Data.NewLevel)
            {
              case 10:
              case 50:
              case 100:
              case 110:
              case 120:
              case 130:
              case 140:
              case 150:
              case 160:
              case 170:
              case 180:
              case 190:
              case 200:
                AppContext.Services.Storage.SetLevel(response.Data.NewLevel);
                break;
            }
          }
          // The profile is updated and OnMissileRangeChanged is raised only when the bonus
          // actually differs, so an unchanged value triggers no notification.
          if (AppContext.Services.Profile.ScopeUpgrades.MissileRangeBonusMiles != response.Data.MissileRangeBonusMiles)
          {
            AppContext.Services.Profile.ScopeUpgrades.MissileRangeBonusMiles = response.Data.MissileRangeBonusMiles;
            AppContext.GameState.NewLaunch.OnMissileRangeChanged();
          }
        }
      }
    }
  }
}
