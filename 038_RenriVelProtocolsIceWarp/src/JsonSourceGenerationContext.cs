/*
 * Supplies compile-time JSON metadata for the IceWarp chat protocol types, covering request and
 * response payloads and real-time (RTM) events, so System.Text.Json can work with them without
 * reflection. The generator fills in this partial class from the attributes on it. Callers pass
 * the context, or one of its generated type-info properties, to the serializer. Every listed type
 * then shares the same options and converters.
 */
namespace RenriVel.Protocols.IceWarp;

using System.Collections.Generic;

using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

using RenriVel.Protocols.IceWarp.Chat;

// Web defaults give camelCase property names, case-insensitive name matching and numbers read from
// strings. The two converters are registered for the whole context, so every listed type that
// contains a user or channel member goes through them. A new payload or event type needs its own
// JsonSerializable line here; otherwise the context has no metadata for it. The class must stay
// partial so the generated half can attach.
[JsonSourceGenerationOptions(JsonSerializerDefaults.Web,
	Converters = [
		typeof(UserConverter),
		typeof(ChannelMemberConverter)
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
internal partial class JsonSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
{
}
