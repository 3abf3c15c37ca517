/*
 * Response with the required list of joined room ids, plus the inherited Json string.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class JoinedRoomsResponse : MatrixResponse
{
   [JsonPropertyName("joined_rooms")]
   public required string[] JoinedRooms
   {
      get;
      set;
   }
}
