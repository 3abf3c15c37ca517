using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.RalroVan.Contacts.Objects;

/// <summary>
/// Details of a directory (GAL) contact.
/// Registered with the JSON source generation context; no code reads or writes its fields yet.
/// </summary>
[ExcludeFromCodeCoverage]
public class DirectoryContactDetail
{
}
