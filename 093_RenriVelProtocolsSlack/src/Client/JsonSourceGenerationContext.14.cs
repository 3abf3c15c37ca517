/*
 * Declares a System.Text.Json serializer context that lists every Slack API response model,
 * real-time event type and outgoing message payload this client serializes, so their JSON metadata
 * is produced at compile time instead of through reflection. The class body is empty and partial
 * because the source generator supplies the rest, including a static Default instance with one
 * typed metadata property per listed type. Code that reads or writes one of these types goes
 * through those generated properties. A type missing from the list below has no metadata in this
 * context.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Slack.Client
{
    // The converter named in the options applies to every type in this context.
    // TypeInfoPropertyName is needed because the generator names each metadata property after the
    // type's simple name, and many nested types share names such as Rootobject. Without it,
    // SlackChannel.Rootobject and SlackUser.Rootobject would clash, so each gets a distinct name
    // such as ChannelRootobject. Types with unique names, such as the event classes and
    // EmptyResponse, keep their own. The array of SlackCompleteUploadFile is registered as an
    // array so that shape has its own metadata. To add a model, add an attribute here, with a
    // distinct property name if its simple name repeats.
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
}
