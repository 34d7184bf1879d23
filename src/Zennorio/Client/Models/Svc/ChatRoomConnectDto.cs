/*
 * Four full room keys: the current room, one being monitored, and two rooms to disconnect from.
 */
namespace Zennorio.Client.Models.Svc
{
    public class ChatRoomConnectDto
    {
        public string CurrentRoomFullKey { get; set; }
        public string MonitoringRoomFullKey { get; set; }
        public string Disconnect1RoomFullKey { get; set; }
        public string Disconnect2RoomFullKey { get; set; }
    }
}
