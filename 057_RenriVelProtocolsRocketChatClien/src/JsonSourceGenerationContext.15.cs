/*
 * Supplies compile-time System.Text.Json metadata for the Rocket.Chat client's data shapes: REST
 * responses, realtime RTM messages and events, and the markdown node tree carried inside chat
 * messages. The source generator fills in this partial context. Serializing through its generated
 * type info uses metadata produced at build time, not reflection at runtime. The options on the
 * class apply to every type listed, so the custom converters also govern nested members of those
 * types. A type reachable only through a listed type still gets metadata. Listing it directly also
 * gives it its own property on the context.
 */
using RenriVel.Protocols.RocketChat.Client.Markdown;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RocketChat.Client;
#pragma warning disable CA1812
#pragma warning disable CA1515

// The converters named here become part of the context's options and are tried for every type in
// the list below. System.Text.Json uses the first converter in this list whose CanConvert accepts
// the type, so reordering matters if two of them could claim the same type. Below, two entries set
// TypeInfoPropertyName. The generated property for the markup array is IMarkupArray, and the one
// for Timestamp is MarkdownTimestamp, not Timestamp. Code that looks these up on the context must
// use those names. Dictionary<string,string> is registered here and DictionaryJsonConverter is
// also an option, so any converter it accepts controls how that dictionary serializes.
[JsonSourceGenerationOptions(
    Converters = [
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
[JsonSerializable(typeof(Timestamp), TypeInfoPropertyName = "MarkdownTimestamp")]
[JsonSerializable(typeof(Dictionary<string,string>))]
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
partial class JsonSourceGenerationContext : JsonSerializerContext
{
}
#pragma warning restore CA1812
#pragma warning restore CA1515
