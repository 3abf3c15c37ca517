/*
 * Supplies System.Text.Json metadata for SlackUserPrefs.Channel and SlackUserPrefs.Global.
 * UserPrefsChannelPropInit describes the four Channel properties with getters and setters that the
 * serializer calls to read and fill instances. UserPrefsChannelSerializeHandler writes a Channel
 * straight to a Utf8JsonWriter in that same property order. For Global, the Global property caches
 * the type info that Options returns. Create_Global builds that info from a runtime custom
 * converter if the options have one, or else from object metadata wired to GlobalPropInit and
 * GlobalSerializeHandler.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
#pragma warning disable 8618

namespace RenriVel.Protocols.Slack.Client;

internal partial class JsonSourceGenerationContext
{
    #region Slack User Prefs JSON
    #region Channel
    /// <summary>
    /// Each descriptor's getter and setter cast the boxed object to Channel, so passing any other
    /// type throws InvalidCastException. Array slots 0 to 3 follow the same order as the keys
    /// written by UserPrefsChannelSerializeHandler.
    /// </summary>
    private static JsonPropertyInfo[] UserPrefsChannelPropInit(JsonSerializerOptions options)
    {
        // The length must equal the number of descriptors filled below, since any extra slot would
        // stay null.
        var properties = new JsonPropertyInfo[4];

        // With Converter null, the string converter comes from options. With JsonPropertyName
        // null, the JSON key is the CLR name "desktop" after any naming policy in options is
        // applied. AttributeProviderFactory looks the property up by reflection only when its
        // attributes are requested.
        var info0 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel),
            Converter = null,
            Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel)obj).desktop,
            Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel)obj).desktop = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "desktop",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel).GetProperty("desktop", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
        };
        // CreatePropertyInfo ties these values to options, so the descriptor follows that options
        // instance's settings.
        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

        var info1 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel),
            Converter = null,
            Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel)obj).mobile,
            Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel)obj).mobile = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "mobile",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel).GetProperty("mobile", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

        // muted is a non-nullable bool, so the default bool converter rejects a JSON null for this
        // key instead of storing false.
        var info2 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel),
            Converter = null,
            Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel)obj).muted,
            Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel)obj).muted = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "muted",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel).GetProperty("muted", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
        };
        properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

        // The JSON key keeps its underscores, "suppress_at_channel", because the CLR name is used
        // unchanged when options set no naming policy.
        var info3 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel),
            Converter = null,
            Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel)obj).suppress_at_channel,
            Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel)obj).suppress_at_channel = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "suppress_at_channel",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel).GetProperty("suppress_at_channel", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
        };
        properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

        return properties;
    }

    /// <summary>
    /// This fast path uses the PropName_ fields for keys instead of the descriptors above. A change
    /// to a Channel property must be made both here and in UserPrefsChannelPropInit.
    /// </summary>
    private void UserPrefsChannelSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel? value)
    {
        // A null Channel is written as the JSON literal null, not as an empty object.
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        // Every key is always written. A null desktop or mobile string is written as a JSON null
        // value rather than being skipped.
        writer.WriteStartObject();
        writer.WriteString(PropName_desktop, value.desktop);
        writer.WriteString(PropName_mobile, value.mobile);
        writer.WriteBoolean(PropName_muted, value.muted);
        writer.WriteBoolean(PropName_suppress_at_channel, value.suppress_at_channel);
        writer.WriteEndObject();
    }
    #endregion

    /// <summary>
    /// The JSON type info for <see cref="SlackUserPrefs.Global" />.
    /// <para>
    /// Use the property to obtain default instance metadata, or create a new instance to further customize serialization contracts.
    /// </para>
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.15.3008")]
    public JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Global> Global
    {
        // The first call stores the result in _Global, and later calls return that same instance
        // without consulting Options again.
        get => _Global ??= (JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Global>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Global));
    }

    /// <summary>
    /// Both branches end by setting OriginatingResolver, so every returned info points back to this
    /// context.
    /// </summary>
    private JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Global> Create_Global(JsonSerializerOptions options)
    {
        // If the options hold a converter for Global, the info built from it is used, and the
        // object metadata below is never created.
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Global>(options, out JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Global> jsonTypeInfo))
        {
            var objectInfo = new JsonObjectInfoValues<global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Global>
            {
                // Deserialization creates Global through its parameterless constructor and then
                // fills it through property setters, because no parameterized creator is given.
                ObjectCreator = static () => new global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Global(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => GlobalPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Global).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
                SerializeHandler = GlobalSerializeHandler
            };

            // The handler GlobalSerializeHandler lets writes skip the per-property descriptors,
            // much as the Channel handler does.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Global>(options, objectInfo);
            // Null here means Global sets no number handling of its own, so the setting in options
            // applies.
            jsonTypeInfo.NumberHandling = null;
        }

        // This marks which resolver produced the info, on both the converter path and the metadata
        // path.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    #endregion
}
