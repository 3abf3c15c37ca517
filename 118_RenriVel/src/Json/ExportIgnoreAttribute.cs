using System.Text.Json.Serialization;

namespace RenriVel.Json;

/// <summary>
/// An attribute that is used to indicate that a property should not be exported.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ExportIgnoreAttribute : Attribute
{
}
