/*
 * Profile response whose avatar URL and display name are each null when absent.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class UserProfileResponse : MatrixResponse
{
   [JsonPropertyName("avatar_url")]
   public string? AvatarUrl
   {
      get;
      set;
   }

   [JsonPropertyName("displayname")]
   public string? DisplayName
   {
      get;
      set;
   }
}
