/*
 * Maps child link content: a suggested flag, false when absent, and a required via array.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class SpaceChildContent : IMatrixContent
{
   [JsonPropertyName("suggested")]
   public bool Suggested
   {
      get;
      set;
   }

   [JsonPropertyName("via")]
   public required string[] Via
   {
      get;
      set;
   }
}
