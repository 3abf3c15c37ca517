using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.IceWarp
{
    /// <summary>
    /// IceWarp Json source generation context class
    /// </summary>
    [JsonSourceGenerationOptions(JsonSerializerDefaults.Web, Converters = [
        typeof(Chat.UserConverter),
        typeof(Chat.ChannelMemberConverter)
        ])]
    [JsonSerializable(typeof(Chat.IceWarpErrorResponse))]
    [JsonSerializable(typeof(Chat.IceWarpUserPresenceResponse))]
    [JsonSerializable(typeof(Chat.IceWarpChannelMember))]
    [JsonSerializable(typeof(Chat.IceWarpChatLogin))]
    [JsonSerializable(typeof(Chat.IceWarpChatLogout))]
    [JsonSerializable(typeof(Chat.IceWarpApiTest))]
    [JsonSerializable(typeof(Chat.IceWarpLogonUserInfo))]
    [JsonSerializable(typeof(Chat.IceWarpUsersList))]
    [JsonSerializable(typeof(Chat.IceWarpChannelsList))]
    [JsonSerializable(typeof(Chat.IceWarpChannelHistory))]
    [JsonSerializable(typeof(Chat.IceWarpItemInfo))]
    [JsonSerializable(typeof(Chat.IceWarpThreadHistory))]
    [JsonSerializable(typeof(Chat.IceWarpPostMessage))]
    [JsonSerializable(typeof(Chat.IceWarpPostFile))]
    [JsonSerializable(typeof(Chat.IceWarpDeleteMessage))]    
    [JsonSerializable(typeof(Chat.IceWarpCreateChannel))]
    [JsonSerializable(typeof(Chat.IceWarpLeaveChannel))]
    [JsonSerializable(typeof(Chat.IceWarpChannelInfo))]
    [JsonSerializable(typeof(Chat.Thumbnail))]
    [JsonSerializable(typeof(Chat.IceWarpRtmConnect))]
    [JsonSerializable(typeof(Chat.IceWarpConversations))]
    [JsonSerializable(typeof(Chat.IceWarpConversationInfo))]
    [JsonSerializable(typeof(Chat.CreateConversationResponse))]
    [JsonSerializable(typeof(Chat.IceWarpChatRoot))] 
    [JsonSerializable(typeof(Dictionary<string, string>))]
    [JsonSerializable(typeof(Chat.RtmHelloEvent))]
    [JsonSerializable(typeof(Chat.RtmStatusChangeEvent))]
    [JsonSerializable(typeof(Chat.RtmMessageEvent))]
    [JsonSerializable(typeof(Chat.RtmThreadStartEvent))]
    [JsonSerializable(typeof(Chat.RtmThreadFollowEvent))]
    [JsonSerializable(typeof(Chat.RtmReactionEvent))]
    [JsonSerializable(typeof(Chat.RtmChannelNotificationsEvent))]
    [JsonSerializable(typeof(Chat.RtmAccesedEvent))]
    [JsonSerializable(typeof(Chat.RtmThumbnailEvent))]
    [JsonSerializable(typeof(Chat.RtmChannelInviteEvent))]
    [JsonSerializable(typeof(Chat.RtmChannelKickEvent))]
    [JsonSerializable(typeof(Chat.RtmPermissionsChangeEvent))]
    [JsonSerializable(typeof(Chat.RtmChannelAutofollowEvent))]
    [JsonSerializable(typeof(Chat.RtmChannelCreatedEvent))]
    [JsonSerializable(typeof(Chat.RtmChannelDeletedEvent))]
    [JsonSerializable(typeof(Chat.RtmChannelRenamedEvent))]
    [JsonSerializable(typeof(Chat.RtmSubscriptionEvent))]
    [JsonSerializable(typeof(Chat.RtmRecordingGeneratedEvent))]
    [JsonSerializable(typeof(Chat.RtmEventBase))]
    [JsonSerializable(typeof(Chat.RtmNotifyEvent))]
    [JsonSerializable(typeof(Chat.RtmTypingEvent))]
    [JsonSerializable(typeof(Chat.RtmRosterEvent))]
    [JsonSerializable(typeof(Chat.RtmMessageStateEvent))]
    internal partial class JsonSourceGenerationContext : JsonSerializerContext
    {
    }
}
