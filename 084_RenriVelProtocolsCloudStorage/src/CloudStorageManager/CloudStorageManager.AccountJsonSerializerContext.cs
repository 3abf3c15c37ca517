#pragma warning disable CS9113 // Parameter is unread.
#pragma warning disable IL2026 // Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access
#pragma warning disable IL3050 // Members annotated with 'RequiresDynamicCodeAttribute' require dynamic access
namespace RenriVel.Protocols.CloudStorage.CloudStorageManager {
    /// <inheritdoc />
    partial class CloudStorageManager {
        // <IAccountJsonSerializerContext>
        private partial class AccountJsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, IAccountJsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver {
            /// <summary>
            /// Builds the property contract for the interface: each entry pairs a JSON name with a
            /// typed getter cast from object, so the serializer can read values without reflection
            /// at run time. Every entry has a null Setter, so these properties can be written but
            /// never populated when reading JSON into this type.
            /// </summary>
            private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] IInteractionControllerPropInit(global::System.Text.Json.JsonSerializerOptions options)
            {
                    
                // The length must equal the number of slots filled below, 0 through 15. A larger
                // array would leave null entries, and a smaller one would throw
                // IndexOutOfRangeException when the last slots are assigned.
                var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[16];
                // AttributeProviderFactory is a lambda, so the reflection lookup of the real
                // property runs only when attribute data is asked for. It binds on name, return
                // type and an empty index list, which picks the non-indexed property of exactly
                // that type.
                properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, new() { IsProperty = true, IsPublic = true, IsVirtual = true, DeclaringType = typeof(global::RenriVel.Accounts.IInteractionController), Converter = null, Getter = static obj => ((global::RenriVel.Accounts.IInteractionController)obj).ApplicationName, Setter = null, PropertyName = "ApplicationName", AttributeProviderFactory = static () => typeof(global::RenriVel.Accounts.IInteractionController).GetProperty("ApplicationName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)});
                // Marks the getter as non-nullable. When the options respect nullable annotations,
                // a null read from this property is rejected during serialization instead of being
                // written as JSON null.
                properties[0].IsGetNullable = false;
                properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, new() { IsProperty = true, IsPublic = true, IsVirtual = true, DeclaringType = typeof(global::RenriVel.Accounts.IInteractionController), Converter = null, Getter = static obj => ((global::RenriVel.Accounts.IInteractionController)obj).ApplicationVersion, Setter = null, PropertyName = "ApplicationVersion", AttributeProviderFactory = static () => typeof(global::RenriVel.Accounts.IInteractionController).GetProperty("ApplicationVersion", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)});
                properties[1].IsGetNullable = false;
                properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, new() { IsProperty = true, IsPublic = true, IsVirtual = true, DeclaringType = typeof(global::RenriVel.Accounts.IInteractionController), Converter = null, Getter = static obj => ((global::RenriVel.Accounts.IInteractionController)obj).HwGuid, Setter = null, PropertyName = "HwGuid", AttributeProviderFactory = static () => typeof(global::RenriVel.Accounts.IInteractionController).GetProperty("HwGuid", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)});
                properties[2].IsGetNullable = false;
                properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, new() { IsProperty = true, IsPublic = true, IsVirtual = true, DeclaringType = typeof(global::RenriVel.Accounts.IInteractionController), Converter = null, Getter = static obj => ((global::RenriVel.Accounts.IInteractionController)obj).ApplicationGUID, Setter = null, PropertyName = "ApplicationGUID", AttributeProviderFactory = static () => typeof(global::RenriVel.Accounts.IInteractionController).GetProperty("ApplicationGUID", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)});
                properties[3].IsGetNullable = false;
                // A bool getter can never return null, so unlike the string slots no IsGetNullable
                // flag follows this entry.
                properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, new() { IsProperty = true, IsPublic = true, IsVirtual = true, DeclaringType = typeof(global::RenriVel.Accounts.IInteractionController), Converter = null, Getter = static obj => ((global::RenriVel.Accounts.IInteractionController)obj).AutoSynchronize, Setter = null, PropertyName = "AutoSynchronize", AttributeProviderFactory = static () => typeof(global::RenriVel.Accounts.IInteractionController).GetProperty("AutoSynchronize", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)});
                // CultureInfo is a reference type, so it is marked non-nullable just below, the
                // same way as the string properties.
                properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Globalization.CultureInfo>(options, new() { IsProperty = true, IsPublic = true, IsVirtual = true, DeclaringType = typeof(global::RenriVel.Accounts.IInteractionController), Converter = null, Getter = static obj => ((global::RenriVel.Accounts.IInteractionController)obj).CurrentCulture, Setter = null, PropertyName = "CurrentCulture", AttributeProviderFactory = static () => typeof(global::RenriVel.Accounts.IInteractionController).GetProperty("CurrentCulture", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Globalization.CultureInfo), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)});
                // With this flag set, a controller whose CurrentCulture is null fails under
                // nullable-annotation checks rather than writing null.
                properties[5].IsGetNullable = false;
                properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, new() { IsProperty = true, IsPublic = true, IsVirtual = true, DeclaringType = typeof(global::RenriVel.Accounts.IInteractionController), Converter = null, Getter = static obj => ((global::RenriVel.Accounts.IInteractionController)obj).DoNotPersistMailBodies, Setter = null, PropertyName = "DoNotPersistMailBodies", AttributeProviderFactory = static () => typeof(global::RenriVel.Accounts.IInteractionController).GetProperty("DoNotPersistMailBodies", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)});
                properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, new() { IsProperty = true, IsPublic = true, IsVirtual = true, DeclaringType = typeof(global::RenriVel.Accounts.IInteractionController), Converter = null, Getter = static obj => ((global::RenriVel.Accounts.IInteractionController)obj).ReadInPlaintext, Setter = null, PropertyName = "ReadInPlaintext", AttributeProviderFactory = static () => typeof(global::RenriVel.Accounts.IInteractionController).GetProperty("ReadInPlaintext", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)});
                properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, new() { IsProperty = true, IsPublic = true, IsVirtual = true, DeclaringType = typeof(global::RenriVel.Accounts.IInteractionController), Converter = null, Getter = static obj => ((global::RenriVel.Accounts.IInteractionController)obj).ConversationsEnabled, Setter = null, PropertyName = "ConversationsEnabled", AttributeProviderFactory = static () => typeof(global::RenriVel.Accounts.IInteractionController).GetProperty("ConversationsEnabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)});
                properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, new() { IsProperty = true, IsPublic = true, IsVirtual = true, DeclaringType = typeof(global::RenriVel.Accounts.IInteractionController), Converter = null, Getter = static obj => ((global::RenriVel.Accounts.IInteractionController)obj).MarkMessagesRecent, Setter = null, PropertyName = "MarkMessagesRecent", AttributeProviderFactory = static () => typeof(global::RenriVel.Accounts.IInteractionController).GetProperty("MarkMessagesRecent", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)});
                properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, new() { IsProperty = true, IsPublic = true, IsVirtual = true, DeclaringType = typeof(global::RenriVel.Accounts.IInteractionController), Converter = null, Getter = static obj => ((global::RenriVel.Accounts.IInteractionController)obj).IsNetworkAvailable, Setter = null, PropertyName = "IsNetworkAvailable", AttributeProviderFactory = static () => typeof(global::RenriVel.Accounts.IInteractionController).GetProperty("IsNetworkAvailable", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)});
                properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, new() { IsProperty = true, IsPublic = true, IsVirtual = true, DeclaringType = typeof(global::RenriVel.Accounts.IInteractionController), Converter = null, Getter = static obj => ((global::RenriVel.Accounts.IInteractionController)obj).InBackground, Setter = null, PropertyName = "InBackground", AttributeProviderFactory = static () => typeof(global::RenriVel.Accounts.IInteractionController).GetProperty("InBackground", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)});
                // Slot 12 is the one string property that gets no IsGetNullable = false line, so a
                // null path stays allowed and is written as JSON null.
                properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, new() { IsProperty = true, IsPublic = true, IsVirtual = true, DeclaringType = typeof(global::RenriVel.Accounts.IInteractionController), Converter = null, Getter = static obj => ((global::RenriVel.Accounts.IInteractionController)obj).AutoAcceptIncomingFilesPath, Setter = null, PropertyName = "AutoAcceptIncomingFilesPath", AttributeProviderFactory = static () => typeof(global::RenriVel.Accounts.IInteractionController).GetProperty("AutoAcceptIncomingFilesPath", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)});
                // The list is described by its declared type List<string>, so its elements go
                // through the string element contract of the options.
                properties[13] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<string>>(options, new() { IsProperty = true, IsPublic = true, IsVirtual = true, DeclaringType = typeof(global::RenriVel.Accounts.IInteractionController), Converter = null, Getter = static obj => ((global::RenriVel.Accounts.IInteractionController)obj).AdvancedParameters, Setter = null, PropertyName = "AdvancedParameters", AttributeProviderFactory = static () => typeof(global::RenriVel.Accounts.IInteractionController).GetProperty("AdvancedParameters", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Collections.Generic.List<string>), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)});
                // Non-nullable like the other reference-typed slots: a null list is refused when
                // nullable annotations are respected.
                properties[13].IsGetNullable = false;
                // Declared as the classifier interface, so the contract for the interface type is
                // used, not that of whatever concrete class the getter returns.
                properties[14] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Mail.Classification.IMailClassifier>(options, new() { IsProperty = true, IsPublic = true, IsVirtual = true, DeclaringType = typeof(global::RenriVel.Accounts.IInteractionController), Converter = null, Getter = static obj => ((global::RenriVel.Accounts.IInteractionController)obj).MailClassifier, Setter = null, PropertyName = "MailClassifier", AttributeProviderFactory = static () => typeof(global::RenriVel.Accounts.IInteractionController).GetProperty("MailClassifier", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::RenriVel.Mail.Classification.IMailClassifier), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)});
                properties[14].IsGetNullable = false;
                // Final slot, index 15, which fills the array exactly. Any added property needs a
                // new index and a larger array size above.
                properties[15] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, new() { IsProperty = true, IsPublic = true, IsVirtual = true, DeclaringType = typeof(global::RenriVel.Accounts.IInteractionController), Converter = null, Getter = static obj => ((global::RenriVel.Accounts.IInteractionController)obj).GetIceWarpLicenseKey, Setter = null, PropertyName = "GetIceWarpLicenseKey", AttributeProviderFactory = static () => typeof(global::RenriVel.Accounts.IInteractionController).GetProperty("GetIceWarpLicenseKey", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)});
                // The same array instance is returned to the caller, which attaches it to the
                // object contract for the interface.
                return properties;
            }

            // Intentionally not a static method because we create a delegate to it. Invoking delegates to instance
            // methods is almost as fast as virtual calls. Static methods need to go through a shuffle thunk.
            private void IInteractionControllerSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Accounts.IInteractionController? value)
            {
                // A null controller is written as a bare JSON null, with no object braces.
                if (value is null)
                {
                    // Writes the null token in the current position, whether that is a property
                    // value, array element or top-level value.
                    writer.WriteNullValue();
                    return;
                }

                // The properties below follow the same order as the metadata array, so the fast
                // path and the metadata path emit identical JSON layouts.
                writer.WriteStartObject();
                // WriteString with a null string value writes JSON null for that property instead
                // of throwing.
                writer.WriteString(PropName_ApplicationName, value.ApplicationName);
                writer.WriteString(PropName_ApplicationVersion, value.ApplicationVersion);
                writer.WriteString(PropName_HwGuid, value.HwGuid);
                writer.WriteString(PropName_ApplicationGUID, value.ApplicationGUID);
                // Booleans are written as JSON true or false literals.
                writer.WriteBoolean(PropName_AutoSynchronize, value.AutoSynchronize);
                // The name must be written before the nested handler runs, because that handler
                // writes only a value. Leaving out this call would make the writer throw for a
                // value written inside an object without a name.
                writer.WritePropertyName(PropName_CurrentCulture);
                // Delegates the culture value to the matching handler of this context, which
                // decides how a CultureInfo (or null) is encoded.
                CultureInfoSerializeHandler(writer, value.CurrentCulture);
                writer.WriteBoolean(PropName_DoNotPersistMailBodies, value.DoNotPersistMailBodies);
                writer.WriteBoolean(PropName_ReadInPlaintext, value.ReadInPlaintext);
                writer.WriteBoolean(PropName_ConversationsEnabled, value.ConversationsEnabled);
                writer.WriteBoolean(PropName_MarkMessagesRecent, value.MarkMessagesRecent);
                writer.WriteBoolean(PropName_IsNetworkAvailable, value.IsNetworkAvailable);
                writer.WriteBoolean(PropName_InBackground, value.InBackground);
                // The path is written as a plain string value, or JSON null when the property
                // returns null.
                writer.WriteString(PropName_AutoAcceptIncomingFilesPath, value.AutoAcceptIncomingFilesPath);
                // Same name-then-value pairing as the culture: the list handler writes only the
                // array value.
                writer.WritePropertyName(PropName_AdvancedParameters);
                // The list handler writes the strings as a JSON array, or null for a null list.
                ListStringSerializeHandler(writer, value.AdvancedParameters);
                // Property name for the classifier, followed by a value written by its own
                // handler.
                writer.WritePropertyName(PropName_MailClassifier);
                // The classifier handler receives the value typed as the interface, so it sees
                // only what the interface exposes.
                IMailClassifierSerializeHandler(writer, value.MailClassifier);
                // Last property, written before the object is closed.
                writer.WriteBoolean(PropName_GetIceWarpLicenseKey, value.GetIceWarpLicenseKey);
                // Closes the object opened above. The writer must be at the same depth as after
                // WriteStartObject, which holds because every nested handler writes exactly one
                // complete value.
                writer.WriteEndObject();
            }
            
            /// <summary>
            /// Defines the source generated JSON serialization contract metadata for a given type.
            /// </summary>
            public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Accounts.SecretType> SecretType => _SecretType ?? (_SecretType = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Accounts.SecretType>)Options.GetTypeInfo(typeof(global::RenriVel.Accounts.SecretType)));
            /// <summary>
            /// Creates the SecretType contract the first time Options.GetTypeInfo asks for it. The
            /// SecretType property caches that result, so later reads skip this method.
            /// </summary>
            private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Accounts.SecretType> Create_SecretType(global::System.Text.Json.JsonSerializerOptions options)
            {
                // A converter registered at run time on the options takes priority. Only when none
                // is found does the method fall back to the string-based enum converter below.
                if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Accounts.SecretType>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Accounts.SecretType> jsonTypeInfo))
                {
                    // Uses the string enum converter, so values are written as their member names
                    // rather than their numeric values. ExpandConverter lets a converter factory
                    // produce the concrete converter for this type against the given options.
                    global::System.Text.Json.Serialization.JsonConverter converter = ExpandConverter(typeof(global::RenriVel.Accounts.SecretType), new global::System.Text.Json.Serialization.JsonStringEnumConverter<global::RenriVel.Accounts.SecretType>(), options, true);
                    // An enum has no properties, so a value contract with only the converter is
                    // created, with no property list and no constructor metadata.
                    jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::RenriVel.Accounts.SecretType>(options, converter);
                }

                // Records this context as the resolver that produced the contract, in both
                // branches, so options that chain several resolvers can tell which one answered.
                jsonTypeInfo.OriginatingResolver = this;
                // The contract returned here is the one the SecretType property casts and stores
                // in its backing field.
                return jsonTypeInfo;
            }
            /// <summary>
            /// Defines the source generated JSON serialization contract metadata for a given type.
            /// </summary>
            public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Mail.Classification.IMailClassifier> IMailClassifier => _IMailClassifier ?? (_IMailClassifier = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Mail.Classification.IMailClassifier>)Options.GetTypeInfo(typeof(global::RenriVel.Mail.Classification.IMailClassifier)));
        }
        // </IAccountJsonSerializerContext>
    }
}
