/*
 * Reads and writes account configurations in the "Type"/"TypeValue" layout of its base converter.
 * Each type name is looked up in an account serializer context, and the unknown-configuration type
 * is used when no entry matches.
 */
using RenriVel.Accounts;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Json;

public class JsonConfigurationConverter<T> : JsonObjectWithTypeConverter<T>
    where T : IAccountConfiguration
{
    private IAccountJsonSerializerContext serializerContext;
    private readonly bool useGeneratedAccountDeserializer;

    protected override Type UnknownType => typeof(UnknownAccountConfiguration);

    public JsonConfigurationConverter(IAccountJsonSerializerContext serializerContext, bool useGeneratedAccountDeserializer)
    {
        this.serializerContext = serializerContext;
        this.useGeneratedAccountDeserializer = useGeneratedAccountDeserializer;
    }

    protected override object DeserializeObject(string typeName, ref Utf8JsonReader reader, JsonSerializerOptions options, JsonTypeInfo typeInfo)
    {
        // When enabled, the context's own deserializer is tried first. A null result falls through
        // to the base path, which uses the resolved type info.
        if (useGeneratedAccountDeserializer)
        {
            // Check with generated deserializer
            var account = serializerContext.DeserializeAccountConfiguration(typeName, ref reader, options);
            if (account != null)
            {
                return account;
            }
        }

        return base.DeserializeObject(typeName, ref reader, options, typeInfo);
    }

    protected override JsonTypeInfo GetTypeInfo(string typeName, JsonSerializerOptions options)
    {
        // Strips the assembly part of a qualified name, so "A.B, Lib" is looked up as "A.B". A
        // name without a comma is used whole.
        int idx = typeName.IndexOf(",", StringComparison.Ordinal);

        if (idx > 0)
        {
            typeName = typeName.AsSpan(0, idx).TrimEnd().ToString();
        }

        return serializerContext.GetAccountTypeInfo(typeName, options) ?? new JsonSourceGenerationContext(options).UnknownAccountConfiguration;
    }
}
