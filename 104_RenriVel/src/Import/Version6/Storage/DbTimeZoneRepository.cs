/*
 * Stores and looks up serialized time zones in the TimeZones table of the attached timezones
 * database. One prepared command inserts a row under a new primary key, and another finds an id by
 * its hash. TryFindTimeZoneByHash then loads the full item through the base FindByOid. Updating
 * rows is not supported.
 */
using RenriVel.Storage.Data;
using RenriVel.Storage.TimeZone.Data;
using System.Data;

namespace RenriVel.Import.Version6.Storage;

internal class DbTimeZoneRepository : DbRepositoryV6<ITimeZoneRepositoryItem>, ITimeZoneRepository
{
	private readonly IDbCommand addCommand;
	private readonly IDbCommand findTimeZoneByHashCommand;

	public DbTimeZoneRepository(DataStore dataStore, string dbLocation)
		: base(dataStore, dbLocation, "timezones.TimeZones", ["timezones"])
	{
		addCommand = databaseConnection.CreateCommand();
		// Inserts the row and then selects @id, so the scalar result is the key just used.
		addCommand.CommandText = "INSERT INTO timezones.TimeZones (\t\"id\", \"timeZoneHash\", \"timeZone\")\tVALUES \t(@id, @timeZoneHash, @timeZone);SELECT @id;";

		addCommand.Prepare();

		findTimeZoneByHashCommand = databaseConnection.CreateCommand();
		findTimeZoneByHashCommand.CommandText = @"SELECT ""id"" FROM timezones.TimeZones WHERE timeZoneHash= @timeZoneHash";
		findTimeZoneByHashCommand.Prepare();
	}

	protected override void OnDisposing()
	{
		addCommand.Dispose();
		findTimeZoneByHashCommand.Dispose();

		base.OnDisposing();
	}

	protected override ITimeZoneRepositoryItem Load(IDataReader reader)
	{
		// Columns 1 and 2 are read by position as the hash and the time zone bytes. A call with a
		// null buffer returns the length, then a second call copies that many bytes. The id column
		// is read by name.
		int len = (int)reader.GetBytes(1, 0, null, 0, 0);

		byte[] timeZoneHash = new byte[len];
		reader.GetBytes(1, 0, timeZoneHash, 0, len);

		len = (int)reader.GetBytes(2, 0, null, 0, 0);

		byte[] timeZone = new byte[len];
		reader.GetBytes(2, 0, timeZone, 0, len);
		return new TimeZoneRepositoryItem((ulong)(long)reader["id"],
			timeZoneHash, timeZone);
	}

	protected override ITimeZoneRepositoryItem Store(ITimeZoneRepositoryItem timeZone)
	{
		// The key comes from the base GetPrimaryKey, and the returned item pairs that key with the
		// caller's hash and data.
		AddParameter(addCommand, "@id", GetPrimaryKey());
		AddParameter(addCommand, "@timeZoneHash", timeZone.TimeZoneHash);
		AddParameter(addCommand, "@timeZone", timeZone.TimeZone);

		return new TimeZoneRepositoryItem((ulong)(long)addCommand.ExecuteScalarClearParams(_ => { })!,
			timeZone.TimeZoneHash, timeZone.TimeZone);
	}

	protected override void Update(IEnumerable<ITimeZoneRepositoryItem> messages, IEnumerable<string?> propertyNames)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Uses only the first row with a matching hash. The item is loaded through FindByOid while the
	/// command lock and the reader are still held. No match gives false and a null item.
	/// </summary>
	public bool TryFindTimeZoneByHash(byte[] hash, out ITimeZoneRepositoryItem? timeZone)
	{
		lock (findTimeZoneByHashCommand)
		{
			AddParameter(findTimeZoneByHashCommand, "@timeZoneHash", hash);
			using IDataReader reader = findTimeZoneByHashCommand.ExecuteReaderClearParams(_ => { });
			if (reader.Read())
			{
				timeZone = FindByOid((ulong)(long)reader["id"]);
				return true;
			}
		}

		timeZone = null;
		return false;
	}
}
