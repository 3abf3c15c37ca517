/*
 * Contract for a disposable manager that keeps the cloud storage account configurations and a
 * default configuration and provider. It resolves a provider from a file path or a configuration
 * uid, and it can clear saved credentials.
 */
using RenriVel.Accounts;
using System;
using System.Collections.Generic;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
	/// <summary>
	/// Defines the <see cref="ICloudStorageManager" />.
	/// </summary>
	public interface ICloudStorageManager:IDisposable
	{
		ICloudStorageAccountConfiguration DefaultConfiguration { get; set; }
		ICloudStorageProvider DefaultProvider { get; }
		JsonConfigurationCollection<ICloudStorageAccountConfiguration> CloudStorageProvidersConfigurations { get; }
		ICloudStorageProvider GetCloudStorageProviderForFilePath(string fullFilePath);
		void ClearSavedCredentials();
		List<ICloudStorageProvider> GetCloudStorageProviders();
		ICloudStorageProvider GetCloudStorageProviderForConfigurationUid(string configurationUid);
		/// <summary>
		/// FindDefaultConfigurations only returns candidates, while
		/// FindAndStoreDefaultConfigurations also keeps them.
		/// </summary>
		IEnumerable<ICloudStorageAccountConfiguration> FindDefaultConfigurations();
		void FindAndStoreDefaultConfigurations();
	}
}
