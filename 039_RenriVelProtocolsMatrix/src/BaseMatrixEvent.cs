using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

/// <summary>
/// The fields common to every Matrix event (client-server API, "ClientEvent").
/// </summary>
public class BaseMatrixEvent
{
   [JsonPropertyName("type")]
   public string Type
   {
      get;
      set;
   } = "";

   [JsonPropertyName("event_id")]
   public string? EventId
   {
      get;
      set;
   }

   [JsonPropertyName("sender")]
   public string? Sender
   {
      get;
      set;
   }

   [JsonPropertyName("origin_server_ts")]
   public long OriginServerTs
   {
      get;
      set;
   }

   /// <summary>
   /// Null for events that are not state events.
   /// </summary>
   [JsonPropertyName("state_key")]
   public string? StateKey
   {
      get;
      set;
   }
}
