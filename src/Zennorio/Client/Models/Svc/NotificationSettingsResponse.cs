/*
 * Response with three flags for zone leader, zone capture and zone base change notifications.
 */
namespace Zennorio.Client.Models.Svc
{
    public class NotificationSettingsResponse : ResponseBase
    {
        public bool AllowZoneLeaderChange { get; set; }
        public bool AllowZoneCaptureChange { get; set; }

        public bool AllowZoneBaseChange { get; set; }
    }
}
