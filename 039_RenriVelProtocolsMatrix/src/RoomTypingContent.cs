/*
 * Maps typing content; the user id array is null when absent.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class RoomTypingContent : IMatrixContent
{
   [JsonPropertyName("user_ids")]
   public string[]? UserIds
   {
      get;
      set;
   }
}
