#pragma warning disable
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.RocketChat.Client
{
    internal partial class JsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Italic> Create_Italic(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.RocketChat.Client.Markdown.Italic>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Italic> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.Italic>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Protocols.RocketChat.Client.Markdown.Italic() { Value = (global::RenriVel.Protocols.RocketChat.Client.Markdown.IMarkup[])args[0], MarkdownType = (string)args[1] },
                    PropertyMetadataInitializer = _ => ItalicPropInit(options),
                    ConstructorParameterMetadataInitializer = ItalicCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Italic).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = ItalicSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ItalicPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.IMarkup[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Italic),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.Italic)obj).Value,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.Italic)obj).Value = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = "value",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Italic).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.IMarkup[]), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.IMarkup[]>(options, info0);
            properties[0].IsRequired = true;
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode)obj).MarkdownType,
                Setter = static (obj, value) => { throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."); },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MarkdownType",
                JsonPropertyName = "type",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode).GetProperty("MarkdownType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            properties[1].IsRequired = true;
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            return properties;
        }
        private void ItalicSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.RocketChat.Client.Markdown.Italic value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_value);
            IMarkupArraySerializeHandler(writer, value.Value);
            writer.WriteString(PropName_type, value.MarkdownType);

            writer.WriteEndObject();
        }
        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] ItalicCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new()
            {
                Name = "Value",
                ParameterType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.IMarkup[]),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true
            },
            new()
            {
                Name = "MarkdownType",
                ParameterType = typeof(string),
                Position = 1,
                IsNullable = false,
                IsMemberInitializer = true
            },
        };

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.KaTeX> KaTeX => _KaTeX ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.KaTeX>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.KaTeX));
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.KaTeX> Create_KaTeX(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.RocketChat.Client.Markdown.KaTeX>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.KaTeX> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.KaTeX>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Protocols.RocketChat.Client.Markdown.KaTeX() { Value = (string)args[0], MarkdownType = (string)args[1] },
                    PropertyMetadataInitializer = _ => KaTeXPropInit(options),
                    ConstructorParameterMetadataInitializer = KaTeXCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.KaTeX).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = KaTeXSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] KaTeXPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.KaTeX),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.KaTeX)obj).Value,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.KaTeX)obj).Value = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = "value",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.KaTeX).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            properties[0].IsRequired = true;
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode)obj).MarkdownType,
                Setter = static (obj, value) => { throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."); },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MarkdownType",
                JsonPropertyName = "type",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode).GetProperty("MarkdownType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            properties[1].IsRequired = true;
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            return properties;
        }
        private void KaTeXSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.RocketChat.Client.Markdown.KaTeX value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_value, value.Value);
            writer.WriteString(PropName_type, value.MarkdownType);
            writer.WriteEndObject();
        }
        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] KaTeXCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new()
            {
                Name = "Value",
                ParameterType = typeof(string),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true
            },
            new()
            {
                Name = "MarkdownType",
                ParameterType = typeof(string),
                Position = 1,
                IsNullable = false,
                IsMemberInitializer = true
            },
        };

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.LineBreak> LineBreak => _LineBreak ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.LineBreak>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.LineBreak));
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.LineBreak> Create_LineBreak(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.RocketChat.Client.Markdown.LineBreak>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.LineBreak> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.LineBreak>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Protocols.RocketChat.Client.Markdown.LineBreak() { MarkdownType = (string)args[0] },
                    PropertyMetadataInitializer = _ => LineBreakPropInit(options),
                    ConstructorParameterMetadataInitializer = LineBreakCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.LineBreak).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = LineBreakSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
