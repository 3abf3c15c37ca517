using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.RalroVan.Contacts.Objects;

/// <summary>
/// One change of a contact folder since the last synchronization.
/// Registered with the JSON source generation context; no code reads or writes its fields yet.
/// </summary>
[ExcludeFromCodeCoverage]
public class ContactDiff
{
}
