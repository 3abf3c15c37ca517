/*
 * Declares a compile-time System.Text.Json serializer context that generates serialization
 * metadata for the Slack client's REST response models and websocket event types. The generator
 * builds a JsonTypeInfo property on this partial class for each listed type, so serialization
 * through the context works only with types named here. Every type in the context shares one
 * options set, and that set registers TimestampJsonConverter.
 */
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts.IM;

namespace RenriVel.Protocols.Slack.Client
{
    [JsonSourceGenerationOptions(Converters = new[] { typeof(TimestampJsonConverter) })]
    [JsonSerializable(typeof(EmptyResponse))]
    [JsonSerializable(typeof(SlackBotInfo.Icons),
        TypeInfoPropertyName = "BotInfoIcons")]
    [JsonSerializable(typeof(SlackBotInfo.Rootobject),
        TypeInfoPropertyName = "BotInfoRootobject")]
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
    // Websocket events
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
    internal partial class JsonSourceGenerationContext : JsonSerializerContext;
}
