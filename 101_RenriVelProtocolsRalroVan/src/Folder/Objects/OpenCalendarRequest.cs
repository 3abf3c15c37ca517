using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.RalroVan.Folder.Objects;

/// <summary>
/// A request to open another user's calendar.
/// Registered with the JSON source generation context; no code reads or writes its fields yet.
/// </summary>
[ExcludeFromCodeCoverage]
public class OpenCalendarRequest
{
}
