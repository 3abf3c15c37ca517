using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Protocols.Matrix.Encryption;

namespace RenriVel.Protocols.Matrix;

/// <summary>
/// The answer to POST /keys/query: the device keys and cross-signing keys of the users asked for.
/// </summary>
public class KeysQueryResponse : MatrixResponse
{
   [JsonPropertyName("device_keys")]
   public Dictionary<string, Dictionary<string, DeviceKeys>> DeviceKeys { get; set; } = [];

   [JsonPropertyName("master_keys")]
   public Dictionary<string, UserKeys> MasterKeys { get; set; } = [];

   [JsonPropertyName("self_signing_keys")]
   public Dictionary<string, UserKeys> SelfSigningKeys { get; set; } = [];

   [JsonPropertyName("user_signing_keys")]
   public Dictionary<string, UserKeys> UserSigningKeys { get; set; } = [];

   [JsonPropertyName("failures")]
   public Dictionary<string, JsonElement>? Failures { get; set; }
}

/// <summary>
/// The answer to POST /keys/claim: one one-time key per user and device, by key id.
/// </summary>
public class ClaimOneTimeKeyResponse : MatrixResponse
{
   [JsonPropertyName("one_time_keys")]
   public Dictionary<string, Dictionary<string, OneTimeKeys>> OneTimeKeys { get; set; } = [];

   [JsonPropertyName("failures")]
   public Dictionary<string, JsonElement>? Failures { get; set; }
}

/// <summary>
/// The answer to sending an event (PUT /rooms/{roomId}/send/...).
/// </summary>
public class EventCreatedResponse : MatrixResponse
{
   [JsonPropertyName("event_id")]
   public string? EventId { get; set; }
}

/// <summary>
/// The answer to a POST whose body is an object that may list failures (join, leave, signature upload, ...).
/// </summary>
public class PostEventResponse : MatrixResponse
{
   [JsonPropertyName("room_id")]
   public string? RoomId { get; set; }

   [JsonPropertyName("event_id")]
   public string? EventId { get; set; }

   [JsonPropertyName("failures")]
   public Dictionary<string, JsonElement>? Failures { get; set; }
}
