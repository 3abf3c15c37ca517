using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.RalroVan.Folder.Objects;

/// <summary>
/// An account (mailbox) the user can open.
/// Registered with the JSON source generation context; no code reads or writes its fields yet.
/// </summary>
[ExcludeFromCodeCoverage]
public class Account
{
}
