/*
 * Reads typed values out of binary-format class records and returns a default or null when a
 * member is absent, instead of letting the record accessors fail. Dedicated helpers decode nested
 * records: Guid fields, enums through their value__ member, arrays of class records, and
 * dictionaries. A dictionary is stored as a KeyValuePairs array whose pairs are read through
 * GetExistingRawValue and passed to a value decoder. DecodeAccountConfiguration sends a record to
 * the account configuration class that matches its type name, and the Dto constructors call back
 * into these helpers member by member.
 */
using System;
using System.Collections.Generic;
using System.Formats.Nrbf;
using System.Runtime.Serialization;
using RenriVel.BinaryAccountConfiguration.Dto;

namespace RenriVel.BinaryAccountConfiguration;

internal static class NrbfClassRecordExtensions
{
	/// <summary>
	/// Matches the literal member name that the base account constructor reads for the creation
	/// time.
	/// </summary>
	internal const string AccountConfigurationCreationTimeBackingField = "AccountConfiguration+<CreationTime>k__BackingField";

	internal static bool GetBoolValue(this ClassRecord record, string memberName, bool defaultValue)
	{
		if (!record.HasMember(memberName))
		{
			return defaultValue;
		}

		// Convert.ToBoolean also accepts a stored integer or string, and a null raw value gives
		// false.
		return Convert.ToBoolean(record.GetRawValue(memberName));
	}

	internal static string GetStringValue(this ClassRecord record, string memberName, string defaultValue = "")
	{
		if (!record.HasMember(memberName))
		{
			return defaultValue;
		}

		// A string that is present but null also falls back to the default, which is empty unless
		// the caller passes another one.
		return record.GetString(memberName) ?? defaultValue;
	}

	internal static int? GetNullableInt32(this ClassRecord record, string memberName)
	{
		if (!record.HasMember(memberName))
		{
			return null;
		}

		var rawValue = record.GetRawValue(memberName);
		// Null covers both an absent member and one stored as null, so the caller cannot tell the
		// two apart.
		if (rawValue == null)
		{
			return null;
		}

		return Convert.ToInt32(rawValue);
	}

	internal static TEnum GetEnum<TEnum>(this ClassRecord record, string memberName, TEnum defaultValue = default)
		where TEnum : struct, Enum
	{
		if (!record.HasMember(memberName))
		{
			return defaultValue;
		}

		var rawValue = record.GetRawValue(memberName);
		// Enums can arrive as a nested record, as the enum value itself or as a plain integer; an
		// integer is converted by value, so 3 becomes the member whose value is 3, or an unnamed
		// value if no member has it.
		if (rawValue is ClassRecord enumRecord)
		{
			return (TEnum)DecodeEnum(enumRecord, typeof(TEnum));
		}

		if (rawValue is TEnum typedValue)
		{
			return typedValue;
		}

		return (TEnum)Enum.ToObject(typeof(TEnum), rawValue);
	}

	internal static Guid GetGuid(this ClassRecord record, string memberName)
	{
		if (!record.HasMember(memberName))
		{
			return Guid.Empty;
		}

		// Any shape other than a nested record, null included, yields Guid.Empty.
		if (record.GetRawValue(memberName) is not ClassRecord guidRecord)
		{
			return Guid.Empty;
		}

		return DecodeGuid(guidRecord);
	}

	internal static byte[] GetByteArray(this ClassRecord record, string memberName)
	{
		if (!record.HasMember(memberName) || record.GetRawValue(memberName) == null)
		{
			return null;
		}

		// The cast assumes a one-dimensional byte array, so an array of another type raises
		// InvalidCastException instead of returning null.
		return ((SZArrayRecord<byte>)(record.GetArrayRecord(memberName) ?? throw new SerializationException("Serialized member '" + memberName + "' is not an array."))).GetArray();
	}

	internal static string[] GetStringArray(this ClassRecord record, string memberName)
	{
		if (!record.HasMember(memberName))
		{
			return null;
		}

		// An absent or null member gives null, and an array of any other element type raises
		// NotSupportedException in DecodeStringArray.
		return DecodeStringArray(record.GetRawValue(memberName));
	}

