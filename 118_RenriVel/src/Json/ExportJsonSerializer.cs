/*
 * Exports a mail account and all of its nested sub-accounts as one JSON object keyed by
 * configuration UID, and rebuilds that tree on import. SerializeForExport walks the binding tree
 * depth-first and passes each configuration to Write. Write serializes it with one of two option
 * sets, reparses the text and copies it to the writer, removing from its TypeValue object secrets,
 * avatars, export-ignored properties, empty containers and values equal to their DefaultValue.
 * Attribute lookups for each type name are cached in a static dictionary guarded by a lock.
 */
using System.ComponentModel;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Security;

namespace RenriVel.Json
{
    public static class ExportJsonSerializer
    {
        /// <summary>
        /// Writes one outer object whose properties are the account and each descendant, each named
        /// by its ConfigurationUID, and passes both flags to every Write call. The writer is
        /// flushed at the end, so all bytes have reached the underlying output when this returns.
        /// </summary>
        public static void SerializeForExport(MailAccountConfiguration mailAccount, Utf8JsonWriter writer, bool plaintextPassword,
            bool includeAvatar)
        {
            writer.WriteStartObject();
            AddAccount(mailAccount);
            // Recursion is depth-first: each sub-account is written before its own children and
            // then the loop moves to the next sibling, so the output is flat even though the
            // accounts form a tree.
            AddSubAccounts(mailAccount);
            writer.WriteEndObject();
            writer.Flush();
            return;

            void AddAccount(IAccountConfiguration config)
            {
                // The UID becomes the property name, and import copies it back from this key into
                // ConfigurationUID.
                writer.WritePropertyName(config.ConfigurationUID);
                Write(config, writer, plaintextPassword, includeAvatar);
            }

            void AddSubAccounts(IBindingAccountConfiguration bindingConfig)
            {
                foreach (IAccountConfiguration? accountConfig in
                         bindingConfig.AccountConfigurations)
                {
                    AddAccount(accountConfig);

                    if (accountConfig is IBindingAccountConfiguration sub)
                        AddSubAccounts(sub);
                }
            }
        }

