namespace RenriVel.Protocols.RalroVan.Calendar.Objects;

/// <summary>
/// A recipient given by address and display name.
/// </summary>
internal class EmailNamePair
{
    public string Email { get; set; } = string.Empty;

    public string? Name { get; set; }
}
