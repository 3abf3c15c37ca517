/*
 * Holds account profile data, with the quota totals as unsigned 64-bit counts and the aliases
 * starting as an empty list.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Folder.Objects;

[ExcludeFromCodeCoverage]
internal class Profile
{
    /// <summary>
    /// PrimaryEmail is filled from the client_id key, not from a key named after email.
    /// </summary>
    [JsonPropertyName("client_id")]
    public string PrimaryEmail { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    [JsonPropertyName("total_quota")]
    public ulong TotalQuota { get; set; }
    [JsonPropertyName("used_quota")]
    public ulong UsedQuota { get; set; }
    [JsonPropertyName("image")]
    public string? ImageUrl { get; set; }
    public List<string> Aliases { get; set; } = [];
}
