using System;
using RenriVel.Accounts;
using RenriVel.Mail.Classification;
using Microsoft.Extensions.Logging;
using System.Net.Http.Headers;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
    public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
    {
        [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext { }
    }
}
