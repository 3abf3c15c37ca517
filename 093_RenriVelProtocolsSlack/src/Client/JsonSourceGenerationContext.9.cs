/*
 * Declares compile-time System.Text.Json metadata for the Slack client's API response models,
 * real-time event types and outgoing message payloads, so they can be serialized and deserialized
 * without runtime reflection. The source generator reads the attributes on the partial class and
 * emits the rest of the class. For each listed type it adds a JsonTypeInfo property, which callers
 * pass to JsonSerializer. One custom converter is registered in the options and applies to every
 * type handled through this context.
 */
using System.Text.Json.Serialization;
namespace RenriVel.Protocols.Slack.Client {
    // The class must stay partial so the generator can add its half. A type missing from this list
    // gets no metadata property here, so adding a new model or event means adding its own
    // JsonSerializable line. Many response models are nested classes that share the simple name
    // Rootobject. Each one therefore gets an explicit TypeInfoPropertyName, such as
    // ChannelRootobject or UserRootobject, so the generated property names stay distinct. Without
    // them the generator cannot emit two properties with the same name. The array of
    // SlackCompleteUploadFile is registered separately because array types need their own metadata
    // apart from their element type. TimestampJsonConverter is registered in the options, so every
    // Slack timestamp field in these types goes through it.
    [JsonSourceGenerationOptions(Converters = new []{typeof(Client.TimestampJsonConverter)})]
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
    [JsonSerializable(typeof(Client.SlackThreadHistory.Rootobject), TypeInfoPropertyName = "ThreadHistoryRootobject")]
    [JsonSerializable(typeof(SlackUploadFile.Rootobject), TypeInfoPropertyName = "UploadFileRootobject")]
    [JsonSerializable(typeof(Client.SlackUser.Rootobject), TypeInfoPropertyName = "UserRootobject")]
    [JsonSerializable(typeof(SlackUserInfo.Rootobject), TypeInfoPropertyName = "UserInfoRootobject")]
    [JsonSerializable(typeof(Client.SlackUserPrefs.Channel), TypeInfoPropertyName = "UserPrefsChannel")]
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
