using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

/// <summary>
/// The "unsigned" block of an event: age, transaction id, and whatever else the server adds (prev_content, ...).
/// </summary>
public class UnsignedEventData
{
   [JsonPropertyName("age")]
   public long? Age
   {
      get;
      set;
   }

   [JsonPropertyName("transaction_id")]
   public string? TransactionId
   {
      get;
      set;
   }

   [JsonExtensionData]
   public Dictionary<string, JsonElement>? ExtraData
   {
      get;
      set;
   }
}
