/*
 * Runs one database backup or restore in a small progress window, driven by command-line switches
 * parsed into a dictionary. The constructor resolves each setting from a switch, then the HKCU
 * Software\productName registry key, then a default; on load the form claims a named mutex and
 * then runs Backup or Restore on a BackgroundWorker. Backup copies every .dat file through
 * DbManager into a temporary folder, writes Manifest.xml, zips them into the backup directory and
 * prunes old archives beyond a keep count. Restore picks an archive, deletes the live database
 * files and unzips over them. Worker progress reaches the UI through ReportProgress, cancellation
 * is polled between steps, and CreatedFiles lets a cancelled run undo its partial output.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Application = DbBackup.Resources.Application;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.VisualBasic.FileIO;
using Microsoft.Win32;
using RenriVel.Utils;

namespace DbBackup
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Chosen once in InitOperation; it selects which method the worker runs and which titles
        /// and messages are shown.
        /// </summary>
        private enum OperationType
        {
            Backup,
            Restore
        }

        private const int            MAX_LOG_SIZE = 200;

        /// <summary>
        /// Milliseconds passed to NotifyIcon.ShowBalloonTip.
        /// </summary>
        private const int            BALLOON_TOOLTIP_TIMEOUT = 500;

        /// <summary>
        /// The progress bar is split between the backup phases: copying fills 0 to 10 percent and
        /// zipping fills the remaining 90, so ReportCopyTable scales to 0..10 and ReportZip adds a
        /// fixed 10 to its own 0..90.
        /// </summary>
        private const double         BACKUP_COPYING_RATE = 0.1;
        private const double         BACKUP_ZIPPING_RATE = 0.9;

        /// <summary>
        /// Holds Backup, the first enum member, until InitOperation assigns the real mode.
        /// </summary>
        private OperationType        operation = new OperationType();

        private readonly Color       ERROR_COLOR = Color.Red;

        /// <summary>
        /// Set by -silence; the form then starts hidden in the tray instead of on the taskbar.
        /// </summary>
        private bool                 silent;
        /// <summary>
        /// Set by -localMutex; picks the Local\ instead of the Global\ mutex namespace and is
        /// forwarded to RenriVel.exe as /localmutex.
        /// </summary>
        private bool                 localMutex;

        /// <summary>
        /// Suffix of the mutex name, taken from -instanceString or built from the product name and
        /// database path by GetInstanceString.
        /// </summary>
        private string               instanceString;
        /// <summary>
        /// Used until GetProductInfo reads RenriVel.exe's version info; it also names the registry
        /// key, default folders and window titles.
        /// </summary>
        private string               productName = "zaltaVik";
        private string               productVersion;
        private string               toolTitle;

        /// <summary>
        /// Set by -executeClient; RenriVel.exe is launched when the worker completes.
        /// </summary>
        private bool                 executeRenriVel;

        /// <summary>
        /// Number of newest backup archives kept; -1 only until InitOperation resolves it.
        /// </summary>
        private int                  preserveCount = -1;
        /// <summary>
        /// Stored without a trailing separator, so Substring(databaseDirectory.Length + 1) on a
        /// file path yields its path relative to this folder.
        /// </summary>
        private string               databaseDirectory;
        private string               backupDirectory;

        /// <summary>
        /// Switch name to value; flag switches are only tested for presence.
        /// </summary>
        private Dictionary<string, string>          args;
        private BackgroundWorker                    worker;
        /// <summary>
        /// Set by CheckCancellationPending or by dismissing the archive selector; the completion
        /// handler reads it to roll back CreatedFiles.
        /// </summary>
        private bool                                userCancelled;

        private List<SimpleFileInfo>                files;
        /// <summary>
        /// The file being copied; ReportCopyTable reads its Size to weight progress.
        /// </summary>
        private SimpleFileInfo                      currentFile;
        /// <summary>
        /// Archive chosen for restore; its Size is the denominator in ReportUnzip.
        /// </summary>
        private BackupZipFile                       unzipFile;

        /// <summary>
        /// Sum of the .dat file sizes during backup and the denominator for copy and zip
        /// percentages.
        /// </summary>
        private long                                totalFileSize;

        /// <summary>
        /// Becomes true only at the end of a finished Backup or Restore; the completion handler
        /// closes the form on true and otherwise leaves it open showing the error.
        /// </summary>
        public bool Success
        {
            get; set;
        }

        /// <summary>
        /// Paths written by this run: the temporary copies and manifest during backup, and whatever
        /// ZipManager.UnZip records during restore. A cancelled run deletes each one and, on
        /// restore, moves a matching "-bak" file back in place.
        /// </summary>
        internal List<string> CreatedFiles
        {
            get; private set;
        }

        /// <summary>
        /// InitializeComponent must run first because InitOperation writes
        /// notifyIcon.BalloonTipTitle. InitOperation throws ArgumentException when neither mode
        /// switch is given or the database directory does not exist.
        /// </summary>
        public MainForm(Dictionary<string, string> args)
        {
            InitializeComponent();
            this.args = args;
            this.CreatedFiles = new  List<string>();
            InitOperation();
        }

        /// <summary>
        /// Win32 call returning the number of characters copied without the terminator, the needed
        /// buffer size with the terminator when the buffer is too small, or 0 on failure.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetLongPathName")]
        static extern int GetLongPathName(string path, StringBuilder pszPath, int cchPath);

        /// <summary>
        /// -restore wins over -backup when both are present. GetProductInfo runs before any
        /// registry read because productName names the registry key and the default folders.
        /// </summary>
        public void InitOperation()
        {
            if (args.ContainsKey("-restore"))
            {
                operation = OperationType.Restore;
            }
            else if (args.ContainsKey("-backup"))
            {
                operation = OperationType.Backup;
            }
            else
            {
                throw new ArgumentException("Either -restore or -backup argument must be supplied");
            }

            silent = args.ContainsKey("-silence");

            if (args.ContainsKey("-executeClient"))
            {
                executeRenriVel = true;
            }

            GetProductInfo();

            if (!args.TryGetValue("-databasedir", out databaseDirectory))
            {
                databaseDirectory = GetDbLocation();
            }

            // Falls back to the registry value BackupTargetDirectory, then to
            // Documents\productName; unlike the database directory this folder is not checked here
            // and is created later by CreateTargetDirectory.
            if (!args.TryGetValue("-backupdir", out backupDirectory))
            {
                backupDirectory = GetValue("BackupTargetDirectory");

                if (backupDirectory == null)
                {
                    backupDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), productName);
                }
            }

            if (!Directory.Exists(databaseDirectory))
            {
                throw new ArgumentException(Application.LogDatabaseDirDoesNotExist);
            }

            localMutex = args.ContainsKey("-localMutex");

            // Computed before the trailing separator is trimmed, which gives the same result
            // because GetInstanceString appends a separator when one is missing.
            if (!args.TryGetValue("-instanceString", out instanceString))
            {
                instanceString = GetInstanceString(databaseDirectory, productName);
            }
            
            string preserveCountStr;
            
            // A missing, non-numeric, zero or negative -preserve falls back to the registry value
            // BackupPreserveNumber, default 1; for example "-preserve 0" reads the registry. The
            // registry value is not range checked, and a non-positive value makes Backup skip
            // pruning.
            if(!args.TryGetValue("-preserve", out preserveCountStr) || !int.TryParse(preserveCountStr, out preserveCount) || preserveCount <= 0)
            {
                preserveCount = GetIntValue("BackupPreserveNumber", 1);
            }

            if (operation == OperationType.Restore)
            {
                notifyIcon.BalloonTipTitle = toolTitle = String.Format(Application.RestoreTool, productName);
            }
            else if (operation == OperationType.Backup)
            {
                notifyIcon.BalloonTipTitle = toolTitle = String.Format(Application.BackUpTool, productName);
            }

            // Removes a single trailing separator, so "C:\Data\" becomes "C:\Data"; relative-path
            // slicing elsewhere depends on this form.
            if (databaseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()) || databaseDirectory.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                databaseDirectory = databaseDirectory.Substring(0, databaseDirectory.Length - 1);
            }
            if (backupDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()) || backupDirectory.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                backupDirectory = backupDirectory.Substring(0, backupDirectory.Length - 1);
            }
        }

        /// <summary>
        /// Registry value DBLocation, else the roaming AppData folder plus productName.
        /// </summary>
        private string GetDbLocation()
        {
            return GetValue("DBLocation") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), productName);
        }

        /// <summary>
        /// Builds a name that is valid for a mutex and equal for short and long spellings of the
        /// same folder. Example: "zaltaVik" with "C:\PROGRA~1\Data" expands to "C:\Program
        /// Files\Data\", and every non letter or digit becomes '_', giving
        /// "zaltaVik_C__Program_Files_Data_".
        /// </summary>
        private String GetInstanceString(string databaseDirectory, string productName)
        {
            if (!databaseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                databaseDirectory += Path.DirectorySeparatorChar.ToString();
            }

            var longPath = new StringBuilder(5000);

            var retValue = GetLongPathName(databaseDirectory, longPath, longPath.Capacity);

            // A return value at or above the capacity is the required size, so the buffer is
            // enlarged and the call repeated once.
            if (retValue >= longPath.Capacity)
            {
                longPath.Capacity = retValue + 1;
                retValue = GetLongPathName(databaseDirectory, longPath, longPath.Capacity);
            }
            // Falls back to the path as given, which keeps the name usable although short and long
            // spellings then differ.
            if (retValue == 0)
            {
                // Error in GetLongPathName - short path
                longPath = new StringBuilder(databaseDirectory);
            }

            var sb = new StringBuilder($"{productName}_{longPath.ToString()}");
            for (var i = 0; i < sb.Length; i++)
            {
                if (!Char.IsLetterOrDigit(sb[i]))
                {
                    sb[i] = '_';
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// While the worker runs, closing asks for confirmation: Yes requests cancellation and lets
        /// the close go on, No keeps the form open.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (worker != null && worker.WorkerSupportsCancellation && worker.IsBusy)
            {
                if (MessageBox.Show(Application.BackupInProgress, Application.BackupInProgressTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    btnCancel.Text = Application.Cancelling;
                    worker.CancelAsync();
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// In silent mode the form is hidden before the mutex check, so its retry prompts appear
        /// without the main window.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            Text = toolTitle;

            if (silent)
            {
                notifyIcon.Visible = true;
                ShowInTaskbar = false;
                WindowState = FormWindowState.Minimized;
                Hide();
            }

            // Cancelling the retry prompt closes the form without starting any worker.
            if (!CheckRenriVelRunning())
            {
                CloseForm();
                return;
            }

            // Captured before any "Cancelling" text is set so the completion handler can restore
            // the original caption.
            var cancelButtonText = btnCancel.Text;

            worker = new BackgroundWorker() { WorkerSupportsCancellation = true };

            // Exceptions thrown by Backup or Restore become a red label message; Success then
            // stays false and the form stays open.
            worker.DoWork += delegate(object a, DoWorkEventArgs b)
            {
                try
                {
                    if (operation == OperationType.Restore)
                    {
                        Restore();
                    }
                    else if (operation == OperationType.Backup)
                    {
                        Backup();
                    }
                }
                catch (Exception exc)
                {
                    ReportError(exc.Message);
                }
            };

            worker.RunWorkerCompleted += delegate(object a, RunWorkerCompletedEventArgs b)
            {
                if (userCancelled)
                {
                    ReportProgress(0, Application.OperationCancelledByUser, true);

                    btnCancel.Text = cancelButtonText;

                    //Remove all copied database files from backup/restore
                    foreach(var file in CreatedFiles)
                    {
                        File.Delete(file);

                        // Only restore runs move a backup copy back, and only for files that have
                        // a "-bak" sibling.
                        if(operation == OperationType.Restore && File.Exists(file + "-bak"))
                        {
                            File.Move(file + "-bak", file);
                        }
                    }

                    CloseForm();
                }
                else if (Success)
                {
                    CloseForm();
                }
                else
                {
                    // A failed run is not closed automatically; the window returns to normal state
                    // so the error in lblProgress remains.
                    WindowState = FormWindowState.Normal;
                }

                if (operation == OperationType.Backup)
                {
                    // Runs after every backup outcome, including cancellation and failure.
                    TemporaryFilesManager.ClearTempDir();
                }

                // The renrivel is started whatever the outcome.
                if (executeRenriVel)
                {
                    ExecuteRenriVel();
                }
            };

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Example: database folder C:\Data with localMutex set gives the arguments /dblocation
        /// "C:\Data" /localmutex; RenriVel.exe is started from this executable's folder.
        /// </summary>
        private void ExecuteRenriVel()
        {
            var arg = $"/dblocation \"{databaseDirectory}\" {(localMutex ? "/localmutex" : "")}";

            Process.Start(Path.Combine(System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "RenriVel.exe"), arg);
        }

        /// <summary>
        /// The first attempt waits up to 30 seconds for the mutex; later attempts use timeout 0, so
        /// each Retry only checks once more and Cancel returns false.
        /// </summary>
        private bool CheckRenriVelRunning()
        {
            int timeout = 30000;

            while (IsOtherInstanceRunning(timeout))
            {
                timeout = 0;

                if (MessageBox.Show(String.Format(operation == OperationType.Backup ? Application.InOrderForBackUpToProceed : Application.InOrderForRestoreToProceed, productName), toolTitle, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
                {
                    return false;
                }
            }

            return true;
        }

        //Name of the global mutex    
        private Mutex applicationMutex = null;

        /// <summary>
        /// Returns false once this form holds the mutex in applicationMutex, so later calls succeed
        /// at once. A newly created mutex is owned and kept; an existing one is waited on for
        /// timeout milliseconds, or reported busy immediately when timeout is 0, and its handle is
        /// then closed.
        /// </summary>
        public bool IsOtherInstanceRunning(int timeout)
        {
            if (applicationMutex != null)
            {
                return false;
            }

            bool isOtherInstanceRunning;

            //Create a new mutex with initial ownership    
            Mutex addInMutex = new Mutex(true, (localMutex ? "Local\\" : "Global\\") + instanceString, out bool mutexWasCreated);

            if (!mutexWasCreated)
            {
                //Waits for the mutex at most for the given timeout
                if (timeout != 0)
                {
                    try
                    {
                        isOtherInstanceRunning = !addInMutex.WaitOne(timeout, false);
                    }
                    //Some other instance abandoned the mutex (e.g. crashed)
                    catch (AbandonedMutexException) { isOtherInstanceRunning = false; }
                }
                else
                {
                    isOtherInstanceRunning = true;
                }

                addInMutex.Close();
            }
            else
            {
                isOtherInstanceRunning = false;
                applicationMutex = addInMutex;
            }
            return isOtherInstanceRunning;
        }

        /// <summary>
        /// Stored in the current culture's date format as the registry value BackupLastDate.
        /// </summary>
        private void UpdateBackupDate()
        {
            SetValue("BackupLastDate", DateTime.Now.ToString());
        }

        /// <summary>
        /// Returns null when the key or value is absent or reading fails; a failure is also shown
        /// through ReportError.
        /// </summary>
        private string GetValue(string key)
        {
            try
            {
                using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\" + productName))
                {
                    if (regKey != null)
                    {
                        object obj = regKey.GetValue(key);
                        if (obj != null)
                        {
                            return obj.ToString();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ReportError(exc.Message);
            }

            return null;
        }

        /// <summary>
        /// Returns defaultValue both for a missing value and for text that is not an integer.
        /// </summary>
        private int GetIntValue(string key, int defaultValue)
        {
            string text = GetValue(key);
            if (text == null)
            {
                return defaultValue;
            }

            if (Int32.TryParse(text, out int iValue))
            {
                return iValue;
            }

            return defaultValue;
        }

        /// <summary>
        /// CreateSubKey creates Software\productName if it does not exist yet.
        /// </summary>
        private void SetValue(string key, string newValue)
        {
            try
            {
                using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(@"Software\" + productName))
                {
                    regKey.SetValue(key, newValue);
                }
            }
            catch (Exception exc)
            {
                ReportError(exc.Message);
            }
        }

        /// <summary>
        /// Minimizing moves the form into the tray; returning to normal hides the tray icon and
        /// restores the taskbar button.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                notifyIcon.Visible = true;
                ShowInTaskbar = false;
                Hide();
            }
            else if (WindowState == FormWindowState.Normal)
            {
                notifyIcon.Visible = false;
                ShowInTaskbar = true;
            }
        }

        /// <summary>
        /// Any click on the tray icon brings the window back.
        /// </summary>
        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            Show();
            ShowInTaskbar = true;
            WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Marshals Close onto the UI thread when called from another thread.
        /// </summary>
        private void CloseForm()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate
                {
                    Close();
                });
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Every failure path reports an error and returns with Success still false. Every
        /// cancellation check that fires has already set userCancelled, so the completion handler
        /// deletes what CreatedFiles lists.
        /// </summary>
        private void Backup()
        {
            ReportProgress(0, string.Format(Application.LogBackupToolStarted, productName));

            // Null means enumeration failed and was already reported; an empty list means no .dat
            // file was found.
            files = SimpleFileInfo.GetFiles(databaseDirectory, this);

            if (files == null)
            {
                ReportError(Application.ErrorIOExceptionForSourceFile);
                return;
            }

            if (files.Count == 0)
            {
                ReportError(Application.LogDatabaseDirDoesNotExist);
                return;
            }

            if (CheckCancellationPending()) return;

            string targetPath = CreateTargetDirectory();

            if (string.IsNullOrEmpty(targetPath))
            {
                ReportError(Application.ErrorCannotCreateTargetDirectory);
                return;
            }

            string targetKopiePath;

            try
            {
                targetKopiePath = TemporaryFilesManager.CreateTemporarySubfolder();
            }
            catch
            {
                ReportError(Application.ErrorCannotCreateTemporaryDirectory);
                return;
            }

            if (CheckCancellationPending()) return;

            // Byte total used as the denominator for both copy and zip progress.
            totalFileSize = 0;
            foreach (SimpleFileInfo file in files)
            {
                totalFileSize += file.Size;
            }

            if (CheckCancellationPending()) return;

            //Stard copying
            ReportProgress(Application.StateCopyingStarted, true);

            bool success = true;

            for (int i = 0; i < files.Count; i ++)
            {
                if (CheckCancellationPending()) return;

                currentFile = files[i];

                // Copying stops at the first file that fails.
                success &= CopyFiles(currentFile, databaseDirectory, targetKopiePath);

                if(!success)
                {
                    break;
                }
            }

            if (!success)
            {
                ReportError(Application.ErrorDuringCopying);
                return;
            }

            if (CheckCancellationPending()) return;

            if (!AddManifestFile(targetKopiePath))
            {
                ReportError(Application.ErrorDuringManifestFileCreation);
                return;
            }

            if (CheckCancellationPending()) return;

            //Finished copying
            ReportProgress(Application.StateZippingStarted, true);

            // Zip progress accumulates from zero again; ReportZip adds the 10 percent offset of
            // the copy phase itself.
            importedSizeAcc = 0;
            lastPercent = 0;

            string zipFileName = $"backup_{DateTime.Now.ToString("yyyyMMddHHmm")}.zip";
            var nameChangeSuffix = 1;
            // Names have minute precision, so another backup in the same minute gets " (1)", "
            // (2)" and so on until the name is free.
            while (File.Exists(Path.Combine(targetPath, zipFileName)))
            {
                zipFileName = $"backup_{DateTime.Now.ToString("yyyyMMddHHmm")} ({nameChangeSuffix++}).zip";
            }

            var zippedFiles = new List<string>();

            // Lists the temporary copies at the same relative paths the originals have under
            // databaseDirectory, plus the manifest.
            foreach(SimpleFileInfo curFile in files)
            {
                string shortName = curFile.FileFullPath.Substring(databaseDirectory.Length + 1);
                zippedFiles.Add(Path.Combine(targetKopiePath, shortName));
            }
            zippedFiles.Add(Path.Combine(targetKopiePath, "Manifest.xml"));

            try
            {
                ZipManager.Zip( zippedFiles.ToArray(),  targetKopiePath, Path.Combine(targetPath, zipFileName), this);
            }
            catch(ZipException exc)
            {
                ReportError(string.Format(Application.ErrorDuringZip, exc.Message));
                return;
            }
            catch(Exception exc)
            {
                ReportError(string.Format(Application.ErrorDuringZip, exc.Message));
                return;
            }

            if (CheckCancellationPending()) return;

            //Remove copied files
            DeleteFiles(files, targetKopiePath);

            if (CheckCancellationPending()) return;

            // Example: 5 archives and preserveCount 3 delete the first two entries after sorting;
            // deleted archives go to the Recycle Bin.
            if (preserveCount > 0)
            {
                var backupDir = backupDirectory;

                var files = ZipManager.GetBackupFiles(backupDir);

                if (files.Count > preserveCount)
                {
                    files.Sort();

                    while (files.Count > preserveCount)
                    {
                        DeleteFile(files[0].FileName, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                        files.RemoveAt(0);
                    }
                }
            }

            ReportProgress(100, Application.StateBackupFinished, true);
            UpdateBackupDate();

            //Zipping finished
            Success = true;
        }

        /// <summary>
        /// Unlike Backup, this changes the live database folder: existing database files are
        /// deleted before the chosen archive is unpacked into it.
        /// </summary>
        private void Restore()
        {
            ReportProgress(0, string.Format(Application.LogRestoreToolStarted, productName));

            var files = ZipManager.GetBackupFiles(backupDirectory);

            if (files.Count == 0)
            {
                ReportError(Application.BackupFilesNotFound);
                return;
            }
            if (CheckCancellationPending()) return;

            //Display a file selection dialog
            Form selectorParentForm = null;
            // The selector must run on the UI thread, so it is wrapped for Invoke; the main window
            // is hidden while the dialog is open and shown again afterward.
            MethodInvoker selectorInvoker = new MethodInvoker(() =>
            {
                using (BackupVersionSelector frm = new BackupVersionSelector(files)
                {
                    StartPosition = selectorParentForm == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent,
                    InitDir = backupDirectory,
                })
                {
                    Hide();

                    var dlgResult = selectorParentForm == null ? frm.ShowDialog() : frm.ShowDialog(selectorParentForm);
                    if (dlgResult == DialogResult.OK)
                    {
                        unzipFile = frm.SelectedFile;
                    }
                    else
                    {
                        // Returning early with userCancelled set makes the completion handler
                        // close the form; CreatedFiles is still empty at this point.
                        userCancelled = true;
                        ReportProgress(Application.StateRestoreNoFileSelected);
                    }

                    Show();
                }
            });

            if (files.Count > 1)
            {
                // The selector is owned by this form only when it is in normal state; otherwise it
                // appears centred on the screen without an owner.
                if (WindowState == FormWindowState.Normal)
                {
                    selectorParentForm = this;
                }

                //Show selection dialog
                if (InvokeRequired)
                {
                    Invoke(selectorInvoker);
                }
                else
                {
                    selectorInvoker();
                }

                // A single archive is used directly without asking.
                if (userCancelled) return;
            }
            else
            {
                unzipFile = files[0];
            }

            if (CheckCancellationPending()) return;

            //Remove existing database files
            var dbFiles = new List<string>();

            // Every database file, including shared-memory and write-ahead-log companions in all
            // subfolders, is permanently deleted before unzipping.
            dbFiles.AddRange(Directory.GetFiles(databaseDirectory, "*.dat", System.IO.SearchOption.AllDirectories));
            dbFiles.AddRange(Directory.GetFiles(databaseDirectory, "*.dat-shm", System.IO.SearchOption.AllDirectories));
            dbFiles.AddRange(Directory.GetFiles(databaseDirectory, "*.dat-wal", System.IO.SearchOption.AllDirectories));

            foreach (var file in dbFiles)
            {
                DeleteFile(file, UIOption.OnlyErrorDialogs, RecycleOption.DeletePermanently);
            }

            //Unzip database
            ReportProgress(Application.StateUnzippingStarted, true);

            totalFileSize = 20;
            // lastPercent is reset so ReportUnzip reports again from 1 percent.
            lastPercent = 0;

            ReportProgress(Application.Unzipping);

            try
            {
                // CreatedFiles is passed so files written by the unzip can be rolled back if the
                // user cancels.
                ZipManager.UnZip(unzipFile, databaseDirectory, this, CreatedFiles);
            }
            catch (IOException exc)
            {
                ReportError(string.Format(Application.ErrorDuringUnzip, exc));
                return;
            }
            catch (ZipException exc)
            {
                ReportError(string.Format(Application.ErrorDuringUnzip, exc));
                return;
            }
            catch (Exception exc)
            {
                ReportError(string.Format(Application.ErrorDuringUnzip, exc));
                return;
            }
            if (CheckCancellationPending()) return;

            //Remove manifest
            DeleteFile(Path.Combine(databaseDirectory, "Manifest.xml"), UIOption.OnlyErrorDialogs, RecycleOption.DeletePermanently);

            dbFiles.Clear();
            // Only the top level of databaseDirectory is searched here, unlike the deletion before
            // unzipping.
            dbFiles.AddRange(Directory.GetFiles(databaseDirectory, "*.dat-bak"));

            foreach (var file in dbFiles)
            {
                DeleteFile(file, UIOption.OnlyErrorDialogs, RecycleOption.DeletePermanently);
            }

            ReportProgress(Application.StateRestoreFinished);

            //Unzipping finished
            Success = true;
        }

        /// <summary>
        /// Returns the backup directory on success or an empty string after reporting the failure;
        /// an existing directory is accepted.
        /// </summary>
        private string CreateTargetDirectory()
        {
            try
            {
                Directory.CreateDirectory(backupDirectory);
                return backupDirectory;
            }
            catch (Exception exc)
            {
                ReportError(exc.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// targetPath is the temporary folder; each copy is found by the original's path relative
        /// to databaseDirectory.
        /// </summary>
        private void DeleteFiles(List<SimpleFileInfo> files, string targetPath)
        {
            foreach (var fileInfo in files)
            {
                var shortName = fileInfo.FileFullPath.Substring(databaseDirectory.Length + 1);
                File.Delete(Path.Combine(targetPath, shortName));
            }
            File.Delete(Path.Combine(targetPath, "Manifest.xml"));
        }

        /// <summary>
        /// Must run after copying, because DbVersion is read from the copied main.dat in
        /// targetFolder. Every path that completes returns true; an exception propagates to the
        /// DoWork handler.
        /// </summary>
        private bool AddManifestFile(string targetFolder)
        {
            var manifestPath = Path.Combine(targetFolder, "Manifest.xml");

            var writer = new XmlTextWriter(manifestPath, Encoding.UTF8)
            {
                Formatting = Formatting.Indented,
                IndentChar = '\t',
                Indentation = 1
            };

            writer.WriteStartDocument();
            writer.WriteStartElement("BackupInfo");
            writer.WriteElementString("Date", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
            writer.WriteElementString("AppName", productName);
            writer.WriteElementString("AppVersion", productVersion);
            writer.WriteElementString("ToolVersion", System.Windows.Forms.Application.ProductVersion);
            writer.WriteElementString("DbVersion", DbManager.GetSchemaVersion(Path.Combine(targetFolder, "main.dat")).ToString());
            writer.WriteEndElement();

            writer.Flush();
            writer.Close();

            // Recorded so a cancelled backup deletes the manifest too.
            CreatedFiles.Add(manifestPath);

            // 10 percent marks the end of the copy phase.
            ReportProgress(10, Application.LogManifestFileAdded);
            return true;
        }

        /// <summary>
        /// Returns false for access or IO errors on the target, IO errors on the source, and SQLite
        /// Locked or Busy errors; other DbException codes fall through to return true.
        /// </summary>
        private bool CopyFiles(SimpleFileInfo file, string sourceFolder, string targetFolder)
        {

            try
            {
                using (var source = DbManager.OpenConnection(file.FileFullPath))
                {
                    try
                    {
                        // Example: sourceFolder "C:\Data" and file "C:\Data\sub\main.dat" give
                        // Substring(8) = "sub\main.dat", placed under targetFolder with the
                        // subfolder created first.
                        var targetFile = Path.Combine(targetFolder, file.FileFullPath.Substring(sourceFolder.Length + 1));

                        Directory.CreateDirectory(Path.GetDirectoryName(targetFile));
                        File.Delete(targetFile);

                        ReportProgress(lastPercent, String.Format(Application.LogBackupingFile, Path.GetFileName(file.FileFullPath)));

                        using (var destination = DbManager.OpenConnection(targetFile))
                        {
                            DbManager.CopyDatabase(source, destination, true, this);
                        }
                        // Only copies that finished are recorded for rollback.
                        CreatedFiles.Add(targetFile);
                        source.Close();
                    }
                    catch (UnauthorizedAccessException)
                    {
                        ReportError(Application.ErrorPermissionDeniedForTargetFile);
                        return false;
                    }
                    catch (IOException)
                    {
                        ReportError(Application.ErrorIOExceptionForTargetFile);
                        return false;
                    }
                }
            }
            catch (System.Data.Common.DbException exc)
            {
                var code = DbManager.GetSqliteError(exc);
                if (code == DbManager.SQLiteErrorCode.Locked || code == DbManager.SQLiteErrorCode.Busy)
                {
                    MessageBox.Show(String.Format(Application.ErrorToolMustBeExecutedFromRenriVel, productName), String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            catch (IOException)
            {
                ReportError(Application.ErrorIOExceptionForSourceFile);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads RenriVel.exe next to this executable; when that file is missing, productName keeps
        /// its default and productVersion stays null. An empty ProductName also keeps the default.
        /// </summary>
        private void GetProductInfo()
        {
            try
            {
                var productFilename = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "RenriVel.exe");
                var info = FileVersionInfo.GetVersionInfo(productFilename);
                if (!string.IsNullOrEmpty(info.ProductName))
                {
                    productName = info.ProductName;
                }
                productVersion = info.ProductVersion;
                this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(productFilename);
            }
            catch (FileNotFoundException)
            {
            }
        }

        /// <summary>
        /// Fills the bar to 100 and turns the label red.
        /// </summary>
        internal void ReportError(string message)
        {
            ReportProgress(100, message);
            lblProgress.ForeColor = ERROR_COLOR;
        }

        /// <summary>
        ///  Reports a progress of a single database table copy
        /// </summary>
        /// <param name="actualCount">Number of bytes already copied</param>
        /// <param name="totalCount">Total number of bytes of the database file</param>
        internal void ReportCopyTable(long actualCount, long totalCount)
        {
            // Each call adds the integer quotient of the current file's size by the table's byte
            // total. Example: a 4000-byte file with totalCount 400 adds 10; with importedSizeAcc
            // 4000 and totalFileSize 8000 the result is 0.1 * 100 * 0.5 = 5 percent.
            var corrector = currentFile.Size / totalCount;
            importedSizeAcc += corrector;

            var newPercent = (int)(BACKUP_COPYING_RATE * 100 * ((double)importedSizeAcc / (double)totalFileSize));

            //Report only each 1 %
            if (newPercent > lastPercent)
            {
                lastPercent = newPercent;
                ReportProgress(lastPercent);
            }
        }



        /// <summary>
        /// importedSizeAcc counts bytes done in the current phase; lastPercent is the last value
        /// sent, so the UI is updated only when the whole percentage grows.
        /// </summary>
        long importedSizeAcc;
        int lastPercent;

        /// <summary>
        /// Reports progress of zipping
        /// </summary> 
        /// <param name="actualSize">Number of bytes of the currently zipping file</param>
        internal void ReportZip(int actualSize, string message)
        {
            // -1 marks a message-only call that leaves the bar and the accumulator unchanged.
            if (actualSize == -1)
            {
                //Reporting namecopies
                ReportProgress(message);
                return;
            }

            importedSizeAcc += actualSize;

            // Example: importedSizeAcc 500 of totalFileSize 1000 gives 0.9 * 100 * 0.5 = 45, plus
            // 10 makes 55. Values above 100 become 0 and are never reported because they do not
            // exceed lastPercent.
            var newPercent = (int)(BACKUP_ZIPPING_RATE * 100 * ((double)importedSizeAcc / (double)totalFileSize));

            newPercent += (int)(BACKUP_COPYING_RATE * 100);

            if (newPercent > 100)
            {
                newPercent = 0;
            }

            //Report only each 1 %
            if (newPercent > lastPercent)
            {
                lastPercent = newPercent;
                ReportProgress(lastPercent);
            }
        }

        /// <summary>
        /// Size of the entry announced by the previous -1 call in ReportUnzip.
        /// </summary>
        long expectedSize;

        /// <summary>
        /// Reports progress of unzipping
        /// </summary>
        /// <param name="decompressed">Number of bytes of the currently unzipping file</param>
        /// <param name="fileSize">Number of bytes of all files int the archive</param>
        internal void ReportUnzip(long decompressed, long fileSize, string message)
        {
            // A -1 call starts a new entry: the finished entry's size is folded into the
            // accumulator and the new entry's size is remembered. Example: archive Size 1000, 300
            // bytes of finished entries and 200 decompressed give 50 percent.
            if (decompressed == -1)
            {
                //Reporting namecopies
                importedSizeAcc += expectedSize;
                ReportProgress(message);
                expectedSize = fileSize;
                return;
            }

            var newPercent = (int) (100 * (((double) importedSizeAcc + decompressed) / unzipFile.Size));

            if (newPercent > 100)
            {
                newPercent = 0;
            }

            //Report only each 1 %
            if (newPercent > lastPercent)
            {
                lastPercent = newPercent;
                ReportProgress(lastPercent);
            }
        }

        /// <summary>
        /// The shorter overloads keep the current label text or bar value for whichever argument is
        /// omitted and all end in the three-argument form.
        /// </summary>
        private void ReportProgress(int percent)
        {
            ReportProgress(percent, lblProgress.Text);
        }

        private void ReportProgress(string message)
        {
            ReportProgress(message, false);
        }

        private void ReportProgress(string message, bool showBalloon)
        {
            ReportProgress(prgProgress.Value, message, showBalloon);
        }

        private void ReportProgress(int percent, string message)
        {
            ReportProgress(percent, message, false);
        }

        /// <summary>
        /// Calls from the worker are marshalled with Invoke, which blocks the worker until the UI
        /// is updated. The tray text is limited to 63 characters, so longer messages are cut to 60
        /// plus "..."; balloons appear only while minimized.
        /// </summary>
        private void ReportProgress(int percent, string message, bool showBalloon)
        {
            if (lblProgress.InvokeRequired)
            {
                lblProgress.Invoke((MethodInvoker) delegate {
                    ReportProgress(percent, message, showBalloon);
                });
                return;
            }
            lblProgress.Text = message;
            prgProgress.Value = percent;
            notifyIcon.Text = message.Length >= 64 ? message.Substring(0, 60) + "..." : message;
            notifyIcon.BalloonTipText = message;
            if (showBalloon && WindowState == FormWindowState.Minimized)
            {
                notifyIcon.ShowBalloonTip(BALLOON_TOOLTIP_TIMEOUT);
            }
        }

        /// <summary>
        /// Turns a pending cancellation into userCancelled so the completion handler rolls back;
        /// the long steps call it between stages.
        /// </summary>
        public bool CheckCancellationPending()
        {
            if (worker != null && worker.CancellationPending)
            {
                userCancelled = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The designer makes this the form's CancelButton, so Esc arrives here too; while the
        /// worker runs it asks before cancelling, otherwise it closes the form.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (worker != null && worker.WorkerSupportsCancellation && worker.IsBusy)
            {
                if (MessageBox.Show(Application.BackupInProgress, Application.BackupInProgressTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    btnCancel.Text = Application.Cancelling;
                    worker.CancelAsync();
                }
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Uses the Visual Basic FileSystem helper so callers can choose the Recycle Bin or
        /// permanent deletion; only error dialogs are shown.
        /// </summary>
        private static void DeleteFile(string path, UIOption uiOptions, RecycleOption recycleOptions)
        {
            FileSystem.DeleteFile(path, uiOptions, recycleOptions);
        }
    }

    /// <summary>
    /// Path and byte size of one database file, captured when the list is built.
    /// </summary>
    class SimpleFileInfo
    {
        public Int64 Size { get; private set; }
        public string FileFullPath { get; private set; }

        public override string ToString()
        {
            return string.Format(Path.GetFileName(FileFullPath));
        }

        /// <summary>
        /// On Windows a three-letter extension pattern such as "*.dat" also matches longer
        /// extensions starting with "dat", so the EndsWith check drops names like ".dat-wal". On
        /// failure the error goes to frm and null is returned.
        /// </summary>
        public static List<SimpleFileInfo> GetFiles(string directory, MainForm frm)
        {
            try
            {
                var files = new List<SimpleFileInfo>();

                foreach (var curPath in Directory.GetFiles(directory, "*.dat", System.IO.SearchOption.AllDirectories))
                    {
                    if (!curPath.EndsWith(".dat"))
                        {
                        continue;
                    }

                    var fileInfo = new SimpleFileInfo
                    {
                        FileFullPath = curPath,
                        Size = new FileInfo(curPath).Length
                    };

                    files.Add(fileInfo);
                }

                return files;
            }
            catch (Exception exc)
            {
                frm.ReportError(exc.Message);
            }

            return null;
        }
    }
}
