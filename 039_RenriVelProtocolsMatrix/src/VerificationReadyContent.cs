/*
 * Verification content with a required sending device and a required array of method strings.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class VerificationReadyContent : VerificationContent
{
   [JsonPropertyName("from_device")]
   public required string FromDevice
   {
      get;
      set;
   }

   [JsonPropertyName("methods")]
   public required string[] Methods
   {
      get;
      set;
   }
}
