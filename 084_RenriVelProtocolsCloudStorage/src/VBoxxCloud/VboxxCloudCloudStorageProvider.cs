/*
 * Finds accounts of a locally installed provider and turns them into account configurations,
 * reusing the LeitzCloud provider for all other behaviour. On Windows or macOS it gets a list of
 * config file paths, opens each as a read-only SQLite database and reads its user_config table. On
 * any other platform it yields nothing.
 */
using RenriVel.Accounts;
using RenriVel.Protocols.CloudStorage.LeitzCloud;
using Microsoft.Data.Sqlite;

namespace RenriVel.Protocols.CloudStorage.VBoxxCloud
{
	public class VboxxCloudCloudStorageProvider : LeitzCloudCloudStorageProvider
    {
		public VboxxCloudCloudStorageProvider(IInteractionController interactionController, VboxxCloudAccountConfiguration configuration) : base(interactionController, configuration)
        {

        }

		/// <summary>
		/// Runs lazily as an iterator. It yields at most one configuration per file, since each row
		/// overwrites the last: with two rows, only the second is returned.
		/// </summary>
		public static IEnumerable<ICloudStorageAccountConfiguration> LoadConfigurationFromInstalledProvider()
		{
			IEnumerable<string> configFiles;

			if (OperatingSystem.IsWindows())
			{
				configFiles = GetWindowsConfigFiles();
			}
			else if (OperatingSystem.IsMacOS())
			{
				configFiles = GetMacConfigFiles();
			}
			else
			{
				yield break;
			}

			foreach (string configFile in configFiles)
            {
                // This is declared outside the try because C# forbids yield return inside a try
                // block that has a catch clause.
                ICloudStorageAccountConfiguration? configuration = null;

				try
				{
					SqliteConnectionStringBuilder connectionStringBuilder = new SqliteConnectionStringBuilder();

					connectionStringBuilder.DataSource = configFile;
					// Read-only mode fails on a missing file rather than creating it.
					connectionStringBuilder.Mode = SqliteOpenMode.ReadOnly;

					using (SqliteConnection sqliteConnection = new SqliteConnection(connectionStringBuilder.ToString()))
					{
						sqliteConnection.Open();

						using (SqliteCommand command = sqliteConnection.CreateCommand())
						{
							command.CommandText = "SELECT go_username, account_root_path FROM user_config;";

							using (SqliteDataReader givenValuesReader = command.ExecuteReader())
							{
								while (givenValuesReader.Read())
								{
									// Each load gets a fresh random GUID, so repeated calls give
									// different UIDs. The password is left empty.
									configuration = new VboxxCloudAccountConfiguration()
									{
										ConfigurationUID = Guid.NewGuid().ToString(),
										Credentials = new CredentialsConfiguration(SecretType.Password, givenValuesReader["go_username"].ToString()!, System.Buffers.Secret.Create(string.Empty), true),
										ProviderRootPath = givenValuesReader["account_root_path"].ToString()!
									};
								}
							}
						}
					}
				}
				catch (Exception) { }

				// Any exception, such as a missing file or table, leaves this null, so that file
				// is skipped silently.
				if (configuration != null)
                    yield return configuration;
            }
        }

		protected static IEnumerable<string> GetMacConfigFiles()
        {
            yield break;
        }

		protected static IEnumerable<string> GetWindowsConfigFiles()
        {
            yield break;
        }
	}
}
