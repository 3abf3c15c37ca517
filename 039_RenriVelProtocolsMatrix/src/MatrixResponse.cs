/*
 * Base for responses; Json is skipped by JSON and starts empty rather than null.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class MatrixResponse
{
   [JsonIgnore]
   public string Json
   {
      get;
      set;
   } = string.Empty;
}
