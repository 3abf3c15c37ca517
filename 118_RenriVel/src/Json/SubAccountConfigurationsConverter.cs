using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts;

namespace RenriVel.Json;

/// <summary>
/// Writes and reads the sub-account configurations of a binding account as an array of
/// configurations with their type names, the way <see cref="JsonConfigurationConverter{T}"/> writes a
/// stored account; the serializer context comes from the options the account is read with. The
/// account's own converter takes itself out of the options of the configuration it reads, so the
/// nested configurations are read through this one. Options whose resolver is no account context (a
/// copy for export) use the desktop account manager's. A configuration's JSON leaves out its
/// ConfigurationUID (a stored account is kept under it), so each is written with its UID, which names
/// the sub-account's data folder: <c>{"ConfigurationUID": "...", "Configuration": {"Type": ..., "TypeValue": ...}}</c>.
/// </summary>
public sealed class SubAccountConfigurationsConverter : JsonConverter<IAccountConfiguration[]>
{
    private static JsonConfigurationConverter<IAccountConfiguration> GetConverter(JsonSerializerOptions options) =>
        new(options.TypeInfoResolver as IAccountJsonSerializerContext ?? DesktopAccountManager.SerializerContext, true);

    public override IAccountConfiguration[] Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType != JsonTokenType.StartArray)
            throw new JsonException();

        var converter = GetConverter(options);
        var configurations = new List<IAccountConfiguration>();
        while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
        {
            if (reader.TokenType != JsonTokenType.StartObject || !reader.Read() || reader.GetString() != "ConfigurationUID" || !reader.Read())
                throw new JsonException();
            var uid = reader.GetString();
            if (!reader.Read() || reader.GetString() != "Configuration" || !reader.Read())
                throw new JsonException();
            var configuration = converter.Read(ref reader, typeof(IAccountConfiguration), options);
            if (configuration is AccountConfiguration accountConfiguration && !string.IsNullOrEmpty(uid))
                accountConfiguration.ConfigurationUID = uid!;
            configurations.Add(configuration);
            if (!reader.Read() || reader.TokenType != JsonTokenType.EndObject)
                throw new JsonException();
        }
        return configurations.ToArray();
    }

    public override void Write(Utf8JsonWriter writer, IAccountConfiguration[] value, JsonSerializerOptions options)
    {
        var converter = GetConverter(options);
        writer.WriteStartArray();
        foreach (var configuration in value)
        {
            writer.WriteStartObject();
            writer.WriteString("ConfigurationUID", configuration.ConfigurationUID);
            writer.WritePropertyName("Configuration");
            converter.Write(writer, configuration, options);
            writer.WriteEndObject();
        }
        writer.WriteEndArray();
    }
}
