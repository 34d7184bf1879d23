/*
 * Request identifying dispatches by codename, zone id and message id.
 */
namespace Zennorio.Client.Models.Svc
{
    public class DispatchRequest : RequestBase
    {
        public string Codename { get; set; }
        public int ZoneId { get; set; }
        public string MessageId { get; set; }
    }
}
