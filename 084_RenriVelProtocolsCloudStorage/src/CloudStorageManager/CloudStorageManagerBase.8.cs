/*
 * Writes cloud storage account configurations to JSON property by property, and builds the
 * serialization metadata for LeitzCloudAccountConfiguration. The serialize handler reads each
 * value through three views: the cloud storage configuration itself, IAccountConfiguration and
 * IDravaNorEntity. Nested credentials, transient data and the nullable format version are handed
 * to other handlers or type infos on the same writer. The LeitzCloudAccountConfiguration property
 * fetches its type info from Options once and caches it. Create_LeitzCloudAccountConfiguration
 * builds that type info, unless a runtime custom converter already supplies one.
 */
using RenriVel.Accounts;
using RenriVel.Authentication;
using RenriVel.Authentication.Credentials;
using RenriVel.Authentication.Processes.UI;
using RenriVel.Collections;
using RenriVel.Mail;
using RenriVel.Protocols.AccountDetection;
using RenriVel.Protocols.CloudStorage.Batches;
using RenriVel.Protocols.CloudStorage.CloudStorageManager.Install;
using RenriVel.Protocols.CloudStorage.CloudStorageManager.Statistics;
using RenriVel.Protocols.CloudStorage.CloudStorages;
using RenriVel.Protocols.CloudStorage.Contacts;
using RenriVel.Protocols.CloudStorages;
using RenriVel.Protocols.Contacts;
using RenriVel.Protocols.Logging;
using RenriVel.Settings.Client.Core;
using RenriVel.Storage;
using RenriVel.Storage.Utils;
using RenriVel.Sync;
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Enumeration;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Security;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Web;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

