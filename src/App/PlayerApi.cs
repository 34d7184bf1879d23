using System;
using System.Collections.Generic;
using Zennorio.Client.Interfaces;
using Zennorio.Client.Models.Svc;

namespace App
{
    internal class PlayerApi : ServiceHandlerBase
    {
        internal PlayerApi(ApiClientBase client, ICommunicationStatus communicationStatus, IErrorReporter errorReporter, IUserSession userSession, bool quiet = false)
            : base(client, communicationStatus, errorReporter, userSession, quiet) { }

        public void SearchPlayers(string query, ResultCallback<PlayerSearchResponse> callback)
        {
            var endpoint = StringTable.GetString(1087807);
            var result = new PlayerSearchResponse();
            List<NamePair> list = new List<NamePair> { new NamePair(StringTable.GetString(1087824), query) };
            IResponseHandler handler = SendRequest(StringTable.GetString(1087818), list, false, false, null);
            CommunicationStatus.IsCommunicating = true;
            ResultCallback<ApiResponse<PlayerSearchResponse>> action = delegate (ApiResponse<PlayerSearchResponse> response)
            {
                ProcessResponse<PlayerSearchResponse>(response, result, endpoint, callback, true, null);
            };

            try
            {
                handler.Handle<PlayerSearchResponse>(action);
            }
            catch (Exception exception)
            {
                ReportFailure(endpoint, exception, result, null);
                InvokeCallback<PlayerSearchResponse>(result, callback);
            }
        }

        public void GetPlayerProfile(int playerId, ResultCallback<PlayerProfile> callback)
        {
            var endpoint = StringTable.GetString(1087855);
            var result = new PlayerProfile();
            IResponseHandler handler = SendRequest(string.Format(StringTable.GetString(1087869), playerId.ToString()), null, false, false, null);
            CommunicationStatus.IsCommunicating = true;
            ResultCallback<ApiResponse<PlayerProfile>> action = delegate (ApiResponse<PlayerProfile> response)
            {
                ProcessResponse<PlayerProfile>(response, result, endpoint, callback, true, null);
            };

            try
            {
                handler.Handle<PlayerProfile>(action);
            }
            catch (Exception exception)
            {
                ReportFailure(endpoint, exception, result, null);
                InvokeCallback<PlayerProfile>(result, callback);
            }
        }

        public void GetPlayerProfileByName(string codename, ResultCallback<PlayerProfile> callback)
        {
            IResponseHandler handler = SendRequest(string.Format(StringTable.GetString(1087882), codename), null, false, false, null);
            var result = new PlayerProfile();
            var endpoint = StringTable.GetString(1087888);
            CommunicationStatus.IsCommunicating = true;
            ResultCallback<ApiResponse<PlayerProfile>> action = delegate (ApiResponse<PlayerProfile> response)
            {
                ProcessResponse<PlayerProfile>(response, result, endpoint, callback, true, null);
            };

            try
            {
                handler.Handle<PlayerProfile>(action);
            }
            catch (Exception exception)
            {
                ReportFailure(endpoint, exception, result, null);
                InvokeCallback<PlayerProfile>(result, callback);
            }
        }

        public void LaunchMemorial(string codename, ResultCallback<RootHudNode> callback)
        {
            var endpoint = StringTable.GetString(1087928);
            var result = new RootHudNode();
            IResponseHandler handler = SendRequest(StringTable.GetString(1087945), null, true, false, new MemorialLaunchRequest
            {
                Codename = codename
            });
            CommunicationStatus.IsCommunicating = true;
            ResultCallback<ApiResponse<RootHudNode>> action = delegate (ApiResponse<RootHudNode> response)
            {
                ProcessResponse<RootHudNode>(response, result, endpoint, callback, true, null);
            };

            try
            {
                handler.Handle<RootHudNode>(action);
            }
            catch (Exception exception)
            {
                ReportFailure(endpoint, exception, result, null);
                InvokeCallback<RootHudNode>(result, callback);
            }
        }
    }
}
