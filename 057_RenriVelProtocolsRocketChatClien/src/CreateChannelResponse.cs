using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RocketChat.Client;

/// <summary>
///     Response from channel creation.
/// </summary>
public class CreateChannelResponse : RocketChatResponse
{
    /// <summary>
    ///     JSON property for the channel being created.
    /// </summary>
    [JsonPropertyName("channel")]
    public required Room Room { get; set; }
}
