/*
 * Registers a device installation and push token for notifications, along with a culture and a
 * list of iOS notification type codes to disable.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class NotificationRegisterRequest : RequestBase
    {
        public string InstallationId { get; set; }
        public string Token { get; set; }
        public bool OnlyUpdateToken { get; set; }
        public List<int> DisableIosNotificationTypes { get; set; }
        public string Culture { get; set; }
    }
}
