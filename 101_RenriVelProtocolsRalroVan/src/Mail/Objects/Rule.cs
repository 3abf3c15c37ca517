namespace RenriVel.Protocols.RalroVan.Mail.Objects;

/// <summary>
/// A server-side mail rule as the RalroVan API sends it; the rule is found on the server by its name.
/// </summary>
public class Rule
{
    public string Name { get; set; } = string.Empty;

    public bool Active { get; set; }
}
