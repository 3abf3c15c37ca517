/*
 * Imports contacts from a Windows Address Book file into a contacts folder, running on a
 * BackgroundWorker. When either is null, the constructor takes the file name from the registry and
 * the folder from the default local account. It also swaps a category folder for the follow-up
 * folder plus that category. ImportDataWorker enumerates WabContactList, adds each contact as a
 * ContactItem and reports progress. File and format errors become message boxes and a cancelled
 * result.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Common.UI;
using RenriVel.Resources.Importers;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI;

namespace RenriVel.Importers.Wab
{
    internal class WabImporter : IImporterJob
    {
        private string fileName;
        private Folder targetFolder;
        private string targetCategory;
        private bool importedToLocalFolders;
        /// <summary>
        /// Computed for the folder given or defaulted, before any switch to the follow-up folder.
        /// </summary>
        private bool targetFolderIsInLocalFolders;

        public WabImporter(string fileName, Folder targetFolder)
        {
            this.fileName = fileName ?? GetRootFileName();
            this.targetFolder = targetFolder ?? GetDefaultTargetFolder();
            targetFolderIsInLocalFolders = ImportUtils.IsInLocalFolders(this.targetFolder);

            if (this.targetFolder.AssociatedCategoryName != null)
            {
                // Import into a categorized folder is equal to import into follow-up items folder
                // and assigning a category to the imported entries
                targetCategory = this.targetFolder.AssociatedCategoryName;
                this.targetFolder = this.targetFolder.Account.GetSpecialFolder(SpecialFolderType.FollowUp, false);
            }
        }

        public void ImportDataWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e)
        {
            try
            {
                // A null or empty file name, as when the registry entry is missing, skips the
                // import and still reports completion.
                if (!string.IsNullOrEmpty(fileName))
                {
                    ulong imported = 0;

                    using (WabContactList contacts = new WabContactList(fileName))
                    {
                        foreach (var contact in contacts)
                        {
                            var progressMessage = string.Format(
                                Resources.Importers.Wab.ImportingContact0Completed12,
                                contact.Caption, imported,
                                contacts.Count);

                            // Reported before the contact is added: the 4th of 16 contacts gives 3
                            // * 100 / 16 = 18. Count is at least 1 here because a record has been
                            // read.
                            worker.ReportProgress((int)(imported * 100 / contacts.Count), progressMessage);

                            if (targetCategory != null && !contact.CategoryNames.Contains(targetCategory))
                            {
                                contact.CategoryNames.Add(targetCategory);
                            }

                            targetFolder.ContactItems.Add(new ContactItem(contact));
                            imported++;

                            if (targetFolderIsInLocalFolders)
                            {
                                importedToLocalFolders = true;
                            }

                            // Cancellation is checked after each contact is added; returning here
                            // skips the final 100 % report.
                            if (worker.CancellationPending)
                            {
                                e.Cancel = true;
                                return;
                            }
                        }
                    }
                }
            }
            catch (InvalidDataException ex)
            {
                // Structural errors raised by WabReader are shown with their own message.
                e.Cancel = true;
                RenriVel.Common.UI.MessageBox.Show(ex.Message,
                    Resources.Importers.Wab.CouldNotImportFile,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch (FormatException ex)
            {
                e.Cancel = true;
                RenriVel.Common.UI.MessageBox.Show(ex.Message,
                    Resources.Importers.Wab.CouldNotImportFile,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch (FileNotFoundException)
            {
                // This handler must stay ahead of the IOException handler, because
                // FileNotFoundException derives from IOException.
                e.Cancel = true;
                RenriVel.Common.UI.MessageBox.Show(
                    Resources.Importers.Wab.CannotFindWindowsAddress,
                    Resources.Importers.Wab.CouldNotFindFile,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch (IOException)
            {
                e.Cancel = true;
                RenriVel.Common.UI.MessageBox.Show(
                    Resources.Importers.Wab.CannotOpenWindowsAddress,
                    Resources.Importers.Wab.CouldNotFindFile,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch (ArgumentException)
            {
                // Covers an unusable path rejected when the file stream is opened; it is shown
                // like any other open failure.
                e.Cancel = true;
                RenriVel.Common.UI.MessageBox.Show(
                    Resources.Importers.Wab.CannotOpenWindowsAddress,
                    Resources.Importers.Wab.CouldNotFindFile,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch (UnauthorizedAccessException)
            {
                e.Cancel = true;
                RenriVel.Common.UI.MessageBox.Show(
                    Resources.Importers.Wab.CannotOpenInsufficientPermissions,
                    Resources.Importers.Wab.CouldNotOpenFile,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            // Reached after a full import and after any handled error.
            worker.ReportProgress(100, Resources.Importers.Wab.Completed2);
        }

        /// <summary>
        /// Reads the default value of the WAB file-name key under the current user. Returns null
        /// when the key is missing and an empty string when it has no default value.
        /// </summary>
        public static string GetRootFileName()
        {
            var regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
                @"Software\Microsoft\WAB\WAB4\Wab File Name");

            if (regKey == null)
            {
                return null;
            }

            return regKey.GetValue(null, string.Empty) as string;
        }

        /// <summary>
        /// Contacts folder of the default local account, or the fallback folder that UIUtils
        /// chooses.
        /// </summary>
        public static Folder GetDefaultTargetFolder()
        {
            return UIUtils.GetDefaultFolderWithFallback(Program.AccountManager.DefaultLocalAccount, SpecialFolderType.Contacts);
        }

        #region IImporterJob Members

        public string Name
        {
            get
            {
                return Resources.Importers.Wab.ImportingFromWAB;
            }
        }
        #endregion

        #region IImporterJob Members

        public bool ImportedToLocalFolders
        {
            get { return importedToLocalFolders; }
        }

        #endregion
    }
}
