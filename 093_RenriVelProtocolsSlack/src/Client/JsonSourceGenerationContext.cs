/*
 * Declares a System.Text.Json source-generated serializer context that covers Slack web API
 * responses, real-time event payloads and a few outgoing request bodies. Each JsonSerializable
 * attribute tells the source generator to emit compile-time metadata for that type, and that
 * generated code completes the partial class. Callers pass this context, or one of its generated
 * type-info properties, to JsonSerializer, so reading and writing use the generated code instead
 * of runtime reflection. A type that is not listed here has no metadata in this context, so a new
 * payload type needs its own attribute before it can be serialized through it.
 */
namespace RenriVel.Protocols.Slack.Client;

using RenriVel.Accounts.IM;
using System.Text.Json.Serialization;

// The Converters option applies TimestampJsonConverter to every type in this context wherever that
// converter's target type appears. Many Slack payload classes nest a type called Rootobject, and
// the generator names each metadata property after the type's simple name. The
// TypeInfoPropertyName values give each of these a distinct property, such as ChannelRootobject or
// UserRootobject, because the duplicate names would otherwise clash. Event types with unique names
// keep the default property name. The SlackCompleteUploadFile array entry registers the array
// shape, which also brings in metadata for its element type.
[JsonSourceGenerationOptions(Converters = new[] { typeof(TimestampJsonConverter) })]
[JsonSerializable(typeof(EmptyResponse))]
[JsonSerializable(typeof(SlackBotInfo.Icons), TypeInfoPropertyName="BotInfoIcons")]
[JsonSerializable(typeof(SlackBotInfo.Rootobject), TypeInfoPropertyName="BotInfoRootobject")]
[JsonSerializable(typeof(SlackChannel.Rootobject), TypeInfoPropertyName="ChannelRootobject")]
[JsonSerializable(typeof(SlackChannelInfo.Rootobject), TypeInfoPropertyName="ChannelInfoRootobject")]
[JsonSerializable(typeof(SlackCommunicationHistory.Rootobject), TypeInfoPropertyName="CommunicationHistoryRootobject")]
[JsonSerializable(typeof(SlackConversationMembers.Rootobject), TypeInfoPropertyName="ConversationMembersRootobject")]
[JsonSerializable(typeof(SlackCreateChannel.Rootobject), TypeInfoPropertyName="CreateChannelRootobject")]
[JsonSerializable(typeof(SlackCustomEmojis.Rootobject), TypeInfoPropertyName="CustomEmojisRootobject")]
[JsonSerializable(typeof(SlackFileInfo.Rootobject), TypeInfoPropertyName="FileInfoRootobject")]
[JsonSerializable(typeof(SlackLogonUserInfo.Rootobject), TypeInfoPropertyName="LogonUserInfoRootobject")]
[JsonSerializable(typeof(SlackMentions.Rootobject), TypeInfoPropertyName="MentionsRootobject")]
[JsonSerializable(typeof(SlackMessageDelete.Rootobject), TypeInfoPropertyName="MessageDeleteRootobject")]
[JsonSerializable(typeof(SlackCompleteUploadFile[]), TypeInfoPropertyName="SlackCompleteUploadFileArray")]
[JsonSerializable(typeof(SlackReactions.Rootobject), TypeInfoPropertyName="ReactionsRootobject")]
[JsonSerializable(typeof(SlackRtmConnect.Rootobject), TypeInfoPropertyName="RtmConnectRootobject")]
[JsonSerializable(typeof(SlackSearchMessages.Rootobject), TypeInfoPropertyName="SearchMessagesRootobject")]
[JsonSerializable(typeof(SlackSnoozeInfo.Rootobject), TypeInfoPropertyName="SnoozeInfoRootobject")]
[JsonSerializable(typeof(SlackStars.Rootobject), TypeInfoPropertyName="StarsRootobject")]
[JsonSerializable(typeof(SlackThreadHistory.Rootobject), TypeInfoPropertyName="ThreadHistoryRootobject")]
[JsonSerializable(typeof(SlackUploadFile.Rootobject), TypeInfoPropertyName="UploadFileRootobject")]
[JsonSerializable(typeof(SlackUser.Rootobject), TypeInfoPropertyName="UserRootobject")]
[JsonSerializable(typeof(SlackUserInfo.Rootobject), TypeInfoPropertyName="UserInfoRootobject")]
[JsonSerializable(typeof(SlackUserPrefs.Channel), TypeInfoPropertyName="UserPrefsChannel")]
[JsonSerializable(typeof(SlackUserPrefs.Rootobject), TypeInfoPropertyName="UserPrefsRootobject")]
[JsonSerializable(typeof(SlackUserStatusProfile))]
[JsonSerializable(typeof(SlackUserPresence.Rootobject), TypeInfoPropertyName="UserPresenceRootobject")]
[JsonSerializable(typeof(SlackUserProfile.Rootobject), TypeInfoPropertyName="UserProfileRootobject")]
[JsonSerializable(typeof(SlackUsersSnoozeInfo.Rootobject), TypeInfoPropertyName="UsersSnoozeInfoRootobject")]
[JsonSerializable(typeof(ChannelArchivedEvent))]
[JsonSerializable(typeof(ChannelUnarchivedEvent))]
[JsonSerializable(typeof(ChannelCreatedEvent))]
[JsonSerializable(typeof(ChannelDeletedEvent))]
[JsonSerializable(typeof(ChannelRenamedEvent))]
[JsonSerializable(typeof(ChannelJoinedEvent))]
[JsonSerializable(typeof(ChannelLeftEvent))]
[JsonSerializable(typeof(ChannelMemberEvent))]
[JsonSerializable(typeof(ChannelUpdatedEvent))]
[JsonSerializable(typeof(ReconnectEvent))]
[JsonSerializable(typeof(PresenceSubscription))]
[JsonSerializable(typeof(ReactionChange))]
[JsonSerializable(typeof(SlackChannelMarkedEvent))]
[JsonSerializable(typeof(SlackDndEvent))]
[JsonSerializable(typeof(SlackEvent))]
[JsonSerializable(typeof(SlackMessageEvent))]
[JsonSerializable(typeof(SlackPrefChangeEvent))]
[JsonSerializable(typeof(SlackStarAddedEvent))]
[JsonSerializable(typeof(SlackStarRemovedEvent))]
[JsonSerializable(typeof(SlackTypingEvent))]
[JsonSerializable(typeof(SlackUserChangeEvent))]
[JsonSerializable(typeof(ThreadSubscriptionEvent))]
[JsonSerializable(typeof(UpdateThreadEvent))]
[JsonSerializable(typeof(UpdateGlobalThreadStateEvent))]
[JsonSerializable(typeof(TeamJoinEvent))]
[JsonSerializable(typeof(FileEvent))]
[JsonSerializable(typeof(FileSharedEvent))]
[JsonSerializable(typeof(FileCreatedEvent))]
[JsonSerializable(typeof(FilePublicEvent))]
[JsonSerializable(typeof(UserPresenceChange))]
[JsonSerializable(typeof(UserStatusChange))]
[JsonSerializable(typeof(SlackMessageSend))]
[JsonSerializable(typeof(ClientCountsResponse))]
internal partial class JsonSourceGenerationContext : JsonSerializerContext
{
}
