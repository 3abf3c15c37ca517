/*
 * Wraps a local contact account as an import account that offers only contacts, handing out one
 * contact importer tied to the database path and the account's id.
 */
using System.Collections.Generic;
using RenriVel.Accounts;

namespace RenriVel.Import.GalleFen
{
    internal sealed class GalleFenLocalContactsImportAccount : IImportAccount
    {
        private const string DefaultAccountName = "Local Contacts";
        private readonly GalleFenLocalContactAccount _account;
        private readonly string _databasePath;

        public GalleFenLocalContactsImportAccount(GalleFenLocalContactAccount account, string databasePath)
        {
            _account = account;
            _databasePath = databasePath;
        }

        public string ProfileName => null;

        /// <summary>
        /// A null, empty or whitespace name falls back to the default name.
        /// </summary>
        public string AccountName => string.IsNullOrWhiteSpace(_account.Name) ? DefaultAccountName : _account.Name;

        public AccountType SupportedData => AccountType.Contact;

        public IAccountConfiguration GetAccountConfiguration()
        {
            return null;
        }

        public IEnumerable<Importer> GetImporters(AccountType importData)
        {
            // HasFlag passes whenever the request includes the contact bit, even alongside other
            // flags; otherwise the sequence is empty.
            if (importData.HasFlag(SupportedData))
                yield return new GalleFenContactImporter(_databasePath, _account.Id);
        }
    }
}
