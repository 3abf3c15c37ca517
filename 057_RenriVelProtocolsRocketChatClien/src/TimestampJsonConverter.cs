/*
 * Reads JSON timestamps into Timestamp values and is used for reading only. Null, number, date
 * string, and object forms are accepted, and writing throws NotSupportedException.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

using Timestamp = RenriVel.Accounts.IM.Timestamp;

namespace RenriVel.Protocols.RocketChat.Client
{
	internal class TimestampJsonConverter : JsonConverter<Timestamp>
	{
		public override bool CanConvert(Type typeToConvert)
		{
			return typeToConvert == typeof(Timestamp);
		}

		public override Timestamp Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
		{
			if (reader.TokenType == JsonTokenType.Null)
			{
				return default;
			}

			if (reader.TokenType == JsonTokenType.Number)
			{
				long value = reader.GetInt64();
				return ParseTimestamp(value);
			}

			if (reader.TokenType == JsonTokenType.String)
			{
				// A string that fails to parse leaves dateTime at its default before conversion.
				_ = DateTime.TryParse(reader.GetString(), out DateTime dateTime);
				return Timestamp.Parse(dateTime.ToUniversalTime());
			}

			if (reader.TokenType == JsonTokenType.StartObject)
			{
				TimestampObject? obj = JsonSerializer.Deserialize(ref reader, RocketChatJsonSourceGenerationContext.Default.TimestampObject);
				// Only the object's Seconds field is used; a null object yields 0.
				return ParseTimestamp(obj?.Seconds ?? 0);
			}

			throw new NotSupportedException();
		}

		private Timestamp ParseTimestamp(long milliseconds)
		{
			// Example: 100000000000 and above are multiplied by 1000 for the long constructor,
			// while 5 becomes new Timestamp(5.0).
			if (milliseconds >= 100000000000L)
			{
				return new Timestamp(milliseconds * 1000);
			}

			return new Timestamp((double)milliseconds);
		}

		public override void Write(Utf8JsonWriter writer, Timestamp value, JsonSerializerOptions options)
		{
			throw new NotSupportedException();
		}
	}
}