	internal static ClassRecord[] GetClassArray(this ClassRecord record, string memberName)
	{
		if (!record.HasMember(memberName) || record.GetRawValue(memberName) == null)
		{
			return null;
		}

		var records = ((SZArrayRecord<SerializationRecord>)(record.GetArrayRecord(memberName) ?? throw new SerializationException("Serialized member '" + memberName + "' is not an array."))).GetArray();
		var classRecords = new ClassRecord[records.Length];
		var classRecordCount = 0;
		// Elements that are not class records, such as null entries, are skipped, and the
		// remaining ones are packed to the front.
		foreach (var serializationRecord in records)
		{
			if (serializationRecord is ClassRecord classRecord)
			{
				classRecords[classRecordCount++] = classRecord;
			}
		}

		// The buffer is returned untouched when nothing was skipped; otherwise it is trimmed, so
		// four entries with one null give a three-element array.
		if (classRecordCount == classRecords.Length)
		{
			return classRecords;
		}

		Array.Resize(ref classRecords, classRecordCount);
		return classRecords;
	}

	internal static IAccountConfiguration DecodeAccountConfiguration(this SerializationRecord record, AccountConfigurationDeserializationContext context)
	{
		if (record is not ClassRecord classRecord)
		{
			return null;
		}

		return classRecord.DecodeAccountConfiguration(context);
	}

	private static IAccountConfiguration DecodeAccountConfiguration(this ClassRecord record, AccountConfigurationDeserializationContext context)
	{
		// Only the part after the last dot is compared, so "A.B.ImapAccountConfiguration" selects
		// ImapAccountConfiguration; because the cases use nameof, renaming a Dto class changes
		// which records it matches.
		var typeName = record.TypeName.FullName;
		var separatorIndex = typeName.LastIndexOf('.');
		var runtimeTypeName = separatorIndex >= 0 ? typeName[(separatorIndex + 1)..] : typeName;

		// An unknown type name gives null rather than an exception, and
		// OXLicensingAccountConfiguration is created without reading the record.
		return runtimeTypeName switch
		{
			nameof(MailAccountConfiguration) => new MailAccountConfiguration(record, context),
			nameof(AirSyncAccountConfiguration) => new AirSyncAccountConfiguration(record, context),
			nameof(CalDavAccountConfiguration) => new CalDavAccountConfiguration(record, context),
			nameof(ExchangeAccountConfiguration) => new ExchangeAccountConfiguration(record, context),
			nameof(GdataCalendarAccountConfiguration) => new GdataCalendarAccountConfiguration(record, context),
			nameof(GdataContactsAccountConfiguration) => new GdataContactsAccountConfiguration(record, context),
			nameof(GdataSettingsAccountConfiguration) => new GdataSettingsAccountConfiguration(record, context),
			nameof(ImapAccountConfiguration) => new ImapAccountConfiguration(record, context),
			nameof(JabberAccountConfiguration) => new JabberAccountConfiguration(record, context),
			nameof(LicensingAccountConfiguration) => new LicensingAccountConfiguration(record, context),
			nameof(OXLicensingAccountConfiguration) => new OXLicensingAccountConfiguration(),
			nameof(OabAccountConfiguration) => new OabAccountConfiguration(record, context),
			nameof(Pop3AccountConfiguration) => new Pop3AccountConfiguration(record, context),
			nameof(SmtpAccountConfiguration) => new SmtpAccountConfiguration(record, context),
			nameof(WebCalAccountConfiguration) => new WebCalAccountConfiguration(record, context),
			_ => null
		};
	}

	internal static string GetSecret(this ClassRecord record, string memberName, AccountConfigurationDeserializationContext context)
	{
		if (!record.HasMember(memberName))
		{
			return null;
		}

		// An absent, empty or whitespace value gives null without calling the context; any other
		// value is passed to DecryptSecret exactly as stored.
		var encryptedValue = record.GetString(memberName);
		if (string.IsNullOrWhiteSpace(encryptedValue))
		{
			return null;
		}

		return context.DecryptSecret(encryptedValue);
	}

