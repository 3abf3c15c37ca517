/*
 * Maps member content; every property is optional and stays null when its JSON property is absent.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class RoomMemberContent : IMatrixContent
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

   [JsonPropertyName("membership")]
   public string? Membership
   {
      get;
      set;
   }

   /// <summary>
   /// Nullable, so an absent is_direct can be told apart from an explicit false.
   /// </summary>
   [JsonPropertyName("is_direct")]
   public bool? IsDirect
   {
      get;
      set;
   }
}
