/*
 * Declares the source-generated System.Text.Json context through which the chat models and
 * real-time events are serialized. Each JsonSerializable attribute makes the generator emit
 * metadata for that type and for the types its properties reach, so a type that is neither listed
 * nor reachable from a listed one has no metadata here. The options apply the Web defaults,
 * meaning camelCase names, case-insensitive matching on read and numbers accepted from quoted
 * strings. They also register UserConverter and ChannelMemberConverter in the options these types
 * share. The class is internal, so only this assembly can hand it to the serializer.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Protocols.IceWarp.Chat;

namespace RenriVel.Protocols.IceWarp;
#region custom classes

// Dictionary<string, string> is listed by itself beside IceWarpChatRoot, whose readAtRaw has that
// type, so such a dictionary can also be read or written directly through the context.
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
#endregion
#region RTMEvents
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
// General base event
[JsonSerializable(typeof(RtmEventBase))]

[JsonSerializable(typeof(RtmNotifyEvent))]
[JsonSerializable(typeof(RtmTypingEvent))]
[JsonSerializable(typeof(RtmRosterEvent))]
[JsonSerializable(typeof(RtmMessageStateEvent))]
#endregion
[JsonSourceGenerationOptions(JsonSerializerDefaults.Web,
    Converters = [typeof(UserConverter), typeof(ChannelMemberConverter)]
    )]
internal partial class JsonSourceGenerationContext : JsonSerializerContext
{
}
