/*
 * Reads rows of the Templates table into TemplateRepositoryItem objects. Column positions are
 * resolved once in the constructor, and Load reads every row through them. Each item is paired
 * with a Guid from idToGuidMap, keyed by the row id. Text colour, background colour and background
 * picture become nullable values, chosen by a DBNull check and the two use-background flags.
 * Store, Update and RemoveOids all throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using RenriVel.Storage.Data;
using RenriVel.Storage.Template.Data;
using RenriVel.Storage.Template;
using RenriVel.Storage;

namespace RenriVel.Importers.Version6.Storage
{
    /// <summary>
    /// The template repository.
    /// </summary>
    internal class DbTemplateRepository : DbRepository<ITemplateRepositoryItem>
    {
        /// <summary>
        /// Supplied by the caller and used only to look up the Guid for each loaded id.
        /// </summary>
        private readonly IdToGuidMap idToGuidMap;

        /// <summary>
        /// Column positions in the Templates table, set once in the constructor and reused for
        /// every row in Load.
        /// </summary>
        private readonly int ordinalId,
            ordinalName, 
            ordinalAllowEdit,
            ordinalFontFamily,
            ordinalFontSize,
            ordinalFontIsBold,
            ordinalFontIsItalic,
            ordinalUseBackground,
            ordinalBackgroundColor,
            ordinalUseBackgroundPicture,
            ordinalBackgroundPictureFilename,
            ordinalBody,
            ordinalTextColor,
            ordinalSubject,
            ordinalStyles;

        /// <summary>
        /// Constructs a template repository.
        /// </summary>
        public DbTemplateRepository(DataStore dataStore, IdToGuidMap idToGuidMap)
            : base(dataStore, "", "Templates", new[] { "main" })
        {
            this.idToGuidMap = idToGuidMap;

            // init ordinals
            using (IDbCommand loadOrdinalsCommand = databaseConnection.CreateCommand())
            {
                // Selecting from Templates here only serves to read its schema, and no row is
                // read. A missing column makes GetOrdinal fail, which aborts construction.
                loadOrdinalsCommand.CommandText = "SELECT * FROM Templates;";
                using (IDataReader reader = loadOrdinalsCommand.ExecuteReader())
                {
                    ordinalId = reader.GetOrdinal("id");
                    ordinalName = reader.GetOrdinal("name");
                    ordinalAllowEdit = reader.GetOrdinal("allowEdit");
                    ordinalBody = reader.GetOrdinal("body");
                    ordinalStyles = reader.GetOrdinal("styles");
                    ordinalSubject = reader.GetOrdinal("subject");
                    ordinalFontFamily = reader.GetOrdinal("fontFamily");
                    ordinalFontSize = reader.GetOrdinal("fontSize");
                    ordinalFontIsBold = reader.GetOrdinal("fontIsBold");
                    ordinalFontIsItalic = reader.GetOrdinal("fontIsItalic");
                    ordinalTextColor = reader.GetOrdinal("textColor");
                    ordinalUseBackground = reader.GetOrdinal("useBackground");
                    ordinalBackgroundColor = reader.GetOrdinal("backgroundColor");
                    ordinalUseBackgroundPicture = reader.GetOrdinal("useBackgroundPicture");
                    ordinalBackgroundPictureFilename = reader.GetOrdinal("backgroundPictureFilename");
                }
            }
        }

        /// <summary>
        /// Loads a template from the given data reader.
        /// </summary>
        /// <param name="reader">The data reader.</param>
        /// <returns>Returns <see cref="ITemplateRepositoryItem"/>.</returns>
        protected override ITemplateRepositoryItem Load(IDataReader reader)
        {
            // The signed id column is reinterpreted as ulong; it becomes both the item id and the
            // key for the Guid lookup.
            ulong id = (ulong)reader.GetInt64(ordinalId);

            ulong itemId = id;
            Guid guid = new Guid(idToGuidMap.GetGuid(id));
            // These columns are read with typed getters and no DBNull check, so they must hold
            // values; fontSize is read as a 32-bit integer.
            string name = reader.GetString(ordinalName);
            bool allowEdit = reader.GetBoolean(ordinalAllowEdit);
            string body = reader.GetString(ordinalBody);
            string styles = reader.GetString(ordinalStyles);
            string subject = reader.GetString(ordinalSubject);
            string fontFamily = reader.GetString(ordinalFontFamily);
            int fontSize = reader.GetInt32(ordinalFontSize);
            bool fontIsBold = reader.GetBoolean(ordinalFontIsBold);
            bool fontIsItalic = reader.GetBoolean(ordinalFontIsItalic);
            // Only textColor treats DBNull as absent, giving null.
            int? textColor = reader.IsDBNull(ordinalTextColor) ? default(int?) : reader.GetInt32(ordinalTextColor);
            // backgroundColor is read only when useBackground is true and is null otherwise, so
            // its column is never read for templates without a background.
            int? backgroundColor = reader.GetBoolean(ordinalUseBackground) ? reader.GetInt32(ordinalBackgroundColor) : default(int?);
            // The picture file name needs both flags to be true. For example, useBackground false
            // with useBackgroundPicture true still yields null, and only when both are true is the
            // file name column read.
            string backgroundPictureFile = reader.GetBoolean(ordinalUseBackground) && reader.GetBoolean(ordinalUseBackgroundPicture)
                ? reader.GetString(ordinalBackgroundPictureFilename) : null;

            // The arguments follow the constructor's parameter order, which differs from the order
            // the ordinals were resolved in, so match them by name when adding a field.
            return new TemplateRepositoryItem(itemId, guid, name, allowEdit, body, styles, subject,
                fontFamily, fontSize, fontIsBold, fontIsItalic, textColor, backgroundColor, backgroundPictureFile);
        }

        #region Not used
        /// <summary>
        /// Writing is not supported; each of these overrides throws NotSupportedException.
        /// </summary>
        protected override ITemplateRepositoryItem Store(ITemplateRepositoryItem item)
        {
            throw new NotSupportedException();
        }

        protected override void Update(IEnumerable<ITemplateRepositoryItem> items, IEnumerable<string> propertyNames)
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
