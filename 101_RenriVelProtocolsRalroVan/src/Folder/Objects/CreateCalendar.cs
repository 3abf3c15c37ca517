using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.RalroVan.Folder.Objects;

/// <summary>
/// Request body of a new calendar.
/// Registered with the JSON source generation context; no code reads or writes its fields yet.
/// </summary>
[ExcludeFromCodeCoverage]
public class CreateCalendar
{
}