	internal static NotificationSettingCollection GetNotificationSettings(this ClassRecord record, string memberName)
	{
		if (!record.HasMember(memberName) || record.GetRawValue(memberName) == null)
		{
			// Unlike most helpers here, an absent member yields an empty collection rather than
			// null, and a value of another shape throws.
			return new NotificationSettingCollection();
		}

		if (record.GetRawValue(memberName) is ClassRecord notificationSettingsRecord)
		{
			return new NotificationSettingCollection(notificationSettingsRecord);
		}

		throw new SerializationException("Serialized member '" + memberName + "' is not a class record.");
	}

	internal static MailAddress GetMailAddress(this ClassRecord record, string memberName)
	{
		if (!record.HasMember(memberName) || record.GetRawValue(memberName) == null)
		{
			// An absent member yields an address built from an empty string and "invalid" instead
			// of null.
			return new MailAddress(string.Empty, "invalid");
		}

		if (record.GetRawValue(memberName) is ClassRecord addressRecord)
		{
			return new MailAddress(addressRecord);
		}

		throw new SerializationException("Serialized member '" + memberName + "' is not a class record.");
	}

	internal static MailAddress[] GetMailAddressArray(this ClassRecord record, string memberName)
	{
		var array = GetClassArray(record, memberName);
		if (array == null)
		{
			return null;
		}

		// GetClassArray has already dropped null entries, so the result may be shorter than the
		// stored array.
		return [.. Array.ConvertAll(array, mailAddressRecord => new MailAddress(mailAddressRecord))];
	}

	internal static GmailSpecialTagsConfiguration GetGmailSpecialTagsConfiguration(this ClassRecord record, string memberName)
	{
		if (!record.HasMember(memberName) || record.GetRawValue(memberName) == null)
		{
			return null;
		}

		if (record.GetRawValue(memberName) is ClassRecord tagsRecord)
		{
			return new GmailSpecialTagsConfiguration(tagsRecord);
		}

		throw new SerializationException("Serialized member '" + memberName + "' is not a class record.");
	}

	internal static SilentErrorReportingConfiguration GetSilentErrorReportingConfiguration(this ClassRecord record, string memberName)
	{
		if (!record.HasMember(memberName) || record.GetRawValue(memberName) == null)
		{
			return null;
		}

		if (record.GetRawValue(memberName) is ClassRecord errorReportingRecord)
		{
			return new SilentErrorReportingConfiguration(errorReportingRecord);
		}

		throw new SerializationException("Serialized member '" + memberName + "' is not a class record.");
	}

	internal static Dictionary<string, NotificationSetting> GetNotificationSettingDictionary(this ClassRecord record, string memberName)
	{
		// The dictionary getters below differ only in the decoder they apply to each pair's value
		// record.
		return DecodeDictionary(record, memberName, valueRecord => new NotificationSetting(valueRecord));
	}

	internal static Dictionary<string, SigningEncryptionPreset> GetSigningEncryptionPresetDictionary(this ClassRecord record, string memberName)
	{
		return DecodeDictionary(record, memberName, valueRecord => new SigningEncryptionPreset(valueRecord));
	}

	internal static Dictionary<string, SignaturePreset> GetSignaturePresetDictionary(this ClassRecord record, string memberName)
	{
		return DecodeDictionary(record, memberName, valueRecord => new SignaturePreset(valueRecord));
	}

	internal static Dictionary<string, TemplatePreset> GetTemplatePresetDictionary(this ClassRecord record, string memberName)
	{
		return DecodeDictionary(record, memberName, valueRecord => new TemplatePreset(valueRecord));
	}

	internal static Dictionary<string, Dictionary<string, int>> GetMaximumAllowedFields(this ClassRecord record, string memberName)
	{
		// Each value is itself a dictionary record, decoded into string keys with integer values.
		return DecodeDictionary(record, memberName, DecodeStringIntDictionary);
	}

	internal static object GetExistingRawValue(this ClassRecord record, string firstName, string secondName)
	{
		// The first name wins when both members exist, and a record with neither member is treated
		// as corrupt and throws.
		if (record.HasMember(firstName))
		{
			return record.GetRawValue(firstName);
		}

		if (record.HasMember(secondName))
		{
			return record.GetRawValue(secondName);
		}

