/*
 * Event records for the real-time messaging stream, one class per event kind named by the region
 * around it, from hello and presence through messages, reactions, channel changes and recordings.
 * Each carries type, domainId and rtmSessionId. RtmNotifyEvent and RtmTypingEvent inherit these
 * from RtmEventBase, while the rest declare their own copies. RtmEventBase is also registered by
 * itself, so a payload read into it keeps just those three fields and the serializer skips the
 * rest, which makes type readable without knowing the concrete class. Several events embed a full
 * IceWarpMessage.Message, while RtmNotifyEvent and RtmMessageStateEvent keep message as a plain
 * string.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Web;

namespace RenriVel.Protocols.IceWarp.Chat;

#region RTMCallbackEvents
#region hello
/// <summary>
/// Has only the three common fields, so it matches RtmEventBase in shape without deriving from it,
/// as RtmSubscriptionEvent does.
/// </summary>
public class RtmHelloEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
}
#endregion
#region subscription-status-change
public class RtmStatusChangeEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
    public string user { get; set; }
    public bool online { get; set; }
    public bool idle { get; set; }
    public bool mobile { get; set; }
}
#endregion
#region message
/// <summary>
/// The top-level text and timestamp are read separately from the nested message; nothing here
/// checks that the two agree.
/// </summary>
public class RtmMessageEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
    public string channel { get; set; }
    public string user { get; set; }
    public string text { get; set; }
    public string timestamp { get; set; }
    public IceWarpMessage.Message message { get; set; }
}
#endregion
#region message-thread-start
public class RtmThreadStartEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
    public string user { get; set; }
    public string text { get; set; }
    public string timestamp { get; set; }
    public string threadTimestamp { get; set; }
    public IceWarpMessage.Message message { get; set; }
}
#endregion
#region message-thread-follow
public class RtmThreadFollowEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
    public IceWarpMessage.Message message { get; set; }
}
#endregion
#region message-reaction
/// <summary>
/// added reads false both for an explicit false and for a missing key, so only a payload that sends
/// true marks the reaction as added.
/// </summary>
public class RtmReactionEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
    public string channel { get; set; }
    public string user { get; set; }
    public string text { get; set; }
    public string timestamp { get; set; }
    public string reaction { get; set; }
    public bool added { get; set; }
    public IceWarpMessage.Message message { get; set; }
}
#endregion
#region channel-notification
/// <summary>
/// The counts are ints: a quoted number such as "3" reads as 3 under the Web defaults, while a
/// non-numeric string throws.
/// </summary>
public class RtmChannelNotificationsEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
    public string channel { get; set; }
    public string lastRead { get; set; }
    public int unreadCount { get; set; }
    public int unreadCountDisplay { get; set; }
    public bool headerOnly { get; set; }
    public string action { get; set; }
}
#endregion
#region notif-accessed
public class RtmAccesedEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
    public string user { get; set; }
    public string webRtmId { get; set; }
}
#endregion
#region thumb
/// <summary>
/// medium_thumb nests a Thumbnail whose Width and Height are strings; isHtml and receiveOnly
/// default to false when absent.
/// </summary>
public class RtmThumbnailEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
    public Thumbnail medium_thumb { get; set; }
    public bool isHtml { get; set; }
    public string guid { get; set; }
    public string link { get; set; }
    public bool receiveOnly { get; set; }
}
#endregion
#region channel-invite
public class RtmChannelInviteEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
    public string channel { get; set; }
    public string user { get; set; }
    public string inviter { get; set; }
    public string timestamp { get; set; }
}
#endregion
#region channel-kick
public class RtmChannelKickEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
    public string channel { get; set; }
    public string user { get; set; }
    public string kicker { get; set; }
    public string timestamp { get; set; }
}
#endregion
#region permissions-modified
/// <summary>
/// modified gets one empty Modified for each object in the JSON list, so the entry count survives
/// but the contents are dropped; an entry that is not an object makes deserialization throw.
/// </summary>
public class RtmPermissionsChangeEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
    public string channel { get; set; }
    public string changedBy { get; set; }
    public string timestamp { get; set; }
    public List<Modified> modified { get; set; }
}
/// <summary>
/// One entry of a permissions change; nothing reads its fields yet.
/// </summary>
public class Modified
{
}
public class RtmChannelAutofollowEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
    public string channel { get; set; }
    public bool autofollow { get; set; }
    public string user { get; set; }
}
#endregion
#region channel-created
public class RtmChannelCreatedEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
    public string channel { get; set; }
}
#endregion
#region channel-deleted
public class RtmChannelDeletedEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
    public string channel { get; set; }
    public string user { get; set; }
}
#endregion
#region channel-renamed
public class RtmChannelRenamedEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
    public string channel { get; set; }
    public string fullname { get; set; }
    public string purpose { get; set; }
    public string user { get; set; }
}
#endregion
#region subscription
public class RtmSubscriptionEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
}
#endregion

#region recording-generated
/// <summary>
/// created, size and length are ints, so a size above int.MaxValue or a non-numeric string makes
/// deserialization throw, while a quoted number is accepted.
/// </summary>
public class RtmRecordingGeneratedEvent
{
    public string type { get; set; }
    public string domainId { get; set; }
    public string rtmSessionId { get; set; }
    public string user { get; set; }
    public string mtgId { get; set; }
    public string userMtgId { get; set; }
    public string recordType { get; set; }
    public int created { get; set; }
    public int size { get; set; }
    public int length { get; set; }
}
#endregion

#region EventBaseType
/// <summary>
/// Inherited by RtmNotifyEvent and RtmTypingEvent. No derived-type attributes are declared, so
/// serializing either of them through a base-typed reference writes only these three fields.
/// </summary>
public class RtmEventBase
{
    public string type { get; set; }
    public string rtmSessionId { get; set; }
    public string domainId { get; set; }
}
#endregion
#region wire
/// <summary>
/// Every payload field here, including html, inline and window, is a string, so a JSON boolean or
/// number in any of them makes deserialization throw.
/// </summary>
public class RtmNotifyEvent : RtmEventBase
{
    public string user { get; set; }
    public string message { get; set; }
    public string action { get; set; }
    public string targetUrl { get; set; }
    public string sourceUrl { get; set; }
    public string html { get; set; }
    public string inline { get; set; }
    public string window { get; set; }
}
#endregion
#region user_typing
public class RtmTypingEvent : RtmEventBase
{
    public string user { get; set; }
    public string channel { get; set; }
}
#endregion
#region presence-change
/// <summary>
/// presence is a string and manual and idle_seconds are ints; idle_seconds keeps its snake_case
/// key, while PresenceInfo reads idleSeconds.
/// </summary>
public class RtmRosterEvent
{
    public string type { get; set; }
    public string rtmSessionId { get; set; }
    public string domainId { get; set; }
    public string user { get; set; }
    public string presence { get; set; }
    public bool mobile { get; set; }
    public int manual { get; set; }
    public int idle_seconds { get; set; }
}
#endregion
#region message-state
/// <summary>
/// message is a plain string here, not a Message object, and ours and others are read as two
/// independent flags.
/// </summary>
public class RtmMessageStateEvent
{
    public string type { get; set; }
    public string rtmSessionId { get; set; }
    public string domainId { get; set; }
    public bool ours { get; set; }
    public bool others { get; set; }
    public string message { get; set; }
}
#endregion
#endregion
