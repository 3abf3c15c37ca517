/*
 * Maps server discovery JSON: a required homeserver entry and an optional identity server entry,
 * null when absent.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class WellKnown
{
   [JsonPropertyName("m.homeserver")]
   public required MatrixServer HomeServer
   {
      get;
      set;
   }

   [JsonPropertyName("m.identity_server")]
   public MatrixServer? IdentityServer
   {
      get;
      set;
   }
}
