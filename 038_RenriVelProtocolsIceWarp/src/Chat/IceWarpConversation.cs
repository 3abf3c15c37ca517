using System.Text.Json.Serialization;

namespace RenriVel.Protocols.IceWarp.Chat;

/// <summary>
/// A direct or group conversation as the TeamChat conversation list gives it. Display is the
/// name the server gives it, empty when the client names it from its participants.
/// </summary>
public class IceWarpConversation
{
    [JsonPropertyName("id")]
    public string Id { get; set; }

    [JsonPropertyName("display")]
    public string Display { get; set; }

    /// <summary>Unix seconds of the conversation's last activity.</summary>
    [JsonPropertyName("timestamp")]
    public double Timestamp { get; set; }

    [JsonPropertyName("last_seen")]
    public string LastSeen { get; set; }

    [JsonPropertyName("last_message")]
    public IceWarpMessage.Message LastMessage { get; set; }

    [JsonPropertyName("unread_count")]
    public int UnreadCount { get; set; }

    [JsonPropertyName("participants")]
    public Participant[] Participants { get; set; } = [];

    /// <summary>
    /// The other users of the conversation; the user's own address is not among them.
    /// </summary>
    public class Participant
    {
        [JsonPropertyName("email")]
        public string Email { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; }
    }
}

/// <summary>
/// Paging of a list reply: the page just read and whether it was the last.
/// </summary>
public class TeamChatPaging
{
    [JsonPropertyName("page")]
    public int Page { get; set; }

    [JsonPropertyName("is_last_page")]
    public bool IsLastPage { get; set; }
}

/// <summary>
/// Reply of users.info: the user with its profile and presence.
/// </summary>
public class IceWarpUserInfo
{
    [JsonPropertyName("ok")]
    public bool Ok { get; set; }

    [JsonPropertyName("user")]
    public IceWarpChannelMember User { get; set; }
}
