/*
 * Supplies CloudStorageManager with a System.Text.Json source-generated serializer context for
 * cloud storage account data. The nested context class registers the account configuration types
 * of several providers, along with the ICloudStorageAccountConfiguration interface, and one static
 * instance is held for the whole class. The context also implements IAccountJsonSerializerContext,
 * so it can be handed to code that expects that interface.
 */
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Authentication;
using RenriVel.Attachments;
using RenriVel.Protocols.CloudStorage.CloudStorageManager.CloudStorageEventManager;
using RenriVel.Protocols.CloudStorage.CloudStorageProviders;
using RenriVel.Protocols.CloudStorage.DropBox;
using RenriVel.Protocols.CloudStorage.GoogleDrive;
using RenriVel.Protocols.CloudStorage.IceWarp;
using RenriVel.Protocols.CloudStorage.LeitzCloud;
using RenriVel.Protocols.CloudStorage.NextCloud;
using RenriVel.Protocols.CloudStorage.OneDrive;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Protocols.CloudStorage.VBoxxCloud;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Utils;
using RenriVel.Collections.Helpers;
using RenriVel.Accounts.Subscriptions;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

/// <summary>
/// <see cref="ICloudStorageManager"/> implementation
/// </summary>
public partial class CloudStorageManager : ICloudStorageManager, IDisposable
{
    #region JSON
    /// <summary>
    /// One shared instance is created when the class is first used; the source generator builds its
    /// type metadata at compile time only for the types named in the JsonSerializable attributes.
    /// </summary>
    private static readonly AccountJsonSourceGenerationContext jsonv2 = new();

    [JsonSerializable(typeof(GoogleDriveAccountConfiguration))]
    [JsonSerializable(typeof(OneDriveAccountConfiguration))]
    [JsonSerializable(typeof(DropboxAccountConfiguration))]
    [JsonSerializable(typeof(OwnCloudAccountConfiguration))]
    [JsonSerializable(typeof(NextCloudAccountConfiguration))]
    [JsonSerializable(typeof(LeitzCloudAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpAccountConfiguration))]
    [JsonSerializable(typeof(VboxxCloudCloudStorageProvider))]
    [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
    private partial class AccountJsonSourceGenerationContext
        : JsonSerializerContext, IAccountJsonSerializerContext
    {

    }
    #endregion
}
