/*
 * Holds one search result: an email that starts empty and an optional full name.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.RalroVan.Folder.Objects;

[ExcludeFromCodeCoverage]
internal class GalSearch
{
    public string Email { get; set; } = string.Empty;
    public string? FullName { get; set; }
}
