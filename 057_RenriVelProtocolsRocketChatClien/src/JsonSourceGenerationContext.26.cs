/*
 * Declares a System.Text.Json source-generated serializer context for the chat client. It covers
 * REST response models, realtime (Rtm) event and method types, and the Markdown node tree used for
 * message bodies. Each JsonSerializable attribute names a root type, and the generator emits
 * serialization metadata for it at build time, so serializing these types through the context
 * needs no runtime reflection. The class is partial and empty because the generator supplies the
 * rest of its body: a static Default instance and one typed property per listed type. The Task
 * alias below makes typeof(Task) in this file refer to the Markdown Task node.
 */
using RenriVel.Accounts;
using RenriVel.Protocols.RocketChat.Client.Markdown;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Task = RenriVel.Protocols.RocketChat.Client.Markdown.Task;

namespace RenriVel.Protocols.RocketChat.Client;

// The converters listed here are attached to the context's options, so any of them whose
// CanConvert matches a type takes part in reading and writing it. The generated code creates each
// converter itself, so each one needs a public parameterless constructor. Two registrations set
// TypeInfoPropertyName to fix the generated property's name: IMarkup[] is exposed as IMarkupArray,
// and the Markdown Timestamp as MarkdownTimestamp. A new type passed directly to this context as a
// root needs its own JsonSerializable attribute. Types reached only through properties of listed
// types get their metadata generated as well.
[JsonSourceGenerationOptions
(
    Converters = [
        typeof(MarkupConverter),
        typeof(MarkdownCoverter),
        typeof(InlineConverter),
        typeof(TimestampJsonConverter),
        typeof(SingleOrArrayMarkupConverter),
        typeof(DictionaryJsonConverter),
    ]
)]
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
