using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.NextcloudTalk;

// The request and response bodies of the Nextcloud Talk (spreed) conversation API the provider calls.

/// <summary>Body of POST room: a group conversation (type 2) of the given name; the provider then makes it public.</summary>
internal class CreateConversation
{
    [JsonPropertyName("roomType")]
    public int RoomType { get; set; } = 2;

    [JsonPropertyName("roomName")]
    public string RoomName { get; set; } = string.Empty;
}

/// <summary>Body of PUT room/{token}/description.</summary>
internal class DescriptionRequest
{
    [JsonPropertyName("description")]
    public string Description { get; set; } = string.Empty;
}

/// <summary>Body of POST room/{token}/participants: an attendee invited by e-mail address.</summary>
internal class ParticipantRequest
{
    [JsonPropertyName("newParticipant")]
    public string NewParticipant { get; set; } = string.Empty;

    [JsonPropertyName("source")]
    public string Source { get; set; } = "emails";
}

/// <summary>The OCS envelope of the answer to POST room.</summary>
internal class ConversationResponse
{
    [JsonPropertyName("ocs")]
    public ConversationOcs? Ocs { get; set; }
}

internal class ConversationOcs
{
    [JsonPropertyName("data")]
    public Conversation? Data { get; set; }
}

internal class Conversation
{
    [JsonPropertyName("token")]
    public string? Token { get; set; }
}
