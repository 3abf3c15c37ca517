/*
 * Converts an enum to and from JSON using a caller-supplied list of names, matching names without
 * regard to case on read. The constructor builds a name-to-value table and a value-to-name table
 * once. Read accepts a registered name string or a number of the enum's underlying type. Write
 * emits a value's first registered name, or a plain number when the value has no name.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.AI;

sealed class SnakeCaseEnumConverter<TEnum> : JsonConverter<TEnum>
	where TEnum : Enum
{
	/// <summary>
	/// ValuesByName ignores case for lookups; NamesByValue keeps one output name per value.
	/// </summary>
	sealed record EnumContract(
		Dictionary<string, TEnum> ValuesByName,
		Dictionary<TEnum, string> NamesByValue);

	readonly EnumContract contract;

	internal SnakeCaseEnumConverter(
		IEnumerable<(TEnum Value, string Name)> values)
	{
		contract = CreateContract(values);
	}

	public override TEnum Read(
		ref Utf8JsonReader reader,
		Type typeToConvert,
		JsonSerializerOptions options)
	{
		if (reader.TokenType == JsonTokenType.String) {
			string? name = reader.GetString();
			// A JSON null string or an unknown name throws, and a null name shows as empty in the
			// message.
			if (name is not null && contract.ValuesByName.TryGetValue(
				name,
				out TEnum? value))
				return value;

			throw new JsonException(
				$"Value '{name}' is not valid for enum {typeof(TEnum).Name}.");
		}

		// A number is not checked against the registered values, so for example 99 reads as an
		// unnamed enum value.
		if (reader.TokenType == JsonTokenType.Number)
			return (TEnum)Enum.ToObject(
				typeof(TEnum),
				ReadNumericValue(ref reader));

		throw new JsonException(
			$"Expected a string or number for enum {typeof(TEnum).Name}.");
	}

	public override void Write(
		Utf8JsonWriter writer,
		TEnum value,
		JsonSerializerOptions options)
	{
		// Values without a name are written as numbers, which the number branch of Read accepts
		// back.
		if (contract.NamesByValue.TryGetValue(value, out string? name))
			writer.WriteStringValue(name);
		else
			WriteNumericValue(writer, value);
	}

	static EnumContract CreateContract(
		IEnumerable<(TEnum Value, string Name)> values)
	{
		Dictionary<string, TEnum> valuesByName = new(
			StringComparer.OrdinalIgnoreCase);
		Dictionary<TEnum, string> namesByValue = new();

		foreach ((TEnum value, string name) in values) {
			// Repeating a name for the same value is allowed. The same name, ignoring case, for
			// two different values throws: ("a", X) then ("A", Y) fails.
			if (valuesByName.TryGetValue(name, out TEnum? existing)
				&& !EqualityComparer<TEnum>.Default.Equals(existing, value))
				throw new InvalidOperationException(
					$"Enum {typeof(TEnum).FullName} contains values that both map to '{name}'.");

			valuesByName[name] = value;
			// The first name given for a value becomes its written form; later names for that
			// value are only accepted on read.
			namesByValue.TryAdd(value, name);
		}

		return new EnumContract(valuesByName, namesByValue);
	}

	static object ReadNumericValue(ref Utf8JsonReader reader)
	{
		// Reads with the getter that matches the underlying type, so the boxed number can be
		// passed to Enum.ToObject.
		return Type.GetTypeCode(Enum.GetUnderlyingType(typeof(TEnum))) switch {
			TypeCode.SByte => reader.GetSByte(),
			TypeCode.Byte => reader.GetByte(),
			TypeCode.Int16 => reader.GetInt16(),
			TypeCode.UInt16 => reader.GetUInt16(),
			TypeCode.Int32 => reader.GetInt32(),
			TypeCode.UInt32 => reader.GetUInt32(),
			TypeCode.Int64 => reader.GetInt64(),
			TypeCode.UInt64 => reader.GetUInt64(),
			_ => throw new JsonException(
				$"Unsupported underlying type for enum {typeof(TEnum).Name}.")
		};
	}

	static void WriteNumericValue(Utf8JsonWriter writer, TEnum value)
	{
		// Mirrors ReadNumericValue: the value is converted to its underlying type so the number
		// written can be read back the same way.
		switch (Type.GetTypeCode(Enum.GetUnderlyingType(typeof(TEnum)))) {
			case TypeCode.SByte:
				writer.WriteNumberValue(Convert.ToSByte(value));
				break;
			case TypeCode.Byte:
				writer.WriteNumberValue(Convert.ToByte(value));
				break;
			case TypeCode.Int16:
				writer.WriteNumberValue(Convert.ToInt16(value));
				break;
			case TypeCode.UInt16:
				writer.WriteNumberValue(Convert.ToUInt16(value));
				break;
			case TypeCode.Int32:
				writer.WriteNumberValue(Convert.ToInt32(value));
				break;
			case TypeCode.UInt32:
				writer.WriteNumberValue(Convert.ToUInt32(value));
				break;
			case TypeCode.Int64:
				writer.WriteNumberValue(Convert.ToInt64(value));
				break;
			case TypeCode.UInt64:
				writer.WriteNumberValue(Convert.ToUInt64(value));
				break;
			default:
				throw new JsonException(
					$"Unsupported underlying type for enum {typeof(TEnum).Name}.");
		}
	}
}
