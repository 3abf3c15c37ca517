/*
 * Builds a compile-time System.Text.Json serializer context for the Rocket.Chat client. It covers
 * the shared data models, the REST response wrappers, the markdown node tree and the real-time
 * messaging (RTM) frames. The partial class has no body of its own. The source generator fills it
 * in from the attribute list on the declaration and emits serialization metadata for each listed
 * type, so those types can be read and written without runtime reflection. Callers pass this
 * context, or a type-info property from its Default instance, to JsonSerializer calls. Any type
 * not listed here has no metadata in this context and cannot be handled through it.
 */
using RenriVel.Protocols.RocketChat.Client.MessageTypes;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RocketChat.Client;

#pragma warning disable CA1812 // Instantiated via json context explicitly.
// The converters named in these options are put into the context's JsonSerializerOptions, so they
// apply to every type in the list, including properties nested inside response wrappers. When more
// than one converter can handle a type, the serializer picks the first one in this list whose
// CanConvert accepts it, so reordering the list can change which converter runs. Nested types such
// as CustomEmojiListResponse.EmojiLists and generic types such as Dictionary<string, string> each
// need their own entry. Where a TypeInfoPropertyName is given, it fixes the name of the generated
// property, so code reaches Markdown.Timestamp through Default.MarkdownTimestamp and the markup
// array through Default.IMarkupArray. Renaming either one breaks those call sites.
[JsonSourceGenerationOptions(Converters = [
	typeof(Markdown.MarkupConverter),
	typeof(Markdown.MarkdownCoverter),
    typeof(Markdown.InlineConverter),
    typeof(TimestampJsonConverter),
    typeof(Markdown.SingleOrArrayMarkupConverter),
	typeof(DictionaryJsonConverter)])]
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
// API response types - requests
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
// Internal markdown structures
[JsonSerializable(typeof(Markdown.MarkdownNode))]
[JsonSerializable(typeof(Markdown.IMarkup[]), TypeInfoPropertyName = "IMarkupArray")]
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
[JsonSerializable(typeof(Dictionary<string, string>))]
// RTM types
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
internal partial class JsonSourceGenerationContext : JsonSerializerContext {
}
#pragma warning restore CA1812
