using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Folder.Objects;

/// <summary>
/// Move request; a null parent is written as JSON null unless the serializer options ignore nulls.
/// </summary>
[ExcludeFromCodeCoverage] // Justification: internal use only (the attribute has no Justification on .NET Framework 4.8)
public class MoveFolder
{
    [JsonPropertyName("folder_id")]
    public string FolderId { get; set; } = string.Empty;
    [JsonPropertyName("parent_folder_id")]
    public string? ParentFolderId { get; set; }
    [JsonPropertyName("owner_email")]
    public string? OwnerEmail { get; set; }
}
