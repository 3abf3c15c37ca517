/*
 * Declares a System.Text.Json source-generated serializer context that holds compile-time metadata
 * for the IceWarp request, response and chat types and for the RTM event types, so those types can
 * be serialized without runtime reflection. Only the types listed in the attributes get generated
 * metadata, so any new payload or event type has to be added here before it can go through this
 * context.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Protocols.IceWarp.Chat;

namespace RenriVel.Protocols.IceWarp;

// JsonSerializerDefaults.Web gives camelCase property names, case-insensitive property matching on
// read, and numbers that may be read from quoted strings. The two converters are registered for
// the whole context, so they take effect in every listed type wherever a member's type is one they
// handle, not just in a single payload.
[JsonSourceGenerationOptions(JsonSerializerDefaults.Web,
    Converters = [
        typeof(UserConverter),
        typeof(ChannelMemberConverter),
    ])]
[JsonSerializable(typeof(IceWarpErrorResponse))]
[JsonSerializable(typeof(IceWarpUserPresenceResponse))]
[JsonSerializable(typeof(IceWarpChannelMember))]
[JsonSerializable(typeof(IceWarpChatLogin))]
[JsonSerializable(typeof(IceWarpChatLogout))]
[JsonSerializable(typeof(IceWarpApiTest))]
[JsonSerializable(typeof(IceWarpLogonUserInfo))]
[JsonSerializable(typeof(IceWarpUsersList))]
[JsonSerializable(typeof(IceWarpChannelsList))]
[JsonSerializable(typeof(IceWarpChannelHistory))]
[JsonSerializable(typeof(IceWarpItemInfo))]
[JsonSerializable(typeof(IceWarpThreadHistory))]
[JsonSerializable(typeof(IceWarpPostMessage))]
[JsonSerializable(typeof(IceWarpPostFile))]
[JsonSerializable(typeof(IceWarpDeleteMessage))]
[JsonSerializable(typeof(IceWarpCreateChannel))]
[JsonSerializable(typeof(IceWarpLeaveChannel))]
[JsonSerializable(typeof(IceWarpChannelInfo))]
[JsonSerializable(typeof(Thumbnail))]
[JsonSerializable(typeof(IceWarpRtmConnect))]
[JsonSerializable(typeof(IceWarpConversations))]
[JsonSerializable(typeof(IceWarpConversationInfo))]
[JsonSerializable(typeof(CreateConversationResponse))]
[JsonSerializable(typeof(IceWarpChatRoot))]
[JsonSerializable(typeof(Dictionary<string, string>))]

// RTM Events
[JsonSerializable(typeof(RtmHelloEvent))]
[JsonSerializable(typeof(RtmStatusChangeEvent))]
[JsonSerializable(typeof(RtmMessageEvent))]
[JsonSerializable(typeof(RtmThreadStartEvent))]
[JsonSerializable(typeof(RtmThreadFollowEvent))]
[JsonSerializable(typeof(RtmReactionEvent))]
[JsonSerializable(typeof(RtmChannelNotificationsEvent))]
[JsonSerializable(typeof(RtmAccesedEvent))]
[JsonSerializable(typeof(RtmThumbnailEvent))]
[JsonSerializable(typeof(RtmChannelInviteEvent))]
[JsonSerializable(typeof(RtmChannelKickEvent))]
[JsonSerializable(typeof(RtmPermissionsChangeEvent))]
[JsonSerializable(typeof(RtmChannelAutofollowEvent))]
[JsonSerializable(typeof(RtmChannelCreatedEvent))]
[JsonSerializable(typeof(RtmChannelDeletedEvent))]
[JsonSerializable(typeof(RtmChannelRenamedEvent))]
[JsonSerializable(typeof(RtmSubscriptionEvent))]
[JsonSerializable(typeof(RtmRecordingGeneratedEvent))]
[JsonSerializable(typeof(RtmEventBase))]
[JsonSerializable(typeof(RtmNotifyEvent))]
[JsonSerializable(typeof(RtmTypingEvent))]
[JsonSerializable(typeof(RtmRosterEvent))]
[JsonSerializable(typeof(RtmMessageStateEvent))]
internal partial class JsonSourceGenerationContext : JsonSerializerContext
{
}
