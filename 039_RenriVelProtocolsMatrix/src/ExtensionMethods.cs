/*
 * Provides conversion of Unix millisecond timestamps to UTC DateTime and typed reading of a value
 * from a JSON extension-data dictionary.
 */
using System.Text.Json;

namespace RenriVel.Protocols.Matrix;

internal static class ExtensionMethods
{
    public static DateTime ToDateTimeUtc(this long timestamp)
        => DateTimeOffset.FromUnixTimeMilliseconds(timestamp).UtcDateTime;

    public static bool TryDeserializeValue<T>(
        this Dictionary<string, JsonElement> extraData,
        string key,
        System.Text.Json.Serialization.Metadata.JsonTypeInfo<T> typeInfo,
        [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out T? value)
    {
        // A missing key, a null result and any deserialization exception all end with false and a
        // default value; the exception is swallowed.
        if (extraData.TryGetValue(key, out var el))
        {
            try
            {
                value = JsonSerializer.Deserialize(el, typeInfo);
                return value is not null;
            }
            catch (Exception)
            {
            }
        }

        value = default;
        return false;
    }
}
