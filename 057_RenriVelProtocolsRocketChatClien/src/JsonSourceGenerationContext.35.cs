/*
 * Declares the System.Text.Json source-generation context for the Rocket.Chat client. At build
 * time, the generator fills in this empty partial class with serialization metadata for every type
 * listed in its attributes. Those types fall into four groups: message and room models, REST
 * response wrappers, the markdown node tree, and realtime (Rtm) event and method payloads. Code
 * that serializes with this context instead of reflection only works for types that have metadata
 * here. A newly serialized model therefore needs its own attribute line, unless it is reachable
 * through a property of a type already listed.
 */
using System.Text.Json.Serialization;

using RenriVel.Protocols.RocketChat.Client;
using RenriVel.Protocols.RocketChat.Client.Markdown;

namespace RenriVel.Protocols.RocketChat.Client;

// The attribute order carries no meaning, and the blank lines between groups only aid reading. The
// generator also emits metadata for property types reachable from each listed type, so a nested
// model can work without its own line. The single JsonSourceGenerationOptions attribute sits
// partway down the list, but its six converters apply to the whole context, including the REST
// models above it. Where a name is given explicitly, that name sets the generated property:
// IMarkup[] becomes IMarkupArray and the markdown Timestamp becomes MarkdownTimestamp. Task and
// Emoji are qualified with Markdown so that these names bind to the markdown node types.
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
[JsonSerializable(typeof(UserMention))]
[JsonSerializable(typeof(ChannelMention))]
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

[JsonSourceGenerationOptions(Converters =
[
	typeof(MarkupConverter),
	typeof(MarkdownCoverter),
	typeof(InlineConverter),
	typeof(TimestampJsonConverter),
	typeof(SingleOrArrayMarkupConverter),
	typeof(DictionaryJsonConverter)
])]
[JsonSerializable(typeof(MarkdownNode))]
[JsonSerializable(typeof(IMarkup[]), TypeInfoPropertyName = "IMarkupArray")]
[JsonSerializable(typeof(Blockquote))]
[JsonSerializable(typeof(OrderedList))]
[JsonSerializable(typeof(UnorderedList))]
[JsonSerializable(typeof(ListItem))]
[JsonSerializable(typeof(Tasks))]
[JsonSerializable(typeof(Markdown.Task))]
[JsonSerializable(typeof(CodeLine))]
[JsonSerializable(typeof(Color))]
[JsonSerializable(typeof(BigEmoji))]
[JsonSerializable(typeof(Markdown.Emoji))]
[JsonSerializable(typeof(Code))]
[JsonSerializable(typeof(InlineCode))]
[JsonSerializable(typeof(Heading))]
[JsonSerializable(typeof(Quote))]
[JsonSerializable(typeof(Bold))]
[JsonSerializable(typeof(Italic))]
[JsonSerializable(typeof(Strike))]
[JsonSerializable(typeof(Plain))]
[JsonSerializable(typeof(LineBreak))]
[JsonSerializable(typeof(KaTeX))]
[JsonSerializable(typeof(InlineKaTeX))]
[JsonSerializable(typeof(Paragraph))]
[JsonSerializable(typeof(Image))]
[JsonSerializable(typeof(Link))]
[JsonSerializable(typeof(UserMentionInfo))]
[JsonSerializable(typeof(ChannelMentionInfo))]
[JsonSerializable(typeof(Timestamp), TypeInfoPropertyName = "MarkdownTimestamp")]

[JsonSerializable(typeof(Dictionary<string, string>))]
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
