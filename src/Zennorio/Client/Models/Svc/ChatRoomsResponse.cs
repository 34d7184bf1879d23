/*
 * Lists chat rooms as ChatRoomResponse summaries: name, key, type, status, image, archive flag,
 * admin and whether the player moderates.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class ChatRoomsResponse : ResponseBase
    {
        public List<ChatRoomResponse> Rooms { get; set; }
    }

    public class ChatRoomResponse
    {
        public string Name { get; set; }
        public string RoomKey { get; set; }
        /// <summary>
        /// RoomType and Status are raw ints; no enum is applied to them here.
        /// </summary>
        public int RoomType { get; set; }
        public int Status { get; set; }
        public string ImageUrl { get; set; }
        public bool IsArchived { get; set; }
        public int AdminPlayerId { get; set; }
        public bool PlayerIsModerator { get; set; }
    }
}
