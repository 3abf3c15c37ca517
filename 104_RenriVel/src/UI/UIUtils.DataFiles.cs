using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// Attaches a data file (.emdf) as an account, creating the file first when
        /// <paramref name="create"/>; a file already attached gives its account back. Returns null
        /// and tells the user when the file cannot be opened.
        /// </summary>
        public static DataFileAccount MountDataFile(string fileName, bool create)
        {
            string fullPath = Path.GetFullPath(fileName);
            var existing = Program.AccountManager.Accounts.OfType<DataFileAccount>()
                .FirstOrDefault(a => string.Equals(Path.GetFullPath(a.DataFileAccountConfiguration.DataFilePath), fullPath, StringComparison.OrdinalIgnoreCase));
            if (existing != null)
                return existing;

            var configuration = new DataFileAccountConfiguration(fullPath, Path.GetFileNameWithoutExtension(fullPath), 0)
            {
                AllowBlankFileCreation = create
            };
            var account = Program.AccountManager.Add(configuration) as DataFileAccount;
            if (account == null || account.FailedToOpen)
            {
                Program.AccountManager.Remove(configuration, removeStoredData: false);
                Common.UI.MessageBox.Show(FindTopLevelForm(), fullPath, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            return account;
        }

        /// <summary>
        /// Detaches the data file's account; the file itself stays on disk.
        /// </summary>
        public static void UnmountDataFile(DataFileAccountConfiguration configuration)
        {
            Program.AccountManager.Remove(configuration, removeStoredData: false);
        }
    }
}
