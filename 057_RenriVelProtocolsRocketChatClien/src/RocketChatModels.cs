/*
 * Plain data classes with no logic that System.Text.Json maps to and from the REST API's JSON,
 * each property bound to its key through JsonPropertyName. Entities such as Room,
 * RoomSubscription, ChatMessage and UserInfo are nested inside the answer classes, and one entity
 * type is reused by several endpoints. Every answer class derives from RocketChatResponse, so
 * Success and Error can be checked before the payload, and paged lists add count, offset and total
 * through RocketChatResponseWithPage. Array payloads start as empty arrays, so an absent key
 * leaves an empty list, while optional objects and strings stay null.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Protocols.RocketChat.Client.Markdown;
using Timestamp = RenriVel.Accounts.IM.Timestamp;

namespace RenriVel.Protocols.RocketChat.Client;

// The data of Rocket.Chat's REST API (api/v1) that the client reads and sends, under the API's own field names.
// Times come through TimestampJsonConverter (a number, a date string or {"$date": ...}).

#region Common

/// <summary>
/// Every REST answer: success, or the error and its type.
/// </summary>
public class RocketChatResponse
{
    /// <summary>
    /// The deserializer only sets keys it finds, so an answer without "success" leaves this false,
    /// the same value a failed call carries.
    /// </summary>
    [JsonPropertyName("success")]
    public bool Success { get; set; }

    [JsonPropertyName("status")]
    public string? Status { get; set; }

    [JsonPropertyName("error")]
    public string? Error { get; set; }

    [JsonPropertyName("errorType")]
    public string? ErrorType { get; set; }

    /// <summary>
    /// The raw answer, kept for fields the model lacks.
    /// </summary>
    [JsonIgnore]
    public string? Json { get; set; }
}

/// <summary>
/// An answer that is one page of a longer list.
/// </summary>
public class RocketChatResponseWithPage : RocketChatResponse
{
    /// <summary>
    /// The next page starts at Offset plus Count, and the list is complete when that reaches Total;
    /// for example offset 100, count 20 and total 120 is the last page.
    /// </summary>
    [JsonPropertyName("count")]
    public int Count { get; set; }

    [JsonPropertyName("offset")]
    public int Offset { get; set; }

    [JsonPropertyName("total")]
    public int Total { get; set; }
}

/// <summary>
/// {"$date": milliseconds}, the form Meteor gives times in.
/// </summary>
public class TimestampObject
{
    /// <summary>
    /// A long, because a count of milliseconds passes int's 2,147,483,647 after about 25 days of
    /// elapsed time, and current timestamps are far beyond that.
    /// </summary>
    [JsonPropertyName("$date")]
    public long Seconds { get; set; }
}

/// <summary>
/// A user as embedded in other objects, such as a room's owner, a message's sender or a
/// subscription's user, with only id, username and display name.
/// </summary>
public class UserRef
{
    [JsonPropertyName("_id")]
    public string? Id { get; set; }

    [JsonPropertyName("username")]
    public string? UserName { get; set; }

    [JsonPropertyName("name")]
    public string? Name { get; set; }
}

/// <summary>
/// A short room reference whose Type holds the same letter codes as Room.Type.
/// </summary>
public class RoomRef
{
    [JsonPropertyName("_id")]
    public string? Id { get; set; }

    [JsonPropertyName("name")]
    public string? Name { get; set; }

    [JsonPropertyName("t")]
    public string? Type { get; set; }
}

#endregion

#region Rooms and subscriptions

/// <summary>
/// A room: a public channel ("c"), a private group ("p"), a direct chat ("d") or a livechat ("l").
/// </summary>
public class Room
{
    /// <summary>
    /// Non-nullable with an empty default, so an answer without "_id" yields an empty string, not
    /// null; the same holds for the other Id and RoomId fields initialised to "".
    /// </summary>
    [JsonPropertyName("_id")]
    public string Id { get; set; } = "";

    [JsonPropertyName("t")]
    public string? Type { get; set; }

    [JsonPropertyName("name")]
    public string? Name { get; set; }

    [JsonPropertyName("fname")]
    public string? FullName { get; set; }

    [JsonPropertyName("topic")]
    public string? Topic { get; set; }

    [JsonPropertyName("announcement")]
    public string? Announcement { get; set; }

    [JsonPropertyName("description")]
    public string? Description { get; set; }

    [JsonPropertyName("u")]
    public UserRef? Owner { get; set; }

    /// <summary>
    /// Nullable, unlike the arrays of the answer classes, so a missing member list reads as null
    /// and has to be checked before enumerating.
    /// </summary>
    [JsonPropertyName("usernames")]
    public string[]? UserNames { get; set; }

    [JsonPropertyName("uids")]
    public string[]? UserIds { get; set; }

    /// <summary>
    /// Plain ints that stay 0 when the key is absent, so zero cannot tell an empty count from an
    /// unreported one.
    /// </summary>
    [JsonPropertyName("usersCount")]
    public int UsersCount { get; set; }

    [JsonPropertyName("msgs")]
    public int MessagesCount { get; set; }

    /// <summary>
    /// Declared without ?, unlike ChatMessage's optional times, so there is no marker for an absent
    /// key; the property keeps whatever the Timestamp type defaults to.
    /// </summary>
    [JsonPropertyName("ts")]
    public Timestamp Created { get; set; }

    [JsonPropertyName("_updatedAt")]
    public Timestamp Updated { get; set; }

    [JsonPropertyName("lm")]
    public Timestamp LastMessageTime { get; set; }

    /// <summary>
    /// The same ChatMessage model the message answers use, nested here; null when the answer omits
    /// it.
    /// </summary>
    [JsonPropertyName("lastMessage")]
    public ChatMessage? LastMessage { get; set; }

    /// <summary>
    /// Plain bools, so a flag the server leaves out reads as false.
    /// </summary>
    [JsonPropertyName("ro")]
    public bool ReadOnly { get; set; }

    [JsonPropertyName("archived")]
    public bool Archived { get; set; }

    [JsonPropertyName("encrypted")]
    public bool Encrypted { get; set; }

    [JsonPropertyName("e2eKeyId")]
    public string? E2EKeyId { get; set; }

    [JsonPropertyName("teamMain")]
    public bool TeamMain { get; set; }

    [JsonPropertyName("teamId")]
    public string? TeamId { get; set; }

    /// <summary>
    /// Null when the answer carries no "prid", as for a room with no parent room.
    /// </summary>
    [JsonPropertyName("prid")]
    public string? ParentRoomId { get; set; }

    /// <summary>
    /// An ETag changes whenever the avatar does, so comparing it with a stored value tells whether
    /// a cached avatar image is stale.
    /// </summary>
    [JsonPropertyName("avatarETag")]
    public string? AvatarETag { get; set; }
}

/// <summary>
/// The user's own state in a room: unread counts, last seen, muting, favourite.
/// </summary>
public class RoomSubscription
{
    /// <summary>
    /// The subscription's own id, distinct from RoomId; RoomId is the value that matches Room.Id
    /// and ChatMessage.RoomId.
    /// </summary>
    [JsonPropertyName("_id")]
    public string Id { get; set; } = "";

    [JsonPropertyName("rid")]
    public string RoomId { get; set; } = "";

    [JsonPropertyName("t")]
    public string? Type { get; set; }

    [JsonPropertyName("name")]
    public string? Name { get; set; }

    [JsonPropertyName("fname")]
    public string? FullName { get; set; }

    [JsonPropertyName("u")]
    public UserRef? User { get; set; }

    [JsonPropertyName("open")]
    public bool Open { get; set; }

    [JsonPropertyName("alert")]
    public bool Alert { get; set; }

    [JsonPropertyName("unread")]
    public int Unread { get; set; }

    [JsonPropertyName("userMentions")]
    public int UserMentions { get; set; }

    [JsonPropertyName("groupMentions")]
    public int GroupMentions { get; set; }

    [JsonPropertyName("tunread")]
    public string[]? ThreadsUnread { get; set; }

    [JsonPropertyName("ls")]
    public Timestamp LastSeen { get; set; }

    [JsonPropertyName("ts")]
    public Timestamp Created { get; set; }

    [JsonPropertyName("_updatedAt")]
    public Timestamp Updated { get; set; }

    [JsonPropertyName("f")]
    public bool Favorite { get; set; }

    [JsonPropertyName("disableNotifications")]
    public bool DisableNotifications { get; set; }

    [JsonPropertyName("archived")]
    public bool Archived { get; set; }

    [JsonPropertyName("roles")]
    public string[]? Roles { get; set; }

    [JsonPropertyName("E2EKey")]
    public string? E2EKey { get; set; }
}

/// <summary>
/// A room removed from the user's list (rooms-changed / subscriptions-changed with "removed").
/// </summary>
public class RoomRemovedEvent
{
    /// <summary>
    /// A removal carries only ids, so Id and, when sent, the nullable RoomId are all a handler has
    /// to find the entry to drop.
    /// </summary>
    [JsonPropertyName("_id")]
    public string Id { get; set; } = "";

    [JsonPropertyName("rid")]
    public string? RoomId { get; set; }
}

/// <summary>
/// One member's roles in one room; Roles starts empty so enumerating it meets no null when the key
/// is absent.
/// </summary>
public class RoomRole
{
    [JsonPropertyName("_id")]
    public string? Id { get; set; }

    [JsonPropertyName("rid")]
    public string? RoomId { get; set; }

    [JsonPropertyName("u")]
    public UserRef? User { get; set; }

    [JsonPropertyName("roles")]
    public string[] Roles { get; set; } = [];
}

/// <summary>
/// Pairs a permission id with the role names granted it, to be compared with the role arrays of
/// UserInfo, RoomSubscription or RoomRole.
/// </summary>
public class Permission
{
    [JsonPropertyName("_id")]
    public string Id { get; set; } = "";

    [JsonPropertyName("roles")]
    public string[] Roles { get; set; } = [];
}

#endregion

#region Messages

/// <summary>
/// A chat message: text ("msg") and its parsed form ("md"), sender, thread, attachments, reactions.
/// </summary>
public class ChatMessage
{
    [JsonPropertyName("_id")]
    public string Id { get; set; } = "";

    /// <summary>
    /// A system message's type ("uj" user joined, "rm" removed, ...); null for a user's message.
    /// </summary>
    [JsonPropertyName("t")]
    public string? MessageType { get; set; }

    [JsonPropertyName("rid")]
    public string RoomId { get; set; } = "";

    [JsonPropertyName("ts")]
    public Timestamp CreatedAt { get; set; }

    [JsonPropertyName("msg")]
    public string? MessageText { get; set; }

    [JsonPropertyName("u")]
    public UserRef? Sender { get; set; }

    /// <summary>
    /// Nullable flags here keep an absent key (null) apart from an explicit false, unlike Room's
    /// plain bools.
    /// </summary>
    [JsonPropertyName("groupable")]
    public bool? Groupable { get; set; }

    [JsonPropertyName("_updatedAt")]
    public Timestamp? UpdatedAt { get; set; }

    [JsonPropertyName("editedAt")]
    public Timestamp? EditedAt { get; set; }

    /// <summary>
    /// Internal, so it is hidden outside this assembly; [JsonInclude] makes System.Text.Json read
    /// and write it anyway, since it skips non-public properties otherwise.
    /// </summary>
    [JsonPropertyName("md")]
    [JsonInclude]
    internal MarkdownNode[]? Markdown { get; set; }

    [JsonPropertyName("mentions")]
    public UserMentionInfo[]? UserMentions { get; set; }

    [JsonPropertyName("channels")]
    public ChannelMentionInfo[]? ChannelMentions { get; set; }

    [JsonPropertyName("files")]
    public FileRef[]? Files { get; set; }

    /// <summary>
    /// Keyed by emoji, each value listing who reacted with it; a key whose UserNames holds three
    /// names stands for a count of 3.
    /// </summary>
    [JsonPropertyName("reactions")]
    public Dictionary<string, RocketChatMessageReaction>? Reactions { get; set; }

    [JsonPropertyName("attachments")]
    public MessageAttachment[]? Attachments { get; set; }

    [JsonPropertyName("urls")]
    public MessageUrl[]? Urls { get; set; }

    [JsonPropertyName("role")]
    public string? Role { get; set; }

    /// <summary>
    /// Each entry wraps one user id as an object with "_id"; whether a given user starred the
    /// message is found by matching their id against these entries.
    /// </summary>
    [JsonPropertyName("starred")]
    public List<UserId>? StarredUsers { get; set; }

    [JsonPropertyName("pinned")]
    public bool? Pinned { get; set; }

    [JsonPropertyName("pinnedAt")]
    public Timestamp? PinnedAt { get; set; }

    [JsonPropertyName("pinnedBy")]
    public UserRef? PinnedBy { get; set; }

    /// <summary>
    /// The encrypted text of an end-to-end encrypted message.
    /// </summary>
    [JsonPropertyName("content")]
    public MessageContent? Content { get; set; }

    /// <summary>
    /// RepliesCount, LastReplyTime and ReplyUsers describe the thread this message starts, while
    /// ThreadId on a reply names the message that started its thread.
    /// </summary>
    [JsonPropertyName("tcount")]
    public int? RepliesCount { get; set; }

    [JsonPropertyName("tlm")]
    public Timestamp? LastReplyTime { get; set; }

    [JsonPropertyName("tmid")]
    public string? ThreadId { get; set; }

    /// <summary>
    /// A thread reply also shown in the channel.
    /// </summary>
    [JsonPropertyName("tshow")]
    public bool? ThreadShow { get; set; }

    [JsonPropertyName("_hidden")]
    public bool? Hidden { get; set; }

    [JsonPropertyName("replies")]
    public string[]? ReplyUsers { get; set; }
}

public class UserId
{
    [JsonPropertyName("_id")]
    public string Id { get; set; } = "";
}

/// <summary>
/// The encrypted payload of an end-to-end encrypted message.
/// </summary>
public class MessageContent
{
    [JsonPropertyName("algorithm")]
    public string? Algorithm { get; set; }

    [JsonPropertyName("ciphertext")]
    public string? Ciphertext { get; set; }
}

public class UserMentionInfo
{
    [JsonPropertyName("_id")]
    public string? Id { get; set; }

    [JsonPropertyName("username")]
    public string? UserName { get; set; }

    [JsonPropertyName("name")]
    public string? Name { get; set; }
}

public class ChannelMentionInfo
{
    [JsonPropertyName("_id")]
    public string? Id { get; set; }

    [JsonPropertyName("name")]
    public string? Name { get; set; }
}

/// <summary>
/// One shape for both file posts and quoted messages: the image fields fit the first, author name,
/// message link and nested attachments the second, so nearly every field is nullable.
/// </summary>
public class MessageAttachment
{
    [JsonPropertyName("title")]
    public string? Title { get; set; }

    [JsonPropertyName("title_link")]
    public string? TitleLink { get; set; }

    [JsonPropertyName("title_link_download")]
    public bool TitleLinkDownload { get; set; }

    [JsonPropertyName("text")]
    public string? Text { get; set; }

    [JsonPropertyName("description")]
    public string? Description { get; set; }

    [JsonPropertyName("type")]
    public string? Type { get; set; }

    [JsonPropertyName("image_url")]
    public string? ImageUrl { get; set; }

    [JsonPropertyName("image_type")]
    public string? ImageType { get; set; }

    /// <summary>
    /// A long, so sizes past int's 2,147,483,647 fit; null when absent.
    /// </summary>
    [JsonPropertyName("image_size")]
    public long? ImageSize { get; set; }

    [JsonPropertyName("author_name")]
    public string? AuthorName { get; set; }

    [JsonPropertyName("message_link")]
    public string? MessageLink { get; set; }

    [JsonPropertyName("ts")]
    public Timestamp? Time { get; set; }

    /// <summary>
    /// A quoted message's own attachments.
    /// </summary>
    [JsonPropertyName("attachments")]
    public MessageAttachment[]? Attachments { get; set; }
}

/// <summary>
/// Size is a plain long, so 0 stands both for an empty file and for a missing key.
/// </summary>
public class FileRef
{
    [JsonPropertyName("_id")]
    public string? Id { get; set; }

    [JsonPropertyName("name")]
    public string? Name { get; set; }

    [JsonPropertyName("type")]
    public string? Type { get; set; }

    [JsonPropertyName("size")]
    public long Size { get; set; }
}

/// <summary>
/// Meta maps to Dictionary&lt;string, string&gt;, so a meta value that is a number, object or array
/// in the JSON makes deserialization throw rather than being skipped.
/// </summary>
public class MessageUrl
{
    [JsonPropertyName("url")]
    public string? Url { get; set; }

    [JsonPropertyName("meta")]
    public Dictionary<string, string>? Meta { get; set; }
}

public class RocketChatMessageReaction
{
    [JsonPropertyName("usernames")]
    public string[] UserNames { get; set; } = [];

    [JsonPropertyName("names")]
    public string[]? Names { get; set; }
}

/// <summary>
/// Sent rather than received: a request body naming the message and emoji, with ShouldReact
/// choosing between adding and removing the reaction.
/// </summary>
public class MessageReactionRequest
{
    [JsonPropertyName("messageId")]
    public string MessageId { get; set; } = "";

    [JsonPropertyName("emoji")]
    public string Emoji { get; set; } = "";

    [JsonPropertyName("shouldReact")]
    public bool ShouldReact { get; set; }
}

#endregion

#region Users

public class UserInfo
{
    [JsonPropertyName("_id")]
    public string Id { get; set; } = "";

    [JsonPropertyName("username")]
    public string? UserName { get; set; }

    [JsonPropertyName("name")]
    public string? Name { get; set; }

    [JsonPropertyName("status")]
    public string? Status { get; set; }

    [JsonPropertyName("statusText")]
    public string? StatusText { get; set; }

    /// <summary>
    /// A double, so fractional offsets such as 5.5 are kept; null when absent.
    /// </summary>
    [JsonPropertyName("utcOffset")]
    public double? UtcOffset { get; set; }

    [JsonPropertyName("active")]
    public bool Active { get; set; }

    [JsonPropertyName("type")]
    public string? Type { get; set; }

    [JsonPropertyName("roles")]
    public string[]? Roles { get; set; }

    [JsonPropertyName("emails")]
    public Email[]? Emails { get; set; }

    [JsonPropertyName("avatarETag")]
    public string? AvatarETag { get; set; }

    [JsonPropertyName("settings")]
    public Settings? Settings { get; set; }

    /// <summary>
    /// Holds the key pair in the Data class, alongside RocketChatEncryptionKeysResponse, which
    /// carries the same two keys at the top level of an answer.
    /// </summary>
    [JsonPropertyName("e2e")]
    public Data? E2E { get; set; }
}

public class Email
{
    [JsonPropertyName("address")]
    public string? Address { get; set; }

    [JsonPropertyName("verified")]
    public bool Verified { get; set; }
}

public class Settings
{
    [JsonPropertyName("preferences")]
    public Preferences? Preferences { get; set; }

    [JsonPropertyName("profile")]
    public Profile? Profile { get; set; }
}

public class Preferences
{
    [JsonPropertyName("language")]
    public string? Language { get; set; }

    [JsonPropertyName("useEmojis")]
    public bool? UseEmojis { get; set; }

    [JsonPropertyName("convertAsciiEmoji")]
    public bool? ConvertAsciiEmoji { get; set; }

    [JsonPropertyName("featuresPreview")]
    public Featurespreview[]? FeaturesPreview { get; set; }
}

public class Featurespreview
{
    [JsonPropertyName("name")]
    public string? Name { get; set; }

    [JsonPropertyName("value")]
    public bool Value { get; set; }
}

public class Profile
{
    [JsonPropertyName("bio")]
    public string? Bio { get; set; }

    [JsonPropertyName("nickname")]
    public string? Nickname { get; set; }
}

/// <summary>
/// The user's end-to-end encryption keys: the public key and the private key encrypted with the E2E password.
/// </summary>
public class Data
{
    [JsonPropertyName("public_key")]
    public string? PublicKey { get; set; }

    [JsonPropertyName("private_key")]
    public string? PrivateKey { get; set; }
}

/// <summary>
/// A lighter user record for presence lists, with only id, username and status fields.
/// </summary>
public class UserPresence
{
    [JsonPropertyName("_id")]
    public string Id { get; set; } = "";

    [JsonPropertyName("username")]
    public string? UserName { get; set; }

    [JsonPropertyName("status")]
    public string? Status { get; set; }

    [JsonPropertyName("statusText")]
    public string? StatusText { get; set; }
}

public class UploadedFileInfo
{
    [JsonPropertyName("_id")]
    public string? Id { get; set; }

    [JsonPropertyName("url")]
    public string? Url { get; set; }
}

/// <summary>
/// An emoji answers to Name or any of Aliases; UpdatedAt and ETag tell whether an already stored
/// copy of it has changed.
/// </summary>
public class CustomEmoji
{
    [JsonPropertyName("_id")]
    public string Id { get; set; } = "";

    [JsonPropertyName("name")]
    public string Name { get; set; } = "";

    [JsonPropertyName("aliases")]
    public string[]? Aliases { get; set; }

    [JsonPropertyName("extension")]
    public string? Extension { get; set; }

    [JsonPropertyName("etag")]
    public string? ETag { get; set; }

    [JsonPropertyName("_updatedAt")]
    public Timestamp UpdatedAt { get; set; }
}

#endregion

#region Answers

/// <summary>
/// Data's UserId and AuthToken are the pair that authenticates later REST calls, and Me carries the
/// logged-in user's own profile.
/// </summary>
public class LoginResponse : RocketChatResponse
{
    [JsonPropertyName("data")]
    public LoginData? Data { get; set; }

    public class LoginData
    {
        [JsonPropertyName("userId")]
        public string? UserId { get; set; }

        [JsonPropertyName("authToken")]
        public string? AuthToken { get; set; }

        [JsonPropertyName("me")]
        public UserInfo? Me { get; set; }
    }
}

public class RocketChatInfoResponse : RocketChatResponse
{
    [JsonPropertyName("version")]
    public string? Version { get; set; }
}

/// <summary>
/// Value can be a string, number, bool or object depending on the setting, so it stays a
/// JsonElement whose ValueKind the reader checks before converting. The class is also each element
/// of SettingsPublicResponse.Settings, where the inherited Success and Error are simply absent.
/// </summary>
public class SettingResponse : RocketChatResponse
{
    [JsonPropertyName("_id")]
    public string? Id { get; set; }

    [JsonPropertyName("value")]
    public JsonElement Value { get; set; }
}

public class SettingsPublicResponse : RocketChatResponseWithPage
{
    [JsonPropertyName("settings")]
    public SettingResponse[] Settings { get; set; } = [];
}

/// <summary>
/// The permissions arrive under the key "update", mapped here to Permissions.
/// </summary>
public class ListPermissionsResponse : RocketChatResponse
{
    [JsonPropertyName("update")]
    public Permission[] Permissions { get; set; } = [];
}

public class UserInfoResponse : RocketChatResponse
{
    [JsonPropertyName("user")]
    public UserInfo? User { get; set; }
}

public class UsersListResponse : RocketChatResponseWithPage
{
    [JsonPropertyName("users")]
    public UserInfo[] Users { get; set; } = [];
}

public class DirectoryUsersResponse : RocketChatResponseWithPage
{
    [JsonPropertyName("result")]
    public UserInfo[] Result { get; set; } = [];
}

public class UsersPresenceResponse : RocketChatResponse
{
    [JsonPropertyName("users")]
    public UserPresence[] Users { get; set; } = [];
}

public class RocketChatEncryptionKeysResponse : RocketChatResponse
{
    [JsonPropertyName("public_key")]
    public string? PublicKey { get; set; }

    [JsonPropertyName("private_key")]
    public string? PrivateKey { get; set; }
}

/// <summary>
/// A delta rather than a full list: Update holds rooms to add or replace by Id and Remove holds
/// rooms to drop; both start empty, so an answer carrying only one key still enumerates.
/// </summary>
public class RoomsResponse : RocketChatResponse
{
    [JsonPropertyName("update")]
    public Room[] Update { get; set; } = [];

    [JsonPropertyName("remove")]
    public RoomRemovedEvent[] Remove { get; set; } = [];
}

public class SubscriptionsResponse : RocketChatResponse
{
    [JsonPropertyName("update")]
    public RoomSubscription[] Updates { get; set; } = [];

    /// <summary>
    /// Elements are typed as object, which System.Text.Json fills with JsonElement values, so a
    /// reader inspects them as JsonElement rather than casting to a model.
    /// </summary>
    [JsonPropertyName("remove")]
    public object[] RemovedSubscriptions { get; set; } = [];
}

public class RoomSubscriptionResponse : RocketChatResponse
{
    [JsonPropertyName("subscription")]
    public RoomSubscription? Subscription { get; set; }
}

public class RoomInfoResponse : RocketChatResponse
{
    [JsonPropertyName("room")]
    public Room? Room { get; set; }
}

public class CreateGroupResponse : RocketChatResponse
{
    [JsonPropertyName("group")]
    public Room? Group { get; set; }
}

public class ChannelsResponse : RocketChatResponseWithPage
{
    [JsonPropertyName("channels")]
    public Room[] Channels { get; set; } = [];
}

public class RoomsDirectoryResponse : RocketChatResponseWithPage
{
    [JsonPropertyName("result")]
    public Room[] Result { get; set; } = [];
}

public class RoomMembersResponse : RocketChatResponseWithPage
{
    [JsonPropertyName("members")]
    public UserInfo[] Members { get; set; } = [];
}

public class RoomRolesResponse : RocketChatResponse
{
    [JsonPropertyName("roles")]
    public RoomRole[] Roles { get; set; } = [];
}

public class ChatMessageResponse : RocketChatResponse
{
    [JsonPropertyName("message")]
    public ChatMessage? Message { get; set; }
}

/// <summary>
/// Base of the paged message answers; the empty subclasses below add nothing and only give each
/// endpoint its own type.
/// </summary>
public class MessagesResponse : RocketChatResponseWithPage
{
    [JsonPropertyName("messages")]
    public ChatMessage[] Messages { get; set; } = [];
}

public class ChannelMessagesResponse : MessagesResponse
{
}

/// <summary>
/// Not paged, so it has no count or total; UnreadNotLoaded is the number of unread messages not
/// included in this batch.
/// </summary>
public class ChannelHistoryResponse : RocketChatResponse
{
    [JsonPropertyName("messages")]
    public ChatMessage[] Messages { get; set; } = [];

    [JsonPropertyName("unreadNotLoaded")]
    public int UnreadNotLoaded { get; set; }
}

public class MentionsMessagesResponse : MessagesResponse
{
}

public class StarredMessagesResponse : MessagesResponse
{
}

/// <summary>
/// Also not paged: only the message array.
/// </summary>
public class SearchMessagesResponse : RocketChatResponse
{
    [JsonPropertyName("messages")]
    public ChatMessage[] Messages { get; set; } = [];
}

public class ThreadRepliesResponse : MessagesResponse
{
}

/// <summary>
/// The JSON key is "threads", mapped to Messages.
/// </summary>
public class ChannelThreadsListResponse : RocketChatResponseWithPage
{
    [JsonPropertyName("threads")]
    public ChatMessage[] Messages { get; set; } = [];
}

public class UploadFileResponse : RocketChatResponse
{
    [JsonPropertyName("message")]
    public ChatMessage? Message { get; set; }
}

/// <summary>
/// Answers with the stored file's id and URL rather than a message, unlike UploadFileResponse.
/// </summary>
public class RoomsMediaUploadResponse : RocketChatResponse
{
    [JsonPropertyName("file")]
    public UploadedFileInfo? File { get; set; }
}

/// <summary>
/// Emojis nests its own update and remove lists, so an absent "emojis" leaves the whole object null
/// rather than two empty arrays.
/// </summary>
public class CustomEmojiListResponse : RocketChatResponse
{
    [JsonPropertyName("emojis")]
    public EmojiLists? Emojis { get; set; }

    public class EmojiLists
    {
        [JsonPropertyName("update")]
        public CustomEmoji[] Update { get; set; } = [];

        [JsonPropertyName("remove")]
        public CustomEmoji[] Remove { get; set; } = [];
    }
}

#endregion
