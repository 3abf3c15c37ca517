/*
 * Tells System.Text.Json how the desktop account manager's serializer context reads and writes
 * passphrase settings and AirSync account configuration. Each Create_ method first checks whether
 * the options carry a runtime custom converter for the type, and uses it if so. Otherwise it
 * builds object metadata from a parameterless constructor, a property initializer and a direct
 * serialize handler. The property list supplies the getters and setters used on deserialization,
 * while the serialize handler writes JSON itself in a fixed member order. Public type-info
 * properties cache the first result of Options.GetTypeInfo in a backing field.
 */
using RenriVel.Contact;
using RenriVel.Import.Thunderbird.Provider.Abstractions.Account;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.Matrix;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using System;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Path = System.IO.Path;

namespace RenriVel.Accounts;

/// <summary>
/// The <see cref="AccountManager"/> class for desktop applications.
/// </summary>
public sealed partial class DesktopAccountManager : AccountManager
{
	/// <summary>
	/// The serializer context with support for account types.
	/// </summary>
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
	{
		/// <summary>
		/// Builds the metadata the options use for PassphraseConfiguration, either from a
		/// registered converter or from the descriptions below.
		/// </summary>
		private JsonTypeInfo<global::RenriVel.PassphraseConfiguration> Create_PassphraseConfiguration(global::System.Text.Json.JsonSerializerOptions options)
		{

			// A converter registered in the options for this type wins, and the object metadata
			// below is then skipped entirely.
			if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.PassphraseConfiguration>(options, out JsonTypeInfo<global::RenriVel.PassphraseConfiguration> jsonTypeInfo))
			{
				JsonObjectInfoValues<global::RenriVel.PassphraseConfiguration> objectInfo = new JsonObjectInfoValues<global::RenriVel.PassphraseConfiguration>
				{
					// Deserialization creates an empty instance with the parameterless constructor
					// and then assigns each property that has a setter.
					ObjectCreator = () => new global::RenriVel.PassphraseConfiguration(),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => PassphraseConfigurationPropInit(options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = () => typeof(global::RenriVel.PassphraseConfiguration).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
					SerializeHandler = PassphraseConfigurationSerializeHandler
				};

				jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::RenriVel.PassphraseConfiguration>(options, objectInfo);
				// A null value means the number handling configured on the options applies to this
				// type.
				jsonTypeInfo.NumberHandling = null;
			}

			// Set on both branches, so converter-backed metadata is also attributed to this
			// context.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}

		private static JsonPropertyInfo[] PassphraseConfigurationPropInit(JsonSerializerOptions options)
		{
			// The size must match the four entries filled below. Adding a member means resizing
			// this array and also updating the serialize handler, which writes members
			// independently of this list.
			JsonPropertyInfo[] properties = new JsonPropertyInfo[4];

			var info0 = new JsonPropertyInfoValues<global::System.Buffers.Secret<char>>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::RenriVel.PassphraseConfiguration),
				Converter = null,
				Getter = static obj => ((global::RenriVel.PassphraseConfiguration)obj).Passphrase,
				Setter = static (obj, value) => ((global::RenriVel.PassphraseConfiguration)obj).Passphrase = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Passphrase",
				JsonPropertyName = null,
				AttributeProviderFactory = () => typeof(global::RenriVel.PassphraseConfiguration).GetProperty("Passphrase", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Buffers.Secret<char>), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			properties[0] = JsonMetadataServices.CreatePropertyInfo<global::System.Buffers.Secret<char>>(options, info0);
			// Passphrase is declared non-nullable in both directions, so when the options respect
			// nullable annotations, a null read or written here is rejected.
			properties[0].IsGetNullable = false;
			properties[0].IsSetNullable = false;

			var info1 = new JsonPropertyInfoValues<bool>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::RenriVel.PassphraseConfiguration),
				Converter = null,
				Getter = static obj => ((global::RenriVel.PassphraseConfiguration)obj).SavePassphrase,
				Setter = static (obj, value) => ((global::RenriVel.PassphraseConfiguration)obj).SavePassphrase = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "SavePassphrase",
				JsonPropertyName = null,
				AttributeProviderFactory = () => typeof(global::RenriVel.PassphraseConfiguration).GetProperty("SavePassphrase", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			// SavePassphrase is a bool, so no nullability flags are needed.
			properties[1] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info1);

			var info2 = new JsonPropertyInfoValues<global::System.DateTime>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::RenriVel.PassphraseConfiguration),
				Converter = null,
				Getter = static obj => ((global::RenriVel.PassphraseConfiguration)obj).Created,
				Setter = null,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Created",
				JsonPropertyName = null,
				AttributeProviderFactory = () => typeof(global::RenriVel.PassphraseConfiguration).GetProperty("Created", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.DateTime), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			properties[2] = JsonMetadataServices.CreatePropertyInfo<global::System.DateTime>(options, info2);

