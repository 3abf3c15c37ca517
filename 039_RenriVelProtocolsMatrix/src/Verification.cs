/*
 * Holds the JSON shapes for device verification messages, serialized with System.Text.Json.
 * Incoming messages deserialize into the VerificationContent subclasses, which inherit the two
 * identifier fields and add the fields of their own message type. Outgoing messages derive from
 * VerificationRequest. A caller fills in whichever identifier applies, and the null one is dropped
 * from the written JSON. Array and dictionary members start empty rather than null, so a field
 * missing from a message reads as an empty collection.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

// SAS device verification (m.key.verification.*): what is received (…Content) and what is sent (…Request).
// A to-device flow names its transaction by transaction_id; a room flow relates to the request event instead.

public class VerificationContent : IMatrixContent
{
   [JsonPropertyName("transaction_id")]
   public string? TransactionId { get; set; }

   [JsonPropertyName("m.relates_to")]
   public RelatesTo? RelatesTo { get; set; }
}

/// <summary>
/// m.key.verification.request: another device asks to verify.
/// </summary>
public class VerificationRequestContent : VerificationContent
{
   /// <summary>
   /// Defaults to the empty string, so a request without from_device deserializes to "" and not
   /// null.
   /// </summary>
   [JsonPropertyName("from_device")]
   public string FromDevice { get; set; } = "";

   [JsonPropertyName("methods")]
   public string[] Methods { get; set; } = [];

   /// <summary>
   /// Stays null when the message carries no timestamp, so a missing value can be told apart from
   /// zero.
   /// </summary>
   [JsonPropertyName("timestamp")]
   public long? Timestamp { get; set; }
}

/// <summary>
/// m.key.verification.cancel.
/// </summary>
public class VerificationCancelContent : VerificationContent
{
   [JsonPropertyName("code")]
   public string? Code { get; set; }

   [JsonPropertyName("reason")]
   public string? Reason { get; set; }
}

/// <summary>
/// The base of every verification message sent.
/// </summary>
public class VerificationRequest
{
   /// <summary>
   /// WhenWritingNull leaves a null id out of the JSON entirely instead of writing
   /// "transaction_id": null; the same holds for m.relates_to below.
   /// </summary>
   [JsonPropertyName("transaction_id")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string? TransactionId { get; set; }

   [JsonPropertyName("m.relates_to")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public RelatesTo? RelatesTo { get; set; }
}

public class VerificationReadyRequest : VerificationRequest
{
   [JsonPropertyName("from_device")]
   public string? FromDevice { get; set; }

   [JsonPropertyName("methods")]
   public string[] Methods { get; set; } = [];
}

public class VerificationAcceptRequest : VerificationRequest
{
   [JsonPropertyName("method")]
   public string? Method { get; set; }

   [JsonPropertyName("commitment")]
   public string? Commitment { get; set; }

   [JsonPropertyName("hash")]
   public string? Hash { get; set; }

   [JsonPropertyName("key_agreement_protocol")]
   public string? KeyAgreementProtocol { get; set; }

   [JsonPropertyName("message_authentication_code")]
   public string? MessageAuthenticationCode { get; set; }

   /// <summary>
   /// Has no ignore condition, so it is always written, as [] when never set.
   /// </summary>
   [JsonPropertyName("short_authentication_string")]
   public string[] ShortAuthenticationString { get; set; } = [];
}

public class VerificationKeyRequest : VerificationRequest
{
   [JsonPropertyName("key")]
   public string? Key { get; set; }
}

public class VerificationMacRequest : VerificationRequest
{
   [JsonPropertyName("keys")]
   public string? Keys { get; set; }

   /// <summary>
   /// Always written, as {} when no MAC has been added.
   /// </summary>
   [JsonPropertyName("mac")]
   public Dictionary<string, string> Mac { get; set; } = [];
}

/// <summary>
/// Serializes to nothing but the inherited identifier that is set.
/// </summary>
public class VerificationDoneRequest : VerificationRequest
{
}

public class VerificationCancelRequest : VerificationRequest
{
   [JsonPropertyName("code")]
   public string? Code { get; set; }

   [JsonPropertyName("reason")]
   public string? Reason { get; set; }
}
