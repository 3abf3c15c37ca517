/*
 * Maps content with one required history visibility string; a missing property fails
 * deserialization.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class HistoryVisibilityContent : IMatrixContent
{
   [JsonPropertyName("history_visibility")]
   public required string HistoryVisibility
   {
      get;
      set;
   }
}