			var info3 = new JsonPropertyInfoValues<bool>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::RenriVel.PassphraseConfiguration),
				Converter = null,
				Getter = static obj => ((global::RenriVel.PassphraseConfiguration)obj).IsClear,
				Setter = null,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "IsClear",
				JsonPropertyName = null,
				AttributeProviderFactory = () => typeof(global::RenriVel.PassphraseConfiguration).GetProperty("IsClear", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			properties[3] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);

			return properties;
		}

		/// <summary>
		/// Writes the JSON null literal for a null instance. Otherwise it writes an object whose
		/// members always appear in the order Passphrase, SavePassphrase, Created, IsClear.
		/// </summary>
		private void PassphraseConfigurationSerializeHandler(Utf8JsonWriter writer, global::RenriVel.PassphraseConfiguration? value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}

			writer.WriteStartObject();
			writer.WritePropertyName(PropName_Passphrase);
			// The name is written first and SecretCharSerializeHandler supplies the value, so that
			// handler must emit exactly one JSON value to keep the object well formed.
			SecretCharSerializeHandler(writer, value.Passphrase);
			writer.WriteBoolean(PropName_SavePassphrase, value.SavePassphrase);
			// Utf8JsonWriter writes a DateTime as an ISO 8601 string, so readers of the output get
			// text rather than a number.
			writer.WriteString(PropName_Created, value.Created);
			writer.WriteBoolean(PropName_IsClear, value.IsClear);
			writer.WriteEndObject();
		}

		/// <summary>
		/// Provides metadata about the <see cref="RenriVel.Protocols.AirSync.AirSyncAccountConfiguration"/> type.
		/// </summary>
		public JsonTypeInfo<RenriVel.Protocols.AirSync.AirSyncAccountConfiguration> AirSyncAccountConfiguration => this._AirSyncAccountConfiguration ??= (JsonTypeInfo<global::RenriVel.Protocols.AirSync.AirSyncAccountConfiguration>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.AirSync.AirSyncAccountConfiguration));

		/// <summary>
		/// Builds AirSyncAccountConfiguration metadata with the same steps as the passphrase type,
		/// using its own property initializer and serialize handler.
		/// </summary>
		private JsonTypeInfo<global::RenriVel.Protocols.AirSync.AirSyncAccountConfiguration> Create_AirSyncAccountConfiguration(global::System.Text.Json.JsonSerializerOptions options)
		{

			// A runtime converter for AirSyncAccountConfiguration in the options takes precedence
			// over the descriptions that follow.
			if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.AirSync.AirSyncAccountConfiguration>(options, out JsonTypeInfo<global::RenriVel.Protocols.AirSync.AirSyncAccountConfiguration> jsonTypeInfo))
			{
				JsonObjectInfoValues<global::RenriVel.Protocols.AirSync.AirSyncAccountConfiguration> objectInfo = new JsonObjectInfoValues<global::RenriVel.Protocols.AirSync.AirSyncAccountConfiguration>
				{
					// Requires a parameterless constructor, since no parameterized creator or
					// constructor parameter metadata is given.
					ObjectCreator = () => new global::RenriVel.Protocols.AirSync.AirSyncAccountConfiguration(),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => AirSyncAccountConfigurationPropInit(options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = () => typeof(global::RenriVel.Protocols.AirSync.AirSyncAccountConfiguration).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
					SerializeHandler = AirSyncAccountConfigurationSerializeHandler
				};

				jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.AirSync.AirSyncAccountConfiguration>(options, objectInfo);
				// Leaves number handling to the options, as for the passphrase type.
				jsonTypeInfo.NumberHandling = null;
			}

			// Attributes the result to this context whichever branch produced it.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
	}
}
