using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using RenriVel.Storage.Mail;

namespace RenriVel.Importers.WindowsMail
{
    /// <summary>
    /// Representation of a Local Folders account in Windows Mail (similar to PstAccountData)
    /// </summary>
    class WindowsMailLocalAccountData : WindowsMailAccountData
    {
        /// <summary>
        /// Local Folders have no server-side account, so the base receives null in place of the
        /// account and only the import directory identifies the data.
        /// </summary>
        public WindowsMailLocalAccountData(WindowsMailImportDirectory directory)
            : base(null, directory)
        {
            // The ImportContacts override below always returns true, so this assignment does not
            // change the value the property reports.
            ImportContacts = true;
        }

        /// <summary>
        /// Set/Get bool to determine if the emails will be imported to local folders.
        /// </summary>
        public override bool ImportMails { get { return true; } }

        /// <summary>
        /// Set/Get bool to determine if contacts will be imported to local folders.
        /// </summary>
        public override bool ImportContacts { get { return true; } }

        /// <summary>
        /// Gets the name of the account that is/will be displayed.
        /// </summary>
        public override string AccountName { get { return Resources.Importers.WindowsMail.StorageFolders; } }

        /// <summary>
        /// Gets the account type.
        /// </summary>
        public override string Type { get { return string.Empty; } }
    }
}
