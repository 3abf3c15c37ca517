/*
 * Supplies System.Text.Json metadata and write handlers for the account-configuration object
 * graph, so those types can be serialized through a fixed context rather than by runtime
 * reflection over members. Each public type-info property asks Options once and caches the result.
 * Each matching Create_ method builds that metadata unless TryGetTypeInfoForRuntimeCustomConverter
 * yields one, and in both cases marks this context as the originating resolver. The object
 * handlers write properties in a fixed order and pass nested values to the handler for each nested
 * type, so one write of an IInteractionController reaches the chat-service and mail-classifier
 * handlers below.
 */
using System.CodeDom.Compiler;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Security;
using System.Text.Json.Serialization;
using System.Web;
using RenriVel.Accounts;
using RenriVel.Accounts.HelperClasses;
using RenriVel.Protocols.CloudStorage.Common;
using RenriVel.Protocols.CloudStorage.DropBox;
using RenriVel.Protocols.CloudStorage.Custom_Upload.Authentication;
using RenriVel.Protocols.CloudStorage.Custom_Upload;
using RenriVel.Authentication;
using RenriVel.Authentication.OAuth;
using RenriVel.Extensions;
using RenriVel.Streams.Enums;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
{
    /// <summary>
    /// Provides a custom JSON serialization and deserialization context for ICloudStorageAccountConfiguration and
    /// related types.
    /// </summary>
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
        /// <summary>
        /// Writes an IInteractionController as one JSON object. A null value becomes a JSON null
        /// and no object is opened. Property names come from the PropName_ constants, so renaming
        /// one changes the wire format. The field order here is the order in the output. Nested
        /// values are passed to their own handlers after WritePropertyName, because each handler
        /// writes only a value and never a name.
        /// </summary>
        private void IInteractionControllerSerializeHandler(Utf8JsonWriter writer, IInteractionController? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteString(PropName_ApplicationName, value.ApplicationName);
            writer.WriteString(PropName_ApplicationVersion, value.ApplicationVersion);
            writer.WriteString(PropName_HwGuid, value.HwGuid);
            writer.WriteString(PropName_ApplicationGUID, value.ApplicationGUID);
            writer.WriteBoolean(PropName_AutoSynchronize, value.AutoSynchronize);
            writer.WritePropertyName(PropName_CurrentCulture);
            CultureInfoSerializeHandler(writer, value.CurrentCulture);
            writer.WritePropertyName(PropName_EmSyncLogger);
            ILoggerSerializeHandler(writer, value.EmSyncLogger);
            writer.WriteBoolean(PropName_DoNotPersistMailBodies, value.DoNotPersistMailBodies);
            writer.WriteBoolean(PropName_ReadInPlaintext, value.ReadInPlaintext);
            writer.WriteBoolean(PropName_ConversationsEnabled, value.ConversationsEnabled);
            writer.WriteBoolean(PropName_MarkMessagesRecent, value.MarkMessagesRecent);
            writer.WriteBoolean(PropName_IsNetworkAvailable, value.IsNetworkAvailable);
            writer.WriteBoolean(PropName_InBackground, value.InBackground);
            // The chat service handler writes only null or an empty object, so no state of that
            // service reaches the JSON.
            writer.WritePropertyName(PropName_ChatInteractionService);
            IChatInteractionServiceSerializeHandler(writer, value.ChatInteractionService);
            writer.WriteString(PropName_AutoAcceptIncomingFilesPath, value.AutoAcceptIncomingFilesPath);
            writer.WritePropertyName(PropName_AdvancedParameters);
            ListStringSerializeHandler(writer, value.AdvancedParameters);
            writer.WritePropertyName(PropName_MailClassifier);
            IMailClassifierSerializeHandler(writer, value.MailClassifier);
            writer.WriteBoolean(PropName_GetIceWarpLicenseKey, value.GetIceWarpLicenseKey);
            writer.WritePropertyName(PropName_UserAgentHeader);
            ProductInfoHeaderValueSerializeHandler(writer, value.UserAgentHeader);
            writer.WriteEndObject();
        }

        /// <summary>
        /// On first access, asks Options for the SecretType metadata and caches the cast result in
        /// _SecretType; later reads return the cached instance.
        /// </summary>
        public JsonTypeInfo<SecretType> SecretType
        {
            get => _SecretType ?? (_SecretType = (JsonTypeInfo<SecretType>)Options.GetTypeInfo(typeof(SecretType)));
        }

        private JsonTypeInfo<SecretType> Create_SecretType(JsonSerializerOptions options)
        {
            // If TryGetTypeInfoForRuntimeCustomConverter returns a type info, it is used
            // unchanged; the string-enum converter below is applied only when it does not.
            if (!TryGetTypeInfoForRuntimeCustomConverter<SecretType>(options, out JsonTypeInfo<SecretType> jsonTypeInfo))
            {
                // SecretType is written with JsonStringEnumConverter, so its values appear as
                // member names rather than numbers, unlike Capabilities further down.
                JsonConverter converter = ExpandConverter(typeof(SecretType), new JsonStringEnumConverter<SecretType>(), options, true);
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<SecretType>(options, converter);
            }
            // Set on both paths, so the metadata always records this context as its source, even
            // when the type info came from the runtime check.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Same lazy cache pattern as SecretType, backed by _IChatInteractionService.
        /// </summary>
        public JsonTypeInfo<IChatInteractionService> IChatInteractionService
        {
            get => _IChatInteractionService ?? (_IChatInteractionService = (JsonTypeInfo<IChatInteractionService>)Options.GetTypeInfo(typeof(IChatInteractionService)));
        }

        private JsonTypeInfo<IChatInteractionService> Create_IChatInteractionService(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<IChatInteractionService>(options, out JsonTypeInfo<IChatInteractionService> jsonTypeInfo))
            {
                // ObjectCreator is null, so this metadata gives the serializer no way to construct
                // an IChatInteractionService when reading JSON; it serves writing only.
                JsonObjectInfoValues<IChatInteractionService> objectInfo = new JsonObjectInfoValues<IChatInteractionService>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (_) => IChatInteractionServicePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = IChatInteractionServiceSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<IChatInteractionService>(options, objectInfo);
                // A null NumberHandling means the setting from options applies instead of a
                // per-type override.
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Returns an empty array, so the metadata declares no properties, which matches the
        /// handler below writing an empty object.
        /// </summary>
        private static JsonPropertyInfo[] IChatInteractionServicePropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = [];
            return properties;
        }
        /// <summary>
        /// Writes null for a null service and otherwise an empty object, whatever the runtime type
        /// of the service is.
        /// </summary>
        private void IChatInteractionServiceSerializeHandler(Utf8JsonWriter writer, IChatInteractionService? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteEndObject();
        }

        /// <summary>
        /// Lazily caches the IMailClassifier metadata in _IMailClassifier on first access.
        /// </summary>
        public JsonTypeInfo<RenriVel.Mail.Classification.IMailClassifier> IMailClassifier
        {
            get => _IMailClassifier ?? (_IMailClassifier = (JsonTypeInfo<RenriVel.Mail.Classification.IMailClassifier>)Options.GetTypeInfo(typeof(RenriVel.Mail.Classification.IMailClassifier)));
        }

        private JsonTypeInfo<RenriVel.Mail.Classification.IMailClassifier> Create_IMailClassifier(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<RenriVel.Mail.Classification.IMailClassifier>(options, out JsonTypeInfo<RenriVel.Mail.Classification.IMailClassifier> jsonTypeInfo))
            {
                // As with the chat service, no creator is supplied, so reading an IMailClassifier
                // has no instance to fill; only writing is described.
                JsonObjectInfoValues<RenriVel.Mail.Classification.IMailClassifier> objectInfo = new JsonObjectInfoValues<RenriVel.Mail.Classification.IMailClassifier>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (JsonSerializerContext _) => IMailClassifierPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = IMailClassifierSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<RenriVel.Mail.Classification.IMailClassifier>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Describes exactly one property, RequiredHeaders, read through the interface; its Setter
        /// is null, so the property cannot be populated on read.
        /// </summary>
        private static JsonPropertyInfo[] IMailClassifierPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[1];
            // JsonPropertyName is null, so the JSON name comes from PropertyName together with any
            // naming policy in options. AttributeProviderFactory reflects the interface property
            // only when its attributes are requested.
            JsonPropertyInfoValues<string[]> info0 = new JsonPropertyInfoValues<string[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(RenriVel.Mail.Classification.IMailClassifier),
                Converter = null,
                Getter = (obj) => ((RenriVel.Mail.Classification.IMailClassifier)obj).RequiredHeaders,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "RequiredHeaders",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(RenriVel.Mail.Classification.IMailClassifier).GetProperty("RequiredHeaders", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string[]), Type.EmptyTypes, null)
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string[]>(options, info0);
            // Marks the getter as not returning null, which tells nullability checks in the
            // serializer that RequiredHeaders is expected to hold an array.
            properties[0].IsGetNullable = false;
            return properties;
        }
        /// <summary>
        /// Writes the classifier as an object holding only RequiredHeaders, for example
        /// {"RequiredHeaders":["From"]} if the name constant is "RequiredHeaders". A null
        /// classifier is written as JSON null.
        /// </summary>
        private void IMailClassifierSerializeHandler(Utf8JsonWriter writer, RenriVel.Mail.Classification.IMailClassifier? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WritePropertyName(PropName_RequiredHeaders);
            // The array is passed to StringArraySerializeHandler so that element writing and a
            // possible null array are handled in one place.
            StringArraySerializeHandler(writer, value.RequiredHeaders);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Lazily caches the Capabilities metadata in _Capabilities.
        /// </summary>
        public JsonTypeInfo<Capabilities> Capabilities
        {
            get => _Capabilities ?? (_Capabilities = (JsonTypeInfo<Capabilities>)Options.GetTypeInfo(typeof(Capabilities)));
        }

        private JsonTypeInfo<Capabilities> Create_Capabilities(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<Capabilities>(options, out JsonTypeInfo<Capabilities> jsonTypeInfo))
            {
                // Uses the library's default enum converter, which writes the underlying numeric
                // value unless options change that. This differs from SecretType, which is written
                // by name.
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<Capabilities>(options, JsonMetadataServices.GetEnumConverter<Capabilities>(options));
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Lazily caches the DropboxAccountConfiguration metadata in _DropboxAccountConfiguration
        /// on first access.
        /// </summary>
        public JsonTypeInfo<RenriVel.Protocols.CloudStorage.DropBox.DropboxAccountConfiguration> DropboxAccountConfiguration
        {
            get => _DropboxAccountConfiguration ?? (_DropboxAccountConfiguration = (JsonTypeInfo<RenriVel.Protocols.CloudStorage.DropBox.DropboxAccountConfiguration>)Options.GetTypeInfo(typeof(RenriVel.Protocols.CloudStorage.DropBox.DropboxAccountConfiguration)));
        }

        private JsonTypeInfo<RenriVel.Protocols.CloudStorage.DropBox.DropboxAccountConfiguration> Create_DropboxAccountConfiguration(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<RenriVel.Protocols.CloudStorage.DropBox.DropboxAccountConfiguration>(options, out JsonTypeInfo<RenriVel.Protocols.CloudStorage.DropBox.DropboxAccountConfiguration> jsonTypeInfo))
            {
                // Unlike the interface entries, this one has a parameterless ObjectCreator, so
                // reading a Dropbox configuration first constructs an empty instance and then
                // fills it using the properties from DropboxAccountConfigurationPropInit.
                JsonObjectInfoValues<RenriVel.Protocols.CloudStorage.DropBox.DropboxAccountConfiguration> objectInfo = new JsonObjectInfoValues<RenriVel.Protocols.CloudStorage.DropBox.DropboxAccountConfiguration>
                {
                    ObjectCreator = () => new RenriVel.Protocols.CloudStorage.DropBox.DropboxAccountConfiguration(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (JsonSerializerContext _) => DropboxAccountConfigurationPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(RenriVel.Protocols.CloudStorage.DropBox.DropboxAccountConfiguration).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null),
                    SerializeHandler = DropboxAccountConfigurationSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<RenriVel.Protocols.CloudStorage.DropBox.DropboxAccountConfiguration>(options, objectInfo);
                // Number handling again comes from options. OriginatingResolver is then set on
                // both paths, as in the other Create_ methods.
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
