/*
 * Maps avatar content with one required URL string.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class RoomAvatarContent : IMatrixContent
{
   [JsonPropertyName("url")]
   public required string Url
   {
      get;
      set;
   }
}
