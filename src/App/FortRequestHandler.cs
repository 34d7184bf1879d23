/*
 * Sends fort-related service requests (listing, harvesting, creating, deleting) through
 * ServiceHandlerBase and routes each result to a caller-supplied callback. Every public method
 * follows the same order: build a per-request context holding this handler, a fresh empty
 * response, a message text and the callback; call SendRequest; set
 * CommunicationStatus.IsCommunicating; then register the context's HandleResponse with the
 * returned handler. Each private context class carries one request's state into its asynchronous
 * result, where it is forwarded to ProcessResponse. If registering the handler throws, the same
 * empty response is reported and passed to the callback.
 */
using System;
using Zennorio.Client.Enums;
using Zennorio.Client.Interfaces;
using Zennorio.Client.Models;
using Zennorio.Client.Models.Svc;
namespace App
{
    internal class FortRequestHandler : ServiceHandlerBase
    {
        /// <summary>
        /// Passes every argument to the base unchanged; the option flag defaults to false.
        /// </summary>
        internal FortRequestHandler(ApiClientBase apiClient, Zennorio.Client.Interfaces.ICommunicationStatus communicationStatus, IErrorReporter errorReporter, IUserSession userSession, bool option = false) : base(apiClient, communicationStatus, errorReporter, userSession, option) { }
        /// <summary>
        /// The callback is reached either through PlayerFortsContext.HandleResponse once the result
        /// arrives or directly from the catch block with the still-empty response.
        /// </summary>
        public void GetPlayerForts(ResultCallback<Zennorio.Client.Models.Svc.PlayerFortsRootResponse> callback)
        {
 IResponseHandler handler = default; 
 // A separate object per call keeps the response, message and callback of overlapping requests
 // apart, because HandleResponse runs later and has no access to this method's locals.
 FortRequestHandler.PlayerFortsContext context = new FortRequestHandler.PlayerFortsContext();
 context.Owner = this;
 // Created before sending so the failure path has a response object to report on and hand back
 // even when no result ever arrives.
 context.Response = new Zennorio.Client.Models.Svc.PlayerFortsRootResponse();
 context.Message = StringTable.GetString(1081688);
 context.Callback = callback;
 // Unlike the other requests in this class, this call passes false as its third argument.
 handler = SendRequest(StringTable.GetString(1081665),  null,  false,  false,  null); 
 // Set before Handle is called; nothing in this class sets it back to false.
 CommunicationStatus.IsCommunicating = true; 
 try
 {
  handler.Handle<Zennorio.Client.Models.Svc.PlayerFortsRootResponse>(new ResultCallback<ApiResponse<Zennorio.Client.Models.Svc.PlayerFortsRootResponse>>(context.HandleResponse));
 }
 catch (System.Exception e)
 {
  // Only an exception thrown by Handle lands here; SendRequest runs before the try, so its
  // exceptions reach the caller.
  ReportFailure(context.Message, e, context.Response,  null);
  InvokeCallback<Zennorio.Client.Models.Svc.PlayerFortsRootResponse>(context.Response, context.Callback);
 }
 }

        /// <summary>
        /// Delegates with fortId 0, which fails the fortId &gt; 0 test in HarvestFort and so
        /// selects the default message and URL.
        /// </summary>
        public void Harvest(ResultCallback<Zennorio.Client.Models.Svc.HarvestResponse> callback)
        {
 HarvestFort(0, callback);
 }

        /// <summary>
        /// Picks the URL and message from fortId, then follows the same send, flag, register and
        /// fallback order as the other requests.
        /// </summary>
        public void HarvestFort(int fortId, ResultCallback<Zennorio.Client.Models.Svc.HarvestResponse> callback)
        {
 IResponseHandler request; 
 string url = default; 
 FortRequestHandler.HarvestContext context = new FortRequestHandler.HarvestContext();
 context.Owner = this;
 context.Callback = callback;
 context.Message = StringTable.GetString(1081683);
 url = StringTable.GetString(1081696);
 // Any id of 0 or below keeps the defaults; for example, fortId 12 replaces both message and URL,
 // with "12" formatted into the URL template.
 if (fortId > 0)
 {
  context.Message = StringTable.GetString(1081716);
  url = string.Format(StringTable.GetString(1081728),  fortId.ToString());
 }
 // Assigned after the URL is chosen; it must exist before Handle so both the result path and the
 // catch block share the same object.
 context.Response = new Zennorio.Client.Models.Svc.HarvestResponse();
 request = SendRequest(url,  null,  true,  false,  null); 
 CommunicationStatus.IsCommunicating = true; 
 try
 {
  request.Handle<Zennorio.Client.Models.Svc.HarvestResponse>(new ResultCallback<ApiResponse<Zennorio.Client.Models.Svc.HarvestResponse>>(context.HandleResponse));
 }
 catch (System.Exception e)
 {
  ReportFailure(context.Message, e, context.Response,  null);
  InvokeCallback<Zennorio.Client.Models.Svc.HarvestResponse>(context.Response, context.Callback);
 }
 }

