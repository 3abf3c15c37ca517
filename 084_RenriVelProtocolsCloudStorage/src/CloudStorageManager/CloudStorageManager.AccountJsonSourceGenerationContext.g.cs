#pragma warning disable CS0618 // Suppress warnings about obsolete members in generated code

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
    public partial class CloudStorageManager
    {
        private partial class AccountJsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::RenriVel.Protocols.CloudStorage.CloudStorageManager.IAccountJsonSerializerContext
        {
            private void DateTimeFormatInfoSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Globalization.DateTimeFormatInfo value)
            {
                if (value == null)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteStartObject();

                writer.WritePropertyName(PropName_AbbreviatedDayNames);
                StringArraySerializeHandler(writer, value.AbbreviatedDayNames);

                writer.WritePropertyName(PropName_AbbreviatedMonthGenitiveNames);
                StringArraySerializeHandler(writer, value.AbbreviatedMonthGenitiveNames);

                writer.WritePropertyName(PropName_AbbreviatedMonthNames);
                StringArraySerializeHandler(writer, value.AbbreviatedMonthNames);

                writer.WriteString(PropName_AMDesignator, value.AMDesignator);

                writer.WritePropertyName(PropName_Calendar);
                CalendarSerializeHandler(writer, value.Calendar);

                writer.WritePropertyName(PropName_CalendarWeekRule);
                global::System.Text.Json.JsonSerializer.Serialize(writer, value.CalendarWeekRule, CalendarWeekRule);

                writer.WriteString(PropName_DateSeparator, value.DateSeparator);

                writer.WritePropertyName(PropName_DayNames);
                StringArraySerializeHandler(writer, value.DayNames);

                writer.WritePropertyName(PropName_FirstDayOfWeek);
                global::System.Text.Json.JsonSerializer.Serialize(writer, value.FirstDayOfWeek, DayOfWeek);

                writer.WriteString(PropName_FullDateTimePattern, value.FullDateTimePattern);

                writer.WriteBoolean(PropName_IsReadOnly, value.IsReadOnly);

                writer.WriteString(PropName_LongDatePattern, value.LongDatePattern);

                writer.WriteString(PropName_LongTimePattern, value.LongTimePattern);

                writer.WriteString(PropName_MonthDayPattern, value.MonthDayPattern);

                writer.WritePropertyName(PropName_MonthGenitiveNames);
                StringArraySerializeHandler(writer, value.MonthGenitiveNames);

                writer.WritePropertyName(PropName_MonthNames);
                StringArraySerializeHandler(writer, value.MonthNames);

                writer.WriteString(PropName_NativeCalendarName, value.NativeCalendarName);

                writer.WriteString(PropName_PMDesignator, value.PMDesignator);

                writer.WriteString(PropName_RFC1123Pattern, value.RFC1123Pattern);

                writer.WriteString(PropName_ShortDatePattern, value.ShortDatePattern);

                writer.WritePropertyName(PropName_ShortestDayNames);
                StringArraySerializeHandler(writer, value.ShortestDayNames);

                writer.WriteString(PropName_ShortTimePattern, value.ShortTimePattern);

                writer.WriteString(PropName_SortableDateTimePattern, value.SortableDateTimePattern);

                writer.WriteString(PropName_TimeSeparator, value.TimeSeparator);

                writer.WriteString(PropName_UniversalSortableDateTimePattern, value.UniversalSortableDateTimePattern);

                writer.WriteString(PropName_YearMonthPattern, value.YearMonthPattern);

                writer.WriteEndObject();
            }

            /// <summary>
            /// Defines the source generated JSON serialization contract metadata for a given type.
            /// </summary>
            public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Globalization.DigitShapes> DigitShapes => _DigitShapes ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Globalization.DigitShapes>)Options.GetTypeInfo(typeof(global::System.Globalization.DigitShapes));
            private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Globalization.DigitShapes> Create_DigitShapes(global::System.Text.Json.JsonSerializerOptions options)
            {
                if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Globalization.DigitShapes>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Globalization.DigitShapes> jsonTypeInfo))
                {
                    jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::System.Globalization.DigitShapes>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::System.Globalization.DigitShapes>(options));
                }
                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }

            /// <summary>
            /// Defines the source generated JSON serialization contract metadata for a given type.
            /// </summary>
            public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Globalization.NumberFormatInfo> NumberFormatInfo => _NumberFormatInfo ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Globalization.NumberFormatInfo>)Options.GetTypeInfo(typeof(global::System.Globalization.NumberFormatInfo));
            private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Globalization.NumberFormatInfo> Create_NumberFormatInfo(global::System.Text.Json.JsonSerializerOptions options)
            {
                if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Globalization.NumberFormatInfo>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Globalization.NumberFormatInfo> jsonTypeInfo))
                {
                    global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::System.Globalization.NumberFormatInfo> objectInfo = new()
                    {
                        ObjectCreator = () => new global::System.Globalization.NumberFormatInfo(),
                        ObjectWithParameterizedConstructorCreator = null,
                        PropertyMetadataInitializer = _ => NumberFormatInfoPropInit(options),
                        ConstructorParameterMetadataInitializer = null,
                        ConstructorAttributeProviderFactory = () => typeof(global::System.Globalization.NumberFormatInfo).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                        SerializeHandler = NumberFormatInfoSerializeHandler
                    };

                    jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::System.Globalization.NumberFormatInfo>(options, objectInfo);
                    jsonTypeInfo.NumberHandling = default;
                }
                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
        }
    }
}
#pragma warning restore CS0618 // Suppress warnings about obsolete members in generated code
