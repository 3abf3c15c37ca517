/*
 * Reads rows of the Signatures table into snippet items of type Signature. The constructor
 * resolves the column positions once, and Load uses them for every row, adding a Guid looked up in
 * idToGuidMap by the row id. Store, Update and RemoveOids all throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using RenriVel.Storage.Data;
using RenriVel.Storage.Snippet.Data;
using RenriVel.Storage.Snippet;
using RenriVel.Storage;

namespace RenriVel.Importers.Version6.Storage
{
    /// <summary>
    /// The signature repository.
    /// </summary>
    internal class DbSignatureRepository : DbRepository<ISnippetRepositoryItem>
    {
        private IdToGuidMap idToGuidMap;

        /// <summary>
        /// Field for data table columns..
        /// </summary>
        private readonly int ordinalId,
            ordinalName,
            ordinalAllowEdit,
            ordinalBody,
            ordinalStyles;

        /// <summary>
        /// Constructs a signature repository.
        /// </summary>
        public DbSignatureRepository(DataStore dataStore, IdToGuidMap idToGuidMap) : base(dataStore, "", "Signatures", new[] { "main" })
        {
            this.idToGuidMap = idToGuidMap;

            // init ordinals
            using (IDbCommand loadOrdinalsCommand = databaseConnection.CreateCommand())
            {
                loadOrdinalsCommand.CommandText = "SELECT * FROM Signatures;";
                using (IDataReader reader = loadOrdinalsCommand.ExecuteReader())
                {
                    ordinalId = reader.GetOrdinal("id");
                    ordinalName = reader.GetOrdinal("name");
                    ordinalAllowEdit = reader.GetOrdinal("allowEdit");
                    ordinalBody = reader.GetOrdinal("body");
                    ordinalStyles = reader.GetOrdinal("styles");
                }
            }
        }

        /// <summary>
        /// Loads a signature from the given data reader.
        /// </summary>
        /// <param name="reader">The data reader.</param>
        /// <returns>Returns <see cref="ISnippetRepositoryItem"/>.</returns>
        protected override ISnippetRepositoryItem Load(IDataReader reader)
        {
            // The signed id column is reinterpreted as ulong; it serves both as the item id and as
            // the key for the Guid lookup.
            ulong id = (ulong)reader.GetInt64(ordinalId);

            // Name, allowEdit, body and styles are read with typed getters and no DBNull checks,
            // so these columns must hold values for Load to succeed.
            return new SnippetRepositoryItem(id, new Guid(idToGuidMap.GetGuid(id)), SnippetType.Signature,
                reader.GetString(ordinalName), reader.GetBoolean(ordinalAllowEdit),
                reader.GetString(ordinalBody), reader.GetString(ordinalStyles));
        }

        #region Not used
        /// <summary>
        /// Writing is not supported; each of these overrides throws NotSupportedException.
        /// </summary>
        protected override ISnippetRepositoryItem Store(ISnippetRepositoryItem item)
        {
            throw new NotSupportedException();
        }

        protected override void Update(IEnumerable<ISnippetRepositoryItem> items, IEnumerable<string> propertyNames)
        {
            throw new NotSupportedException();
        }

        protected override void RemoveOids(object senderContext, string oidList)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
