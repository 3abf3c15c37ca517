/*
 * Maps join rule content; the rule string is null when absent.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class JoinRulesMessageContent : IMatrixContent
{
   [JsonPropertyName("join_rule")]
   public string? JoinRule
   {
      get;
      set;
   }
}