        /// <summary>
        /// Same sequence as GetPlayerForts but with CreateFortContext and true as SendRequest's
        /// third argument.
        /// </summary>
        public void CreateFort(ResultCallback<Zennorio.Client.Models.Svc.CreateFortResponse> callback)
        {
 IResponseHandler handler = default; 
 FortRequestHandler.CreateFortContext context = new FortRequestHandler.CreateFortContext();
 context.Owner = this;
 context.Callback = callback;
 context.Message = StringTable.GetString(1081751);
 context.Response = new Zennorio.Client.Models.Svc.CreateFortResponse();
 handler = SendRequest(StringTable.GetString(1081760),  null,  true,  false,  null); 
 CommunicationStatus.IsCommunicating = true; 
 try
 {
  handler.Handle<Zennorio.Client.Models.Svc.CreateFortResponse>(new ResultCallback<ApiResponse<Zennorio.Client.Models.Svc.CreateFortResponse>>(context.HandleResponse));
 }
 catch (System.Exception e)
 {
  ReportFailure(context.Message, e, context.Response,  null);
  InvokeCallback<Zennorio.Client.Models.Svc.CreateFortResponse>(context.Response, context.Callback);
 }
 }

        /// <summary>
        /// Matches CreateFort step for step; only the message, URL strings and context type differ.
        /// </summary>
        public void CreateFortWithRetry(ResultCallback<Zennorio.Client.Models.Svc.CreateFortResponse> callback)
        {
 IResponseHandler handler = default; 
 FortRequestHandler.CreateFortRetryContext context = new FortRequestHandler.CreateFortRetryContext();
 context.Owner = this;
 context.Callback = callback;
 context.Message = StringTable.GetString(1081794);
 context.Response = new Zennorio.Client.Models.Svc.CreateFortResponse();
 handler = SendRequest(StringTable.GetString(1081776),  null,  true,  false,  null); 
 CommunicationStatus.IsCommunicating = true; 
 try
 {
  handler.Handle<Zennorio.Client.Models.Svc.CreateFortResponse>(new ResultCallback<ApiResponse<Zennorio.Client.Models.Svc.CreateFortResponse>>(context.HandleResponse));
 }
 catch (System.Exception e)
 {
  ReportFailure(context.Message, e, context.Response,  null);
  InvokeCallback<Zennorio.Client.Models.Svc.CreateFortResponse>(context.Response, context.Callback);
 }
 }

        /// <summary>
        /// fortId is formatted into the URL without a range check, so 0 or a negative id is sent as
        /// given, for example "-1".
        /// </summary>
        public void DeleteFort(int fortId, ResultCallback<Zennorio.Client.Models.Svc.DeleteFortResponse> callback)
        {
 IResponseHandler handler = default; 
 FortRequestHandler.DeleteFortContext context = new FortRequestHandler.DeleteFortContext();
 context.Owner = this;
 context.Callback = callback;
 context.Message = StringTable.GetString(1081827);
 context.Response = new Zennorio.Client.Models.Svc.DeleteFortResponse();
 handler = SendRequest(string.Format(StringTable.GetString(1081823),  fortId.ToString()),  null,  true,  false,  null); 
 CommunicationStatus.IsCommunicating = true; 
 try
 {
  handler.Handle<Zennorio.Client.Models.Svc.DeleteFortResponse>(new ResultCallback<ApiResponse<Zennorio.Client.Models.Svc.DeleteFortResponse>>(context.HandleResponse));
 }
 catch (System.Exception e)
 {
  ReportFailure(context.Message, e, context.Response,  null);
  InvokeCallback<Zennorio.Client.Models.Svc.DeleteFortResponse>(context.Response, context.Callback);
 }
 }

