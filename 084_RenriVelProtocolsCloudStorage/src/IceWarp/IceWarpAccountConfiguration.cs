/*
 * Holds the server host and mount point for an IceWarp cloud storage account and builds its
 * provider, passing this configuration object along.
 */
using System;
using RenriVel.Accounts;
using RenriVel.Storage.Data;
using System.Text.Json.Serialization;


namespace RenriVel.Protocols.CloudStorage.IceWarp
{
	public class IceWarpAccountConfiguration : CloudStorageProviderConfigurationBase
	{
		/// <summary>
		/// The name is fixed and its setter throws, so it is excluded from JSON serialization.
		/// </summary>
		[JsonIgnore]
		public override string AccountName { get { return "IceWarp"; } set { throw new NotImplementedException(); } }

		private string serverHost;
		private string mountPoint;

		public string ServerHost
		{
			get { return serverHost; }
			// Notification fires only when the value changes.
			set { if (serverHost != value) { serverHost = value; OnPropertyChanged("serverHost"); } }
		}

		public string MountPoint
		{
			get { return mountPoint; }
			set { if (mountPoint != value) { mountPoint = value; OnPropertyChanged("mountPoint"); } }
		}

		public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, 
			IBindingAccount bindingAccount, IInteractionController interactionController)
		{
			// Only the interaction controller and this configuration reach the provider; the data
			// stores and binding account go unused.
			return new IceWarpCloudStorageProvider(interactionController, this);
		}
	}
}
