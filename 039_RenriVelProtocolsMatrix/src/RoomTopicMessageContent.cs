/*
 * Maps topic content: an optional plain topic string and a rich-text topic kept as raw JSON, each
 * null when absent.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class RoomTopicMessageContent : IMatrixContent
{
   [JsonPropertyName("topic")]
   public string? Topic
   {
      get;
      set;
   }

   [JsonPropertyName("org.matrix.msc3765.topic")]
   public JsonElement? TopicRichText
   {
      get;
      set;
   }
}
