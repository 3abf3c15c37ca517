/*
 * Reads category rows and converts them to the current category item format. The constructor runs
 * one query only to resolve column ordinals, and Load later uses those ordinals for typed reads.
 * FlagsToNewFlags translates the old flag bits into CategoryObjectFlags, and Load sets the top
 * byte of each color.
 */
using System.Data;
using Microsoft.Data.Sqlite;
using RenriVel.Storage.Category;
using RenriVel.Storage.Category.Data;
using RenriVel.Storage.Data;

namespace RenriVel.Import.Version6.Storage
{
	internal class DbCategoryRepository : DbRepositoryV6<ICategoryRepositoryItem>
	{
		private readonly int ordinalId;
		private readonly int ordinalName;
		private readonly int ordinalColor;
		private readonly int ordinalFlags;
		private readonly int ordinalPriority;
		private readonly int ordinalShortcut;

		public DbCategoryRepository(DataStore dataStore) : base(dataStore, string.Empty, "Categories", "category_index")
		{
			using (var command = databaseConnection.CreateCommand())
			{
				command.CommandText = "SELECT * FROM \"Categories\";";

				// No row is read here; the reader only supplies column positions, and GetOrdinal
				// fails if any listed column is absent.
				using (var reader = command.ExecuteReader())
				{
					ordinalId = reader.GetOrdinal("id");
					ordinalName = reader.GetOrdinal("name");
					ordinalColor = reader.GetOrdinal("color");
					ordinalFlags = reader.GetOrdinal("flags");
					ordinalPriority = reader.GetOrdinal("priority");
					ordinalShortcut = reader.GetOrdinal("shortcut");
				}
			}
		}

		/// <summary>
		/// Only the seven tested bits carry over and any other bit is dropped; for example flags
		/// 4098 (4096 | 2) becomes IsImportant | DisableOnMailFilter.
		/// </summary>
		private CategoryObjectFlags FlagsToNewFlags(long flags)
		{
			CategoryObjectFlags newFlags = 0;

			if ((flags & 2) != 0)
			{ // DisableOnMailFilter
				newFlags |= CategoryObjectFlags.DisableOnMailFilter;
			}
			if ((flags & 4) != 0)
			{ // DisableOnEvent
				newFlags |= CategoryObjectFlags.DisableOnEvent;
			}
			if ((flags & 8) != 0)
			{ // DisableOnTask
				newFlags |= CategoryObjectFlags.DisableOnTask;
			}
			if ((flags & 4096) != 0)
			{ // Important
				newFlags |= CategoryObjectFlags.IsImportant;
			}
			if ((flags & 8192) != 0)
			{ // Spam
				newFlags |= CategoryObjectFlags.IsSpam;
			}
			if ((flags & 16384) != 0)
			{ // Public
				newFlags |= CategoryObjectFlags.IsPublic;
			}
			if ((flags & 32768) != 0)
			{ // MarkAsRead
				newFlags |= CategoryObjectFlags.MarkAsRead;
			}

			return newFlags;
		}

		protected override ICategoryRepositoryItem Load(IDataReader reader)
		{
			// The constant exceeds int.MaxValue, so unchecked is needed; a stored color 0x00336699
			// becomes 0xff336699.
			return new CategoryRepositoryItem(
				(ulong)reader.GetInt64(ordinalId),
				FlagsToNewFlags(reader.GetInt64(ordinalFlags)),
				reader.GetString(ordinalName),
				reader.GetInt32(ordinalColor) | unchecked((int)0xff000000),
				reader.GetInt32(ordinalPriority),
				reader.GetInt32(ordinalShortcut));
		}
	}
}
