using System;
using RenriVel.Storage.Data;

namespace RenriVel.Import.Version6.Storage;

    /// <summary>
    /// Base for repositories that read the older database layout.
    /// </summary>
    internal abstract class DbRepositoryV6<T> : DbRepository<T> where T : IRepositoryItem
    {
        public override int HighestSupportedVersion
        {
            get
            {
                // Throws on any read, so a V6 repository must never be checked against version
                // limits.
                throw new InvalidOperationException("HighestSupportedVersion is not supposed to be used in V6 repository at all.");
            }
        }

        protected DbRepositoryV6(DataStore dataStore, string location, string indexTable, params string[] readWriteDatabaseNames) : base(dataStore, location, indexTable, readWriteDatabaseNames)
        {
        }

        protected DbRepositoryV6(DataStore dataStore, string location, string indexTable, string[] readWriteDatabaseNames, string[] readOnlyDatabaseNames) : base(dataStore, location, indexTable, readWriteDatabaseNames, readOnlyDatabaseNames)
        {
        }

    }
