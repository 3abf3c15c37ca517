/*
 * Reads certificate rows and attaches each certificate's email addresses, which are kept in a
 * separate pair table. The constructor prepares one parameterized query, and Load reuses it
 * through LoadEmails for every row. OnDisposing releases that command before the base disposal
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.Sqlite;
using RenriVel.Storage.Certificate;
using RenriVel.Storage.Certificate.Data;
using RenriVel.Storage.Data;

namespace RenriVel.Import.Version6.Storage
{
	internal class DbCertificateRepository : DbRepositoryV6<ICertificateRepositoryItem>
	{
		private readonly IDbCommand loadEmailPairCommand;

		public DbCertificateRepository(DataStore dataStore) : base(dataStore, string.Empty, "CertificateItems", "certificate_index")
		{
			loadEmailPairCommand = databaseConnection.CreateCommand();
			loadEmailPairCommand.CommandText = "SELECT * FROM CertificateEmailPairs WHERE parentId=@parentId";
			loadEmailPairCommand.Prepare();
		}

		protected override void OnDisposing()
		{
			loadEmailPairCommand.Dispose();

			base.OnDisposing();
		}

		protected override ICertificateRepositoryItem Load(IDataReader reader)
		{
			var oid = (ulong)(long)reader["id"];
			// Null columns become empty values: an empty byte array, empty strings, no serial
			// number, or DateTime.MinValue for the dates.
			return new CertificateRepositoryItem(
				oid,
				(CertificateObjectFlags)(int)(long)reader["flags"],
				reader["certificate"] as byte[] ?? Array.Empty<byte>(),
				LoadEmails(oid),
				reader["serialNumber"] is DBNull ? Array.Empty<string>() : new [] { (string)reader["serialNumber"] },
				reader["subject"] is DBNull ? string.Empty : (string)reader["subject"],
				reader["issuer"] is DBNull ? string.Empty : (string)reader["issuer"],
				reader["thumbprint"] is DBNull ? string.Empty : (string)reader["thumbprint"],
				reader["friendlyName"] is DBNull ? string.Empty : (string)reader["friendlyName"],
				reader["notBefore"] is DBNull ? DateTime.MinValue : reader.GetDateTime(reader.GetOrdinal("notBefore")),
				reader["notAfter"] is DBNull ? DateTime.MinValue : reader.GetDateTime(reader.GetOrdinal("notAfter")),
				String.Empty,
				new List<CertificateUploadStatus>());
		}

		public List<string> LoadEmails(ulong parentId)
		{
			var emails = new List<string>();
			// The single prepared command and its parameter are shared by every call, so
			// concurrent lookups must not interleave.
			lock (loadEmailPairCommand)
			{
				AddParameter(loadEmailPairCommand, "@parentId", parentId);

				using (var reader = loadEmailPairCommand.ExecuteReaderClearParams(_ => { }))
				{
					while (reader.Read())
					{
						// Rows with a null email are skipped, so the list holds only real
						// addresses and may be empty.
						if (reader["email"] is DBNull)
							continue;

						emails.Add((string)reader["email"]);
					}
				}
			}

			return emails;
		}
	}
}
