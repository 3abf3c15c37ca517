/*
 * Describes a client device and renders its non-blank fields as one space-separated string.
 */
using System.Linq;

namespace RenriVel.Push.Api.Contracts;

public class Device {
    public string Type         { get; set; } = string.Empty;
    public string Idiom        { get; set; } = string.Empty;
    public string Manufacturer { get; set; } = string.Empty;
    public string Model        { get; set; } = string.Empty;
    public string Name         { get; set; } = string.Empty;

    /// <summary>
    /// Keeps the field order Type, Idiom, Manufacturer, Model, Name and drops blank ones; for
    /// example, Type "Tablet", Idiom " ", Model "M1" gives "Tablet M1".
    /// </summary>
    public override string ToString() => string.Join(" ", new[] { Type, Idiom, Manufacturer, Model, Name }.Where(s => !string.IsNullOrWhiteSpace(s)));
}
