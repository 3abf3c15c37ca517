/*
 * Request body naming a rule under rule_name and a folder under folder, both starting as empty
 * strings.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Mail.Objects;

[ExcludeFromCodeCoverage]
internal class ExecuteRule
{
    [JsonPropertyName("rule_name")]
    public string Name { get; set; } = string.Empty;
    [JsonPropertyName("folder")]
    public string Folder { get; set; } = string.Empty;
}
