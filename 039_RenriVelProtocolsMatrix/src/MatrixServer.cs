/*
 * Holds one required base URL read from a server JSON object.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class MatrixServer
{
   [JsonPropertyName("base_url")]
   public required string BaseUrl
   {
      get;
      set;
   }
}
