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
        /// Imports an Outlook data file (.pst) into a new data file beside it (same name, .emdf),
        /// with a progress window, and returns the new data file's account; null when that data
        /// file cannot be created.
        /// </summary>
        public static DataFileAccount ImportPst(IWin32Window owner, string pstFileName)
        {
            var dataFile = MountDataFile(Path.ChangeExtension(pstFileName, ".emdf"), true);
            if (dataFile == null)
                return null;

            var importer = new Import.Pst.PstImporter(pstFileName, true, true, true, true, true, null, Program.AccountManager,
                new Importers.MessageBoxMessageService(owner), Program.Settings, Program.MailFilterManager, null);
            var job = new Importers.ImporterJob(Resources.UI_base.Import, importer,
                new Importers.DesktopUIImportTarget(new Import.ImportTargetAccount(dataFile)));
            using var dialog = new Forms.formProgress(job.Name, job.ImportDataWorker, true);
            dialog.ShowDialog(owner);
            return dataFile;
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
