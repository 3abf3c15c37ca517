using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.RalroVan.Mail.Objects;

/// <summary>
/// An attachment uploaded to the server.
/// Registered with the JSON source generation context; no code reads or writes its fields yet.
/// </summary>
[ExcludeFromCodeCoverage]
public class UploadedAttachment
{
}
