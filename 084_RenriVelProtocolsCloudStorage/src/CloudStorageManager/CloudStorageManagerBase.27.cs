using System;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
    /// <summary>
    /// Represents base general purpose class of cloud storage manager.
    /// Class implements <see cref="ICloudStorageManager"/> interface.
    /// </summary>
    public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
    {
        /// <summary>
        /// JSON context.
        /// </summary>
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
