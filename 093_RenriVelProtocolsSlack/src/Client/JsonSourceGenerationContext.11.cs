namespace RenriVel.Protocols.Slack.Client
{
    using RenriVel.Accounts.IM;
    using System;
    using System.Reflection;
    using System.Text.Json.Serialization;
    
    [JsonSourceGenerationOptions(Converters=new[] { typeof(TimestampJsonConverter), })]
    // SlackResponse
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.EmptyResponse))]
    // SlackBotInfo
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackBotInfo.Icons), TypeInfoPropertyName="BotInfoIcons")]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackBotInfo.Rootobject), TypeInfoPropertyName="BotInfoRootobject")]
    // SlackChannel
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackChannel.Rootobject), TypeInfoPropertyName="ChannelRootobject")]
    // SlackChannelInfo
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackChannelInfo.Rootobject), TypeInfoPropertyName="ChannelInfoRootobject")]
    // SlackCommunicationHistory
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Rootobject), TypeInfoPropertyName="CommunicationHistoryRootobject")]
    // SlackConversationMembers
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackConversationMembers.Rootobject), TypeInfoPropertyName="ConversationMembersRootobject")]
    // SlackCreateChannel
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackCreateChannel.Rootobject), TypeInfoPropertyName="CreateChannelRootobject")]
    // SlackCustomEmojis
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackCustomEmojis.Rootobject), TypeInfoPropertyName="CustomEmojisRootobject")]
    // SlackFileInfo
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackFileInfo.Rootobject), TypeInfoPropertyName="FileInfoRootobject")]
    // SlackLogonUserInfo
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackLogonUserInfo.Rootobject), TypeInfoPropertyName="LogonUserInfoRootobject")]
    // SlackMentions
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackMentions.Rootobject), TypeInfoPropertyName="MentionsRootobject")]
    // SlackMessageDelete
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackMessageDelete.Rootobject), TypeInfoPropertyName="MessageDeleteRootobject")]
    // SlackMultipartFileUpload
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackCompleteUploadFile[]), TypeInfoPropertyName="SlackCompleteUploadFileArray")]
    // SlackReactions
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackReactions.Rootobject), TypeInfoPropertyName="ReactionsRootobject")]
    // SlackRtmConnect
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackRtmConnect.Rootobject), TypeInfoPropertyName="RtmConnectRootobject")]
    // SlackSearchMessages
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackSearchMessages.Rootobject), TypeInfoPropertyName="SearchMessagesRootobject")]
    // SlackSnoozeInfo
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackSnoozeInfo.Rootobject), TypeInfoPropertyName="SnoozeInfoRootobject")]
    // SlackStars
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackStars.Rootobject), TypeInfoPropertyName="StarsRootobject")]
    // SlackThreadHistory
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackThreadHistory.Rootobject), TypeInfoPropertyName="ThreadHistoryRootobject")]
    // SlackUploadFile
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackUploadFile.Rootobject), TypeInfoPropertyName="UploadFileRootobject")]
    // SlackUser
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackUser.Rootobject), TypeInfoPropertyName="UserRootobject")]
    // SlackUserInfo
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackUserInfo.Rootobject), TypeInfoPropertyName="UserInfoRootobject")]
    // SlackUserPrefs
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel), TypeInfoPropertyName="UserPrefsChannel")]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackUserPrefs.Rootobject), TypeInfoPropertyName="UserPrefsRootobject")]
    // SlackUserPresence
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackUserStatusProfile))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackUserPresence.Rootobject), TypeInfoPropertyName="UserPresenceRootobject")]
    // SlackUserProfile
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackUserProfile.Rootobject), TypeInfoPropertyName="UserProfileRootobject")]
    // SlackUsersSnoozeInfo
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackUsersSnoozeInfo.Rootobject), TypeInfoPropertyName="UsersSnoozeInfoRootobject")]
    // SlackEvents
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.ChannelArchivedEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.ChannelUnarchivedEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.ChannelCreatedEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.ChannelDeletedEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.ChannelRenamedEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.ChannelJoinedEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.ChannelLeftEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.ChannelMemberEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.ChannelUpdatedEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.ReconnectEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.PresenceSubscription))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.ReactionChange))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackChannelMarkedEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackDndEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackMessageEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackPrefChangeEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackStarAddedEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackStarRemovedEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackTypingEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackUserChangeEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.ThreadSubscriptionEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.UpdateThreadEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.UpdateGlobalThreadStateEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.TeamJoinEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.FileEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.FileSharedEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.FileCreatedEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.FilePublicEvent))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.UserPresenceChange))]
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.UserStatusChange))]
    // SlackMessageSend
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.SlackMessageSend))]
    // SlackSync
    [JsonSerializable(typeof(RenriVel.Protocols.Slack.Client.ClientCountsResponse))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.15.3008")]
    internal partial class JsonSourceGenerationContext : System.Text.Json.Serialization.JsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] AttachmentPropInit(System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[25];
            var info0 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).from_url,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).from_url = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "from_url",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("from_url", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            var info1 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).service_icon,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).service_icon = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "service_icon",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("service_icon", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            var info2 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).id,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).id = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "id",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("id", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(int), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[2] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info2);
            var info3 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).color,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).color = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "color",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("color", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[3] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info3);
            var info4 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).original_url,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).original_url = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "original_url",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("original_url", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[4] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
            var info5 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).is_msg_unfurl,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).is_msg_unfurl = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "is_msg_unfurl",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("is_msg_unfurl", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[5] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info5);
            var info6 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).is_app_unfurl,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).is_app_unfurl = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "is_app_unfurl",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("is_app_unfurl", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[6] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info6);
            var info7 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Block[]>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).blocks,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).blocks = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "blocks",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("blocks", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Block[]), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[7] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Block[]>(options, info7);
            var info8 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).fallback,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).fallback = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "fallback",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("fallback", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[8] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info8);
            var info9 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).pretext,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).pretext = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "pretext",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("pretext", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[9] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info9);
            var info10 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).text,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).text = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "text",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("text", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[10] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info10);
            var info11 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).title,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).title = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "title",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("title", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[11] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info11);
            var info12 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).title_link,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).title_link = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "title_link",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("title_link", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[12] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info12);
            var info13 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).service_name,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).service_name = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "service_name",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("service_name", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[13] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info13);
            var info14 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).footer,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).footer = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "footer",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("footer", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[14] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info14);
            var info15 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).footer_icon,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).footer_icon = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "footer_icon",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("footer_icon", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[15] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info15);
            var info16 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<RenriVel.Accounts.IM.Timestamp>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).ts,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).ts = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "ts",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("ts", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(RenriVel.Accounts.IM.Timestamp), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[16] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<RenriVel.Accounts.IM.Timestamp>(options, info16);
            var info17 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).author_name,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).author_name = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "author_name",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("author_name", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[17] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info17);
            var info18 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).author_link,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).author_link = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "author_link",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("author_link", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[18] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info18);
            var info19 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).author_icon,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).author_icon = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "author_icon",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("author_icon", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[19] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info19);
            var info20 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).image_url,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).image_url = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "image_url",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("image_url", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(string), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[20] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info20);
            var info21 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).image_width,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).image_width = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "image_width",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("image_width", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(int), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[21] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info21);
            var info22 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).image_height,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).image_height = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "image_height",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("image_height", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(int), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[22] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info22);
            var info23 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).image_bytes,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).image_bytes = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "image_bytes",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("image_bytes", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(int), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[23] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info23);
            var info24 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.File[]>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment),
                    Converter = null,
                    Getter = static (obj) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).files,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment)obj).files = value!,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "files",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.Attachment).GetProperty("files", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.File[]), System.Array.Empty<System.Type>(), modifiers: null),
                };
            properties[24] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.Slack.Client.SlackCommunicationHistory.File[]>(options, info24);
            return properties;
        }
    }
}
