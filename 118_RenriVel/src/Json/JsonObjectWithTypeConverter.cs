/*
 * Writes values of T, including derived types, as an object holding a "Type" name and a
 * "TypeValue" payload, and reads that layout back. Subclasses map a type name to JSON metadata
 * through GetTypeInfo, may replace how the payload is read through DeserializeObject, and name the
 * fallback type. Both directions first strip converters of this class from the options, so the
 * payload is handled by the metadata and not by this converter again.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Json;

public abstract class JsonObjectWithTypeConverter<T> : JsonConverter<T>
{
    protected abstract Type UnknownType { get; }

    protected abstract JsonTypeInfo GetTypeInfo(string typeName, JsonSerializerOptions options);

    public override bool CanConvert(Type type)
    {
        return typeof(T).IsAssignableFrom(type);
    }

    public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType != JsonTokenType.StartObject)
        {
            throw new JsonException();
        }

        // The properties must come in a fixed order, "Type" first and then "TypeValue", with no
        // other members. Any deviation throws.
        if (!reader.Read()
            || reader.TokenType != JsonTokenType.PropertyName
            || reader.GetString() != "Type")
        {
            throw new JsonException();
        }

        if (!reader.Read() || reader.TokenType != JsonTokenType.String)
        {
            throw new JsonException();
        }

        string typeName = reader.GetString()!;
        JsonSerializerOptions derivedTypeOptions = FilterOptions(options);
        JsonTypeInfo typeInfo = GetTypeInfo(typeName, derivedTypeOptions);

        if (!reader.Read() || reader.GetString() != "TypeValue")
        {
            throw new JsonException();
        }

        if (!reader.Read() || reader.TokenType != JsonTokenType.StartObject)
        {
            throw new JsonException();
        }

        object account = DeserializeObject(typeName, ref reader, derivedTypeOptions, typeInfo)
            ?? throw new JsonException();

        // Objects read as an unknown type keep the name from the input, so Write can emit it
        // unchanged.
        if (account is IUnknownJsonDeserializedType unknownJsonDeserializedType)
        {
            unknownJsonDeserializedType.OriginalTypeName = typeName;
        }

        T value = (T)account;

        // Consumes the closing brace of the wrapper, leaving the reader on the token the caller
        // expects.
        if (!reader.Read() || reader.TokenType != JsonTokenType.EndObject)
        {
            throw new JsonException();
        }

        return value;
    }

    protected virtual object? DeserializeObject(string typeName, ref Utf8JsonReader reader, JsonSerializerOptions options, JsonTypeInfo typeInfo)
    {
        return JsonSerializer.Deserialize(ref reader, typeInfo);
    }

    public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
    {
        // Composed to get assembly qualified name
        var type = value?.GetType() ?? typeof(T);
        string typeName;

        // For a type Foo.Bar in assembly Baz the name becomes "Foo.Bar, Baz". A type carrying
        // TypeForwardedFromAttribute instead uses the short name of the assembly recorded in that
        // attribute, not its current assembly.
        if (type.GetCustomAttributes(typeof(TypeForwardedFromAttribute), false) is object[] { Length: > 0 } attribute)
        {
            var tff = (TypeForwardedFromAttribute)attribute[0];
            typeName = type.FullName + ", " + new AssemblyName(tff.AssemblyFullName).Name;
        }
        else
        {
            typeName = type.FullName + ", " + type.Assembly.GetName().Name;
        }

        JsonSerializerOptions derivedTypeOptions = FilterOptions(options);
        JsonTypeInfo typeInfo = GetTypeInfo(typeName, derivedTypeOptions);

        writer.WriteStartObject();

        if (value is IUnknownJsonDeserializedType unknownJsonDeserializedType)
        {
            writer.WriteString("Type", unknownJsonDeserializedType.OriginalTypeName ?? throw new InvalidOperationException("IUnknownJsonDeserializedType needs to have OriginalTypeName"));
        }
        else
        {
            writer.WriteString("Type", typeName);
        }

        writer.WritePropertyName("TypeValue");
        JsonSerializer.Serialize(writer, value, typeInfo);

        writer.WriteEndObject();
    }

    private JsonSerializerOptions FilterOptions(JsonSerializerOptions inputOptions)
    {
        // Remove this instance of JsonObjectWithTypeConverter<T> from the options
        var selectedConverters = inputOptions.Converters.Where(c => c.GetType() != this.GetType());

        var result = new JsonSerializerOptions(inputOptions);
        result.Converters.Clear();

        foreach (var selectedConverter in selectedConverters)
        {
            result.Converters.Add(selectedConverter);
        }

        return result;
    }
}
