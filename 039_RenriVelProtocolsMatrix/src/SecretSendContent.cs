/*
 * Maps secret content with a required request id and a required secret string.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class SecretSendContent : IMatrixContent
{
   [JsonPropertyName("request_id")]
   public required string RequestId
   {
      get;
      set;
   }

   [JsonPropertyName("secret")]
   public required string Secret
   {
      get;
      set;
   }
}
