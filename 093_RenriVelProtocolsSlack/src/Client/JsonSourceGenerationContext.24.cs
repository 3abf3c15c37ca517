/*
 * Supplies compile-time System.Text.Json metadata for the Slack API response models, real-time
 * event types and outgoing message payloads, so they can be serialized and deserialized without
 * runtime reflection. Each JsonSerializable attribute makes the source generator emit a
 * JsonTypeInfo for that type and for the types reachable through its properties. Callers pick one
 * of these through the generated Default instance, for example
 * JsonSourceGenerationContext.Default.UserInfoRootobject, and pass it to JsonSerializer. A type
 * that neither appears here nor is reachable from a listed type has no metadata in this context,
 * so serializing it through the context fails.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.Slack.Client;

// TimestampJsonConverter is registered on the context, so every type generated here uses it for
// values of the type it converts, across all listed models. Many nested classes share the simple
// name Rootobject, so TypeInfoPropertyName gives each one a distinct generated property, such as
// ChannelRootobject for SlackChannel.Rootobject; without it, the generated property names would
// collide. Types without that setting, such as SlackUserStatusProfile and the event classes, keep
// their own type name as the property name. The upload-completion model is registered as an array,
// which yields metadata for the array itself and not only its element type. The class has to stay
// partial and empty because the generator writes its body.
[JsonSourceGenerationOptions(Converters = new[] { typeof(TimestampJsonConverter) })]
[JsonSerializable(typeof(SlackBotInfo.Icons), TypeInfoPropertyName = "BotInfoIcons")]
[JsonSerializable(typeof(SlackBotInfo.Rootobject), TypeInfoPropertyName = "BotInfoRootobject")]
[JsonSerializable(typeof(SlackChannel.Rootobject), TypeInfoPropertyName = "ChannelRootobject")]
[JsonSerializable(typeof(SlackChannelInfo.Rootobject), TypeInfoPropertyName = "ChannelInfoRootobject")]
[JsonSerializable(typeof(SlackCommunicationHistory.Rootobject), TypeInfoPropertyName = "CommunicationHistoryRootobject")]
[JsonSerializable(typeof(SlackConversationMembers.Rootobject), TypeInfoPropertyName = "ConversationMembersRootobject")]
[JsonSerializable(typeof(SlackCreateChannel.Rootobject), TypeInfoPropertyName = "CreateChannelRootobject")]
[JsonSerializable(typeof(SlackCustomEmojis.Rootobject), TypeInfoPropertyName = "CustomEmojisRootobject")]
[JsonSerializable(typeof(SlackFileInfo.Rootobject), TypeInfoPropertyName = "FileInfoRootobject")]
[JsonSerializable(typeof(SlackLogonUserInfo.Rootobject), TypeInfoPropertyName = "LogonUserInfoRootobject")]
[JsonSerializable(typeof(SlackMentions.Rootobject), TypeInfoPropertyName = "MentionsRootobject")]
[JsonSerializable(typeof(SlackMessageDelete.Rootobject), TypeInfoPropertyName = "MessageDeleteRootobject")]
[JsonSerializable(typeof(SlackCompleteUploadFile[]), TypeInfoPropertyName = "SlackCompleteUploadFileArray")]
[JsonSerializable(typeof(SlackReactions.Rootobject), TypeInfoPropertyName = "ReactionsRootobject")]
[JsonSerializable(typeof(SlackRtmConnect.Rootobject), TypeInfoPropertyName = "RtmConnectRootobject")]
[JsonSerializable(typeof(SlackSearchMessages.Rootobject), TypeInfoPropertyName = "SearchMessagesRootobject")]
[JsonSerializable(typeof(SlackSnoozeInfo.Rootobject), TypeInfoPropertyName = "SnoozeInfoRootobject")]
[JsonSerializable(typeof(SlackStars.Rootobject), TypeInfoPropertyName = "StarsRootobject")]
[JsonSerializable(typeof(SlackThreadHistory.Rootobject), TypeInfoPropertyName = "ThreadHistoryRootobject")]
[JsonSerializable(typeof(SlackUploadFile.Rootobject), TypeInfoPropertyName = "UploadFileRootobject")]
[JsonSerializable(typeof(SlackUser.Rootobject), TypeInfoPropertyName = "UserRootobject")]
[JsonSerializable(typeof(SlackUserInfo.Rootobject), TypeInfoPropertyName = "UserInfoRootobject")]
[JsonSerializable(typeof(SlackUserPrefs.Channel), TypeInfoPropertyName = "UserPrefsChannel")]
[JsonSerializable(typeof(SlackUserPrefs.Rootobject), TypeInfoPropertyName = "UserPrefsRootobject")]
[JsonSerializable(typeof(SlackUserStatusProfile))]
[JsonSerializable(typeof(SlackUserPresence.Rootobject), TypeInfoPropertyName = "UserPresenceRootobject")]
[JsonSerializable(typeof(SlackUserProfile.Rootobject), TypeInfoPropertyName = "UserProfileRootobject")]
[JsonSerializable(typeof(SlackUsersSnoozeInfo.Rootobject), TypeInfoPropertyName = "UsersSnoozeInfoRootobject")]
//Event stuff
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
//Slack Messages
[JsonSerializable(typeof(SlackMessageSend))]
[JsonSerializable(typeof(ClientCountsResponse))]
[JsonSerializable(typeof(EmptyResponse))]
internal partial class JsonSourceGenerationContext : JsonSerializerContext
{
}
