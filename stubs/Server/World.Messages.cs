// Stand-in for the game server's wire (personal messages): inbox, sending, deleting, support
// requests and offers, blocking, privacy settings, abuse reports and appeals.
using System;
using System.Collections.Generic;
using System.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace Zennorio.Server
{
    internal sealed partial class World
    {
        /// <summary>A player may report this many wire messages before reports count as false.</summary>
        private const int MaxAbusePointsUntilBan = 10;

        internal WireMessage SendDispatch(Account from, Account to, MessageCategoryEnum category, string body, WorldZone zone = null, string foreground = null, string background = null)
        {
            var message = new WireMessage
            {
                MessageId = NewMessageId(),
                ToId = to.PlayerId,
                FromId = from?.PlayerId ?? 0,
                CategoryId = (int)category,
                FactionId = from?.FactionId ?? 0,
                Body = body,
                ZoneId = zone?.ZoneId ?? 0,
                ZoneName = zone?.Name,
                SentUtc = DateTime.UtcNow,
                Foreground = foreground,
                Background = background,
            };
            Dispatches.Add(message);
            return message;
        }

        private Dispatch DispatchModel(WireMessage message)
        {
            Account from = FindAccount(message.FromId);
            return new Dispatch
            {
                MessageId = message.MessageId,
                MessageCategoryId = message.CategoryId,
                FromPlayerId = message.FromId,
                FromPlayerName = from?.Codename,
                FactionId = message.FactionId,
                ZoneId = message.ZoneId,
                ZoneName = message.ZoneName,
                SentOnUTC = Wire.Utc(message.SentUtc),
                MessageBody = message.Body,
                ChatRoomName = message.RoomName,
                ChatRoomKey = message.RoomKey,
                RefMessageId = message.RefMessageId,
                AbuseTypeId = message.AbuseTypeId,
                ForegroundColor = message.Foreground,
                BackgroundColor = message.Background,
            };
        }

        private List<Dispatch> Inbox(Account account) => Dispatches
            .Where(m => m.ToId == account.PlayerId && !m.Deleted)
            .OrderByDescending(m => m.SentUtc)
            .Select(DispatchModel)
            .ToList();

        internal DispatchListResponse DispatchList(Account account)
        {
            var response = new DispatchListResponse { Messages = Inbox(account) };
            account.InboxReadUtc = DateTime.UtcNow;
            return response;
        }

        private WireMessage OwnMessage(Account account, string messageId) =>
            Dispatches.FirstOrDefault(m => m.MessageId == messageId && m.ToId == account.PlayerId && !m.Deleted);

        internal ResponseBase DeleteDispatch(Account account, DispatchRequest request)
        {
            WireMessage message = OwnMessage(account, request?.MessageId);
            if (message == null)
            {
                return new ResponseBase().Fail(ResultCodes.MessageNotFound, "Unknown message.");
            }
            message.Deleted = true;
            return new ResponseBase().Info(ResultCodes.MessageDeleted, "Message deleted.");
        }

        internal DispatchListResponse DeleteDispatches(Account account, MultipleMessageDeleteRequest request)
        {
            List<WireMessage> messages = (request?.MessageIds ?? new List<string>()).Select(id => OwnMessage(account, id)).ToList();
            if (messages.Count == 0 || messages.Any(m => m == null))
            {
                return new DispatchListResponse { Messages = Inbox(account) }.Fail(ResultCodes.MessageDeleteFailed, "Some of those messages are unknown.");
            }
            messages.ForEach(m => m.Deleted = true);
            return new DispatchListResponse { Messages = Inbox(account) }.Info(ResultCodes.MessageDeleted, messages.Count + " messages deleted.");
        }

        /// <summary>Why the sender may not wire the recipient, or null when it may.</summary>
        private CommandResult MessagingBlock(Account sender, Account recipient)
        {
            if (recipient == null || recipient == sender)
            {
                return Status.Of(ResultCodes.PlayerAccountNotFound, MessageTypes.Failure, "No such player.");
            }
            if (recipient.ActiveStatus == (int)PlayerActivityStatusEnum.Deceased || recipient.ActiveStatus == (int)PlayerActivityStatusEnum.Retired)
            {
                return Status.Of(ResultCodes.MessagingDisabledInactivePlayer, MessageTypes.Alert, recipient.Codename + " is no longer active.");
            }
            if (recipient.Blocked.Contains(sender.PlayerId))
            {
                return Status.Of(ResultCodes.MessageBlockedByRecipient, MessageTypes.Alert, recipient.Codename + " does not take your messages.");
            }
            if (sender.Blocked.Contains(recipient.PlayerId))
            {
                return Status.Of(ResultCodes.MessageBlockedBySender, MessageTypes.Alert, "You blocked " + recipient.Codename + ".");
            }
            if (!recipient.AllowPublicDispatches)
            {
                return Status.Of(ResultCodes.MessagingNotEnabledByRecipent, MessageTypes.Alert, recipient.Codename + " takes no messages.");
            }
            if (AbusePoints(sender) >= MaxAbusePointsUntilBan)
            {
                return Status.Of(ResultCodes.MessagingSuspendedForAbuse, MessageTypes.Alert, "Your messaging is suspended.");
            }
            return null;
        }

        internal ResponseBase SendMessage(Account account, SendMessageRequest request)
        {
            if (request == null || string.IsNullOrWhiteSpace(request.MessageBody))
            {
                return new ResponseBase().Fail(ResultCodes.InvalidMessage, "The message is empty.");
            }
            Account recipient = request.ToPlayerId > 0 ? FindAccount(request.ToPlayerId) : FindAccount(request.ToPlayerCodename);
            CommandResult blocked = MessagingBlock(account, recipient);
            if (blocked != null)
            {
                blocked.MessageType = MessageTypes.Failure;
                var refused = new ResponseBase();
                refused.ResponseStatuses.Add(blocked);
                return refused;
            }
            WorldZone zone = FindZone(request.ZoneId);
            SendDispatch(account, recipient, MessageCategoryEnum.PlayerToPlayer, request.MessageBody, zone, request.ForegroundColor, request.BackgroundColor);
            return new ResponseBase().Info(ResultCodes.MessageSent, "Message sent to " + recipient.Codename + ".");
        }

        /// <summary>MessagingClient.RequestZoneDispatch: asks a player for help in a zone.</summary>
        internal ResponseBase RequestSupport(Account account, DispatchRequest request)
        {
            Account recipient = FindAccount(request?.Codename);
            WorldZone zone = FindZone(request?.ZoneId);
            if (zone == null)
            {
                return new ResponseBase().Fail(ResultCodes.TargetZoneNotFound, "Unknown zone.");
            }
            CommandResult blocked = MessagingBlock(account, recipient);
            if (blocked != null)
            {
                blocked.MessageType = MessageTypes.Failure;
                var refused = new ResponseBase();
                refused.ResponseStatuses.Add(blocked);
                return refused;
            }
            SendDispatch(account, recipient, MessageCategoryEnum.RequestAssistance, account.Codename + " asks for support in " + zone.Name + ".", zone);
            return new ResponseBase().Info(ResultCodes.MessageSent, "Request sent to " + recipient.Codename + ".");
        }

        /// <summary>MessagingClient.RequestCodenameDispatch: offers a player help.</summary>
        internal ResponseBase OfferSupport(Account account, DispatchRequest request)
        {
            Account recipient = FindAccount(request?.Codename);
            CommandResult blocked = MessagingBlock(account, recipient);
            if (blocked != null)
            {
                blocked.MessageType = MessageTypes.Failure;
                var refused = new ResponseBase();
                refused.ResponseStatuses.Add(blocked);
                return refused;
            }
            SendDispatch(account, recipient, MessageCategoryEnum.OfferAssistance, account.Codename + " offers support.");
            return new ResponseBase().Info(ResultCodes.MessageSent, "Offer sent to " + recipient.Codename + ".");
        }

        /// <summary>Acknowledges a support request or offer: the sender hears of it.</summary>
        internal ResponseBase Acknowledge(Account account, DispatchRequest request, MessageCategoryEnum category)
        {
            WireMessage message = OwnMessage(account, request?.MessageId);
            if (message == null || message.CategoryId != (int)category)
            {
                return new ResponseBase().Fail(ResultCodes.MessageNotFound, "Unknown message.");
            }
            Account sender = FindAccount(message.FromId);
            if (sender != null)
            {
                WireMessage reply = SendDispatch(account, sender, MessageCategoryEnum.Acknowlege, account.Codename + " acknowledged.", FindZone(message.ZoneId));
                reply.RefMessageId = message.MessageId;
            }
            message.Deleted = true;
            return new ResponseBase().Info(ResultCodes.MessageRead, "Acknowledged.");
        }

        private BlockMessagingResponse BlockedModel(Account account) => new BlockMessagingResponse
        {
            BlockedPlayers = account.Blocked.Select(FindAccount).Where(a => a != null).Select(a => new BlockedPlayer
            {
                PlayerId = a.PlayerId,
                Codename = a.Codename,
                FactionId = a.FactionId,
            }).ToList(),
        };

        /// <summary>MessagingClient.BlockPlayerMessaging / UnblockPlayerMessaging; success is an Information status.</summary>
        internal BlockMessagingResponse Block(Account account, int? playerId, bool block)
        {
            Account other = playerId.HasValue ? FindAccount(playerId.Value) : null;
            if (other == null || other == account)
            {
                return BlockedModel(account).Fail(ResultCodes.PlayerAccountNotFound, "No such player.");
            }
            if (block)
            {
                account.Blocked.Add(other.PlayerId);
                return BlockedModel(account).Info(ResultCodes.MessagingBlocked, other.Codename + " is blocked.");
            }
            account.Blocked.Remove(other.PlayerId);
            return BlockedModel(account).Info(ResultCodes.MessagingUnBlocked, other.Codename + " is unblocked.");
        }

        /// <summary>MessagingClient.MutePlayer (".../MessagingSettings"): the first status says; 916 allows.</summary>
        internal ResponseBase MessagingStatus(Account account, int? playerId)
        {
            Account other = playerId.HasValue ? FindAccount(playerId.Value) : null;
            CommandResult blocked = MessagingBlock(account, other);
            var response = new ResponseBase();
            if (blocked != null && blocked.CodeType == ResultCodes.PlayerAccountNotFound)
            {
                return response.Fail(ResultCodes.PlayerAccountNotFound, "No such player.");
            }
            response.ResponseStatuses.Add(blocked ?? Status.Of(ResultCodes.MessagingAllowed, MessageTypes.Information, "Messaging allowed."));
            return response;
        }

        internal ResponseBase DispatchSettings(Account account, DispatchSettingsRequest request)
        {
            if (request?.AllowPublicDispatches == null)
            {
                return new ResponseBase().Fail(ResultCodes.MessagingSettingsFailed, "No setting came with the request.");
            }
            account.AllowPublicDispatches = request.AllowPublicDispatches.Value;
            return new ResponseBase().Info(ResultCodes.MessageSettingsSaved, "Messaging settings saved.");
        }

        /// <summary>MessagingClient.GetCodenameDispatches (".../Message/{0}"): a message the player sent or received.</summary>
        internal DispatchListResponse MessageById(Account account, string messageId)
        {
            WireMessage message = Dispatches.FirstOrDefault(m => m.MessageId == messageId && (m.ToId == account.PlayerId || m.FromId == account.PlayerId));
            if (message == null)
            {
                return new DispatchListResponse { Messages = new List<Dispatch>() }.Fail(ResultCodes.MessageNotFound, "Unknown message.");
            }
            return new DispatchListResponse { Messages = new List<Dispatch> { DispatchModel(message) } };
        }

        private int AbusePoints(Account account) =>
            AbuseReports.Count(r => r.AuthorId == account.PlayerId && !r.Appealed) * 2;

        /// <summary>MessagingClient.ReportAbuse: the author gets an abuse notice pointing at the message.</summary>
        internal ResponseBase ReportAbuse(Account account, ReportAbuseRequest request)
        {
            WireMessage message = OwnMessage(account, request?.MessageId);
            if (message == null || message.FromId == 0)
            {
                return new ResponseBase().Fail(ResultCodes.MessageNotFound, "Unknown message.");
            }
            if (!Enum.IsDefined(typeof(MessageAbuseEnum), request.AbuseTypeId) || request.AbuseTypeId < 1 || request.AbuseTypeId > 3)
            {
                return new ResponseBase().Fail(ResultCodes.InvalidMessage, "Unknown kind of abuse.");
            }
            if (AbuseReports.Any(r => r.MessageId == message.MessageId))
            {
                return new ResponseBase().Fail(ResultCodes.InvalidMessage, "That message is already reported.");
            }
            AbuseReports.Add(new AbuseReport { MessageId = message.MessageId, ReporterId = account.PlayerId, AuthorId = message.FromId, AbuseTypeId = request.AbuseTypeId, ReportedUtc = DateTime.UtcNow });
            message.AbuseTypeId = request.AbuseTypeId;
            message.Deleted = true;
            Account author = FindAccount(message.FromId);
            if (author != null)
            {
                WireMessage notice = SendDispatch(null, author, MessageCategoryEnum.AbuseNotice, "One of your messages was reported.");
                notice.RefMessageId = message.MessageId;
                notice.AbuseTypeId = request.AbuseTypeId;
            }
            return new ResponseBase().Info(ResultCodes.GenericSuccess, "Report received.");
        }

        /// <summary>MessagingClient.AppealAbuse: the author appeals a report on their message.</summary>
        internal ResponseBase AppealAbuse(Account account, AppealAbuseRequest request)
        {
            AbuseReport report = AbuseReports.FirstOrDefault(r => r.MessageId == request?.MessageId && r.AuthorId == account.PlayerId);
            if (report == null)
            {
                return new ResponseBase().Fail(ResultCodes.MessageNotFound, "No report on that message.");
            }
            if (report.Appealed)
            {
                return new ResponseBase().Fail(ResultCodes.InvalidMessage, "That report is already appealed.");
            }
            report.Appealed = true;
            WireMessage message = Dispatches.FirstOrDefault(m => m.MessageId == report.MessageId);
            if (message != null)
            {
                // MessageAbuseEnum: Language/Hate/Threat_Reported (1-3) become _Appealed (4-6).
                message.AbuseTypeId = report.AbuseTypeId + 3;
            }
            return new ResponseBase().Info(ResultCodes.GenericSuccess, "Appeal received.");
        }

        internal CommSettingsResponse CommSettings(Account account) => new CommSettingsResponse
        {
            PlayerId = account.PlayerId,
            EnableP2PMessages = account.AllowPublicDispatches,
            BlockedPlayers = BlockedModel(account).BlockedPlayers,
            MaxAbuseUntilPermP2PBan = MaxAbusePointsUntilBan,
            CurrentWireAbusePoints = AbusePoints(account),
            CurrentWireWarningCount = AbuseReports.Count(r => r.AuthorId == account.PlayerId),
            CurrentChatAbusePoints = Rooms.SelectMany(r => r.Messages).Where(m => m.PlayerId == account.PlayerId).Sum(m => FlagCount(m)),
            IsPermenantlyBannedFromP2P = false,
            AbuseCount = AbuseReports.Count(r => r.AuthorId == account.PlayerId),
            FalseReportCount = 0,
            AbusesThatCanBeAppealed = AbuseReports
                .Where(r => r.AuthorId == account.PlayerId && !r.Appealed)
                .Select(r =>
                {
                    Account reporter = FindAccount(r.ReporterId);
                    return new ReportedAbuse
                    {
                        ToPlayerId = r.ReporterId,
                        ToPlayerCodename = reporter?.Codename,
                        ToPlayerFactionId = reporter?.FactionId ?? 0,
                        ReportDateUtc = Wire.Utc(r.ReportedUtc),
                        AbuseTypeId = r.AbuseTypeId,
                        MessageId = r.MessageId,
                    };
                }).ToList(),
        };
    }
}
