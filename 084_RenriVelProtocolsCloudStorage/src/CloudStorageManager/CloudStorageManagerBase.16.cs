/*
 * Builds and caches System.Text.Json type metadata for DateTime, DayOfWeek, Calendar, Calendar
 * arrays, the calendar enums, CompareInfo and CultureInfo. Each type has a public property that
 * caches its metadata in a field on first read, asking Options.GetTypeInfo for it. Each type also
 * has a Create_ method that prefers a converter registered on the options and otherwise builds
 * value, object or array metadata. The object and array kinds also get a serialize handler that
 * writes their properties straight to a Utf8JsonWriter in a fixed order. Handlers call each other
 * for nested members, so a Calendar array is written through the Calendar handler, element by
 * element.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts;
using RenriVel.Protocols;
using RenriVel.Protocols.CloudStorage;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
{
private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext, IJsonTypeInfoResolver
{
/// <summary>
/// Uses the built-in DateTime converter unless the options carry a converter for DateTime, which
/// then wins.
/// </summary>
private JsonTypeInfo<DateTime> Create_DateTime(JsonSerializerOptions options)
{
	// The same check opens every Create_ method: a converter found on the options takes precedence
	// over the metadata built here.
	if (!TryGetTypeInfoForRuntimeCustomConverter<DateTime>(options, out var jsonTypeInfo))
	{
		jsonTypeInfo = JsonMetadataServices.CreateValueInfo<DateTime>(options, JsonMetadataServices.DateTimeConverter);
	}
	// Set on both branches, so even metadata backed by a custom converter is recorded as coming
	// from this context.
	jsonTypeInfo.OriginatingResolver = this;
	return jsonTypeInfo;
}

/// <summary>
/// Lazy cache: the first read asks Options.GetTypeInfo and stores the cast result in _DayOfWeek,
/// and later reads return the stored value. Two threads racing here can both do the lookup, and the
/// last store wins.
/// </summary>
public JsonTypeInfo<DayOfWeek> DayOfWeek => _DayOfWeek ?? (_DayOfWeek = (JsonTypeInfo<DayOfWeek>)Options.GetTypeInfo(typeof(DayOfWeek)));

private JsonTypeInfo<DayOfWeek> Create_DayOfWeek(JsonSerializerOptions options)
{
	if (!TryGetTypeInfoForRuntimeCustomConverter<DayOfWeek>(options, out var jsonTypeInfo))
	{
		// GetEnumConverter is given the options, so enum formatting follows them; without a
		// string-enum converter on the options, values are written as numbers.
		jsonTypeInfo = JsonMetadataServices.CreateValueInfo<DayOfWeek>(options, JsonMetadataServices.GetEnumConverter<DayOfWeek>(options));
	}
	jsonTypeInfo.OriginatingResolver = this;
	return jsonTypeInfo;
}

public JsonTypeInfo<Calendar> Calendar => _Calendar ?? (_Calendar = (JsonTypeInfo<Calendar>)Options.GetTypeInfo(typeof(Calendar)));

private JsonTypeInfo<Calendar> Create_Calendar(JsonSerializerOptions options)
{
	if (!TryGetTypeInfoForRuntimeCustomConverter<Calendar>(options, out var jsonTypeInfo))
	{
		// No object creator and no parameterized constructor creator are supplied, so this
		// metadata only describes how to read values out of an existing Calendar instance.
		JsonObjectInfoValues<Calendar> info = new JsonObjectInfoValues<Calendar>
		{
			ObjectCreator = null,
			ObjectWithParameterizedConstructorCreator = null,
			PropertyMetadataInitializer = (JsonSerializerContext _) => CalendarPropInit(options),
			ConstructorParameterMetadataInitializer = null,
			ConstructorAttributeProviderFactory = null,
			SerializeHandler = CalendarSerializeHandler
		};
		// Property metadata is not built here; CalendarPropInit runs later, through the
		// PropertyMetadataInitializer callback.
		jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, info);
		// A null NumberHandling leaves number handling to whatever the options specify.
		jsonTypeInfo.NumberHandling = null;
	}
	jsonTypeInfo.OriginatingResolver = this;
	return jsonTypeInfo;
}

/// <summary>
/// Returns one entry per serialized Calendar property, so the array length of 6 must match the
/// number of entries filled. Only TwoDigitYearMax has a setter; the other five are get-only. Each
/// AttributeProviderFactory looks the property up by reflection, matching its name and type, and
/// runs only when attributes are asked for.
/// </summary>
private static JsonPropertyInfo[] CalendarPropInit(JsonSerializerOptions options)
{
	JsonPropertyInfo[] array = new JsonPropertyInfo[6];
	JsonPropertyInfoValues<CalendarAlgorithmType> info = new JsonPropertyInfoValues<CalendarAlgorithmType>
	{
		IsProperty = true,
		IsPublic = true,
		IsVirtual = true,
		DeclaringType = typeof(Calendar),
		Converter = null,
		Getter = (object obj) => ((Calendar)obj).AlgorithmType,
		Setter = null,
		IgnoreCondition = null,
		HasJsonInclude = false,
		IsExtensionData = false,
		NumberHandling = null,
		PropertyName = "AlgorithmType",
		JsonPropertyName = null,
		AttributeProviderFactory = () => typeof(Calendar).GetProperty("AlgorithmType", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(CalendarAlgorithmType), Array.Empty<Type>(), null)
	};
	// Each CreatePropertyInfo call binds one JsonPropertyInfoValues description to the options, in
	// the same order the serialize handler writes them.
	array[0] = JsonMetadataServices.CreatePropertyInfo<CalendarAlgorithmType>(options, info);
	JsonPropertyInfoValues<int[]> info2 = new JsonPropertyInfoValues<int[]>
	{
		IsProperty = true,
		IsPublic = true,
		IsVirtual = true,
		DeclaringType = typeof(Calendar),
		Converter = null,
		Getter = (object obj) => ((Calendar)obj).Eras,
		Setter = null,
		IgnoreCondition = null,
		HasJsonInclude = false,
		IsExtensionData = false,
		NumberHandling = null,
		PropertyName = "Eras",
		JsonPropertyName = null,
		AttributeProviderFactory = () => typeof(Calendar).GetProperty("Eras", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int[]), Array.Empty<Type>(), null)
	};
	array[1] = JsonMetadataServices.CreatePropertyInfo<int[]>(options, info2);
	// Marks the Eras getter as never returning null for nullable-annotation checks; AlgorithmType
	// and the value-type properties need no such flag.
	array[1].IsGetNullable = false;
	JsonPropertyInfoValues<bool> info3 = new JsonPropertyInfoValues<bool>
	{
		IsProperty = true,
		IsPublic = true,
		IsVirtual = false,
		DeclaringType = typeof(Calendar),
		Converter = null,
		Getter = (object obj) => ((Calendar)obj).IsReadOnly,
		Setter = null,
		IgnoreCondition = null,
		HasJsonInclude = false,
		IsExtensionData = false,
		NumberHandling = null,
		PropertyName = "IsReadOnly",
		JsonPropertyName = null,
		AttributeProviderFactory = () => typeof(Calendar).GetProperty("IsReadOnly", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), Array.Empty<Type>(), null)
	};
	array[2] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);
	JsonPropertyInfoValues<DateTime> info4 = new JsonPropertyInfoValues<DateTime>
	{
		IsProperty = true,
		IsPublic = true,
		IsVirtual = true,
		DeclaringType = typeof(Calendar),
		Converter = null,
		Getter = (object obj) => ((Calendar)obj).MaxSupportedDateTime,
		Setter = null,
		IgnoreCondition = null,
		HasJsonInclude = false,
		IsExtensionData = false,
		NumberHandling = null,
		PropertyName = "MaxSupportedDateTime",
		JsonPropertyName = null,
		AttributeProviderFactory = () => typeof(Calendar).GetProperty("MaxSupportedDateTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(DateTime), Array.Empty<Type>(), null)
	};
	array[3] = JsonMetadataServices.CreatePropertyInfo<DateTime>(options, info4);
	JsonPropertyInfoValues<DateTime> info5 = new JsonPropertyInfoValues<DateTime>
	{
		IsProperty = true,
		IsPublic = true,
		IsVirtual = true,
		DeclaringType = typeof(Calendar),
		Converter = null,
		Getter = (object obj) => ((Calendar)obj).MinSupportedDateTime,
		Setter = null,
		IgnoreCondition = null,
		HasJsonInclude = false,
		IsExtensionData = false,
		NumberHandling = null,
		PropertyName = "MinSupportedDateTime",
		JsonPropertyName = null,
		AttributeProviderFactory = () => typeof(Calendar).GetProperty("MinSupportedDateTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(DateTime), Array.Empty<Type>(), null)
	};
	array[4] = JsonMetadataServices.CreatePropertyInfo<DateTime>(options, info5);
	// TwoDigitYearMax is the only entry with a setter, which assigns through the Calendar property
	// itself.
	JsonPropertyInfoValues<int> info6 = new JsonPropertyInfoValues<int>
	{
		IsProperty = true,
		IsPublic = true,
		IsVirtual = true,
		DeclaringType = typeof(Calendar),
		Converter = null,
		Getter = (object obj) => ((Calendar)obj).TwoDigitYearMax,
		Setter = delegate(object obj, int value)
		{
			((Calendar)obj).TwoDigitYearMax = value;
		},
		IgnoreCondition = null,
		HasJsonInclude = false,
		IsExtensionData = false,
		NumberHandling = null,
		PropertyName = "TwoDigitYearMax",
		JsonPropertyName = null,
		AttributeProviderFactory = () => typeof(Calendar).GetProperty("TwoDigitYearMax", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int), Array.Empty<Type>(), null)
	};
	array[5] = JsonMetadataServices.CreatePropertyInfo<int>(options, info6);
	return array;
}

/// <summary>
/// Writes the six properties in a fixed order: AlgorithmType, Eras, IsReadOnly,
/// MaxSupportedDateTime, MinSupportedDateTime, TwoDigitYearMax. A null Calendar is written as the
/// JSON literal null instead of an object.
/// </summary>
private void CalendarSerializeHandler(Utf8JsonWriter writer, Calendar value)
{
	if (value == null)
	{
		writer.WriteNullValue();
		return;
	}
	writer.WriteStartObject();
	writer.WritePropertyName(PropName_AlgorithmType);
	// Here CalendarAlgorithmType resolves to this context's cached metadata property, so the enum
	// is written with the same converter choice as elsewhere.
	JsonSerializer.Serialize(writer, value.AlgorithmType, CalendarAlgorithmType);
	writer.WritePropertyName(PropName_Eras);
	// Eras is handed to the int-array handler instead of being written inline, so the array's
	// format is set in one place.
	Int32ArraySerializeHandler(writer, value.Eras);
	writer.WriteBoolean(PropName_IsReadOnly, value.IsReadOnly);
	// WriteString on a DateTime writes ISO 8601 text; DateTime.MaxValue, for example, becomes
	// "9999-12-31T23:59:59.9999999".
	writer.WriteString(PropName_MaxSupportedDateTime, value.MaxSupportedDateTime);
	writer.WriteString(PropName_MinSupportedDateTime, value.MinSupportedDateTime);
	writer.WriteNumber(PropName_TwoDigitYearMax, value.TwoDigitYearMax);
	writer.WriteEndObject();
}

/// <summary>
/// Caches Calendar[] metadata in _CalendarArray the same way the other properties cache theirs.
/// </summary>
public JsonTypeInfo<Calendar[]> CalendarArray => _CalendarArray ?? (_CalendarArray = (JsonTypeInfo<Calendar[]>)Options.GetTypeInfo(typeof(Calendar[])));

private JsonTypeInfo<Calendar[]> Create_CalendarArray(JsonSerializerOptions options)
{
	if (!TryGetTypeInfoForRuntimeCustomConverter<Calendar[]>(options, out var jsonTypeInfo))
	{
		// Array metadata needs only a serialize handler here; the element type is inferred from
		// Calendar[].
		JsonCollectionInfoValues<Calendar[]> info = new JsonCollectionInfoValues<Calendar[]>
		{
			ObjectCreator = null,
			SerializeHandler = CalendarArraySerializeHandler
		};
		jsonTypeInfo = JsonMetadataServices.CreateArrayInfo(options, info);
		jsonTypeInfo.NumberHandling = null;
	}
	jsonTypeInfo.OriginatingResolver = this;
	return jsonTypeInfo;
}

/// <summary>
/// A null array becomes null, while a null element becomes a null entry through
/// CalendarSerializeHandler. For example, {gregorian, null} is written as [{...},null].
/// </summary>
private void CalendarArraySerializeHandler(Utf8JsonWriter writer, Calendar[] value)
{
	if (value == null)
	{
		writer.WriteNullValue();
		return;
	}
	writer.WriteStartArray();
	// Elements are written in index order, so the JSON array keeps the order of the Calendar[] it
	// came from.
	for (int i = 0; i < value.Length; i++)
	{
		CalendarSerializeHandler(writer, value[i]);
	}
	writer.WriteEndArray();
}

/// <summary>
/// This property and its Create_ method follow the same enum pattern as DayOfWeek.
/// </summary>
public JsonTypeInfo<CalendarAlgorithmType> CalendarAlgorithmType => _CalendarAlgorithmType ?? (_CalendarAlgorithmType = (JsonTypeInfo<CalendarAlgorithmType>)Options.GetTypeInfo(typeof(CalendarAlgorithmType)));

private JsonTypeInfo<CalendarAlgorithmType> Create_CalendarAlgorithmType(JsonSerializerOptions options)
{
	if (!TryGetTypeInfoForRuntimeCustomConverter<CalendarAlgorithmType>(options, out var jsonTypeInfo))
	{
		jsonTypeInfo = JsonMetadataServices.CreateValueInfo<CalendarAlgorithmType>(options, JsonMetadataServices.GetEnumConverter<CalendarAlgorithmType>(options));
	}
	jsonTypeInfo.OriginatingResolver = this;
	return jsonTypeInfo;
}

public JsonTypeInfo<CalendarWeekRule> CalendarWeekRule => _CalendarWeekRule ?? (_CalendarWeekRule = (JsonTypeInfo<CalendarWeekRule>)Options.GetTypeInfo(typeof(CalendarWeekRule)));

/// <summary>
/// Same enum pattern again: the converter comes from GetEnumConverter unless the options register
/// one for CalendarWeekRule.
/// </summary>
private JsonTypeInfo<CalendarWeekRule> Create_CalendarWeekRule(JsonSerializerOptions options)
{
	if (!TryGetTypeInfoForRuntimeCustomConverter<CalendarWeekRule>(options, out var jsonTypeInfo))
	{
		jsonTypeInfo = JsonMetadataServices.CreateValueInfo<CalendarWeekRule>(options, JsonMetadataServices.GetEnumConverter<CalendarWeekRule>(options));
	}
	jsonTypeInfo.OriginatingResolver = this;
	return jsonTypeInfo;
}

public JsonTypeInfo<CompareInfo> CompareInfo => _CompareInfo ?? (_CompareInfo = (JsonTypeInfo<CompareInfo>)Options.GetTypeInfo(typeof(CompareInfo)));

/// <summary>
/// Same object pattern as Calendar, but with three properties written by
/// CompareInfoSerializeHandler.
/// </summary>
private JsonTypeInfo<CompareInfo> Create_CompareInfo(JsonSerializerOptions options)
{
	if (!TryGetTypeInfoForRuntimeCustomConverter<CompareInfo>(options, out var jsonTypeInfo))
	{
		JsonObjectInfoValues<CompareInfo> info = new JsonObjectInfoValues<CompareInfo>
		{
			ObjectCreator = null,
			ObjectWithParameterizedConstructorCreator = null,
			PropertyMetadataInitializer = (JsonSerializerContext _) => CompareInfoPropInit(options),
			ConstructorParameterMetadataInitializer = null,
			ConstructorAttributeProviderFactory = null,
			SerializeHandler = CompareInfoSerializeHandler
		};
		jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, info);
		jsonTypeInfo.NumberHandling = null;
	}
	jsonTypeInfo.OriginatingResolver = this;
	return jsonTypeInfo;
}

/// <summary>
/// Three entries, LCID, Name and Version, in the order the handler writes them. None has a setter.
/// </summary>
private static JsonPropertyInfo[] CompareInfoPropInit(JsonSerializerOptions options)
{
	JsonPropertyInfo[] array = new JsonPropertyInfo[3];
	JsonPropertyInfoValues<int> info = new JsonPropertyInfoValues<int>
	{
		IsProperty = true,
		IsPublic = true,
		IsVirtual = false,
		DeclaringType = typeof(CompareInfo),
		Converter = null,
		Getter = (object obj) => ((CompareInfo)obj).LCID,
		Setter = null,
		IgnoreCondition = null,
		HasJsonInclude = false,
		IsExtensionData = false,
		NumberHandling = null,
		PropertyName = "LCID",
		JsonPropertyName = null,
		AttributeProviderFactory = () => typeof(CompareInfo).GetProperty("LCID", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int), Array.Empty<Type>(), null)
	};
	array[0] = JsonMetadataServices.CreatePropertyInfo<int>(options, info);
	JsonPropertyInfoValues<string> info2 = new JsonPropertyInfoValues<string>
	{
		IsProperty = true,
		IsPublic = true,
		IsVirtual = false,
		DeclaringType = typeof(CompareInfo),
		Converter = null,
		Getter = (object obj) => ((CompareInfo)obj).Name,
		Setter = null,
		IgnoreCondition = null,
		HasJsonInclude = false,
		IsExtensionData = false,
		NumberHandling = null,
		PropertyName = "Name",
		JsonPropertyName = null,
		AttributeProviderFactory = () => typeof(CompareInfo).GetProperty("Name", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null)
	};
	array[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
	// Name and Version are both flagged as non-null getters; LCID is an int and needs no flag.
	array[1].IsGetNullable = false;
	JsonPropertyInfoValues<System.Globalization.SortVersion> info3 = new JsonPropertyInfoValues<System.Globalization.SortVersion>
	{
		IsProperty = true,
		IsPublic = true,
		IsVirtual = false,
		DeclaringType = typeof(CompareInfo),
		Converter = null,
		Getter = (object obj) => ((CompareInfo)obj).Version,
		Setter = null,
		IgnoreCondition = null,
		HasJsonInclude = false,
		IsExtensionData = false,
		NumberHandling = null,
		PropertyName = "Version",
		JsonPropertyName = null,
		AttributeProviderFactory = () => typeof(CompareInfo).GetProperty("Version", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(System.Globalization.SortVersion), Array.Empty<Type>(), null)
	};
	array[2] = JsonMetadataServices.CreatePropertyInfo<System.Globalization.SortVersion>(options, info3);
	array[2].IsGetNullable = false;
	return array;
}

/// <summary>
/// Writes LCID as a number and Name as a string, then Version through SortVersionSerializeHandler.
/// A null CompareInfo is written as null.
/// </summary>
private void CompareInfoSerializeHandler(Utf8JsonWriter writer, CompareInfo value)
{
	if (value == null)
	{
		writer.WriteNullValue();
		return;
	}
	writer.WriteStartObject();
	writer.WriteNumber(PropName_LCID, value.LCID);
	writer.WriteString(PropName_Name, value.Name);
	// The property name is written first, so that the nested handler's object or null becomes its
	// value.
	writer.WritePropertyName(PropName_Version);
	SortVersionSerializeHandler(writer, value.Version);
	writer.WriteEndObject();
}

/// <summary>
/// Caches CultureInfo metadata in _CultureInfo on first read, like the properties above.
/// </summary>
public JsonTypeInfo<CultureInfo> CultureInfo => _CultureInfo ?? (_CultureInfo = (JsonTypeInfo<CultureInfo>)Options.GetTypeInfo(typeof(CultureInfo)));

private JsonTypeInfo<CultureInfo> Create_CultureInfo(JsonSerializerOptions options)
{
	if (!TryGetTypeInfoForRuntimeCustomConverter<CultureInfo>(options, out var jsonTypeInfo))
	{
		// Same object pattern as Calendar and CompareInfo: no creator, property metadata from
		// CultureInfoPropInit, and writing through CultureInfoSerializeHandler.
		JsonObjectInfoValues<CultureInfo> info = new JsonObjectInfoValues<CultureInfo>
		{
			ObjectCreator = null,
			ObjectWithParameterizedConstructorCreator = null,
			PropertyMetadataInitializer = (JsonSerializerContext _) => CultureInfoPropInit(options),
			ConstructorParameterMetadataInitializer = null,
			ConstructorAttributeProviderFactory = null,
			SerializeHandler = CultureInfoSerializeHandler
		};
		jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, info);
		jsonTypeInfo.NumberHandling = null;
	}
	jsonTypeInfo.OriginatingResolver = this;
	return jsonTypeInfo;
}
}
}
