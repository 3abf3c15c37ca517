using System;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Slack.Client;

// Source-generated JSON type-info resolver for the Slack payload types.
[JsonSourceGenerationOptions(Converters = new Type[] { typeof(TimestampJsonConverter) })]
[JsonSerializable(typeof(EmptyResponse))]

// Nested under SlackBotInfo
[JsonSerializable(typeof(SlackBotInfo.Icons), TypeInfoPropertyName = "BotInfoIcons")]
[JsonSerializable(typeof(SlackBotInfo.Rootobject), TypeInfoPropertyName = "BotInfoRootobject")]

// Nested under SlackChannel
[JsonSerializable(typeof(SlackChannel.Rootobject), TypeInfoPropertyName = "ChannelRootobject")]

// Nested under SlackChannelInfo
[JsonSerializable(typeof(SlackChannelInfo.Rootobject), TypeInfoPropertyName = "ChannelInfoRootobject")]

// Nested under SlackCommunicationHistory (and its Element1/File sub-types)
[JsonSerializable(typeof(SlackCommunicationHistory.Rootobject), TypeInfoPropertyName = "CommunicationHistoryRootobject")]

// Nested under SlackConversationMembers
[JsonSerializable(typeof(SlackConversationMembers.Rootobject), TypeInfoPropertyName = "ConversationMembersRootobject")]

// Nested under SlackCreateChannel
[JsonSerializable(typeof(SlackCreateChannel.Rootobject), TypeInfoPropertyName = "CreateChannelRootobject")]

// Nested under SlackCustomEmojis
[JsonSerializable(typeof(SlackCustomEmojis.Rootobject), TypeInfoPropertyName = "CustomEmojisRootobject")]

// Nested under SlackFileInfo
[JsonSerializable(typeof(SlackFileInfo.Rootobject), TypeInfoPropertyName = "FileInfoRootobject")]

// Nested under SlackLogonUserInfo
[JsonSerializable(typeof(SlackLogonUserInfo.Rootobject), TypeInfoPropertyName = "LogonUserInfoRootobject")]

// Nested under SlackMentions
[JsonSerializable(typeof(SlackMentions.Rootobject), TypeInfoPropertyName = "MentionsRootobject")]

// Nested under SlackMessageDelete
[JsonSerializable(typeof(SlackMessageDelete.Rootobject), TypeInfoPropertyName = "MessageDeleteRootobject")]

// Array of SlackCompleteUploadFile
[JsonSerializable(typeof(SlackCompleteUploadFile[]), TypeInfoPropertyName = "SlackCompleteUploadFileArray")]

// Nested under SlackReactions
[JsonSerializable(typeof(SlackReactions.Rootobject), TypeInfoPropertyName = "ReactionsRootobject")]

// Nested under SlackRtmConnect
[JsonSerializable(typeof(SlackRtmConnect.Rootobject), TypeInfoPropertyName = "RtmConnectRootobject")]

// Nested under SlackSearchMessages
[JsonSerializable(typeof(SlackSearchMessages.Rootobject), TypeInfoPropertyName = "SearchMessagesRootobject")]

// Nested under SlackSnoozeInfo
[JsonSerializable(typeof(SlackSnoozeInfo.Rootobject), TypeInfoPropertyName = "SnoozeInfoRootobject")]

// Nested under SlackStars
[JsonSerializable(typeof(SlackStars.Rootobject), TypeInfoPropertyName = "StarsRootobject")]

// Nested under SlackThreadHistory
[JsonSerializable(typeof(SlackThreadHistory.Rootobject), TypeInfoPropertyName = "ThreadHistoryRootobject")]

// Nested under SlackUploadFile
[JsonSerializable(typeof(SlackUploadFile.Rootobject), TypeInfoPropertyName = "UploadFileRootobject")]

// Nested under SlackUser
[JsonSerializable(typeof(SlackUser.Rootobject), TypeInfoPropertyName = "UserRootobject")]

// Nested under SlackUserInfo
[JsonSerializable(typeof(SlackUserInfo.Rootobject), TypeInfoPropertyName = "UserInfoRootobject")]

// Nested under SlackUserPrefs
[JsonSerializable(typeof(SlackUserPrefs.Channel), TypeInfoPropertyName = "UserPrefsChannel")]
[JsonSerializable(typeof(SlackUserPrefs.Rootobject), TypeInfoPropertyName = "UserPrefsRootobject")]

// SlackUserStatusProfile is a standalone (non-nested) class.
[JsonSerializable(typeof(SlackUserStatusProfile))]

// Nested under SlackUserPresence
[JsonSerializable(typeof(SlackUserPresence.Rootobject), TypeInfoPropertyName = "UserPresenceRootobject")]

// Nested under SlackUserProfile
[JsonSerializable(typeof(SlackUserProfile.Rootobject), TypeInfoPropertyName = "UserProfileRootobject")]

// Nested under SlackUsersSnoozeInfo
[JsonSerializable(typeof(SlackUsersSnoozeInfo.Rootobject), TypeInfoPropertyName = "UsersSnoozeInfoRootobject")]

// Standalone model types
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
