using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RocketChat.Client;

/*
 * Json source generation for native AOT
 * https://devblogs.microsoft.com/dotnet/creating-aot-compatible-libraries/
 *
 * Use the following options to check if the library is ready for native AOT:
 *
 * <IsTrimmable>true</IsTrimmable>
 * <IsAotCompatible>true</IsAotCompatible>
 * <EnableTrimAnalyzer>true</EnableTrimAnalyzer>
 * <EnableSingleFileAnalyzer>true</EnableSingleFileAnalyzer>
 * <EnableAotAnalyzer>true</EnableAotAnalyzer>
 * <TrimmerSingleWarn>false</TrimmerSingleWarn>
 *
 * and compile with native AOT using dotnet publish -r win-x64 -p:PublishAot=true
 */
[JsonSourceGenerationOptions(
    Converters = [
        typeof(Markdown.MarkupConverter),
        typeof(Markdown.MarkdownCoverter),
        typeof(Markdown.InlineConverter),
        typeof(TimestampJsonConverter),
        typeof(Markdown.SingleOrArrayMarkupConverter),
        typeof(DictionaryJsonConverter)
    ])]
[JsonSerializable(typeof(Data))]
[JsonSerializable(typeof(Settings))]
[JsonSerializable(typeof(Profile))]
[JsonSerializable(typeof(Preferences))]
[JsonSerializable(typeof(Featurespreview))]
[JsonSerializable(typeof(Email))]
[JsonSerializable(typeof(Room))]
[JsonSerializable(typeof(UserRef))]
[JsonSerializable(typeof(RoomRef))]
[JsonSerializable(typeof(FileRef))]
[JsonSerializable(typeof(Markdown.UserMention))]
[JsonSerializable(typeof(Markdown.ChannelMention))]
[JsonSerializable(typeof(UserInfo))]
[JsonSerializable(typeof(RocketChatMessageReaction))]
[JsonSerializable(typeof(MessageUrl))]
[JsonSerializable(typeof(MessageAttachment))]
[JsonSerializable(typeof(ChatMessage))]
[JsonSerializable(typeof(RocketChatResponse))]
[JsonSerializable(typeof(RocketChatResponseWithPage))]
[JsonSerializable(typeof(LoginResponse))]
[JsonSerializable(typeof(RoomsResponse))]
[JsonSerializable(typeof(RoomInfoResponse))]
[JsonSerializable(typeof(UserInfoResponse))]
[JsonSerializable(typeof(ChannelHistoryResponse))]
[JsonSerializable(typeof(ChannelMessagesResponse))]
[JsonSerializable(typeof(ThreadRepliesResponse))]
[JsonSerializable(typeof(SubscriptionsResponse))]
[JsonSerializable(typeof(RoomSubscriptionResponse))]
[JsonSerializable(typeof(CustomEmojiListResponse))]
[JsonSerializable(typeof(ChannelsResponse))]
[JsonSerializable(typeof(UploadFileResponse))]
[JsonSerializable(typeof(RoomMembersResponse))]
[JsonSerializable(typeof(UsersPresenceResponse))]
[JsonSerializable(typeof(UsersListResponse))]
[JsonSerializable(typeof(CreateChatResponse))]
[JsonSerializable(typeof(CreateChannelResponse))]
[JsonSerializable(typeof(CreateGroupResponse))]
[JsonSerializable(typeof(ChannelThreadsListResponse))]
[JsonSerializable(typeof(StarredMessagesResponse))]
[JsonSerializable(typeof(MentionsMessagesResponse))]
[JsonSerializable(typeof(SearchMessagesResponse))]
[JsonSerializable(typeof(ListPermissionsResponse))]
[JsonSerializable(typeof(ChatMessageResponse))]
[JsonSerializable(typeof(RoomRolesResponse))]
[JsonSerializable(typeof(RoomsDirectoryResponse))]
[JsonSerializable(typeof(DirectoryUsersResponse))]
[JsonSerializable(typeof(RocketChatInfoResponse))]
[JsonSerializable(typeof(RocketChatEncryptionKeysResponse))]

[JsonSerializable(typeof(Markdown.MarkdownNode))]
[JsonSerializable(typeof(Markdown.IMarkup[]), TypeInfoPropertyName = "IMarkupArray")] // Json creates a name that overlaps without this
[JsonSerializable(typeof(Markdown.Blockquote))]
[JsonSerializable(typeof(Markdown.OrderedList))]
[JsonSerializable(typeof(Markdown.UnorderedList))]
[JsonSerializable(typeof(Markdown.ListItem))]
[JsonSerializable(typeof(Markdown.Tasks))]
[JsonSerializable(typeof(Markdown.Task))]
[JsonSerializable(typeof(Markdown.CodeLine))]
[JsonSerializable(typeof(Markdown.Color))]
[JsonSerializable(typeof(Markdown.BigEmoji))]
[JsonSerializable(typeof(Markdown.Emoji))]
[JsonSerializable(typeof(Markdown.Code))]
[JsonSerializable(typeof(Markdown.InlineCode))]
[JsonSerializable(typeof(Markdown.Heading))]
[JsonSerializable(typeof(Markdown.Quote))]
[JsonSerializable(typeof(Markdown.Bold))]
[JsonSerializable(typeof(Markdown.Italic))]
[JsonSerializable(typeof(Markdown.Strike))]
[JsonSerializable(typeof(Markdown.Plain))]
[JsonSerializable(typeof(Markdown.LineBreak))]
[JsonSerializable(typeof(Markdown.KaTeX))]
[JsonSerializable(typeof(Markdown.InlineKaTeX))]
[JsonSerializable(typeof(Markdown.Paragraph))]
[JsonSerializable(typeof(Markdown.Image))]
[JsonSerializable(typeof(Markdown.Link))]
[JsonSerializable(typeof(UserMentionInfo))]
[JsonSerializable(typeof(ChannelMentionInfo))]
[JsonSerializable(typeof(Markdown.Timestamp), TypeInfoPropertyName = "MarkdownTimestamp")]

// for the DictionaryJsonConverter
[JsonSerializable(typeof(Dictionary<string, string>))]

// Events
[JsonSerializable(typeof(RtmEvent))]
[JsonSerializable(typeof(RtmConnect))]
[JsonSerializable(typeof(RtmPong))]
[JsonSerializable(typeof(RtmLogin))]
[JsonSerializable(typeof(RtmSubscription))]
[JsonSerializable(typeof(TimestampObject))]
[JsonSerializable(typeof(RtmCollectionEvent))]
[JsonSerializable(typeof(RtmMethod))]
[JsonSerializable(typeof(RtmResultEvent))]
[JsonSerializable(typeof(RoomSubscription))]

[JsonSerializable(typeof(MessageReactionRequest))]

[JsonSerializable(typeof(CustomEmoji))]
[JsonSerializable(typeof(CustomEmojiListResponse.EmojiLists))]

[JsonSerializable(typeof(RoomRemovedEvent))]

[JsonSerializable(typeof(UserPresence))]

[JsonSerializable(typeof(RoomRole))]

[JsonSerializable(typeof(MessageContent))]

[JsonSerializable(typeof(MessagesResponse))]

[JsonSerializable(typeof(SettingResponse))]

[JsonSerializable(typeof(SettingsPublicResponse))]

[JsonSerializable(typeof(RoomsMediaUploadResponse))]
[JsonSerializable(typeof(UploadedFileInfo))]
internal partial class JsonSourceGenerationContext : JsonSerializerContext
{
}
