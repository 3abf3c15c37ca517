/*
 * Maps room creation content: an optional creator and an integer room version, which is 0 when
 * absent.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class RoomCreateMessageContent : IMatrixContent
{
   [JsonPropertyName("creator")]
   public string? Creator
   {
      get;
      set;
   }

   [JsonPropertyName("room_version")]
   public int RoomVersion
   {
      get;
      set;
   }
}