        /// <summary>
        /// Serializes through the converter-backed options, reparses the text as a JsonDocument and
        /// re-emits it as an object. Only the TypeValue property is filtered; every other top-level
        /// property is copied unchanged.
        /// </summary>
        public static void Write(IAccountConfiguration config, Utf8JsonWriter writer, bool plaintextPassword,
            bool includeAvatar)
        {
            // The plaintextPassword flag picks the option set, and with it the password manager
            // that JsonSecretConverter is built with.
            string stringRepresentation = JsonSerializer.Serialize(config,
                plaintextPassword ? jsonPlaintextPasswordOptions : jsonNoPasswordOptions);

            using JsonDocument root = JsonDocument.Parse(stringRepresentation);

            writer.WriteStartObject();

            JsonElement rootElement = root.RootElement;
            // The Type string is both the cache key and the name passed to Type.GetType.
            // GetProperty throws KeyNotFoundException if Type is absent, and a JSON null reaches
            // the explicit throw.
            string type = rootElement.GetProperty("Type").GetString() ??
                          throw new InvalidOperationException("Type property must be string");

            Dictionary<string, IReadOnlyList<Attribute>>? map;

            // Lookup and fill happen inside one lock on the shared cache, so concurrent calls
            // reflect a given type name at most once.
            lock (attributeMap)
            {
                if (!attributeMap.TryGetValue(type, out map))
                {
                    map = null;

                    // If the name does not resolve, the property list is empty and the type is
                    // cached with no map, so later calls skip nothing and test no defaults for it.
                    PropertyInfo[] props = System.Type.GetType(type)
                                               ?.GetProperties(BindingFlags.Public | BindingFlags.Instance) ??
                                           [];

                    foreach (PropertyInfo prop in props)
                    {
                        List<Attribute>? attributes = null;

                        // Inherited attributes are included; only DefaultValue and ExportIgnore
                        // are kept, and a property gets a map entry only when it carries at least
                        // one of them.
                        foreach (object attribute in prop.GetCustomAttributes(true))
                        {
                            if (attribute is DefaultValueAttribute or ExportIgnoreAttribute)
                                (attributes ??= []).Add((attribute as Attribute)!);
                        }

                        if (attributes != null)
                            (map ??= [])[prop.Name] = attributes;
                    }

                    attributeMap[type] = map!;
                }
            }

            foreach (JsonProperty value in rootElement.EnumerateObject())
            {
                // TypeValue holds the type-specific settings, and all the pruning below applies
                // only inside it.
                if (value.NameEquals("TypeValue"))
                {
                    writer.WritePropertyName("TypeValue");
                    writer.WriteStartObject();

                    foreach (JsonProperty jsonValue in value.Value.EnumerateObject())
                    {
                        // Secret and Avatar are removed by name according to the two flags, before
                        // any attribute check.
                        if (!plaintextPassword && jsonValue.NameEquals("Secret"))
                            continue;

                        if (!includeAvatar && jsonValue.NameEquals("Avatar"))
                            continue;

                        if (ShouldSkip(jsonValue.Name))
                            continue;

                        JsonElement element = jsonValue.Value;

                        // Empty objects and arrays

                        if (element.ValueKind == JsonValueKind.Object)
                        {
                            // A nested object or array is written only if it has at least one
                            // entry, so {} and [] never reach the export.
                            if (element.EnumerateObject().Any())
                                jsonValue.WriteTo(writer);
                        }
                        else if (element.ValueKind == JsonValueKind.Array)
                        {
                            if (element.EnumerateArray().Any())
                                jsonValue.WriteTo(writer);
                        }
                        else if (element.ValueKind == JsonValueKind.String)
                        {
                            string? current = element.GetString();

                            // Default values

                            if (ShouldTestDefaultValue(jsonValue.Name, out object? defaultValue))
                            {
                                // A string default matches by equality; an enum default matches
                                // when the JSON string equals the member's ToString text, which
                                // requires the enum to have been serialized by name.
                                if (defaultValue is string s && s == current)
                                    continue;

                                if (defaultValue is Enum e && e.ToString() == current)
                                    continue;
                            }

                            // Skip empty values

                            else if (string.IsNullOrEmpty(current))
                                continue;

                            // Reached when the value differs from its default, or when there is no
                            // default and the string is non-empty; a property with a default keeps
                            // an empty string that differs from it.
                            jsonValue.WriteTo(writer);
                        }
                        else if (element.ValueKind is JsonValueKind.True or JsonValueKind.False)
                        {
                            bool current = element.GetBoolean();
                            // Booleans are written unless they equal a bool default, so without a
                            // DefaultValue both true and false are kept.
                            if (ShouldTestDefaultValue(jsonValue.Name, out object? defaultValue))
                            {
                                if (defaultValue is bool b && b == current)
                                    continue;
                            }

                            jsonValue.WriteTo(writer);
                        }
                        else if (element.ValueKind == JsonValueKind.Number)
                        {
                            if (ShouldTestDefaultValue(jsonValue.Name, out object? defaultValue))
                            {
                                // The default's CLR type picks the comparison: signed integers
                                // widen to Int64, unsigned ones to UInt64, decimal compares
                                // exactly, float and double as double. Example:
                                // [DefaultValue(993)] is an int, so 993 in the JSON is skipped
                                // while 465 is written. GetInt64 and GetUInt64 throw if the number
                                // has a fraction or is out of range.
                                if (defaultValue is (long or int or short or sbyte))
                                {
                                    if (element.GetInt64() == Convert.ToInt64(defaultValue))
                                        continue;
                                }
                                else if (defaultValue is (ulong or uint or ushort or byte))
                                {
                                    if (element.GetUInt64() == Convert.ToUInt64(defaultValue))
                                        continue;
                                }
                                else if (defaultValue is decimal dec)
                                {
                                    if (element.GetDecimal() == dec)
                                        continue;
                                }
                                else if (defaultValue is (double or float))
                                {
                                    if (element.GetDouble() == Convert.ToDouble(defaultValue))
                                        continue;
                                }
                            }

                            jsonValue.WriteTo(writer);
                        }
                        else
                            jsonValue.WriteTo(writer);
                    }

                    writer.WriteEndObject();
                }
                else
                    value.WriteTo(writer);
            }

            writer.WriteEndObject();

            return;

            // Both local functions read the map captured for this type; with no map every property
            // is kept and nothing is default-tested.
            bool ShouldSkip(string propertyName)
            {
                if (map != null && map.TryGetValue(propertyName, out IReadOnlyList<Attribute>? summaries))
                {
                    if (summaries.FirstOrDefault(d => d is ExportIgnoreAttribute) is ExportIgnoreAttribute)
                        return true;
                }

                return false;
            }

            // Returns the Value of the first DefaultValue attribute, which may be null; a null
            // default matches none of the typed checks above, so the value is written.
            bool ShouldTestDefaultValue(string propertyName, out object? defaultValue)
            {
                if (map != null && map.TryGetValue(propertyName, out IReadOnlyList<Attribute>? summaries))
                {
                    if (summaries.FirstOrDefault(d => d is DefaultValueAttribute)
                        is DefaultValueAttribute { Value: var value })
                    {
                        defaultValue = value;
                        return true;
                    }
                }

                defaultValue = null;
                return false;
            }
        }

