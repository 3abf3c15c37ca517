/*
 * Verification content that adds one required key string.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class VerificationKeyContent : VerificationContent
{
   [JsonPropertyName("key")]
   public required string Key
   {
      get;
      set;
   }
}
