/*
 * Maps content with one required array of group strings.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class RoomRelatedGroupsContent : IMatrixContent
{
   [JsonPropertyName("groups")]
   public required string[] Groups
   {
      get;
      set;
   }
}
