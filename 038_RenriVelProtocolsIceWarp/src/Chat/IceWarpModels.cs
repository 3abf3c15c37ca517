/*
 * Plain data classes that System.Text.Json fills from chat replies, covering login, logout, user
 * and channel lists, conversations, history, threads, item and channel info, and results of
 * posting, deleting, creating or leaving. Most carry an ok flag beside an error string or a
 * payload, and they nest message, channel and paging types defined elsewhere in the namespace.
 * Under the Web defaults in JsonSourceGenerationContext the camelCase policy only lowercases a
 * leading capital, so keys such as has_more stay as written and Members reads from "members".
 * Three classes add ignored computed members that reshape raw fields when read.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.IceWarp.Chat;

/// <summary>
/// One page of conversations. The array and Paging take explicit JSON names, and the counters sit
/// beside them; lastActivityTimestamp is a string here but an int in IceWarpChatRoot.
/// </summary>
public class IceWarpConversations
{
    public bool ok { get; set; }
    [JsonPropertyName("conversations")]
    public IceWarpConversation[] Conversations { get; set; }
    [JsonPropertyName("paging")]
    public TeamChatPaging Paging { get; set; }
    public string responseMetadata_nextCursor { get; set; }
    public int totalNewMessages { get; set; }
    public int totalNewMentions { get; set; }
    public int totalNewThreadReplies { get; set; }
    public string lastActivityTimestamp { get; set; }
}

#region Conversations.Create
/// <summary>
/// Wraps the conversation key as IceWarpChannelInfo, while CreateConversationResponse below reads
/// the same key into IceWarpConversation, so the two replies fill different types.
/// </summary>
public class IceWarpConversationInfo
{
    public bool ok { get; set; }
    public IceWarpChannelInfo conversation { get; set; }
}
public class CreateConversationResponse
{
    public bool ok { get; set; }
    public IceWarpConversation conversation { get; set; }
}
#endregion





public class IceWarpChatRoot
{
    public bool ok { get; set; }
    /// <summary>
    /// Declared int, so a quoted number such as "12" still reads under the Web defaults, but a
    /// non-numeric string or a value beyond int.MaxValue makes deserialization throw.
    /// </summary>
    public int lastActivityTimestamp { get; set; }
    [JsonIgnore]
    public ReadAt[] readAt
    {
        // Builds a new array on every access, one ReadAt per dictionary entry in enumeration
        // order; for readAtRaw {"u1": "42"} it returns one item with User "u1" and ReadTo "42". An
        // empty object gives an empty array, and a null readAtRaw makes the foreach throw a
        // NullReferenceException.
        get
        {
            List<ReadAt> res = new List<ReadAt>();
            foreach (var kvp in readAtRaw)
            {
                var rt = new ReadAt() { User = kvp.Key, ReadTo = kvp.Value };
                res.Add(rt);
            }
            return res.ToArray();
        }
    }
    public Dictionary<string, string> readAtRaw { get; set; }

}
#region RTM
public class IceWarpUserPresenceResponse
{
    public bool ok { get; set; }
    public int count { get; set; }
    public List<PresenceInfo> users { get; set; }
}
public class PresenceInfo
{
    public string id { get; set; }
    public bool Online { get; set; }
    public string Status { get; set; }
    public bool idle { get; set; }
    public bool mobile { get; set; }
    public int idleSeconds { get; set; }
    /// <summary>
    /// Ignored wrapper over _connected: a missing or null value reads as false, and any set stores
    /// a definite true or false, so _connected is non-null afterwards.
    /// </summary>
    [JsonIgnore]
    public bool connected
    {
        get
        {
            return _connected ?? false;
        }
        set
        {
            _connected = value;
        }
    }
    /// <summary>
    /// Bound to the JSON key _connected, since the camelCase policy leaves a leading underscore
    /// alone; being nullable, it still tells an absent value from an explicit false.
    /// </summary>
    public bool? _connected { get; set; }
}
#region login
public class IceWarpLogonUserInfo
{
    public bool ok { get; set; }
    public string url { get; set; }
    public string userId { get; set; }
    public string jwt { get; set; }
    public string domainId { get; set; }
}
public class IceWarpChatLogin
{
    public bool ok { get; set; }
    public string token { get; set; }
    public string userId { get; set; }
    public string jwt { get; set; }
    public string url { get; set; }
    public string domainId { get; set; }
}
#endregion
#region Logout
public class IceWarpChatLogout
{
    public bool ok { get; set; }
    public string error { get; set; }
}
#endregion
#region List
public class IceWarpUsersList
{
    public bool ok { get; set; }
    public string error { get; set; }
    public IceWarpChannelMember[] Members { get; set; }
    [JsonPropertyName("paging")]
    public TeamChatPaging Paging { get; set; }
    /// <summary>
    /// Returns account_link.Username, or null when account_link is absent; having no setter and
    /// being ignored, it is neither read from nor written to JSON.
    /// </summary>
    [JsonIgnore]
    public string account
    {
        get
        {
            return account_link != null ? account_link.Username : null;
        }
    }

    public IceWarpMessage.Account_Link account_link { get; set; }
}
public class IceWarpErrorResponse
{
    public bool ok { get; set; }
    public string error { get; set; }
    public string message { get; set; }
}
public class IceWarpChannelsList
{
    public bool ok { get; set; }
    public string error { get; set; }
    public IceWarpChannel[] Channels { get; set; }
    public bool joined { get; set; }
    public string responseMetadata_nextCursor { get; set; }
    public bool subscribed { get; set; }
    public bool is_invited { get; set; }
    public string lastActivityTimestamp { get; set; }
}
#endregion
#region History
public class IceWarpChannelHistory
{
    public bool ok { get; set; }
    public bool unread { get; set; }
    public bool has_more { get; set; }
    public bool is_limited { get; set; }
    public int visible_messages { get; set; }
    public int limit { get; set; }
    public int unread_count_display { get; set; }
    public int initial_unread_count { get; set; }
    public int mention_count { get; set; }
    public int mention_count_display { get; set; }
    /// <summary>
    /// Stays null when the reply has no messages key; an empty JSON array gives an empty array.
    /// </summary>
    public IceWarpMessage.Message[] messages { get; set; }
    public string last_read { get; set; }
    public string ours_latest_read { get; set; }
    public string read_to { get; set; }
    public string latest_message { get; set; }
    public string latest_mention { get; set; }
    public bool canKickMe { get; set; }
    public bool canInviteMe { get; set; }
}
#endregion
#region Info
/// <summary>
/// Has slots for both a channel and a thread beside type. Whichever one the JSON omits stays null,
/// and the membership and role flags default to false.
/// </summary>
public class IceWarpItemInfo
{
    public bool ok { get; set; }
    public string type { get; set; }
    public IceWarpChannelInfo channel { get; set; }
    public IceWarpMessage.Message thread { get; set; }
    public bool membership_cannot_leave { get; set; }
    public bool membership_auto_added { get; set; }
    public bool membership_auto_mandatory { get; set; }
    public bool membership_cannot_delete { get; set; }
    public bool is_admin { get; set; }
    public bool is_owner { get; set; }
}
#endregion

#region Thread
public class IceWarpThreadHistory
{
    public bool ok { get; set; }
    public IceWarpMessage.Message[] all_messages { get; set; }
    public IceWarpMessage.Message[] latest_replies { get; set; }
    public bool is_inclusive { get; set; }
    public bool has_more { get; set; }
    public Response_Metadata response_metadata { get; set; }
}
#endregion

#region Post Message

public class IceWarpPostMessage
{
    public bool ok { get; set; }
    public IceWarpMessage.Message message { get; set; }
    public string error { get; set; }
}

#endregion
#region Post File
public class IceWarpPostFile
{
    public bool ok { get; set; }
    public string error { get; set; }
    public IceWarpMessage.Message message { get; set; }
}
#endregion
#region Delete message
public class IceWarpDeleteMessage
{
    public bool ok { get; set; }
    public string error { get; set; }
}
#endregion
#region CreateChannel
public class IceWarpCreateChannel
{
    public bool ok { get; set; }
    public IceWarpChannel channel { get; set; }
}
#endregion
#region Leave channel
public class IceWarpLeaveChannel
{
    public bool ok { get; set; }
    public string error { get; set; }
}
#endregion

#region ChannelInfo
/// <summary>
/// Flat channel record used by IceWarpConversationInfo and IceWarpItemInfo. Purpose and topic
/// arrive as separate value, creator and last-set strings rather than nested objects.
/// </summary>
public class IceWarpChannelInfo
{
    public bool ok { get; set; }
    public string error { get; set; }
    public bool is_channel { get; set; }
    public bool is_group { get; set; }
    public bool is_im { get; set; }
    public bool is_mpim { get; set; }
    public bool is_private { get; set; }
    public bool is_archived { get; set; }
    public bool is_exclusive { get; set; }
    public bool is_read_only { get; set; }
    public bool is_selected { get; set; }
    public bool is_closed { get; set; }
    public bool is_open { get; set; }
    public bool is_channel_full { get; set; }
    public bool autofollow { get; set; }
    public bool pinned { get; set; }
    public bool is_direct { get; set; }
    public string id { get; set; }
    public string name { get; set; }
    public string fullname { get; set; }
    public string purpose_value { get; set; }
    public string purpose_creator { get; set; }
    public string purpose_last_set { get; set; }
    public bool is_member { get; set; }
    public string topic_value { get; set; }
    public string topic_creator { get; set; }
    public string topic_last_set { get; set; }
    public string last_read { get; set; }
    public int unread_count { get; set; }
    public int unread_count_display { get; set; }
    public int num_members { get; set; }
    public int created { get; set; }
    public int maxFileSize { get; set; }
    public string user { get; set; }
}
#endregion

public class ReadAt
{
    public string User { get; set; }
    public string ReadTo { get; set; }
}

/// <summary>
/// Width and Height are strings, so a JSON number in them makes deserialization throw; the Web
/// defaults read numbers from strings, not strings from numbers.
/// </summary>
public class Thumbnail
{
    public string Width { get; set; }
    public string Height { get; set; }
    public string Url { get; set; }
}



#endregion
