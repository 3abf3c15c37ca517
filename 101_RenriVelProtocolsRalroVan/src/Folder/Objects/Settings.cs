/*
 * Holds numeric limits that carry no JSON name attributes, so their keys follow the serializer's
 * naming of these upper-case names.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.RalroVan.Folder.Objects;

[ExcludeFromCodeCoverage]
internal class Settings
{
    public long EMAIL_ATTACHMENT_PER_SIZE { get; set; }
    public long EMAIL_ATTACHMENT_TOTAL_SIZE { get; set; }
    public int EMAIL_ATTACHMENT_ITEM_LIMIT { get; set; }
    public int EMOJIS_HANDLE_FROM_CLIENT { get; set; }
}
