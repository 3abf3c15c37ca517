/*
 * Response with one required chunk of events and optional start and end tokens, null when absent.
 */
using System.Text.Json.Serialization;


namespace RenriVel.Protocols.Matrix;

public class RoomMessagesResponse : MatrixResponse
{
   [JsonPropertyName("chunk")]
   public required MessageEvent[] Chunk
   {
      get;
      set;
   }

   [JsonPropertyName("start")]
   public string? Start
   {
      get;
      set;
   }

   [JsonPropertyName("end")]
   public string? End
   {
      get;
      set;
   }
}
