/*
 * Request body sending calendar owners' emails under owner_emails, starting as an empty list.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Folder.Objects;

[ExcludeFromCodeCoverage]
internal class RequestCalendarAccess
{
    [JsonPropertyName("owner_emails")]
    public List<string> OwnerEmails { get; set; } = new List<string>();
}
