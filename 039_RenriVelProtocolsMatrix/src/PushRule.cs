using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

/// <summary>
/// One push rule of the m.push_rules account data; for room and per-room override rules the rule id is the
/// room id.
/// </summary>
public class PushRule
{
   [JsonPropertyName("rule_id")]
   public string RuleId { get; set; } = "";

   [JsonPropertyName("default")]
   public bool Default { get; set; }

   [JsonPropertyName("enabled")]
   public bool Enabled { get; set; }

   /// <summary>
   /// "notify", "dont_notify", or an object such as {"set_tweak": "sound", "value": "default"}.
   /// </summary>
   [JsonPropertyName("actions")]
   public JsonElement[] Actions { get; set; } = [];

   [JsonPropertyName("conditions")]
   public List<PushCondition>? Conditions { get; set; }

   [JsonPropertyName("pattern")]
   public string? Pattern { get; set; }
}

public class PushCondition
{
   [JsonPropertyName("kind")]
   public string Kind { get; set; } = "";

   [JsonPropertyName("key")]
   public string? Key { get; set; }

   [JsonPropertyName("pattern")]
   public string? Pattern { get; set; }
}
