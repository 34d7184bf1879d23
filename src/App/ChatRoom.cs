using System;
using System.Collections.Generic;
using System.Linq;
using Zennorio.Client.Enums;

namespace App
{
    public class ChatRoom : ObservableObject
    {
        /// <summary>
        /// ExtractKeyId splits on the first occurrence of this separator.
        /// </summary>
        public const string KeySeparator = "-";

        public const string PublicKind = "public";
        public const string PersonalKind = "personal";
        public const string RoomKind = "room";
        public const string CountryKind = "country";
        public const string RegionKind = "region";
        bool _hasNewMessages = false;

        public ChatRoom()
        {
            Members = new List<RoomMember>();
        }

        public List<RoomMember> Members { get; set; }
        
        /// <summary>
        /// Returns an empty member when Members is null or empty, but null when members exist and
        /// none is Admin.
        /// </summary>
        public RoomMember Admin
        {
            get
            {
                RoomMember result = new RoomMember();

                if (Members != null)
                {
                    if (Members.Count > 0)
                        result = Members.Where(q => q.MemberType == ChatRoomStatusEnum.Admin).FirstOrDefault();
                }

                return result;
            }
        }

        /// <summary>
        /// Never null: an empty list when Members is null, empty or has no moderators.
        /// </summary>
        public List<RoomMember> Moderators
        {
            get
            {
                List<RoomMember> result = new List<RoomMember>();

                if (Members != null)
                {
                    if (Members.Count > 0)
                        result = Members.Where(q => q.MemberType == ChatRoomStatusEnum.Moderator).ToList();
                }

                return result;
            }
        }

        public bool HasNewMessages
        {
            get { return _hasNewMessages; }
            set { SetProperty(ref _hasNewMessages, value, nameof(HasNewMessages)); }
        }

        /// <summary>
        /// Name of this chat room
        /// </summary>
        public string RoomKey { set; get; }

        /// <summary>
        /// Current player's member status 
        /// </summary>
        public int Status { set; get; }

        /// <summary>
        /// public/personal/room
        /// </summary>
        public int RoomType { set; get; }

        /// <summary>
        /// Admin player's Id
        /// </summary>
        public int AdminPlayerId { set; get; }

        /// <summary>
        /// Flag to indicate whether player has moderator rights in this chat room
        /// </summary>
        public bool PlayerIsModerator { set; get; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string ImageUrl { get; set; }

        public bool AllowMembersToInvite { get; set; }

        public string Topic { get; set; }

        public string Rating { get; set; }

        public ImageEnum ModeratorLabelImgEnum
        {
            get
            {
                ImageEnum result;

                // Rating is compared case-insensitively; any unmatched or null rating falls back
                // to the E label.
                if (AppResources.CHAT_ROOM_RATING_MATURE.Equals(Rating, StringComparison.CurrentCultureIgnoreCase))
                    result = ImageEnum.IMG_CHAT_M;
                else if (AppResources.CHAT_ROOM_RATING_TEEN.Equals(Rating, StringComparison.CurrentCultureIgnoreCase))
                    result = ImageEnum.IMG_CHAT_T;
                else
                    result = ImageEnum.IMG_CHAT_E;

                return result;
            }
        }

        public bool IsInvite { get { return Status == (int)ChatRoomStatusEnum.Invited; } }

        /// <summary>
        /// Country and Region rooms count as public along with type Public.
        /// </summary>
        public bool IsPublic
        {
            get
            {
                return RoomType == (int)ChatRoomTypeEnum.Country || RoomType == (int)ChatRoomTypeEnum.Public
                        || RoomType == (int)ChatRoomTypeEnum.Region;
            }
        }

        public bool IsCountry { get { return RoomType == (int)ChatRoomTypeEnum.Country; } }

        public bool IsRegion { get { return RoomType == (int)ChatRoomTypeEnum.Region; } }

        public bool IsRoom { get { return RoomType == (int)ChatRoomTypeEnum.Invite; } }
        public bool IsPersonal { get { return RoomType == (int)ChatRoomTypeEnum.Personal; } }

        /// <summary>
        /// Combine room type and room key into the full room key
        /// </summary>
        public string FullRoomKey { get { return BuildRoomKey(RoomType, RoomKey); } }

        /// <summary>
        /// Prefix is joined to the key without KeySeparator, so Personal with "Abc" gives
        /// "personalabc"; any unlisted type uses "room".
        /// </summary>
        public static string BuildRoomKey(int roomType, string roomKey)
        {
            string fullRoomKey = string.Empty;

            switch (roomType)
            {
                case (int)ChatRoomTypeEnum.Personal:
                    fullRoomKey = PersonalKind + roomKey;
                    break;

                case (int)ChatRoomTypeEnum.Public:
                    fullRoomKey = PublicKind + roomKey;
                    break;

                case (int)ChatRoomTypeEnum.Country:
                    fullRoomKey = CountryKind + roomKey;
                    break;

                case (int)ChatRoomTypeEnum.Region:
                    fullRoomKey = RegionKind + roomKey;
                    break;

                default:
                    fullRoomKey = RoomKind + roomKey;
                    break;
            }

            // Lower-cased so keys built from differently-cased input compare equal.
            return fullRoomKey.ToLower();   // Group name 'always' lower-case
        }

        /// <summary>
        /// Extract room-name from full room key
        /// </summary>
        /// <param name="fullRoomKey"></param>
        /// <returns></returns>
        public static string ExtractKeyId(string fullRoomKey)
        {
            // Only the text after the first separator is returned, lower-cased; a key with no
            // separator gives null, and a null key throws.
            int pos = fullRoomKey.IndexOf(KeySeparator);

            if (pos > -1)
                return fullRoomKey.Substring(pos + 1).ToLower();

            return null;
        }

        /// <summary>
        /// Parse room type from full room key
        /// </summary>
        /// <param name="fullRoomKey"></param>
        /// <returns></returns>
        public static int ClassifyRoomKey(string fullRoomKey)
        {
            // "personal" does not start with "public", so the two prefix checks cannot shadow each
            // other.
            if (fullRoomKey.IndexOf(PublicKind, StringComparison.CurrentCultureIgnoreCase) == 0)
                return (int)ChatRoomTypeEnum.Public;

            // Each prefix maps back to the type BuildRoomKey writes it for; any other key has the
            // "room" prefix of its default, which invite rooms get.
            if (fullRoomKey.IndexOf(PersonalKind, StringComparison.CurrentCultureIgnoreCase) == 0)
                return (int)ChatRoomTypeEnum.Personal;

            if (fullRoomKey.IndexOf(CountryKind, StringComparison.CurrentCultureIgnoreCase) == 0)
                return (int)ChatRoomTypeEnum.Country;

            if (fullRoomKey.IndexOf(RegionKind, StringComparison.CurrentCultureIgnoreCase) == 0)
                return (int)ChatRoomTypeEnum.Region;

            return (int)ChatRoomTypeEnum.Invite;
        }

        /// <summary>
        /// To determine whether this player has the ability to invite other players - depending on room type + how room was created
        /// </summary>
        public bool CanInvitePlayers
        {
            get
            {
                // Public already covers Region and Country, so the next check only repeats it.
                if (IsPublic)
                    return false;

                if (IsRegion || IsCountry)
                    return false;

                // Room admin or moderator may always invite in a non-public room; other members
                // only when AllowMembersToInvite is set.
                if (AdminPlayerId == AppContext.GameState.Hud.PlayerId || PlayerIsModerator)
                    return true;

                if (AllowMembersToInvite)
                    return true;

                return false;
            }
        }
    }
}
