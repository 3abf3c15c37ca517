using System.Collections.Generic;
using System.Text.Json.Serialization;
using RenriVel.Protocols.Matrix.Encryption;

namespace RenriVel.Protocols.Matrix;

// Server-side key backup (m.megolm_backup.v1.curve25519-aes-sha2), secret storage (m.secret_storage.*),
// secret requests and one-time key claims, under the Matrix API's field names.

/// <summary>
/// One room key as kept in the backup, before encryption (the plaintext of SessionData).
/// </summary>
public class BackupSessionData
{
   [JsonPropertyName("algorithm")]
   public string Algorithm { get; set; } = "";

   [JsonPropertyName("forwarding_curve25519_key_chain")]
   public string[] ForwardingCurve25519KeyChain { get; set; } = [];

   [JsonPropertyName("sender_claimed_keys")]
   public Dictionary<string, string> SenderClaimedKeys { get; set; } = [];

   [JsonPropertyName("sender_key")]
   public string SenderKey { get; set; } = "";

   [JsonPropertyName("session_key")]
   public string SessionKey { get; set; } = "";

   /// <summary>
   /// The room the key belongs to; not part of the backup's JSON.
   /// </summary>
   [JsonIgnore]
   public string? RoomId { get; set; }
}

/// <summary>
/// An encrypted backup entry: the ephemeral public key, the ciphertext and its MAC.
/// </summary>
public class SessionData
{
   [JsonPropertyName("ephemeral")]
   public string Ephemeral { get; set; } = "";

   [JsonPropertyName("ciphertext")]
   public string Ciphertext { get; set; } = "";

   [JsonPropertyName("mac")]
   public string Mac { get; set; } = "";
}

/// <summary>
/// One session of a room in the backup.
/// </summary>
public class SessionRoomKeys
{
   [JsonPropertyName("first_message_index")]
   public int FirstMessageIndex { get; set; }

   [JsonPropertyName("forwarded_count")]
   public int ForwardedCount { get; set; }

   [JsonPropertyName("is_verified")]
   public bool IsVerified { get; set; }

   [JsonPropertyName("session_data")]
   public SessionData SessionData { get; set; } = new();
}

/// <summary>
/// GET /room_keys/keys/{roomId}: the sessions of one room.
/// </summary>
public class RoomSessionsResponse : MatrixResponse
{
   [JsonPropertyName("sessions")]
   public Dictionary<string, SessionRoomKeys> Sessions { get; set; } = [];
}

/// <summary>
/// GET /room_keys/keys: the sessions of every room.
/// </summary>
public class RoomKeysResponse : MatrixResponse
{
   [JsonPropertyName("rooms")]
   public Dictionary<string, RoomSessionsResponse> Rooms { get; set; } = [];
}

/// <summary>
/// GET /room_keys/version: the current backup.
/// </summary>
public class RoomKeysVersionResponse : MatrixResponse
{
   [JsonPropertyName("version")]
   public string? Version { get; set; }

   [JsonPropertyName("algorithm")]
   public string? Algorithm { get; set; }

   [JsonPropertyName("count")]
   public int Count { get; set; }

   [JsonPropertyName("etag")]
   public string? ETag { get; set; }
}

/// <summary>
/// A secret encrypted under one secret storage key (AES-CTR with HMAC).
/// </summary>
public class SecretStorageKey
{
   [JsonPropertyName("iv")]
   public string Iv { get; set; } = "";

   [JsonPropertyName("ciphertext")]
   public string Ciphertext { get; set; } = "";

   [JsonPropertyName("mac")]
   public string Mac { get; set; } = "";
}

/// <summary>
/// Account data holding a secret (m.cross_signing.self_signing, m.megolm_backup.v1, ...), by storage key id.
/// </summary>
public class SecretStorageKeysResponse : MatrixResponse
{
   [JsonPropertyName("encrypted")]
   public Dictionary<string, SecretStorageKey> Encrypted { get; set; } = [];
}

/// <summary>
/// m.secret_storage.default_key: the id of the default storage key.
/// </summary>
public class SecretStorageDefaultKeyResponse : MatrixResponse
{
   [JsonPropertyName("key")]
   public string Key { get; set; } = "";
}

/// <summary>
/// m.secret_storage.key.{id}: the description of a storage key, with the check values (iv, mac) that tell
/// whether a recovery key is the right one.
/// </summary>
public class SecretStorageKeyResponse : MatrixResponse
{
   [JsonPropertyName("algorithm")]
   public string Algorithm { get; set; } = "";

   [JsonPropertyName("name")]
   public string? Name { get; set; }

   [JsonPropertyName("iv")]
   public string? Iv { get; set; }

   [JsonPropertyName("mac")]
   public string? Mac { get; set; }
}

/// <summary>
/// m.secret.request sent to the user's other devices.
/// </summary>
public class SecretRequest
{
   [JsonPropertyName("action")]
   public string Action { get; set; } = "";

   [JsonPropertyName("name")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string? Name { get; set; }

   [JsonPropertyName("request_id")]
   public string RequestId { get; set; } = "";

   [JsonPropertyName("requesting_device_id")]
   public string? RequestingDeviceId { get; set; }
}

/// <summary>
/// POST /keys/claim: the one-time key algorithm wanted per user and device.
/// </summary>
public class ClaimOneTimeKeyRequest
{
   [JsonPropertyName("one_time_keys")]
   public Dictionary<string, Dictionary<string, string>> OneTimeKeys { get; set; } = [];

   [JsonPropertyName("timeout")]
   public int Timeout { get; set; }
}

/// <summary>
/// The signed device keys this device uploads.
/// </summary>
public class SenderDeviceKeys
{
   [JsonPropertyName("algorithms")]
   public string[] Algorithms { get; set; } = [];

   [JsonPropertyName("device_id")]
   public string DeviceId { get; set; } = "";

   [JsonPropertyName("keys")]
   public Dictionary<string, string> Keys { get; set; } = [];

   [JsonPropertyName("signatures")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public Signatures? Signatures { get; set; }

   [JsonPropertyName("user_id")]
   public string UserId { get; set; } = "";
}

/// <summary>
/// PUT /sendToDevice/m.room_key: a room key for each user and device.
/// </summary>
public class ToDeviceRoomKeysRequest
{
   [JsonPropertyName("messages")]
   public Dictionary<string, Dictionary<string, RoomKeyContent>> Messages { get; set; } = [];
}
