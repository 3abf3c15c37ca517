/*
 * Supplies System.Text.Json metadata and write handlers for Slack member records, member arrays
 * and member profiles. A member array is written by looping over its elements and calling the
 * single-member handler. That handler writes each field in a fixed order. It hands the nested
 * profile to JsonSerializer with the Profile metadata and the updated value to
 * TimestampSerializeHandler. The MemberArray and Profile properties resolve their metadata through
 * Options once and cache it in backing fields, so later reads reuse the same instance.
 */
#pragma warning disable 0162

namespace RenriVel.Protocols.Slack.Client
{
	///<summary>
	///Provides a <see cref="global::System.Text.Json.Serialization.JsonSerializerContext"/> instance configured for the provided <see cref="global::System.Text.Json.JsonSerializerOptions"/>.
	///</summary>
	internal partial class JsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
	{
		/// <summary>
		/// Writes one member as a JSON object whose property order is exactly the order of the
		/// calls below; a null member becomes a JSON null instead of an object.
		/// </summary>
		private void MemberSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.Slack.SlackUser.Member value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}
			writer.WriteStartObject();
			// Each name comes from a PropName_ field rather than a literal; Utf8JsonWriter writes
			// a JSON null for a null string value.
			writer.WriteString(PropName_id, value.id);
			writer.WriteString(PropName_team_id, value.team_id);
			writer.WriteString(PropName_name, value.name);
			writer.WriteBoolean(PropName_deleted, value.deleted);
			writer.WriteString(PropName_color, value.color);
			writer.WriteString(PropName_real_name, value.real_name);
			writer.WriteString(PropName_tz, value.tz);
			writer.WriteString(PropName_tz_label, value.tz_label);
			writer.WriteNumber(PropName_tz_offset, value.tz_offset);
			// The property name must be written first because JsonSerializer.Serialize emits only
			// a value; the Profile property supplies the cached profile metadata.
			writer.WritePropertyName(PropName_profile);
			global::System.Text.Json.JsonSerializer.Serialize(writer, value.profile, Profile);
			writer.WriteBoolean(PropName_is_admin, value.is_admin);
			writer.WriteBoolean(PropName_is_owner, value.is_owner);
			writer.WriteBoolean(PropName_is_primary_owner, value.is_primary_owner);
			writer.WriteBoolean(PropName_is_restricted, value.is_restricted);
			writer.WriteBoolean(PropName_is_ultra_restricted, value.is_ultra_restricted);
			writer.WriteBoolean(PropName_is_bot, value.is_bot);
			writer.WriteBoolean(PropName_is_app_user, value.is_app_user);
			// Same pattern as profile: name first, then TimestampSerializeHandler writes only the
			// value for updated.
			writer.WritePropertyName(PropName_updated);
			this.TimestampSerializeHandler(writer, value.updated);
			writer.WriteBoolean(PropName_is_email_confirmed, value.is_email_confirmed);
			writer.WriteString(PropName_who_can_share_contact_card, value.who_can_share_contact_card);
			writer.WriteBoolean(PropName_has_2fa, value.has_2fa);
			writer.WriteString(PropName_presence, value.presence);
			writer.WriteEndObject();
		}

		///<summary>
		///Defines the source generated JSON serialization contract metadata for a given type.
		///</summary>
		public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.SlackUser.Member[]> MemberArray
		{
			// The first read asks Options for the Member[] metadata and stores the result; every
			// later read returns the stored instance without another lookup.
			get => this._MemberArray ?? (this._MemberArray = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.SlackUser.Member[]>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.Slack.SlackUser.Member[])));
		}

		/// <summary>
		/// If the options carry a runtime custom converter for Member[], the type info from
		/// TryGetTypeInfoForRuntimeCustomConverter is used and the block below is skipped.
		/// </summary>
		private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.SlackUser.Member[]> Create_MemberArray(global::System.Text.Json.JsonSerializerOptions options)
		{
			if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.Slack.SlackUser.Member[]>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.SlackUser.Member[]> jsonTypeInfo))
			{
				global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::RenriVel.Protocols.Slack.SlackUser.Member[]> objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::RenriVel.Protocols.Slack.SlackUser.Member[]>
				{
					ObjectCreator = null,
					SerializeHandler = this.MemberArraySerializeHandler
				};

				jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo<global::RenriVel.Protocols.Slack.SlackUser.Member>(options, objectInfo);
				jsonTypeInfo.NumberHandling = null;
			}
			// Set on both branches, so converter-based and locally built metadata are both tied to
			// this context.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}

		/// <summary>
		/// Two members produce [{...},{...}]; an empty array produces []; a null element is written
		/// as null by MemberSerializeHandler.
		/// </summary>
		private void MemberArraySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.Slack.SlackUser.Member[]? value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}
			writer.WriteStartArray();
			for (int i = 0; i < value.Length; i++)
			{
				this.MemberSerializeHandler(writer, value[i]);
			}
			writer.WriteEndArray();
		}

		///<summary>
		///Defines the source generated JSON serialization contract metadata for a given type.
		///</summary>
		public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.SlackUser.Profile> Profile
		{
			get => this._Profile ?? (this._Profile = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.SlackUser.Profile>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.Slack.SlackUser.Profile)));
		}

		/// <summary>
		/// Profile metadata creates instances through the parameterless constructor and takes its
		/// property list from ProfilePropInit; with no SerializeHandler, profiles are written
		/// through that property metadata.
		/// </summary>
		private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.SlackUser.Profile> Create_Profile(global::System.Text.Json.JsonSerializerOptions options)
		{
			if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.Slack.SlackUser.Profile>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.SlackUser.Profile> jsonTypeInfo))
			{
				global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.Slack.SlackUser.Profile> objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.Slack.SlackUser.Profile>
				{
					ObjectCreator = static () => new global::RenriVel.Protocols.Slack.SlackUser.Profile(),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => JsonSourceGenerationContext.ProfilePropInit(options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.SlackUser.Profile).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
					SerializeHandler = null
				};

				jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
				jsonTypeInfo.NumberHandling = null;
			}
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
	}
}
