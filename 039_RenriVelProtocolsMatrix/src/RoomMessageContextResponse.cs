/*
 * Response around one event: the required event itself, the required arrays of events before and
 * after it, and optional start and end tokens, which are null when absent.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class RoomMessageContextResponse : MatrixResponse
{
   [JsonPropertyName("end")]
   public string? End
   {
      get;
      set;
   }

   [JsonPropertyName("events_after")]
   public required MessageEvent[] EventsAfter
   {
      get;
      set;
   }

   [JsonPropertyName("event")]
   public required MessageEvent Event
   {
      get;
      set;
   }

   [JsonPropertyName("events_before")]
   public required MessageEvent[] EventsBefore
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
}
