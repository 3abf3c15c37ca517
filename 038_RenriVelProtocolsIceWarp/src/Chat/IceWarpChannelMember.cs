using System.Text.Json.Serialization;

namespace RenriVel.Protocols.IceWarp.Chat;

/// <summary>
/// A user as the TeamChat user and member lists give it (Slack-shaped keys); User.FromMember and the
/// synchronizer read it. An avatar hash of "-1" means the user has no avatar.
/// </summary>
public class IceWarpChannelMember
{
    [JsonPropertyName("id")]
    public string Id { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("deleted")]
    public bool Deleted { get; set; }

    [JsonPropertyName("real_name")]
    public string RealName { get; set; }

    [JsonPropertyName("is_bot")]
    public bool IsBot { get; set; }

    [JsonPropertyName("profile")]
    public MemberProfile Profile { get; set; }

    [JsonPropertyName("presence")]
    public PresenceInfo Presence { get; set; }

    public class MemberProfile
    {
        [JsonPropertyName("email")]
        public string Email { get; set; }

        [JsonPropertyName("image_48")]
        public string Image48 { get; set; }

        [JsonPropertyName("avatar_hash")]
        public string AvatarHash { get; set; }
    }
}
