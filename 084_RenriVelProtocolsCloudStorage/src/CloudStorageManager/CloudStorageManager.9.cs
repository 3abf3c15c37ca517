using System;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
    public partial class CloudStorageManager : ICloudStorageManager, IDisposable
    {
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
