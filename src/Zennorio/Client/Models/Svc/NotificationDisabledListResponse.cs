/*
 * Response listing, as integer codes, the notification types that are disabled.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class NotificationDisabledListResponse : ResponseBase
    {
        public List<int> DisabledNotificationTypes { get; set; }
    }
}
