/*
 * Maps guest access content whose single string is null when absent.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class GuestAccessMessageContent : IMatrixContent
{
   [JsonPropertyName("guest_access")]
   public string? GuestAccess
   {
      get;
      set;
   }
}
