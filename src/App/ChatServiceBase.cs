/*
 * Base for chat services: subclasses supply connection checks, room registration, member changes
 * and persistence, while the protected handlers forward incoming chat data to the game's
 * CommCenter. ChangeRoomStatusAsync records a room or status switch locally, then hands it to the
 * subclass to persist. SetSessionInfo stores the session token and start time for subclasses to
 * read.
 */
using System;
using System.Threading.Tasks;
using Zennorio.Client.Models.Svc;

namespace App
{
    public abstract class ChatServiceBase
    {
        private string _roomId;
        private string _chatStatus;

        protected string sessionToken;
        protected DateTime sessionStart;

        protected abstract Task PersistRoomStateAsync(string roomId, string status, string previousRoomId, string otherRoomId);
        public abstract Task<Boolean> CheckConnectionAsync();
        public abstract Task InitializeAsync();
        public abstract Task RegisterRoomAsync(string roomId, string userId, string userName, string status, string data);
        public abstract Task UpdateMemberAsync(string roomId, string memberId, string value);
        public abstract Task RemoveMemberAsync(string roomId, string memberId, string value);

        public string RoomId { get => _roomId; set => _roomId = value; }
        public string ChatStatus { get => _chatStatus; set => _chatStatus = value; }

        /// <summary>
        /// Internal, so only code in the same assembly can set the session; subclasses read it
        /// through the protected fields.
        /// </summary>
        internal void SetSessionInfo(string token, DateTime start)
        {
            sessionToken = token;
            sessionStart = start;
        }

        /// <summary>
        /// Virtual, so a subclass can replace or extend the default forwarding to CommCenter.
        /// </summary>
        protected virtual void OnChatRoomInitialized(InitChatRoomDto data)
        {
            AppContext.GameState.CommCenter.onChatRoomInitialized(data);
        }

        protected virtual void OnChatRoomMessage(ChatRoomMessageDto data)
        {
            AppContext.GameState.CommCenter.onChatRoomMessageReceived(data);
        }

        protected virtual void OnChatMessageModified(ChatMessageModifiedDto data)
        {
            AppContext.GameState.CommCenter.applyMessageLikeUpdate(data);
        }

        protected virtual void OnChatMessageDeleted(ChatMessageModifiedDto o)
        {
            AppContext.GameState.CommCenter.applyMessageLikedOverride(o);
        }

        protected virtual void OnChatMessageEdited(ChatMessageModifiedDto o)
        {
            AppContext.GameState.CommCenter.applyMessageSuppressed(o);
        }

        protected virtual void OnChatMessageHidden(ChatMessageModifiedDto o)
        {
            AppContext.GameState.CommCenter.applyMessageFlagged(o);
        }

        protected void ShowNotice(string message)
        {
            AppContext.GameState.Overlay.ShowInfo(message, null);
        }

        public async Task ChangeRoomStatusAsync(string newRoomId, string newStatus)
        {
            string oldValue = null;
            string otherValue = null;

            // The previous room is reported only if it matches neither new value. For example,
            // with RoomId "a" and ChatStatus "open", calling with ("b", "open") gives oldValue
            // "a".
            if (RoomId != newRoomId && RoomId != newStatus)
            {
                oldValue = RoomId;
            }

            // In that same example, otherValue stays null because ChatStatus equals newStatus.
            if (ChatStatus != newRoomId && ChatStatus != newStatus)
            {
                otherValue = ChatStatus;
            }

            // Both properties change before the await, so they keep the new values even if
            // persisting throws.
            RoomId = newRoomId;
            ChatStatus = newStatus;

            AppContext.GameState.CommCenter.setPendingRoomKey(newRoomId);
            await PersistRoomStateAsync(newRoomId, newStatus, oldValue, otherValue);
        }
    }
}
