using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.RalroVan.Contacts.Objects;

/// <summary>
/// Answer to a contact change.
/// Registered with the JSON source generation context; no code reads or writes its fields yet.
/// </summary>
[ExcludeFromCodeCoverage]
public class ContactChangeResponse
{
}
