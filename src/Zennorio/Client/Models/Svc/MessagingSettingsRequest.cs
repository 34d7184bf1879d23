/*
 * Request carrying only the PlayerId whose messaging settings it concerns.
 */
namespace Zennorio.Client.Models.Svc
{
    public class MessagingSettingsRequest : RequestBase
    {
        public int PlayerId { get; set; }
    }
}