		throw new SerializationException($"Serialized record '{record.TypeName.FullName}' is missing '{firstName}'/'{secondName}'.");
	}

	internal static Guid DecodeGuid(this ClassRecord record)
	{
		// Rebuilds the Guid from its serialized component fields: one int, two shorts and eight
		// bytes.
		return new Guid(record.GetInt32("_a"), record.GetInt16("_b"), record.GetInt16("_c"), record.GetByte("_d"), record.GetByte("_e"), record.GetByte("_f"), record.GetByte("_g"), record.GetByte("_h"), record.GetByte("_i"), record.GetByte("_j"), record.GetByte("_k"));
	}

	internal static object DecodeEnum(this ClassRecord record, Type type)
	{
		if (record.HasMember("value__"))
		{
			// The underlying number is stored in value__ and is converted to the requested enum
			// type.
			return Enum.ToObject(type, record.GetRawValue("value__"));
		}

		throw new SerializationException("Serialized enum '" + record.TypeName.FullName + "' is missing the value__ member.");
	}

	private static string[] DecodeStringArray(object rawValue)
	{
		if (rawValue == null)
		{
			return null;
		}

		if (rawValue is SZArrayRecord<string> stringArrayRecord)
		{
			return stringArrayRecord.GetArray();
		}

		throw new NotSupportedException("Unsupported string array value '" + rawValue.GetType().FullName + "'.");
	}

	private static Dictionary<string, TValue> DecodeDictionary<TValue>(ClassRecord record, string memberName, Func<ClassRecord, TValue> valueDecoder)
	{
		// An absent or null member gives null, and a present value that is not a record throws.
		if (!record.HasMember(memberName) || record.GetRawValue(memberName) == null)
		{
			return null;
		}

		if (record.GetRawValue(memberName) is not ClassRecord dictionaryRecord)
		{
			throw new SerializationException("Serialized member '" + memberName + "' is not a dictionary record.");
		}

		return DecodeDictionary(dictionaryRecord, valueDecoder);
	}

	private static Dictionary<string, TValue> DecodeDictionary<TValue>(ClassRecord dictionaryRecord, Func<ClassRecord, TValue> valueDecoder)
	{
		var dictionary = new Dictionary<string, TValue>();
		foreach (var pairRecord in GetKeyValuePairs(dictionaryRecord))
		{
			var key = GetStringKey(pairRecord);
			var value = GetClassValue(pairRecord);
			// Dictionary.Add throws on a repeated key, and every null key maps to the empty
			// string, so two null keys also collide.
			dictionary.Add(key, valueDecoder.Invoke(value));
		}

		return dictionary;
	}

	private static Dictionary<string, int> DecodeStringIntDictionary(ClassRecord dictionaryRecord)
	{
		var dictionary = new Dictionary<string, int>();
		foreach (var pairRecord in GetKeyValuePairs(dictionaryRecord))
		{
			// Values go through Convert.ToInt32, so numbers stored as another numeric type are
			// accepted if they fit in an int.
			dictionary.Add(GetStringKey(pairRecord), Convert.ToInt32(GetValue(pairRecord)));
		}

		return dictionary;
	}

	private static IEnumerable<ClassRecord> GetKeyValuePairs(ClassRecord dictionaryRecord)
	{
		// A dictionary record without a KeyValuePairs array decodes as an empty dictionary.
		return dictionaryRecord.GetClassArray("KeyValuePairs") ?? [];
	}

	private static string GetStringKey(ClassRecord pairRecord)
	{
		return Convert.ToString(GetKey(pairRecord)) ?? string.Empty;
	}

	private static ClassRecord GetClassValue(ClassRecord pairRecord)
	{
		// The value must be a nested record, so a primitive value throws here.
		return GetValue(pairRecord) as ClassRecord ?? throw new SerializationException($"Serialized key-value pair '{pairRecord.TypeName.FullName}' does not contain a class record value.");
	}

	private static object GetKey(ClassRecord pairRecord)
	{
		return pairRecord.GetExistingRawValue("key", "Key");
	}

	private static object GetValue(ClassRecord pairRecord)
	{
		return pairRecord.GetExistingRawValue("value", "Value");
	}
}
