namespace RenriVel.Protocols.RalroVan.Calendar.Objects;

/// <summary>
/// One attachment part of an appointment; Link is the download address of its content.
/// </summary>
internal class Attachment
{
    public string Name { get; set; } = string.Empty;

    public string Link { get; set; } = string.Empty;

    public string? ContentType { get; set; }
}
