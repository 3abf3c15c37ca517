/*
 * Maps alias content with one main alias and a list of alternative aliases; either stays null when
 * its JSON property is absent.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class CanonicalAliasMessageContent : IMatrixContent
{
   [JsonPropertyName("alias")]
   public string? Alias
   {
      get;
      set;
   }

   [JsonPropertyName("alt_aliases")]
   public string[]? AlternativeAliases
   {
      get;
      set;
   }
}
