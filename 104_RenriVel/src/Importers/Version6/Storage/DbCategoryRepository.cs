/*
 * Turns rows of the Categories table into CategoryRepositoryItem values. The constructor runs the
 * table query once only to resolve each column's ordinal by name. Load then reads every field by
 * that stored index with typed getters, so the readers passed to it must have the same column
 * layout as `SELECT *` here. While mapping, stored flag bits are translated into
 * CategoryObjectFlags, and the colour gets a fully opaque alpha byte.
 */
using System.Data;
using RenriVel.Storage.Category;
using RenriVel.Storage.Category.Data;
using RenriVel.Storage.Data;

namespace RenriVel.Importers.Version6.Storage
{
    internal class DbCategoryRepository : DbRepository<ICategoryRepositoryItem>
    {
        private readonly int ordinalId;
        private readonly int ordinalName;
        private readonly int ordinalColor;
        private readonly int ordinalFlags;
        private readonly int ordinalPriority;
        private readonly int ordinalShortcut;

        public DbCategoryRepository(DataStore dataStore)
            : base(dataStore, "", "Categories", new [] { "category_index" })
        {
            // No row is read here. The reader is opened only so GetOrdinal can look up column
            // positions, which stay fixed for the repository's life.
            using (var cmd = databaseConnection.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM \"Categories\";";
                using(var reader = cmd.ExecuteReader())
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
        /// Each of the seven old bits is tested on its own and ORed into the result, and any other
        /// bit is dropped. PostImportantNotificationSent maps to Edit rather than to a flag of the
        /// same name. For example, stored flags with Read and MeetingReply set give Read |
        /// MeetingReply.
        /// </summary>
        private CategoryObjectFlags FlagsToNewFlags(long flags)
        {
            CategoryObjectFlags categoryFlags = 0;

            if ((flags & (long) CategoryFlags.Read) != 0)
                categoryFlags |= CategoryObjectFlags.Read;
            if ((flags & (long) CategoryFlags.Forwarded) != 0)
                categoryFlags |= CategoryObjectFlags.Forwarded;
            if ((flags & (long) CategoryFlags.AlternateAnswer) != 0)
                categoryFlags |= CategoryObjectFlags.AlternateAnswer;
            if ((flags & (long) CategoryFlags.PostImportantNotificationSent) != 0)
                categoryFlags |= CategoryObjectFlags.Edit;
            if ((flags & (long) CategoryFlags.MeetingRequest) != 0)
                categoryFlags |= CategoryObjectFlags.MeetingRequest;
            if ((flags & (long) CategoryFlags.MeetingReply) != 0)
                categoryFlags |= CategoryObjectFlags.MeetingReply;
            if ((flags & (long) CategoryFlags.MeetingCancel) != 0)
                categoryFlags |= CategoryObjectFlags.MeetingCancel;

            return categoryFlags;
        }

        protected override ICategoryRepositoryItem Load(IDataReader reader)
        {
            return new CategoryRepositoryItem(
                (ulong) reader.GetInt64(ordinalId),
                FlagsToNewFlags(reader.GetInt64(ordinalFlags)),
                reader.GetString(ordinalName),
                reader.GetInt32(ordinalColor) | unchecked((int)0xFF000000),
                reader.GetInt32(ordinalPriority),
                reader.GetInt32(ordinalShortcut));
        }
    }
}
