/*
 * Response with the required user id and device id; a missing property fails deserialization.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class WhoAmIResponse : MatrixResponse
{
   [JsonPropertyName("user_id")]
   public required string UserId
   {
      get;
      set;
   }

   [JsonPropertyName("device_id")]
   public required string DeviceId
   {
      get;
      set;
   }
}
