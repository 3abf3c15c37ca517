using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RocketChat.Client;

/// <summary>
///     Represents the Rocket.Chat response from a create chat request.
/// </summary>
public class CreateChatResponse : RocketChatResponse
{
    /// <summary>
    ///     The JSON property name for the chat room information.
    /// </summary>
    [JsonPropertyName("room")]
    public required Room Room { get; set; }
}