        /// <summary>
        /// Reads the flat UID-keyed object written by SerializeForExport and returns only the mail
        /// accounts, with sub-accounts attached to their parents. Null or an empty object yields an
        /// empty list.
        /// </summary>
        public static IReadOnlyList<MailAccountConfiguration> DeserilizeMailAccountsFromImport(
            ref Utf8JsonReader reader)
        {
            List<MailAccountConfiguration> mailConfigs = new();

            Dictionary<string, IAccountConfiguration>? configs =
                JsonSerializer.Deserialize<Dictionary<string, IAccountConfiguration>>(ref reader,
                    jsonPlaintextPasswordOptions);

            if (configs == null || configs.Count == 0)
                return mailConfigs;

            foreach ((string key, IAccountConfiguration? value) in configs)
            {
                // Each key becomes the configuration's UID, overriding any UID read from its body.
                value.ConfigurationUID = key;

                if (value is IBindableAccountConfiguration bindable)
                {
                    string? bindingUid = bindable.BindingConfigurationUID;

                    if (bindingUid != null)
                    {
                        // A child is attached only if its parent UID is present in this import and
                        // names a binding configuration; otherwise it stays unattached. Dictionary
                        // order does not matter, because the parent instance is looked up
                        // directly.
                        if (configs.TryGetValue(bindingUid, out IAccountConfiguration? parent) &&
                            parent is IBindingAccountConfiguration bindingConfig)
                        {
                            bindingConfig.AccountConfigurations.Add(value);
                        }
                    }
                }

                // Every MailAccountConfiguration in the import is returned, including any that
                // were also attached under a binding parent.
                if (value is MailAccountConfiguration mailConfig)
                    mailConfigs.Add(mailConfig);
            }

            return mailConfigs;
        }

        // Cache
        private static readonly Dictionary<string, Dictionary<string, IReadOnlyList<Attribute>>> attributeMap =
            new Dictionary<string, Dictionary<string, IReadOnlyList<Attribute>>>();

        /// <summary>
        /// One converter instance is shared by both option sets, so export and import read and
        /// write IAccountConfiguration the same way.
        /// </summary>
        private static readonly JsonConfigurationConverter<IAccountConfiguration> jsonConfigurationConverter = new(DesktopAccountManager.SerializerContext, true);

        /// <summary>
        /// Both option sets skip read-only properties and properties equal to their CLR default
        /// when writing; they differ only in the password manager given to JsonSecretConverter.
        /// Import uses this set.
        /// </summary>
        private static readonly JsonSerializerOptions jsonPlaintextPasswordOptions = new()
        {
            IgnoreReadOnlyProperties = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
            Converters =
            {
                jsonConfigurationConverter,
                new JsonSecretConverter(new MockMasterPasswordManager(false))
            }
        };

        private static readonly JsonSerializerOptions jsonNoPasswordOptions = new()
        {
            IgnoreReadOnlyProperties = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
            Converters =
            {
                jsonConfigurationConverter,
                new JsonSecretConverter(new MockMasterPasswordManager(true))
            }
        };

        /// <summary>
        /// Password manager without a key: Encrypt and Decrypt return the input unchanged, or an
        /// empty string when removePassword is true. Reading IsStartupPasswordProtected throws, and
        /// MasterPasswordChanged subscriptions are discarded.
        /// </summary>
        private class MockMasterPasswordManager : IMasterPasswordManager
        {
            private readonly bool removePassword;

            public bool IsStartupPasswordProtected => throw new NotSupportedException();

            public event MasterPasswordChangedEvent? MasterPasswordChanged
            {
                add { }
                remove { }
            }

            public MockMasterPasswordManager(bool removePassword = false)
            {
                this.removePassword = removePassword;
            }

            public string Decrypt(string cipherText)
            {
                return Decrypt(cipherText, null);
            }

            /// <summary>
            /// The password argument is ignored.
            /// </summary>
            public string Decrypt(string cipherText, string? password)
            {
                if (removePassword)
                    return string.Empty;

                return cipherText;
            }

            public string Encrypt(string plainText)
            {
                if (removePassword)
                    return string.Empty;

                return plainText;
            }
        }

        private class SecretAttribute : Attribute
        {
            public static SecretAttribute Instance { get; } = new SecretAttribute();

            public SecretAttribute()
            {
            }
        }
    }
}
