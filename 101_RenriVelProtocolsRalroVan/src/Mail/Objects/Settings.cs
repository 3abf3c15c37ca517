using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.RalroVan.Mail.Objects;

/// <summary>
/// Mail settings of the account (JSON type info EmailSettings).
/// Registered with the JSON source generation context; no code reads or writes its fields yet.
/// </summary>
[ExcludeFromCodeCoverage]
public class Settings
{
}
