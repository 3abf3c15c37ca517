/*
 * Maps content holding one required event id; deserialization fails without it.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class FullyReadContent : IMatrixContent
{
   [JsonPropertyName("event_id")]
   public required string EventId
   {
      get;
      set;
   }
}
