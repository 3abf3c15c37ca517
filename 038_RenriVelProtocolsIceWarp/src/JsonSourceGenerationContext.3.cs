/*
 * Declares a System.Text.Json source-generated serializer context for the IceWarp chat and
 * real-time messaging payloads. Each type listed in a JsonSerializable attribute gets
 * serialization metadata built at compile time. Callers pass this context, or one of its generated
 * type-info properties, to JsonSerializer in place of reflection-based metadata. A type that is
 * not listed, or is not reachable from a listed type, has no metadata here, so it must be added
 * before it can be serialized through this context. The class body stays empty because the source
 * generator writes the rest of the partial class.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Protocols.IceWarp.Chat;

namespace RenriVel.Protocols.IceWarp;

// The Web defaults use camelCase property names, match property names case-insensitively when
// reading, and accept numbers written as JSON strings. The two converters apply to every listed
// type and take precedence over generated handling wherever the type they convert appears,
// including nested properties and collection elements.
[JsonSourceGenerationOptions(
    JsonSerializerDefaults.Web,
    Converters = [
        typeof(UserConverter),
        typeof(ChannelMemberConverter)
    ]
)]

[JsonSerializable(typeof(IceWarpErrorResponse))]
[JsonSerializable(typeof(IceWarpUserPresenceResponse))]
[JsonSerializable(typeof(IceWarpChannelMember))]
[JsonSerializable(typeof(IceWarpUserInfo))]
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
internal partial class IceWarpJsonSourceGenerationContext : JsonSerializerContext
{
}
