/*
 * Serializes signature presets through a DTO with settable properties that mirror the preset,
 * converting in both directions with source-generated metadata.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts.Mail;

namespace RenriVel.Json;

public struct SignaturePresetDto
{
    public Guid New { get; set; }

    public Guid Reply { get; set; }

    public Guid Forward { get; set; }

    /// <summary>
    /// Lets an unreadable stored position fall back to a default rather than failing the whole
    /// preset.
    /// </summary>
    [JsonConverter(typeof(JsonSignaturePositionConverter))]
    public SignaturePosition Position { get; set; }

    public static SignaturePresetDto FromSignaturePreset(SignaturePreset sp)
    {
        return new SignaturePresetDto()
        {
            New = sp.New,
            Reply = sp.Reply,
            Forward = sp.Forward,
            Position = sp.Position
        };
    }

    public SignaturePreset ToSignaturePreset()
    {
        // Arguments follow the constructor order New, Reply, Forward, Position.
        return new SignaturePreset(New, Reply, Forward, Position);
    }
}

public class JsonSignaturePresetConverter : JsonConverter<SignaturePreset>
{
    public override SignaturePreset Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // The whole object is read into the DTO first, then copied into a new preset.
        return JsonSerializer
            .Deserialize(ref reader, JsonSourceGenerationContext.Default.SignaturePresetDto)
            .ToSignaturePreset();
    }

    public override void Write(Utf8JsonWriter writer, SignaturePreset value, JsonSerializerOptions options)
    {
        JsonSerializer.Serialize(writer, SignaturePresetDto.FromSignaturePreset(value),
            JsonSourceGenerationContext.Default.SignaturePresetDto);
    }
}
