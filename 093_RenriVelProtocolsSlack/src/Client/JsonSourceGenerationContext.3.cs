/*
 * Declares a System.Text.Json source-generation context that emits serialization metadata at
 * compile time for the Slack API response models, real-time event payloads and outgoing message
 * types listed on the class. The generator fills in the other half of this partial class with a
 * static Default instance and one JsonTypeInfo property per listed type. Callers pass that type
 * info, or the context itself, to JsonSerializer so that reading and writing these types does not
 * rely on runtime reflection. A type that is not listed here has no metadata in this context, so
 * serializing or deserializing it through the context fails instead of falling back to reflection.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.Slack.Client;

// The options attribute adds TimestampJsonConverter to every type info that the context generates,
// so every timestamp-typed property in the listed models is read and written by that converter.
// Many Slack models nest a class named Rootobject, and SlackBotInfo nests Icons, so without the
// TypeInfoPropertyName values the generated properties would share a name and collide. For
// example, SlackUser.Rootobject is exposed as Default.UserRootobject. The array type needs the
// explicit name SlackCompleteUploadFileArray, and types with unique simple names such as
// EmptyResponse keep their default property name. When adding a nested model, give it a
// TypeInfoPropertyName that no other entry uses.
[JsonSourceGenerationOptions(Converters = [typeof(TimestampJsonConverter)])]
[JsonSerializable(typeof(EmptyResponse))]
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
