/*
 * Maps push rule content to and from JSON. A required global rule set sits beside an optional map
 * from string key to a per-device rule set. Each PushRuleset requires five lists of PushRule:
 * override, content, room, sender and underride.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class PushRulesContent : IMatrixContent
{
   [JsonPropertyName("global")]
   public required PushRuleset Global
   {
      get;
      set;
   }

   [JsonPropertyName("device")]
   public Dictionary<string, PushRuleset>? Device
   {
      get;
      set;
   }
}

/// <summary>
/// All five lists are required, so a rule set missing any kind fails to deserialize; an empty JSON
/// array still gives an empty list.
/// </summary>
public class PushRuleset
{
   [JsonPropertyName("override")]
   public required List<PushRule> Override
   {
      get;
      set;
   }

   [JsonPropertyName("content")]
   public required List<PushRule> Content
   {
      get;
      set;
   }

   [JsonPropertyName("room")]
   public required List<PushRule> Room
   {
      get;
      set;
   }

   [JsonPropertyName("sender")]
   public required List<PushRule> Sender
   {
      get;
      set;
   }

   [JsonPropertyName("underride")]
   public required List<PushRule> Underride
   {
      get;
      set;
   }
}
