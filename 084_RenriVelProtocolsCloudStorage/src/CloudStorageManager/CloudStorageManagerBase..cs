using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;

using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Collections.Generic;
using RenriVel.Protocols.CloudStorage.Json;
using RenriVel.Protocols.CloudStorage.Requests;
using RenriVel.RemoteStorage;
using RenriVel.Storage.Databases;
using RenriVel.Storage.Databases.Queries.Creators;
using RenriVel.Storage.Databases.Tables;
using RenriVel.Streams;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

/// <summary>
/// Manages cloud storage.
/// </summary>
public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
{
    /// <summary>
    /// The JSON serialization context for accounts.
    /// </summary>
    [System.Text.Json.Serialization.JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
    private partial class AccountJsonSourceGenerationContext :
        System.Text.Json.Serialization.JsonSerializerContext,
        IAccountJsonSerializerContext;
}
