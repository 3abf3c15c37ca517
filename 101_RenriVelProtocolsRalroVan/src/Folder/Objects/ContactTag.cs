using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.RalroVan.Folder.Objects;

/// <summary>
/// A contact tag (address book group).
/// Registered with the JSON source generation context; no code reads or writes its fields yet.
/// </summary>
[ExcludeFromCodeCoverage]
public class ContactTag
{
}
