using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Common.Core;
using RenriVel.Common.Extensions;
using RenriVel.Common.Streams;
using RenriVel.Protocols.CloudStorage.CloudStorageManager.Providers;
using RenriVel.Storage;
using RenriVel.Storage.DataStores.Base;
using RenriVel.Storage.DataStores.CloudStorage;
using Microsoft.Data.Sqlite;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
	public abstract partial class CloudStorageManagerBase : ICloudStorageManager
	{
		[JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
		private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;
	}
}
