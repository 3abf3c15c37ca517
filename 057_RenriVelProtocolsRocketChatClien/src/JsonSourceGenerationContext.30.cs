/*
 * Declares a System.Text.Json source-generated serializer context. It lets the client's REST
 * response models, chat message and attachment types, markdown node types and realtime event
 * payloads be serialized and deserialized from compile-time metadata instead of runtime
 * reflection. Each JsonSerializable attribute makes the generator emit a JsonTypeInfo property on
 * this partial class, reachable through the generated Default instance. Types reached through
 * those properties get metadata too. The class body stays empty because the generator writes the
 * other half of the declaration. Two entries set TypeInfoPropertyName, naming their properties
 * MarkdownTimestamp and IMarkupArray.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using RenriVel.Protocols.RocketChat.Client.Markdown;

namespace RenriVel.Protocols.RocketChat.Client;


[JsonSourceGenerationOptions(Converters = [
	typeof(MarkupConverter),
	typeof(MarkdownCoverter),
	typeof(InlineConverter),
	typeof(TimestampJsonConverter),
	typeof(SingleOrArrayMarkupConverter),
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
[JsonSerializable(typeof(MarkdownNode))]
[JsonSerializable(typeof(IMarkup[]), TypeInfoPropertyName = "IMarkupArray")]
[JsonSerializable(typeof(Blockquote))]
[JsonSerializable(typeof(OrderedList))]
[JsonSerializable(typeof(UnorderedList))]
[JsonSerializable(typeof(ListItem))]
[JsonSerializable(typeof(Tasks))]
[JsonSerializable(typeof(Task))]
[JsonSerializable(typeof(CodeLine))]
[JsonSerializable(typeof(Color))]
[JsonSerializable(typeof(BigEmoji))]
[JsonSerializable(typeof(Emoji))]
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
[JsonSerializable(typeof(Markdown.Timestamp), TypeInfoPropertyName = "MarkdownTimestamp")]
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
