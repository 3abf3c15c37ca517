using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class MessageEvent : BaseMatrixEvent
{
   /// <summary>
   /// Not required, and a struct. When content is absent, Content is a default JsonElement whose
   /// ValueKind is Undefined, not null.
   /// </summary>
   [JsonPropertyName("content")]
   public JsonElement Content
   {
      get;
      set;
   }

   [JsonIgnore]
   public IMatrixContent? MatrixContent
   {
      get;
      set;
   }

   /// <summary>
   /// Stays null when room_id is absent.
   /// </summary>
   [JsonPropertyName("room_id")]
   public string? RoomId
   {
      get;
      set;
   }

   [JsonPropertyName("unsigned")]
   public UnsignedEventData? Unsigned
   {
      get;
      set;
   }

   /// <summary>
   /// The redacted_because event for this event, only
   /// applicable in specific cases.
   /// </summary>
   [JsonPropertyName("redacted_because")]
   public MessageEvent? RedactedBecause
   {
      get;
      set;
   }

   /// <summary>
   /// For a redaction event, the id of the event it redacts.
   /// </summary>
   [JsonPropertyName("redacts")]
   public string? Redacts
   {
      get;
      set;
   }
}
