/*
 * Wraps a ServiceHandlerBase whose constructor hands the API client, communication status, error
 * reporter, user session and option flag to the base unchanged, and adds a Log entry point.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Interfaces;
using Zennorio.Client.Models.Svc;
namespace App
{
    internal class FortLogger : ServiceHandlerBase
    {
        internal FortLogger(ApiClientBase apiClient, Zennorio.Client.Interfaces.ICommunicationStatus communicationStatus, IErrorReporter errorReporter, IUserSession userSession, bool option = false) : base(apiClient, communicationStatus, errorReporter, userSession, option) { }
        public void Log(Zennorio.Client.Enums.LogSeverityEnum severity, string message, string details, ResultCallback<Zennorio.Client.Models.Svc.ResponseBase> callback)
        {
 }
    }
}
