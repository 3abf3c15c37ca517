/*
 * Supplies compile-time System.Text.Json metadata for the Slack client's API responses, real-time
 * events and outgoing messages, so they can be serialized and deserialized without runtime
 * reflection. The source generator fills in the rest of this partial class with one JsonTypeInfo
 * property per listed type, and callers pass those properties, or the context itself, to
 * JsonSerializer. Types reached through the properties of a listed type get their metadata
 * generated too, but a root type that is not listed has no metadata here. Adding a new response or
 * event class therefore means adding a JsonSerializable attribute for it before code serializes it
 * through this context.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Slack.Client;

// The converter listed here is added to the context's options, so it applies to every property of
// a matching type across all the registered types, not just one model. Many response models are
// nested classes that all share the simple name Rootobject. Each one therefore gets an explicit
// TypeInfoPropertyName that is unique within the context, because otherwise the generated property
// names would collide. For example, SlackUser.Rootobject is exposed as UserRootobject and
// SlackUserInfo.Rootobject as UserInfoRootobject. Types whose simple names are already unique,
// such as EmptyResponse and the event classes, keep their default names. SlackCompleteUploadFile
// is registered as an array, so callers request SlackCompleteUploadFileArray to handle a JSON list
// of those entries.
[JsonSourceGenerationOptions(
	Converters = [typeof(TimestampJsonConverter)])]
[JsonSerializable(typeof(EmptyResponse))]
[JsonSerializable(typeof(SlackBotInfo.Rootobject),
	TypeInfoPropertyName = "BotInfoRootobject")]
[JsonSerializable(typeof(SlackBotInfo.Icons),
	TypeInfoPropertyName = "BotInfoIcons")]
[JsonSerializable(typeof(SlackChannel.Rootobject),
	TypeInfoPropertyName = "ChannelRootobject")]
[JsonSerializable(typeof(SlackChannelInfo.Rootobject),
	TypeInfoPropertyName = "ChannelInfoRootobject")]
[JsonSerializable(typeof(SlackCommunicationHistory.Rootobject),
	TypeInfoPropertyName = "CommunicationHistoryRootobject")]
[JsonSerializable(typeof(SlackConversationMembers.Rootobject),
	TypeInfoPropertyName = "ConversationMembersRootobject")]
[JsonSerializable(typeof(SlackCreateChannel.Rootobject),
	TypeInfoPropertyName = "CreateChannelRootobject")]
[JsonSerializable(typeof(SlackCustomEmojis.Rootobject),
	TypeInfoPropertyName = "CustomEmojisRootobject")]
[JsonSerializable(typeof(SlackFileInfo.Rootobject),
	TypeInfoPropertyName = "FileInfoRootobject")]
[JsonSerializable(typeof(SlackLogonUserInfo.Rootobject),
	TypeInfoPropertyName = "LogonUserInfoRootobject")]
[JsonSerializable(typeof(SlackMentions.Rootobject),
	TypeInfoPropertyName = "MentionsRootobject")]
[JsonSerializable(typeof(SlackMessageDelete.Rootobject),
	TypeInfoPropertyName = "MessageDeleteRootobject")]
[JsonSerializable(typeof(SlackCompleteUploadFile[]),
	TypeInfoPropertyName = "SlackCompleteUploadFileArray")]
[JsonSerializable(typeof(SlackReactions.Rootobject),
	TypeInfoPropertyName = "ReactionsRootobject")]
[JsonSerializable(typeof(SlackRtmConnect.Rootobject),
	TypeInfoPropertyName = "RtmConnectRootobject")]
[JsonSerializable(typeof(SlackSearchMessages.Rootobject),
	TypeInfoPropertyName = "SearchMessagesRootobject")]
[JsonSerializable(typeof(SlackSnoozeInfo.Rootobject),
	TypeInfoPropertyName = "SnoozeInfoRootobject")]
[JsonSerializable(typeof(SlackStars.Rootobject),
	TypeInfoPropertyName = "StarsRootobject")]
[JsonSerializable(typeof(SlackThreadHistory.Rootobject),
	TypeInfoPropertyName = "ThreadHistoryRootobject")]
[JsonSerializable(typeof(SlackUploadFile.Rootobject),
	TypeInfoPropertyName = "UploadFileRootobject")]
[JsonSerializable(typeof(SlackUser.Rootobject),
	TypeInfoPropertyName = "UserRootobject")]
[JsonSerializable(typeof(SlackUserInfo.Rootobject),
	TypeInfoPropertyName = "UserInfoRootobject")]
[JsonSerializable(typeof(SlackUserPrefs.Channel),
	TypeInfoPropertyName = "UserPrefsChannel")]
[JsonSerializable(typeof(SlackUserPrefs.Rootobject),
	TypeInfoPropertyName = "UserPrefsRootobject")]
[JsonSerializable(typeof(SlackUserStatusProfile))]
[JsonSerializable(typeof(SlackUserPresence.Rootobject),
	TypeInfoPropertyName = "UserPresenceRootobject")]
[JsonSerializable(typeof(SlackUserProfile.Rootobject),
	TypeInfoPropertyName = "UserProfileRootobject")]
[JsonSerializable(typeof(SlackUsersSnoozeInfo.Rootobject),
	TypeInfoPropertyName = "UsersSnoozeInfoRootobject")]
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
internal partial class JsonSourceGenerationContext
	: JsonSerializerContext;
