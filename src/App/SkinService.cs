/*
 * Fetches a named skin's definition from the server through the request pipeline inherited from
 * ServiceHandlerBase. Any exception is passed to ReportFailure rather than rethrown here.
 */
using System;
using System.Threading.Tasks;
using Zennorio.Client.Interfaces;
using Zennorio.Client.Models.Svc;

namespace App
{
    internal class SkinService : ServiceHandlerBase
    {
        internal SkinService(ApiClientBase apiClient, Zennorio.Client.Interfaces.ICommunicationStatus communicationStatus, IErrorReporter errorReporter, IUserSession userSession, bool runInline = false) : base(apiClient,
                    communicationStatus, errorReporter, userSession, runInline)
        {
        }

        public async System.Threading.Tasks.Task<Zennorio.Client.Models.Svc.SkinDefinitionResponse>
                    GetSkinDefinition(string skinName)
        {
            Zennorio.Client.Models.Svc.SkinDefinitionResponse result = null;
            string apiCallName = null;
            try
            {
                apiCallName = "GetSkinConfig";
                // string.Format fills SkinConfig, so "dark" gives "v2/Skin/Config/dark" and a null
                // name gives "v2/Skin/Config/".
                var httpResultResponse = this.SendRequest(string.Format(ApiRoutes.SkinConfig, skinName), null, false, false, null);
                this.CommunicationStatus.IsCommunicating = true;
                // Pre-filled with an empty response, which ProcessResponse receives alongside the
                // decoded one. If SendRequest throws, result is still null and null is returned.
                result = new Zennorio.Client.Models.Svc.SkinDefinitionResponse();
                var res2 = await httpResultResponse.Handle<Zennorio.Client.Models.Svc.SkinDefinitionResponse>();
                result = this.ProcessResponse(res2, result, apiCallName, null, true, null);
            }
            catch (Exception ex)
            {
                this.ReportFailure(apiCallName, ex, result, null);
            }
            return result;
        }
    }
}
