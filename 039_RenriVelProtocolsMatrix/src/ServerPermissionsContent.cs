/*
 * Maps server permission content: an IP-literal flag, false when absent, and allow and deny lists,
 * null when absent.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class ServerPermissionsContent : IMatrixContent
{
   [JsonPropertyName("allow_ip_literals")]
   public bool AllowIpLiterals
   {
      get;
      set;
   }

   [JsonPropertyName("allow")]
   public string[]? Allow
   {
      get;
      set;
   }

   [JsonPropertyName("deny")]
   public string[]? Deny
   {
      get;
      set;
   }
}
