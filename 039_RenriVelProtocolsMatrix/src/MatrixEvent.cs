/*
 * Event whose content is kept as a raw JsonElement. MatrixContent is skipped by JSON and is left
 * for other code to set to a typed view of it.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class MatrixEvent : BaseMatrixEvent
{
   [JsonPropertyName("content")]
   public required JsonElement Content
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
}
