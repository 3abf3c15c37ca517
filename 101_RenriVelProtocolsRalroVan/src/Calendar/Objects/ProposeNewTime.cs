using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.RalroVan.Calendar.Objects;

/// <summary>
/// Request body proposing a new time for a meeting.
/// Registered with the JSON source generation context; no code reads or writes its fields yet.
/// </summary>
[ExcludeFromCodeCoverage]
public class ProposeNewTime
{
}
