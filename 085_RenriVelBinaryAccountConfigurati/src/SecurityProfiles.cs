/*
 * Loads signing and encryption presets from the security profiles SQLite database in the data
 * store folder, keyed by the Guid in each row. If the file is missing, an empty dictionary is
 * returned without opening a connection.
 */
using RenriVel.Storage.Data;
using Microsoft.Data.Sqlite;
using RenriVel.BinaryAccountConfiguration.Dto;
using System;
using System.Collections.Generic;
using System.IO;

namespace RenriVel.BinaryAccountConfiguration;

public class SecurityProfiles
{
	private readonly DataStore dataStore;
	private const string SecurityProfilesFile = "security_profiles.dat";
	private const string SelectAllSql = "SELECT uniqueId, flags FROM SecurityProfileItems";

	public SecurityProfiles(DataStore dataStore)
	{
		this.dataStore = dataStore;
	}

	public IDictionary<Guid, SigningEncryptionPreset> ReadPresets()
	{
		var presets = new Dictionary<Guid, SigningEncryptionPreset>();
		if (!File.Exists(Path.Combine(dataStore.Location, SecurityProfilesFile)))
		{
			return presets;
		}

		using (var sqliteConnection = dataStore.GetConnection(SecurityProfilesFile, false))
		{
			using (var sqliteCommand = sqliteConnection.CreateCommand())
			{
				sqliteCommand.CommandText = SelectAllSql;
				using (var sqliteDataReader = sqliteCommand.ExecuteReader())
				{
					while (sqliteDataReader.Read())
					{
						// Rows whose uniqueId is not a Guid string are skipped, and a repeated
						// Guid keeps the last row read.
						if (Guid.TryParse(sqliteDataReader["uniqueId"] as string, out var key))
						{
							// Flags are read as a 64-bit integer and tested bit by bit, so flags 6
							// turns on signing and encryption but not certificate inclusion.
							var capability = (Capability)(long)sqliteDataReader["flags"];
							var signingEncryptionPreset = new SigningEncryptionPreset(capability.HasFlag(Capability.SignMessages), capability.HasFlag(Capability.EncryptMessages), capability.HasFlag(Capability.IncludeCertificates), null, null, null);
							presets[key] = signingEncryptionPreset;
						}
					}

					return presets;
				}
			}
		}
	}

	[Flags]
	private enum Capability
	{
		SignMessages = 2,
		EncryptMessages = 4,
		IncludeCertificates = 8
	}
}
