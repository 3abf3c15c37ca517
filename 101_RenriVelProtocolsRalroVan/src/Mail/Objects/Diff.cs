using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.RalroVan.Mail.Objects;

/// <summary>
/// One change of a folder's messages since the last synchronization.
/// Registered with the JSON source generation context; no code reads or writes its fields yet.
/// </summary>
[ExcludeFromCodeCoverage]
public class Diff
{
}
