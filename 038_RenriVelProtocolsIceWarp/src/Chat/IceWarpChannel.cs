using System.Text.Json.Serialization;

namespace RenriVel.Protocols.IceWarp.Chat;

/// <summary>
/// A channel as the TeamChat channel list, channel info and channel creation replies give it
/// (Slack-shaped keys). ChannelUser.FromChannel turns it into the synchronizer's channel model.
/// Members come as plain emails or as objects; ChannelMemberConverter reads both.
/// </summary>
public class IceWarpChannel
{
    [JsonPropertyName("id")]
    public string Id { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("fullname")]
    public string FullName { get; set; }

    [JsonPropertyName("purpose_value")]
    public string Purpose { get; set; }

    [JsonPropertyName("group_email")]
    public string GroupEmail { get; set; }

    [JsonPropertyName("creator")]
    public string Creator { get; set; }

    /// <summary>Unix seconds.</summary>
    [JsonPropertyName("created")]
    public long Created { get; set; }

    /// <summary>Unix seconds of the channel's latest message; 0 when it has none.</summary>
    [JsonPropertyName("timestamp")]
    public long Timestamp { get; set; }

    [JsonPropertyName("is_member")]
    public bool IsMember { get; set; }

    [JsonPropertyName("is_active")]
    public bool IsActive { get; set; }

    [JsonPropertyName("is_archived")]
    public bool IsArchived { get; set; }

    [JsonPropertyName("is_private")]
    public bool IsPrivate { get; set; }

    [JsonPropertyName("is_read_only")]
    public bool IsReadOnly { get; set; }

    [JsonPropertyName("is_muted")]
    public bool IsMuted { get; set; }

    [JsonPropertyName("is_admin")]
    public bool IsAdmin { get; set; }

    [JsonPropertyName("is_owner")]
    public bool IsOwner { get; set; }

    [JsonPropertyName("unread_count")]
    public int UnreadCount { get; set; }

    [JsonPropertyName("members")]
    public IceWarpMember[] Members { get; set; } = [];
}
