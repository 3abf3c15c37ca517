/*
 * Maps reaction content, whose only property is an optional relation, null when absent.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class MessageReactionContent : IMatrixContent
{
   [JsonPropertyName("m.relates_to")]
   public RelatesTo? RelatesTo
   {
      get;
      set;
   }
}
