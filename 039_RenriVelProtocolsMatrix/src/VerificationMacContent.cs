/*
 * Verification content with a required keys string and a mac map, which starts empty so an absent
 * mac is not null.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class VerificationMacContent : VerificationContent
{
   [JsonPropertyName("keys")]
   public required string Keys
   {
      get;
      set;
   }

   [JsonPropertyName("mac")]
   public Dictionary<string, string> Mac
   {
      get;
      set;
   } = new Dictionary<string, string>();
}
