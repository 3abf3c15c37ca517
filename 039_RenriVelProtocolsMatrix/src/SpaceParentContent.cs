/*
 * Maps parent link content: a canonical flag, false when absent, and a required via array.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class SpaceParentContent : IMatrixContent
{
   [JsonPropertyName("canonical")]
   public bool Canonical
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
