// Stand-in for the game server's chat: the rooms a player sees (public, faction, region, country
// and invite rooms), room details, invites, news, and what the chat hub does with messages,
// likes and flags.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace Zennorio.Server
{
    internal sealed partial class World
    {
        /// <summary>A chat message with this many flags is hidden.</summary>
        private const int FlagsToHide = 3;

        /// <summary>Players connected to the chat hub, per full room key.</summary>
        internal readonly Dictionary<string, HashSet<int>> RoomPresence = new Dictionary<string, HashSet<int>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The keys clients joined each room under (by the room's full key): the pickers' form next
        /// to the full key. Events for a room go out under each of them.
        /// </summary>
        internal readonly Dictionary<string, HashSet<string>> RoomKeys = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// A room by the full key ChatRoom.BuildRoomKey makes, or by the form the country and region
        /// pickers join with: the kind, ':' and the id (LinkItem.Value of MessagingViewModel.CountryList
        /// and RegionList).
        /// </summary>
        internal Room FindRoomByFullKey(string fullRoomKey)
        {
            if (string.IsNullOrEmpty(fullRoomKey))
            {
                return null;
            }
            Room room = Rooms.FirstOrDefault(r => string.Equals(r.FullRoomKey, fullRoomKey, StringComparison.OrdinalIgnoreCase));
            int colon = fullRoomKey.IndexOf(':');
            if (room != null || colon < 0 || !int.TryParse(fullRoomKey.Substring(colon + 1), NumberStyles.None, CultureInfo.InvariantCulture, out int id) || id == 0)
            {
                return room;
            }
            string kind = fullRoomKey.Substring(0, colon);
            if (kind.Equals(global::App.ChatRoom.CountryKind, StringComparison.OrdinalIgnoreCase))
            {
                return AreaRoom(ChatRoomTypeEnum.Country, id);
            }
            return kind.Equals(global::App.ChatRoom.RegionKind, StringComparison.OrdinalIgnoreCase) ? AreaRoom(ChatRoomTypeEnum.Region, id) : null;
        }

        /// <summary>The keys a room's events go out under: its full key and the other keys it was joined under.</summary>
        internal List<string> JoinKeys(Room room)
        {
            var keys = new List<string> { room.FullRoomKey };
            if (RoomKeys.TryGetValue(room.FullRoomKey, out HashSet<string> others))
            {
                keys.AddRange(others.Where(k => k != room.FullRoomKey));
            }
            return keys;
        }

        internal Room FindRoomByKey(string roomKey) =>
            string.IsNullOrEmpty(roomKey) ? null : Rooms.FirstOrDefault(r => string.Equals(r.RoomKey, roomKey, StringComparison.OrdinalIgnoreCase));

        /// <summary>The region or country room, made the first time a player asks for it.</summary>
        private Room AreaRoom(ChatRoomTypeEnum type, int id)
        {
            string key = id.ToString(CultureInfo.InvariantCulture);
            Room room = Rooms.FirstOrDefault(r => r.RoomType == (int)type && r.RoomKey == key);
            if (room == null)
            {
                Dictionary<int, string> names = type == ChatRoomTypeEnum.Region ? Regions : Countries;
                room = AddRoom(new Room
                {
                    RoomType = (int)type,
                    RoomKey = key,
                    Name = names.TryGetValue(id, out string name) ? name : type + " " + key,
                });
            }
            return room;
        }

        /// <summary>The player's standing in a room; Unknown when the room is closed to them.</summary>
        internal ChatRoomStatusEnum Standing(Room room, Account account)
        {
            switch ((ChatRoomTypeEnum)room.RoomType)
            {
                case ChatRoomTypeEnum.Public:
                    return room.FactionId == 0 || room.FactionId == account.FactionId ? ChatRoomStatusEnum.Member : ChatRoomStatusEnum.Unknown;
                case ChatRoomTypeEnum.Region:
                case ChatRoomTypeEnum.Country:
                    return ChatRoomStatusEnum.Member;
                default:
                    return room.Members.TryGetValue(account.PlayerId, out ChatRoomStatusEnum status) ? status : ChatRoomStatusEnum.Unknown;
            }
        }

        internal static bool CanTalk(ChatRoomStatusEnum status) =>
            status == ChatRoomStatusEnum.Admin || status == ChatRoomStatusEnum.Member || status == ChatRoomStatusEnum.Moderator;

        /// <summary>ChatService.GetChatRooms: the callers send the selected region and country ids.</summary>
        internal ChatRoomsResponse ChatRooms(Account account, int? regionId, int? countryId)
        {
            var rooms = new List<Room>();
            rooms.AddRange(Rooms.Where(r => r.RoomType == (int)ChatRoomTypeEnum.Public && Standing(r, account) != ChatRoomStatusEnum.Unknown));
            if (regionId > 0)
            {
                rooms.Add(AreaRoom(ChatRoomTypeEnum.Region, regionId.Value));
            }
            if (countryId > 0)
            {
                rooms.Add(AreaRoom(ChatRoomTypeEnum.Country, countryId.Value));
            }
            rooms.AddRange(Rooms.Where(r => r.RoomType == (int)ChatRoomTypeEnum.Invite
                && Standing(r, account) != ChatRoomStatusEnum.Unknown && Standing(r, account) != ChatRoomStatusEnum.Banned));
            return new ChatRoomsResponse
            {
                Rooms = rooms.Select(r =>
                {
                    ChatRoomStatusEnum status = Standing(r, account);
                    return new ChatRoomResponse
                    {
                        Name = r.Name,
                        RoomKey = r.RoomKey,
                        RoomType = r.RoomType,
                        Status = (int)status,
                        AdminPlayerId = r.AdminId,
                        PlayerIsModerator = status == ChatRoomStatusEnum.Admin || status == ChatRoomStatusEnum.Moderator,
                    };
                }).ToList(),
            };
        }

        internal ChatRoomInfoResponse ChatRoomInfo(Account account, string roomKey)
        {
            Room room = FindRoomByKey(roomKey);
            if (room == null || Standing(room, account) == ChatRoomStatusEnum.Unknown)
            {
                return new ChatRoomInfoResponse { Members = new List<ChatRoomMemberResponse>() }.Fail(ResultCodes.ChatMemberNoPermission, "Unknown room.");
            }
            IEnumerable<(int Player, ChatRoomStatusEnum Status)> members = room.RoomType == (int)ChatRoomTypeEnum.Invite
                ? room.Members.Select(m => (m.Key, m.Value))
                : (RoomPresence.TryGetValue(room.FullRoomKey, out HashSet<int> present) ? present : new HashSet<int>()).Select(p => (p, ChatRoomStatusEnum.Member));
            return new ChatRoomInfoResponse
            {
                RoomType = room.RoomType,
                AdminPlayerId = room.AdminId,
                Description = room.Description,
                AllowMembersToInvite = room.AllowMembersToInvite,
                Topic = room.Topic,
                Members = members
                    .Select(m => (Account: FindAccount(m.Player), m.Status))
                    .Where(m => m.Account != null)
                    .Select(m => new ChatRoomMemberResponse
                    {
                        PlayerId = m.Account.PlayerId,
                        Codename = m.Account.Codename,
                        Faction = m.Account.FactionId.ToString(CultureInfo.InvariantCulture),
                        MemberType = (int)m.Status,
                    }).ToList(),
            };
        }

        internal ResponseBase ChatInviteAction(Account account, ChatInviteActionRequest request)
        {
            Room room = FindRoomByKey(request?.RoomKey);
            if (room == null || Standing(room, account) != ChatRoomStatusEnum.Invited)
            {
                return new ResponseBase().Fail(ResultCodes.ChatMemberNoPermission, "There is no invite to that room.");
            }
            if (request.AcceptInvite)
            {
                room.Members[account.PlayerId] = ChatRoomStatusEnum.Member;
                return new ResponseBase().Info(ResultCodes.ChatMemberChangeSuccess, "You joined " + room.Name + ".");
            }
            room.Members.Remove(account.PlayerId);
            return new ResponseBase().Info(ResultCodes.ChatMemberChangeSuccess, "Invite declined.");
        }

        internal ResponseBase ChatInvite(Account account, ChatInviteRequest request)
        {
            // The profile page's room picker sends the room's own key (MessagingViewModel.ChatRoomList
            // values are RoomKey), the chat pages the full key.
            Room room = FindRoomByFullKey(request?.FullRoomKey) ?? FindRoomByKey(request?.FullRoomKey);
            if (room == null || room.RoomType != (int)ChatRoomTypeEnum.Invite)
            {
                return new ResponseBase().Fail(ResultCodes.ChatMemberChangeFailure, "Players can only be invited to private rooms.");
            }
            ChatRoomStatusEnum standing = Standing(room, account);
            if (!(standing == ChatRoomStatusEnum.Admin || standing == ChatRoomStatusEnum.Moderator || (standing == ChatRoomStatusEnum.Member && room.AllowMembersToInvite)))
            {
                return new ResponseBase().Fail(ResultCodes.ChatMemberNoPermission, "You may not invite to " + room.Name + ".");
            }
            Account invitee = FindAccount(request.InviteCodename);
            if (invitee == null)
            {
                return new ResponseBase().Fail(ResultCodes.PlayerAccountNotFound, "No such player.");
            }
            ChatRoomStatusEnum current = Standing(room, invitee);
            if (current == ChatRoomStatusEnum.Banned)
            {
                return new ResponseBase().Fail(ResultCodes.ChatMemberIsBanned, invitee.Codename + " is banned from " + room.Name + ".");
            }
            if (current != ChatRoomStatusEnum.Unknown)
            {
                return new ResponseBase().Fail(ResultCodes.ChatMemberChangeAlreadyAMember, invitee.Codename + " is already in " + room.Name + ".");
            }
            room.Members[invitee.PlayerId] = ChatRoomStatusEnum.Invited;
            WireMessage notice = SendDispatch(account, invitee, MessageCategoryEnum.ChatRoomInvite, account.Codename + " invites you to " + room.Name + ".");
            notice.RoomKey = room.RoomKey;
            notice.RoomName = room.Name;
            return new ResponseBase().Info(ResultCodes.ChatMemberChangeSuccess, invitee.Codename + " is invited.");
        }

        internal NewsResponse NewsList() => new NewsResponse
        {
            News = News.Where(n => n.StartDateUtc <= DateTime.UtcNow && n.EndDateUtc > DateTime.UtcNow).ToList(),
        };

        internal static int FlagCount(ChatRoomMessageDto message) =>
            string.IsNullOrEmpty(message.AbuseBy) ? 0 : message.AbuseBy.Split(',', StringSplitOptions.RemoveEmptyEntries).Length;

        private static bool Listed(string list, string codename) =>
            !string.IsNullOrEmpty(list) && list.Split(',').Any(c => string.Equals(c, codename, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// The newest messages of a room (the first by ascending reverse timestamp key), oldest first:
        /// MessagingViewModel.onChatRoomInitialized walks them from the last down to show the newest
        /// on top, where later messages are inserted.
        /// </summary>
        internal List<ChatRoomMessageDto> History(Room room) =>
            room.Messages.OrderBy(m => m.MessageReverseTimestampKey, StringComparer.Ordinal).Take(50).Reverse().ToList();

        internal ChatRoomMessageDto FindChatMessage(Room room, string key) =>
            room?.Messages.FirstOrDefault(m => m.MessageReverseTimestampKey == key);

        /// <summary>A like: false when the message is unknown, the player's own, or liked already.</summary>
        internal bool Like(Account account, Room room, ChatRoomMessageDto message)
        {
            if (message == null || message.PlayerId == account.PlayerId || Listed(message.LikedBy, account.Codename))
            {
                return false;
            }
            message.LikedBy = string.IsNullOrEmpty(message.LikedBy) ? account.Codename : message.LikedBy + "," + account.Codename;
            return true;
        }

        /// <summary>A flag: false when it does not count; hidden is true once the message has enough flags.</summary>
        internal bool Flag(Account account, ChatRoomMessageDto message, out bool hidden)
        {
            hidden = false;
            if (message == null || message.PlayerId == account.PlayerId || Listed(message.AbuseBy, account.Codename))
            {
                return false;
            }
            message.AbuseBy = string.IsNullOrEmpty(message.AbuseBy) ? account.Codename : message.AbuseBy + "," + account.Codename;
            hidden = FlagCount(message) >= FlagsToHide;
            return true;
        }
    }
}
