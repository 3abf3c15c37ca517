using System.Text.Json;

namespace RenriVel.UI.IM.ImAvatars
{
    /// <summary>
    /// What a conversation avatar is built from for one chat participant: who the participant is,
    /// the name its monogram is drawn from and the address of its picture. Stored as JSON with the
    /// cached avatar and hashed into the cache key, so any change here gives a new key.
    /// </summary>
    public sealed class ParticipantAvatarDescriptor
    {
        public string? ParticipantId { get; set; }

        public string? DisplayName { get; set; }

        public string? ImageUri { get; set; }


        public string? SerializeToJson()
            => JsonSerializer.Serialize(this);

        public static ParticipantAvatarDescriptor DeserializeFromJson(string json)
            => JsonSerializer.Deserialize<ParticipantAvatarDescriptor>(json)!;
    }
}
