/*
 * Reads instant-message rows from im_data.IMMessages into IMMessageRepositoryItem objects, and
 * refuses every write with NotSupportedException.
 */
using System;
using RenriVel.Storage.Data;
using System.Collections.Generic;
using System.Data;
using RenriVel.Storage;
using RenriVel.Storage.IM.Data;
using RenriVel.IM;
using RenriVel.Contact;

namespace RenriVel.Importers.Version6.Storage
{
	class DbIMMessageRepository : DbRepository<IIMMessageRepositoryItem>
	{
		public DbIMMessageRepository(
			DataStore dataStore) :
			base(
				dataStore,
				"",
				"im_data.IMMessages",
				new string[]
				{
					"im_data"
				})
		{
		}

		protected override IIMMessageRepositoryItem Load(IDataReader reader)
		{
			// A null iMType maps to IMType.None and a null subject maps to an empty string. The
			// stored time is only marked as UTC, not converted, and the second argument is always
			// passed as 0.
			return new IMMessageRepositoryItem(
				(ulong)(long)reader["id"],
				0,
				(IMType)(reader["iMType"] is DBNull ? (int)IMType.None : (int)(long)reader["iMType"]),
				(string)reader["userUin"],
				(IMFlags)(long)reader["flags"],
				DateTime.SpecifyKind((DateTime)reader["time"], DateTimeKind.Utc),
				(string)reader["thread"],
				reader["subject"] is DBNull ? String.Empty : (string)reader["subject"],
				(string)reader["message"]);
		}

		protected override IIMMessageRepositoryItem Store(IIMMessageRepositoryItem message)
		{
			throw new NotSupportedException();
		}

		protected override void Update(IEnumerable<IIMMessageRepositoryItem> messages, IEnumerable<string> propertyNames)
		{
			throw new NotSupportedException();
		}
	}
}
