/*
 * Request body naming message ids to recover into the folder given under folder_id, with an
 * optional owner email.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Folder.Objects;

[ExcludeFromCodeCoverage]
internal class QuarantineRecover
{
    [JsonPropertyName("message_id")]
    public List<int> MessageId { get; set; } = [];
    [JsonPropertyName("owner_email")]
    public string? OwnerEmail { get; set; }
    [JsonPropertyName("folder_id")]
    public string FolderId { get; set; } = string.Empty;
}
