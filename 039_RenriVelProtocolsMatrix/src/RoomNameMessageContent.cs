/*
 * Maps room name content with one required name string.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class RoomNameMessageContent : IMatrixContent
{
   [JsonPropertyName("name")]
   public required string Name
   {
      get;
      set;
   }
}