public abstract partial class CloudStorageManagerBase:
  ICloudStorageManager,
  IDisposable
{
  [JsonSerializable(
    typeof(ICloudStorageAccountConfiguration))]
  private partial class AccountJsonSourceGenerationContext :
    JsonSerializerContext,
    IAccountJsonSerializerContext
  {
    private void ICloudStorageAccountConfigurationSerializeHandler(
      Utf8JsonWriter writer,
      ICloudStorageAccountConfiguration value)
    {
      // A null configuration becomes a single JSON null token instead of an object, so a caller
      // that has already written a property name still gets valid JSON.
      if (value == null)
      {
        writer.WriteNullValue();
        return;
      }

      writer.WriteStartObject();

      writer.WriteString(
        PropName_ProviderRootPath,
        value.ProviderRootPath);

      writer.WriteString(
        PropName_PrivacyPolicyLink,
        value.PrivacyPolicyLink);

      writer.WriteBoolean(
        PropName_AcquireCredentialsOnProviderAdd,
        value.AcquireCredentialsOnProviderAdd);

      writer.WriteString(
        PropName_AccountName,
        ((IAccountConfiguration)value).AccountName);

      // Only the property name is written here; CredentialsConfigurationSerializeHandler must then
      // write exactly one value, object or null, on the same writer.
      writer.WritePropertyName(PropName_Credentials);
      CredentialsConfigurationSerializeHandler(
        writer,
        ((IAccountConfiguration)value).Credentials);

      writer.WriteString(
        PropName_ConfigurationUID,
        ((IAccountConfiguration)value).ConfigurationUID);

      writer.WriteBoolean(
        PropName_Enabled,
        ((IAccountConfiguration)value).Enabled);

      writer.WriteBoolean(
        PropName_DisabledByRestriction,
        ((IAccountConfiguration)value).DisabledByRestriction);

      writer.WriteNumber(
        PropName_Priority,
        ((IAccountConfiguration)value).Priority);

      writer.WriteBoolean(
        PropName_EnableLog,
        ((IAccountConfiguration)value).EnableLog);

      writer.WriteBoolean(
        PropName_ContactProviderEnabled,
        ((IAccountConfiguration)value).ContactProviderEnabled);

      writer.WriteString(
        PropName_CreationTime,
        ((IAccountConfiguration)value).CreationTime);

      writer.WritePropertyName(PropName_TransientData);

      // The explicit cast means TransientData must really be a Dictionary<string, object>; any
      // other dictionary implementation throws InvalidCastException here and leaves the writer
      // partway through the object.
      JsonSerializer.Serialize(
        writer,
        (Dictionary<string, object>)((IAccountConfiguration)value).TransientData,
        DictionaryStringObject);

      writer.WriteString(
        PropName_AccountGroup,
        ((IAccountConfiguration)value).AccountGroup);

      writer.WriteNumber(
        PropName_SyncServerVersion,
        ((IDravaNorEntity)value).SyncServerVersion);

      writer.WritePropertyName(
        PropName_DravaNorPayloadFormatVersion);

      // The version is nullable, so it goes through the NullableInt32 type info, which writes JSON
      // null when there is no value and a plain number otherwise.
      JsonSerializer.Serialize(
        writer,
        ((IDravaNorEntity)value).DravaNorPayloadFormatVersion,
        NullableInt32);

      writer.WriteBoolean(
        PropName_IsModifiedOnClient,
        ((IDravaNorEntity)value).IsModifiedOnClient);

      writer.WriteString(
        PropName_SyncServerId,
        ((IDravaNorEntity)value).SyncServerId);

      // Closes the object opened before ProviderRootPath; every non-null path must reach this
      // line, or the output is left unbalanced.
      writer.WriteEndObject();
    }

    public JsonTypeInfo<
        RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration>
      LeitzCloudAccountConfiguration
    {
      // The ??= stores the first lookup from Options, so later reads return the cached instance
      // without asking Options again.
      get => _LeitzCloudAccountConfiguration ??=
        (JsonTypeInfo<
           RenriVel.Protocols.CloudStorage.
             LeitzCloud.LeitzCloudAccountConfiguration>)
        Options.GetTypeInfo(
          typeof(
            RenriVel.Protocols.CloudStorage.
            LeitzCloud.LeitzCloudAccountConfiguration));
    }

    private JsonTypeInfo<
        RenriVel.Protocols.CloudStorage.
          LeitzCloud.LeitzCloudAccountConfiguration>
      Create_LeitzCloudAccountConfiguration(
        JsonSerializerOptions options)
    {
      // When the options carry a custom converter for this type at runtime, its type info is used
      // as is, and none of the object metadata below is built.
      if (!TryGetTypeInfoForRuntimeCustomConverter<
            RenriVel.Protocols.CloudStorage.
              LeitzCloud.LeitzCloudAccountConfiguration>(
          options,
          out JsonTypeInfo<
            RenriVel.Protocols.CloudStorage.
              LeitzCloud.LeitzCloudAccountConfiguration>
          jsonTypeInfo))
      {
        // Deserialization creates instances through the parameterless constructor, and property
        // metadata is built only when it is first needed. The attribute provider looks up that
        // same parameterless constructor, whether public or not.
        JsonObjectInfoValues<
            RenriVel.Protocols.CloudStorage.
              LeitzCloud.LeitzCloudAccountConfiguration>
          objectInfo =
            new()
            {
              ObjectCreator = () => new
                RenriVel.Protocols.CloudStorage.
                  LeitzCloud.LeitzCloudAccountConfiguration(),
              ObjectWithParameterizedConstructorCreator = null,
              PropertyMetadataInitializer = _ =>
                LeitzCloudAccountConfigurationPropInit(options),
              ConstructorParameterMetadataInitializer = null,
              ConstructorAttributeProviderFactory = () =>
                typeof(
                  RenriVel.Protocols.CloudStorage.
                    LeitzCloud.LeitzCloudAccountConfiguration).GetConstructor(
                      System.Reflection.BindingFlags.Public |
                      System.Reflection.BindingFlags.NonPublic |
                      System.Reflection.BindingFlags.Instance,
                      null,
                      Array.Empty<Type>(),
                      null),
              SerializeHandler = LeitzCloudAccountConfigurationSerializeHandler
            };

        jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<
          RenriVel.Protocols.CloudStorage.
            LeitzCloud.LeitzCloudAccountConfiguration>(
          options,
          objectInfo);

        // A null NumberHandling lets the number handling set on the options apply to this type.
        jsonTypeInfo.NumberHandling = null;
      }

      // Set on both branches, so a type info taken from a custom converter also names this context
      // as the resolver it came from.
      jsonTypeInfo.OriginatingResolver = this;

      return jsonTypeInfo;
    }
  }
}
