/*
 * Request carrying the id of one message whose abuse report is appealed.
 */
namespace Zennorio.Client.Models.Svc
{
    public class AppealAbuseRequest : RequestBase
    {
        public string MessageId { get; set; }
    }
}
