using System;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
	public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
	{
		private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
		{
		}
	}
}
