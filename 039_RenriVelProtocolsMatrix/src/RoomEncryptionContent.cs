/*
 * Maps room encryption content with one required algorithm string.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class RoomEncryptionContent : IMatrixContent
{
   [JsonPropertyName("algorithm")]
   public required string Algorithm
   {
      get;
      set;
   }
}
