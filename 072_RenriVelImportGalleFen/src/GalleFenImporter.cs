using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Import.GalleFen
{
    /// <summary>
    /// Finds the local address books of a GalleFen database file that the user chose. Reading the
    /// accounts throws <see cref="GalleFenUnsupportedSchemaException"/> for a database the import
    /// cannot read, which the import wizard shows.
    /// </summary>
    public sealed class GalleFenImporter : AccountImporter
    {
        private readonly string databasePath;

        public GalleFenImporter(string databasePath)
        {
            this.databasePath = databasePath;
        }

        /// <summary>One account for each address book that holds contacts.</summary>
        public override IList<IImportAccount> Accounts
        {
            get
            {
                using var database = new GalleFenDatabase(databasePath);
                return database.GetLocalContactAccountIds()
                    .Select(id => (IImportAccount)new GalleFenLocalContactsImportAccount(new GalleFenLocalContactAccount(id, null), databasePath))
                    .ToList();
            }
        }
    }
}