        /// <summary>
        /// Holds the state one GetPlayerForts call needs when its result arrives; all fields are
        /// set by the creating method before Handle is called.
        /// </summary>
        private sealed class PlayerFortsContext
        {
            public FortRequestHandler Owner;
            public Zennorio.Client.Models.Svc.PlayerFortsRootResponse Response;
            public string Message;
            public ResultCallback<Zennorio.Client.Models.Svc.PlayerFortsRootResponse> Callback;
            public PlayerFortsContext()
            {
            }

            /// <summary>
            /// Forwards the result with the stored response, message and callback, so
            /// ProcessResponse receives the same response object the failure path would use.
            /// </summary>
            internal void HandleResponse(ApiResponse<Zennorio.Client.Models.Svc.PlayerFortsRootResponse> result)
            {
 Owner.ProcessResponse<Zennorio.Client.Models.Svc.PlayerFortsRootResponse>(result, this.Response,  this.Message,  this.Callback,  true,  null);
}
        }

        /// <summary>
        /// Per-request state for HarvestFort; Message holds whichever text HarvestFort selected,
        /// general or fort-specific.
        /// </summary>
        private sealed class HarvestContext
        {
            public FortRequestHandler Owner;
            public Zennorio.Client.Models.Svc.HarvestResponse Response;
            public string Message;
            public ResultCallback<Zennorio.Client.Models.Svc.HarvestResponse> Callback;
            public HarvestContext()
            {
            }

            internal void HandleResponse(ApiResponse<Zennorio.Client.Models.Svc.HarvestResponse> result)
            {
 Owner.ProcessResponse<Zennorio.Client.Models.Svc.HarvestResponse>(result, this.Response,  this.Message,  this.Callback,  true,  null);
}
        }

        /// <summary>
        /// Per-request state for CreateFort, resolved through ProcessResponse like the other
        /// contexts.
        /// </summary>
        private sealed class CreateFortContext
        {
            public FortRequestHandler Owner;
            public Zennorio.Client.Models.Svc.CreateFortResponse Response;
            public string Message;
            public ResultCallback<Zennorio.Client.Models.Svc.CreateFortResponse> Callback;
            public CreateFortContext()
            {
            }

            internal void HandleResponse(ApiResponse<Zennorio.Client.Models.Svc.CreateFortResponse> result)
            {
 Owner.ProcessResponse<Zennorio.Client.Models.Svc.CreateFortResponse>(result, this.Response,  this.Message,  this.Callback,  true,  null);
}
        }

        /// <summary>
        /// Same shape as CreateFortContext but a separate type, used only by CreateFortWithRetry.
        /// </summary>
        private sealed class CreateFortRetryContext
        {
            public FortRequestHandler Owner;
            public Zennorio.Client.Models.Svc.CreateFortResponse Response;
            public string Message;
            public ResultCallback<Zennorio.Client.Models.Svc.CreateFortResponse> Callback;
            public CreateFortRetryContext()
            {
            }

            internal void HandleResponse(ApiResponse<Zennorio.Client.Models.Svc.CreateFortResponse> result)
            {
 Owner.ProcessResponse<Zennorio.Client.Models.Svc.CreateFortResponse>(result, this.Response,  this.Message,  this.Callback,  true,  null);
}
        }

        /// <summary>
        /// Per-request state for DeleteFort; the fort id itself is not kept, only what
        /// ProcessResponse receives.
        /// </summary>
        private sealed class DeleteFortContext
        {
            public FortRequestHandler Owner;
            public Zennorio.Client.Models.Svc.DeleteFortResponse Response;
            public string Message;
            public ResultCallback<Zennorio.Client.Models.Svc.DeleteFortResponse> Callback;
            public DeleteFortContext()
            {
            }

            internal void HandleResponse(ApiResponse<Zennorio.Client.Models.Svc.DeleteFortResponse> result)
            {
 Owner.ProcessResponse<Zennorio.Client.Models.Svc.DeleteFortResponse>(result, this.Response,  this.Message,  this.Callback,  true,  null);
}
        }
    }
}
