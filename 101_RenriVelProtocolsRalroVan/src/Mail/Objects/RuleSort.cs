using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.RalroVan.Mail.Objects;

/// <summary>
/// Request body giving the order of the server rules, by their names.
/// </summary>
[ExcludeFromCodeCoverage]
public class RuleSort
{
    public List<string> Names { get; set; } = new();
}
