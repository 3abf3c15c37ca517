/*
 * Request body naming message ids to delete, with an optional owner email.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Folder.Objects;

[ExcludeFromCodeCoverage]
internal class QuarantineDelete
{
    /// <summary>
    /// Starts as true, so true is sent unless a caller clears it.
    /// </summary>
    [JsonPropertyName("dumpster")]
    public bool Dumpster { get; set; } = true;
    [JsonPropertyName("message_id")]
    public List<int> MessageId { get; set; } = [];
    [JsonPropertyName("owner_email")]
    public string? OwnerEmail { get; set; }
}
