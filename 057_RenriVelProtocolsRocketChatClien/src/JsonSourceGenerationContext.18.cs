namespace RenriVel.Protocols.RocketChat.Client {
    using RenriVel.Protocols.RocketChat.Client.Markdown;
    using System;
    using System.Buffers;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    /// <summary>
    /// Source-generated JsonSerializerContext for AOT.
    /// </summary>
    [JsonSourceGenerationOptions(Converters = new Type[] {
        typeof(MarkupConverter),
        typeof(MarkdownCoverter),
        typeof(InlineConverter),
        typeof(TimestampJsonConverter),
        typeof(SingleOrArrayMarkupConverter),
        typeof(DictionaryJsonConverter)
    })]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Data))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Settings))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Profile))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Preferences))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Featurespreview))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Email))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Room))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.UserRef))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RoomRef))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.FileRef))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.UserMention))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.ChannelMention))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.UserInfo))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatMessageReaction))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.MessageUrl))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.MessageAttachment))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponseWithPage))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.LoginResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RoomsResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RoomInfoResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.UserInfoResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.ChannelHistoryResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.ChannelMessagesResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.ThreadRepliesResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.SubscriptionsResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RoomSubscriptionResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.CustomEmojiListResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.ChannelsResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.UploadFileResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RoomMembersResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.UsersPresenceResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.UsersListResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.CreateChatResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.CreateChannelResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.CreateGroupResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.ChannelThreadsListResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.StarredMessagesResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.MentionsMessagesResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.SearchMessagesResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.ListPermissionsResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessageResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RoomRolesResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RoomsDirectoryResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.DirectoryUsersResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatInfoResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatEncryptionKeysResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(MarkdownNode))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(IMarkup[]), TypeInfoPropertyName = "IMarkupArray")]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Blockquote))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.OrderedList))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.UnorderedList))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Tasks))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Task))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.CodeLine))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Color))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.BigEmoji))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Emoji))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Code))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.InlineCode))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Heading))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Quote))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Bold))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Italic))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Strike))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Plain))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.LineBreak))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.KaTeX))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.InlineKaTeX))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Paragraph))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Image))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Link))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(UserMentionInfo))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(ChannelMentionInfo))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Timestamp), TypeInfoPropertyName = "MarkdownTimestamp")]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::System.Collections.Generic.Dictionary<string, string>))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RtmEvent))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RtmConnect))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RtmPong))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RtmLogin))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RtmSubscription))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.TimestampObject))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RtmCollectionEvent))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RtmMethod))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RtmResultEvent))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RoomSubscription))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.MessageReactionRequest))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.CustomEmoji))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.CustomEmojiListResponse.EmojiLists))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RoomRemovedEvent))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.UserPresence))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RoomRole))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.MessageContent))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.MessagesResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.SettingResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.SettingsPublicResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.RoomsMediaUploadResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::RenriVel.Protocols.RocketChat.Client.UploadedFileInfo))]
    internal partial class JsonSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver {
    }
}
