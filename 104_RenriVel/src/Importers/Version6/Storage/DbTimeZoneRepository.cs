/*
 * Stores time zones in the timezones.TimeZones SQLite table; each row holds an id, a hash blob and
 * the time zone bytes. It plugs into the DbRepository base through Load and Store. It adds
 * TryFindTimeZoneByHash, which looks up an id by hash and then fetches the full item through
 * FindByOid. Both SQL commands are prepared once in the constructor and reused, with parameters
 * added before each execution and cleared after it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule.TimeZone.Data;

namespace RenriVel.Importers.Version6.Storage
{
	internal class DbTimeZoneRepository : DbRepository<ITimeZoneRepositoryItem>, ITimeZoneRepository
	{
		private readonly IDbCommand addCommand;
		private readonly IDbCommand findTimeZoneByHashCommand;

		public DbTimeZoneRepository(DataStore dataStore, string dbLocation)
			: base(dataStore, dbLocation, "timezones.TimeZones", new[] { "timezones" })
		{
			addCommand = databaseConnection.CreateCommand();
			// The trailing SELECT @id makes ExecuteScalar return the id that was just inserted.
			addCommand.CommandText = "INSERT INTO timezones.TimeZones (\t" +
										  "\"id\", \"timeZoneHash\", \"timeZone\")\t" +
										  "VALUES \t" +
										  "(@id, @timeZoneHash, @timeZone);" + "SELECT @id;";
			addCommand.Prepare();

			findTimeZoneByHashCommand = databaseConnection.CreateCommand();
			findTimeZoneByHashCommand.CommandText = "SELECT \"id\" " +
											 "FROM timezones.TimeZones WHERE timeZoneHash= @timeZoneHash";
			findTimeZoneByHashCommand.Prepare();
		}

		protected override void Dispose(bool disposing)
		{
			if (addCommand != null)
			{
				addCommand.Dispose();
			}

			if (findTimeZoneByHashCommand != null)
			{
				findTimeZoneByHashCommand.Dispose();
			}
			
			base.Dispose(disposing);
		}

		protected override ITimeZoneRepositoryItem Load(IDataReader reader)
		{
			// GetBytes with a null buffer returns the blob length, which sizes the array for the
			// second call that copies the bytes; columns 1 and 2 are read by position, the id by
			// name.
			int len = (int)reader.GetBytes(1, 0, null, 0, 0);
			var hash = new byte[len];
			reader.GetBytes(1, 0, hash, 0, len);

			len = (int)reader.GetBytes(2, 0, null, 0, 0);
			var timezone = new byte[len];
			reader.GetBytes(2, 0, timezone, 0, len);

			// SQLite returns integers as Int64, so the id is unboxed as long before it is
			// converted to ulong.
			return new TimeZoneRepositoryItem((ulong)(long)reader["id"], hash, timezone);
		}

		protected override ITimeZoneRepositoryItem Store(ITimeZoneRepositoryItem timeZone)
		{
			// The key comes from the base's GetPrimaryKey, and the returned item carries it.
			AddParameter(addCommand, "@id", GetPrimaryKey());
			AddParameter(addCommand, "@timeZoneHash", timeZone.TimeZoneHash);
			AddParameter(addCommand, "@timeZone", timeZone.TimeZone);
			var id = (long)addCommand.ExecuteScalar();
			// Clearing the parameters lets the next Store call add fresh values to the same
			// prepared command.
			ClearParameters(addCommand);

			return new TimeZoneRepositoryItem((ulong)id, timeZone.TimeZoneHash, timeZone.TimeZone);
		}

		protected override void Update(IEnumerable<ITimeZoneRepositoryItem> messages, IEnumerable<string> propertyNames)
		{
			// Stored time zones cannot be changed through the base's update path.
			throw new NotSupportedException();
		}

		public bool TryFindTimeZoneByHash(byte[] hash, out ITimeZoneRepositoryItem timeZone)
		{
			// Locking the shared command keeps concurrent lookups from mixing their parameters.
			lock (findTimeZoneByHashCommand)
			{
				AddParameter(findTimeZoneByHashCommand, "@timeZoneHash", hash);
				using (IDataReader reader = findTimeZoneByHashCommand.ExecuteReader())
				{
					// Only the first matching row is used, and the parameters are cleared before
					// FindByOid runs.
					while (reader.Read())
					{
						ClearParameters(findTimeZoneByHashCommand);
						timeZone = FindByOid((ulong)(long)reader["id"]);
						return true;
					}
				}
				ClearParameters(findTimeZoneByHashCommand);
			}
			// When no row matches, the out value is null and the result is false.
			timeZone = null;
			return false;
		}
	}
}
