/*
 * Reads typed values from a dictionary whose values may be raw JsonElement entries, and renders
 * dictionaries as key:value text with the keys sorted.
 */
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Push.Extensions;

public static class DictionaryExtensions
{
    public static T? GetFromJson<T>(this IDictionary<string, object> dict, string key, JsonTypeInfo<T> typeInfo, T? defValue = default)
    {
        // A missing key and a value that is not a JsonElement both yield defValue instead of
        // throwing.
        if (!dict.TryGetValue(key, out var data))
        {
            return defValue;
        }

        if (data is not JsonElement element)
        {
            return defValue;
        }

        return element.ToObject(typeInfo);
    }

    public static string ToText(this Dictionary<string, string> dict)
    {
        var sb = new System.Text.StringBuilder();
        var first = true;
        // Sorting the keys makes the output independent of insertion order, so {b:2, a:1} gives
        // "a:1,b:2". An empty dictionary gives an empty string.
        var keys = dict.Keys.Order();

        foreach (var key in keys)
        {
            if (first)
            {
                first = false;
            }
            else
            {
                sb.Append(',');
            }

            sb.Append(key);
            sb.Append(':');
            sb.Append(dict[key]);
        }

        return sb.ToString();
    }

    public static string ToText(this Dictionary<string, object>? dict)
        => dict?.ToDictionary(kv => kv.Key, kv => kv.Value is JsonElement elem ? elem.GetRawText() : kv.Value.ToString() ?? "<empty>").ToText() ?? "<none>";
}
