/*
 * Request body listing appointment ids, each with an optional owner email, to fetch in one call.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Calendar.Objects;

internal class BulkDetailRequest
{
    [JsonPropertyName("data")]
    public List<BulkDetailItem> Data { get; set; } = new List<BulkDetailItem>();
}

public class BulkDetailItem
{
    [JsonPropertyName("id")]
    public string Id { get; set; } = string.Empty;

    [JsonPropertyName("owner_email")]
    public string? OwnerEmail { get; set; }

    /// <summary>
    /// Equality and hashing use only Id, so in a HashSet or Distinct two items with the same id but
    /// different owner emails count as one.
    /// </summary>
    public override bool Equals(object? obj)
    {
        if (obj == null) return false;

        var objAsPart = obj as BulkDetailItem;

        if (objAsPart == null) return false;
        else return Id == objAsPart.Id;
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }
}
