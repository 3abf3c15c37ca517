using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.RalroVan.Mail.Objects;

/// <summary>
/// Request body of a new message.
/// Registered with the JSON source generation context; no code reads or writes its fields yet.
/// </summary>
[ExcludeFromCodeCoverage]
public class NewMessage
{
}
