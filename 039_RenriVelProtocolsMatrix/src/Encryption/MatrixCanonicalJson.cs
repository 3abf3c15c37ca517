using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace RenriVel.Protocols.Matrix.Encryption;

/// <summary>
/// Matrix canonical JSON, the form that is signed: object keys sorted ordinally at every level,
/// no insignificant whitespace, and non-ASCII characters left unescaped.
/// </summary>
internal static class MatrixCanonicalJson
{
	public static string Canonicalize(JsonNode node)
	{
		using var stream = new MemoryStream();
		using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
		{
			Write(writer, node);
		}
		return Encoding.UTF8.GetString(stream.ToArray());
	}

	private static void Write(Utf8JsonWriter writer, JsonNode? node)
	{
		switch (node)
		{
			case null:
				writer.WriteNullValue();
				break;
			case JsonObject obj:
				writer.WriteStartObject();
				foreach (var property in obj.OrderBy(p => p.Key, StringComparer.Ordinal))
				{
					writer.WritePropertyName(property.Key);
					Write(writer, property.Value);
				}
				writer.WriteEndObject();
				break;
			case JsonArray array:
				writer.WriteStartArray();
				foreach (var item in array)
					Write(writer, item);
				writer.WriteEndArray();
				break;
			default:
				node.WriteTo(writer);
				break;
		}
	}
}
