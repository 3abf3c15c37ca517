/*
 * Builds localised notification messages for Matrix room state events: membership changes, topic,
 * canonical alias, room creation and room name. Each public Map method formats a resource string
 * with the sender's FileAs and fields from the event content. It then hands the text to
 * MapSystemMessage, which wraps it in an IMMessageComposer of type SystemMessage stamped with the
 * event's server time and id. Membership events consult the unsigned prev_content to tell a
 * profile-only change from a real join, leave, invite or ban.
 */
using RenriVel.Attachments;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Protocols.Matrix.Resources;
using RenriVel.HtmlConversion;
using RenriVel.Emoji.Slack;
using MessageType = RenriVel.IM.MessageType;

namespace RenriVel.Protocols.Matrix;

/// <summary>
/// Handles conversion of Matrix system messages (membership, topic, alias, room create/name) into IIMMessage.
/// </summary>
internal sealed class SystemMessageMapper
{
    private readonly MatrixAccount account;

    public SystemMessageMapper(MatrixAccount account)
    {
        this.account = account;
    }

    /// <summary>
    /// Maps a room member state event (join/leave/invite/ban) to an IIMMessage.
    /// </summary>
    public IIMMessage MapRoomMemberMessage(
        RoomMemberContent content,
        MessageEvent messageEvent,
        ContactItem channel,
        ContactIM im,
        ContactItem sender)
    {
        // When the previous member content has the same membership as the new one, the membership
        // did not change. The event is then reported as a change of user info rather than, say, a
        // second join.
        if (messageEvent.Unsigned?.ExtraData?.TryGetValue("prev_content", out var unsignedCont) ?? false)
        {
            var o = unsignedCont.Deserialize(MatrixJsonSourceGenerationContext.Default.RoomMemberContent);
            if (o?.Membership == content.Membership)
            {
                string changedMessageText = string.Format(
                    Resources.Base.UserInfoChangedMessageText,
                    sender.FileAs);
                return MapSystemMessage(changedMessageText, messageEvent, channel, im, sender);
            }
        }

        // The leave case is split: a sender different from the state key means another user
        // removed the member, otherwise the member left on their own. Unknown membership values
        // give empty text but still produce a message.
        string messageText = content.Membership switch
        {
            "join" => string.Format(Resources.Base.UserJoinedRoom, sender.FileAs),
            "leave" when messageEvent.Sender != messageEvent.StateKey =>
                FormatUserRemovedFromChannel(messageEvent, sender),
            "leave" => string.Format(Resources.Base.UserLeftRoom, sender.FileAs),
            "invite" => string.Format(Resources.Base.UserInvitedToRoom, sender.FileAs, content.DisplayName),
            "ban" => string.Format(Resources.Base.UserBannedOtherUser, sender.FileAs, messageEvent.StateKey),
            _ => string.Empty,
        };

        return MapSystemMessage(messageText, messageEvent, channel, im, sender);
    }

    /// <summary>
    /// Formats the "removed from channel" message text.
    /// </summary>
    private string FormatUserRemovedFromChannel(MessageEvent messageEvent, ContactItem sender)
    {
        // The removed member's name comes from the previous member content. If that content is
        // absent or has no display name, the raw state key is shown instead.
        var prevContent = messageEvent.Unsigned?.ExtraData?.TryGetValue("prev_content", out var unsignedContent) ?? false
            ? unsignedContent.Deserialize(MatrixJsonSourceGenerationContext.Default.RoomMemberContent)
            : null;

        return string.Format(
            Resources.Base.UserRemovedFromChannelByOtherUser,
            sender.FileAs,
            prevContent?.DisplayName ?? messageEvent.StateKey);
    }

    /// <summary>
    /// Maps a room topic update message to an IIMMessage.
    /// </summary>
    public IIMMessage MapTopicMessage(
        RoomTopicMessageContent content,
        MessageEvent messageEvent,
        ContactItem channel,
        ContactIM im,
        ContactItem sender)
    {
        // The topic is inserted as received, and string.Format renders a null topic as empty text.
        string messageText = string.Format(
            Resources.Base.UserChangedRoomTopic,
            sender.FileAs,
            content.Topic);

        return MapSystemMessage(messageText, messageEvent, channel, im, sender);
    }

    /// <summary>
    /// Maps a canonical alias update message to an IIMMessage.
    /// </summary>
    public IIMMessage MapAliasMessage(
        CanonicalAliasMessageContent content,
        MessageEvent messageEvent,
        ContactItem channel,
        ContactIM im,
        ContactItem sender)
    {
        string messageText = string.Format(
            Resources.Base.UserAddedAlternativeAddress,
            sender.FileAs,
            content.Alias);

        return MapSystemMessage(messageText, messageEvent, channel, im, sender);
    }

    /// <summary>
    /// Maps a room create message to an IIMMessage.
    /// </summary>
    public IIMMessage MapRoomCreateMessage(
        RoomCreateMessageContent content,
        MessageEvent messageEvent,
        ContactItem channel,
        ContactIM im,
        ContactItem sender)
    {
        string messageText = string.Format(
            Resources.Base.UserCreatedRoom,
            sender.FileAs);

        return MapSystemMessage(messageText, messageEvent, channel, im, sender);
    }

    /// <summary>
    /// Maps a room name message to an IIMMessage.
    /// </summary>
    public IIMMessage MapRoomNameMessage(
        RoomNameMessageContent content,
        MessageEvent messageEvent,
        ContactItem channel,
        ContactIM im,
        ContactItem sender)
    {
        string messageText = string.Format(
            Resources.Base.UserChangedRoomName,
            sender.FileAs,
            content.Name);

        return MapSystemMessage(messageText, messageEvent, channel, im, sender);
    }

    /// <summary>
    /// Creates an IMMessageComposer for a system (notification-type) message.
    /// </summary>
    public IIMMessage MapSystemMessage(
        string messageText,
        MessageEvent messageEvent,
        ContactItem channel,
        ContactIM im,
        ContactItem sender,
        IMFlags defaultFlags = IMFlags.None)
    {
        // Direction comes from comparing the sender's Uin with the account's own. Events from this
        // account are marked Outgoing and all others Incoming, and both carry ChangedUserInfo.
        IMFlags flags = sender.PrimaryIM.Uin == account.UserUin
            ? IMFlags.Outgoing | IMFlags.ChangedUserInfo
            : IMFlags.Incoming | IMFlags.ChangedUserInfo;

        // Extra flags from the caller are added on top and cannot clear the ones set above.
        flags |= defaultFlags;

        // The Matrix event id is passed through, tying the message to its event, and the timestamp
        // is the origin server time converted to UTC.
        var msg = new IMMessageComposer(
            im.ContactOid,
            sender,
            channel,
            IMType.Matrix,
            sender.PrimaryIM.Uin,
            flags,
            messageEvent.OriginServerTs.ToDateTimeUtc(),
            string.Empty,
            string.Empty,
            messageText,
            MessageType.SystemMessage,
            messageEvent.EventId);

        return msg;
    }
}
