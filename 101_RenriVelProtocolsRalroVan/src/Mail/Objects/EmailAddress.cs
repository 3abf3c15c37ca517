namespace RenriVel.Protocols.RalroVan.Mail.Objects;

/// <summary>
/// An address as the server sends it: the name comes as FullName or Display, the address as
/// Email or Address.
/// </summary>
internal class EmailAddress
{
    public string? FullName { get; set; }

    public string? Display { get; set; }

    public string? Email { get; set; }

    public string? Address { get; set; }
}
