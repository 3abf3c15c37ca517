/*
 * Reads and writes room state responses as a bare JSON array of events, with no wrapping object.
 * The converter fills Events on read and emits only Events on write. It uses the source-generated
 * RoomStateResponse metadata both ways.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class RoomStateEventsResponse : MatrixResponse
{
   public required MessageEvent[] Events
   {
      get;
      set;
   }
}

public class RoomStateEventsResponseConverter :
   JsonConverter<RoomStateEventsResponse>
{
   /// <summary>
   /// Starts with an empty array so Events is never null. Any token other than an array start
   /// throws.
   /// </summary>
   public override RoomStateEventsResponse Read(
      ref Utf8JsonReader reader,
      Type typeToConvert,
      JsonSerializerOptions options)
   {
      RoomStateEventsResponse response = new RoomStateEventsResponse
      {
         Events = Array.Empty<MessageEvent>(),
      };

      if (reader.TokenType == JsonTokenType.StartArray)
      {
         MessageEvent[]? events = JsonSerializer.Deserialize(
            ref reader,
            MatrixJsonSourceGenerationContext.Default.RoomStateResponse);
         // A JSON null array yields null here, which leaves the empty array in place.
         if (events is not null)
         {
            response.Events = events;
         }
      }
      else
      {
         // The message names the target type, not the token that was found.
         throw new JsonException("Invalid type " +
            $"{typeToConvert.FullName} for RoomStateEventsResponseConverter");
      }

      return response;
   }

   /// <summary>
   /// Writes only the events array, so no other response data appears in the output.
   /// </summary>
   public override void Write(
      Utf8JsonWriter writer,
      RoomStateEventsResponse value,
      JsonSerializerOptions options)
   {
      JsonSerializer.Serialize(
         writer,
         value.Events,
         MatrixJsonSourceGenerationContext.Default.RoomStateResponse);
   }
}
