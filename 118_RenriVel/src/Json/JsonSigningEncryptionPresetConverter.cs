/*
 * Converts signing and encryption presets to and from JSON through a struct with settable
 * properties that mirror the preset, using source-generated metadata for both directions.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Security;

namespace RenriVel.Json;

public class JsonSigningEncryptionPresetConverter : JsonConverter<SigningEncryptionPreset>
{
    public override SigningEncryptionPreset Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // Only the exact preset type is accepted. Any other requested type throws.
        if (typeToConvert != typeof(SigningEncryptionPreset))
        {
            throw new InvalidOperationException($"{nameof(JsonSigningEncryptionPresetConverter)} is unable to read type {typeToConvert}.");
        }

        // Reads the JSON object into the struct, then builds the preset from its values.
        return JsonSerializer
            .Deserialize(ref reader, JsonSourceGenerationContext.Default.SigningEncryptionPresetJson)
            .ToSigningEncryptionPreset();
    }

    public override void Write(Utf8JsonWriter writer, SigningEncryptionPreset value, JsonSerializerOptions options)
    {
        JsonSerializer.Serialize(
            writer,
            SigningEncryptionPresetJson.FromSigningEncryptionPreset(value),
            JsonSourceGenerationContext.Default.SigningEncryptionPresetJson);
    }
}

/// <summary>
/// Holds three flags and three certificate thumbprints. The thumbprint strings are passed through
/// unchanged, including null.
/// </summary>
public struct SigningEncryptionPresetJson
{
    public bool SignMessages { get; set; }

    public bool EncryptMessages { get; set; }

    public bool IncludeCertificates { get; set; }

    public string SmimeEncryptionCertificateThumbprint { get; set; }

    public string PgpEncryptionCertificateThumbprint { get; set; }

    public string SigningCertificateThumbprint { get; set; }

    /// <summary>
    /// Arguments must stay in the constructor's order: the three flags, then the S/MIME, PGP and
    /// signing thumbprints.
    /// </summary>
    public SigningEncryptionPreset ToSigningEncryptionPreset()
    {
        return new SigningEncryptionPreset(
            SignMessages,
            EncryptMessages,
            IncludeCertificates,
            SmimeEncryptionCertificateThumbprint,
            PgpEncryptionCertificateThumbprint,
            SigningCertificateThumbprint);
    }

    /// <summary>
    /// Copies each of the six preset properties one to one. A property added to the preset is not
    /// written until it is added here too.
    /// </summary>
    public static SigningEncryptionPresetJson FromSigningEncryptionPreset(SigningEncryptionPreset sep)
    {
        return new SigningEncryptionPresetJson()
        {
            SignMessages = sep.SignMessages,
            EncryptMessages = sep.EncryptMessages,
            IncludeCertificates = sep.IncludeCertificates,
            SmimeEncryptionCertificateThumbprint = sep.SmimeEncryptionCertificateThumbprint,
            PgpEncryptionCertificateThumbprint = sep.PgpEncryptionCertificateThumbprint,
            SigningCertificateThumbprint = sep.SigningCertificateThumbprint
        };
    }
}
