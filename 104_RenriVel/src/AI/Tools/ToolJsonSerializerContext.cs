using System.Text.Json.Serialization;

namespace RenriVel.AI.Tools;

/// <summary>
/// Source-generated metadata for the plain parameter and result types of the tools outside
/// <see cref="EmailTools"/>: the date and time tools and the attachment tools.
/// </summary>
[JsonSourceGenerationOptions(
    PropertyNamingPolicy = JsonKnownNamingPolicy.SnakeCaseLower,
    PropertyNameCaseInsensitive = true)]
[JsonSerializable(typeof(string))]
[JsonSerializable(typeof(bool))]
[JsonSerializable(typeof(DateTime))]
[JsonSerializable(typeof(DayOfWeek))]
internal partial class ToolJsonSerializerContext : JsonSerializerContext;
