/*
 * Runs either a backup of the database's .dat files into a compressed archive or a restore of such
 * an archive over the database directory, chosen by command-line arguments, and shows its progress
 * in a small window or tray icon. The constructor resolves each setting from arguments first, then
 * the registry, then defaults. Load then takes one of three paths: it asks an already running
 * instance to back up, it waits for that instance to exit before a restore, or it runs the work on
 * a BackgroundWorker. The worker reports through ReportProgress and ReportError, which marshal to
 * the UI thread. Cancellation flows through both the worker and a shared CancellationTokenSource,
 * and the outcome ends up in ResultCode before the form closes and may start the client
 * executable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DbRepair;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using RenriVel.Interop;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;
using RenriVel.Utils;
using Replace;
using Cursors = System.Windows.Forms.Cursors;
using Environment = System.Environment;
using Thread = System.Threading.Thread;
namespace DbBackup
{
	public class FormBackup : Form
	{
		/// <summary>
		/// Milliseconds passed to ShowBalloonTip.
		/// </summary>
		private const int BaloonTooltipTimeout = 500;
		private enum OperationType
		{
			Backup,
			Restore
		}

		/// <summary>
		/// Fixed by the constructor; -restore is checked first, so it wins when both switches are
		/// given.
		/// </summary>
		private readonly OperationType operation;
		private readonly bool silent;
		/// <summary>
		/// Selects the Local\ rather than Global\ mutex namespace and is forwarded to the launched
		/// client as /localmutex.
		/// </summary>
		private readonly bool localMutex;
		/// <summary>
		/// Name of the instance mutex; it comes from -instanceString or is derived from the
		/// database path by GetInstanceString.
		/// </summary>
		private readonly string instanceString;
		private readonly Color ErrorColor = Color.Red;
		/// <summary>
		/// Default passed by ref to GetProductInfo, which replaces it only when the client
		/// executable reports a non-empty product name.
		/// </summary>
		private readonly string productName = "zaltaVik";
		private readonly string productVersion;
		private readonly string toolTitle;
		/// <summary>
		/// Set by -executeClient; OnFormClosed then starts the client unless preventExecuteRenriVel
		/// has been set.
		/// </summary>
		private readonly bool executeRenriVel;
		/// <summary>
		/// Kept without a trailing separator, so Restore can append ".bak" to it and get a sibling
		/// directory name.
		/// </summary>
		private readonly string databaseDirectory;
		/// <summary>
		/// Count passed to RemoveOldBackups; -preserve only counts when it parses to a positive
		/// integer.
		/// </summary>
		private readonly int preserveCount = -1;
		/// <summary>
		/// Cancelled from the UI thread by btnCancel_Click or FormClosing and polled on the worker
		/// thread by the copy loops and the unzip progress handler.
		/// </summary>
		private readonly CancellationTokenSource cancellationTokenSource = new();
		/// <summary>
		/// Replaced in GetBackupFileList when the user picks another folder, so the version
		/// selector in Restore lists that folder.
		/// </summary>
		private BackupFilesCollection backupCollection;
		private readonly bool backupEnabledInRegistry;
		private BackgroundWorker? worker;
		/// <summary>
		/// Set after a restore fails with anything but an ExpectedException, so that OnFormClosed
		/// skips the launch.
		/// </summary>
		private bool preventExecuteRenriVel;
		/// <summary>
		/// Created on first use and reused across repeated folder prompts; Restore disposes it once
		/// the backup list is obtained.
		/// </summary>
		private FolderBrowserDialog folderDialog;
		/// <summary>
		/// Holds the mutex once this process has created it; later IsOtherInstanceRunning calls
		/// return false at once.
		/// </summary>
		private Mutex? applicationMutex;
		private const string RenriVelRelativePath = "RenriVel.exe";
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.NotifyIcon notifyIcon;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblProgress;
		private System.Windows.Forms.ProgressBar prgProgress;

		/// <summary>
		/// Returns the copied length, the required buffer size when the buffer is too small, or 0
		/// on failure.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "GetLongPathName")]
		private static extern int GetLongPathName(string path, StringBuilder pszPath, int cchPath);

		/// <summary>
		/// Exit status, set in Load or in the worker's completion handler before CloseForm.
		/// </summary>
		public ResultCode ResultCode { get; set; }

		/// <summary>
		/// The font is set before InitializeComponent so that the designer's font-based auto
		/// scaling starts from the message box font.
		/// </summary>
		private FormBackup()
		{
			this.Font = SystemFonts.MessageBoxFont;
			this.InitializeComponent();
		}

		public FormBackup(Dictionary<string, string> args)
			: this()
		{
			GetProductInfo(ref this.productName, ref this.productVersion);
			if (args.ContainsKey("-restore"))
			{
				this.operation = OperationType.Restore;
			}
			else if (args.ContainsKey("-backup"))
			{
				this.operation = OperationType.Backup;
			}
			else
			{
				// The constructor fails here, and the caller receives ResultCode.WrongArguments
				// through the exception.
				MessageBox.Show("Either -restore or -backup argument must be supplied", this.productName);
				throw new ExpectedException("Either -restore or -backup argument must be supplied",
					ResultCode.WrongArguments);
			}

			this.silent = args.ContainsKey("-silence");
			// Taken out of the taskbar before its window exists: changing it on a shown form recreates the
			// window, which under Mono raises Load again and leaves the worker without a window to invoke.
			this.ShowInTaskbar = !this.silent;
			if (args.ContainsKey("-executeClient"))
			{
				this.executeRenriVel = true;
			}

			// Uses the icon of the client executable beside this tool for both the window and the
			// tray; if that file is missing, the designer icon stays.
			Icon? renriVelIcon = TryGetRenriVelIcon();
			if (renriVelIcon != null)
			{
				this.Icon = renriVelIcon;
				this.notifyIcon.Icon = renriVelIcon;
			}

			// Resolution order: -databasedir, then the registry DBLocation, then ApplicationData
			// combined with the product name.
			if (!args.TryGetValue("-databasedir", out this.databaseDirectory))
			{
				this.databaseDirectory = this.GetDbLocation();
			}

			// Resolution order: -backupdir, then the registry BackupTargetDirectory, then
			// MyDocuments combined with the product name.
			if (!args.TryGetValue("-backupdir", out string? backupDirectory))
			{
				backupDirectory = RegistrySettings.GetValue("BackupTargetDirectory", (string)null);
				if (backupDirectory == null)
				{
					backupDirectory = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
						this.productName);
				}
			}

			switch (this.operation)
			{
				case OperationType.Restore:
					this.toolTitle = this.notifyIcon.BalloonTipTitle =
						string.Format(Resources.Application.RestoreTool, this.productName);
					break;
				case OperationType.Backup:
					this.toolTitle = this.notifyIcon.BalloonTipTitle =
						string.Format(Resources.Application.BackUpTool, this.productName);
					break;
			}

			// A restore may start without the directory because Restore(string, ...) creates it.
			if (!Directory.Exists(this.databaseDirectory) && this.operation != OperationType.Restore)
			{
				MessageBox.Show(Resources.Application.LogDatabaseDirDoesNotExist, this.toolTitle);
				throw new ExpectedException(Resources.Application.LogDatabaseDirDoesNotExist,
					ResultCode.DatabaseDirectoryDoesNotExist);
			}

			this.localMutex = args.ContainsKey("-localMutex");
			// Computed before the trailing separator is trimmed; GetInstanceString appends one if
			// it is missing, so "C:\Db" and "C:\Db\" produce the same name.
			if (!args.TryGetValue("-instanceString", out this.instanceString))
			{
				this.instanceString = GetInstanceString(this.databaseDirectory, this.productName);
			}

			// Values such as "0", "-3" or "abc" fall back to the registry BackupPreserveNumber,
			// which defaults to 1.
			if (!args.TryGetValue("-preserve", out string? preserveSetting) ||
			    !int.TryParse(preserveSetting, out this.preserveCount) || this.preserveCount <= 0)
			{
				this.preserveCount = RegistrySettings.GetValue<int>("BackupPreserveNumber", 1);
			}

			// Only one trailing separator is removed, so "C:\Data\" becomes "C:\Data".
			if (this.databaseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()) ||
			    this.databaseDirectory.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
			{
				this.databaseDirectory =
					this.databaseDirectory.Substring(0, this.databaseDirectory.Length - 1);
			}

			if (backupDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()) ||
			    backupDirectory.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
			{
				backupDirectory = backupDirectory.Substring(0, backupDirectory.Length - 1);
			}

			this.backupCollection = new BackupFilesCollection(backupDirectory);
			// Pruning of old backups depends on this value being exactly 1.
			this.backupEnabledInRegistry = RegistrySettings.GetValue<int>("BackupIsEnabled", 0) == 1;
		}

		private string GetDbLocation()
		{
			return RegistrySettings.GetValue<string>("DBLocation") ??
			       this.GetDefaultDbLocation(this.productName);
		}

		private string GetDefaultDbLocation(string fullProductName)
		{
			return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
				fullProductName);
		}

		/// <summary>
		/// Builds a mutex name that is the same for any spelling of one directory: the path is
		/// expanded to its long form, then every non-alphanumeric character becomes '_'. Example:
		/// product "P" and directory "C:\Db" give "P_C:\Db\", which becomes "P_C__Db_".
		/// </summary>
		private static string GetInstanceString(string databaseDirectory, string productName)
		{
			if (!databaseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				databaseDirectory += Path.DirectorySeparatorChar;
			}


			// If the first call reports a size of at least the capacity, that value is the size
			// needed, so the buffer is grown to it plus one and the call is repeated.
			var sb = new StringBuilder(5000);
			int result = GetLongPathName(databaseDirectory, sb, sb.Capacity);
			if (result >= sb.Capacity)
			{
				sb.Capacity = result + 1;
				result = GetLongPathName(databaseDirectory, sb, sb.Capacity);
			}

			// A result of 0 means the call failed, for instance on a path that does not exist; the
			// separator-terminated input is used as it is.
			if (result == 0)
			{
				sb = new StringBuilder(databaseDirectory);
			}

			var instanceString = new StringBuilder(productName + "_" + sb);
			for (int i = 0; i < instanceString.Length; i++)
			{
				if (!char.IsLetterOrDigit(instanceString[i]))
				{
					instanceString[i] = '_';
				}
			}

			return instanceString.ToString();
		}

		/// <summary>
		/// Closing while the worker runs asks first: Yes requests cancellation and lets the close
		/// go on, No cancels the close.
		/// </summary>
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.worker != null && this.worker.WorkerSupportsCancellation && this.worker.IsBusy)
			{
				if (MessageBox.Show(Resources.Application.BackupInProgress, Resources.Application.BackupInProgressTitle,
					    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					this.btnCancel.Text = Resources.Application.Cancelling;
					this.worker.CancelAsync();
					this.cancellationTokenSource.Cancel();
				}
				else
				{
					e.Cancel = true;
				}
			}
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
			this.Text = this.toolTitle;

			// Silent mode goes straight to the tray, just as a manual minimize does in
			// MainForm_Resize.
			if (this.silent)
			{
				this.notifyIcon.Visible = true;
				this.ShowInTaskbar = false;
				this.WindowState = FormWindowState.Minimized;
				this.Hide();
			}

			// Captured so the completion handler can put the button text back after it was changed
			// to the cancelling text.
			string? cancelButtonText = this.btnCancel.Text;

			switch (this.operation)
			{
				// With a zero timeout this is an immediate check; if another instance holds the
				// mutex, it is asked to back up instead, and any failure or null connection ends
				// with RemotingError.
				case OperationType.Backup when this.IsOtherInstanceRunning(0):
				{
					try
					{
						IRenriVelApplication? renriVelApplication = InterProcessClient.ConnectToPreviousInstance(this.databaseDirectory);
						if (renriVelApplication == null)
						{
							this.ResultCode = ResultCode.RemotingError;
							this.CloseForm();
						}
						else
						{
							renriVelApplication.StartBackup();
							this.ResultCode = ResultCode.Success;
							this.CloseForm();
						}
					}
					catch
					{
						this.ResultCode = ResultCode.RemotingError;
						this.CloseForm();
					}

					break;
				}
				// WaitForRenriVelExit returns false only when the user cancels the retry prompt.
				case OperationType.Restore when !this.WaitForRenriVelExit():
					this.ResultCode = ResultCode.UserCancelled;
					this.CloseForm();
					break;
				// Reached for a backup when no other instance runs, or for a restore after the
				// wait succeeded; DoWork runs on a pool thread, so all UI access from there goes
				// through Invoke.
				default:
				{
					this.worker = new BackgroundWorker { WorkerSupportsCancellation = true };
					this.worker.DoWork += (_, _) =>
					{
						switch (this.operation)
						{
							case OperationType.Restore:
								this.Restore(this.cancellationTokenSource.Token);
								break;
							case OperationType.Backup:
								this.Backup(this.cancellationTokenSource.Token);
								break;
						}
					};

					this.worker.RunWorkerCompleted += (_, evt) =>
					{
						// Cancellation shows up as an OperationCanceledException thrown by Backup
						// or Restore, or as the worker's Cancelled flag.
						if (evt.Cancelled || (evt.Error != null && evt.Error is OperationCanceledException))
						{
							this.ResultCode = ResultCode.UserCancelled;
							this.ReportProgress(0, Resources.Application.OperationCancelledByUser, true);
							this.btnCancel.Text = cancelButtonText;
							this.CloseForm();
						}
						else
						{

							if (evt.Error != null)
							{
								// After a failed restore that is not an ExpectedException, the
								// renrivel is not launched on close. An ExpectedException
								// leaves the form open with the red message; other errors close
								// the form after the modal error dialog is dismissed.
								if (this.operation == OperationType.Restore && !(evt.Error is ExpectedException))
								{
									this.preventExecuteRenriVel = true;
								}

								// ReportError runs before any close, so a non-expected error's
								// modal dialog is dismissed before CloseForm posts the close.
								this.ResultCode = ResultCode.GeneralError;
								this.ReportError(evt.Error, 100);
								if (!(evt.Error is ExpectedException))
								{
									this.CloseForm();
								}
							}
							else
							{
								this.ResultCode = ResultCode.Success;
								this.CloseForm();
							}
						}
					};
					this.worker.RunWorkerAsync();
					break;
				}
			}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			// The tray icon leaves with the window; under Mono one still shown when the process ends is
			// taken down by its finalizer after the display connection is gone, which ends the tool with an error.
			this.notifyIcon.Visible = false;
			if (this.executeRenriVel && !this.preventExecuteRenriVel)
			{
				this.ExecuteRenriVel();
			}
		}

		/// <summary>
		/// The directory is quoted because the arguments are joined with spaces; when localMutex is
		/// false, the last element is empty.
		/// </summary>
		private void ExecuteRenriVel()
		{
			string[] arguments = new[]
			{
				"/dblocation", "\"" + this.databaseDirectory + "\"",
				this.localMutex ? "/localmutex" : ""
			};
			FormBackup.LaunchApplication(FormBackup.GetRenriVelPath(), arguments);
		}

		/// <summary>
		/// The first check waits up to 30 seconds for the mutex; after each Retry the check is
		/// immediate. Returns false only on Cancel.
		/// </summary>
		private bool WaitForRenriVelExit()
		{
			int timeout = 30000;
			while (this.IsOtherInstanceRunning(timeout))
			{
				timeout = 0;
				if (MessageBox.Show(string.Format(
						this.operation == OperationType.Backup
							? Resources.Application.InOrderForBackUpToProceed
							: Resources.Application.InOrderForRestoreToProceed, this.productName), this.toolTitle,
						MessageBoxButtons.RetryCancel,
						MessageBoxIcon.Error) == DialogResult.Cancel)
				{
					return false;
				}
			}

			return true;
		}

		private void UpdateBackupDate()
		{
			// Stored in the current culture's default date format.
			RegistrySettings.SetValue("BackupLastDate", DateTime.Now.ToString());
		}

		/// <summary>
		/// Minimizing moves the window to the tray icon; returning to Normal brings back the
		/// taskbar button.
		/// </summary>
		private void MainForm_Resize(object sender, EventArgs e)
		{
			if (this.WindowState == FormWindowState.Minimized)
			{
				this.notifyIcon.Visible = true;
				this.ShowInTaskbar = false;
				this.Hide();
			}
			else if (this.WindowState == FormWindowState.Normal)
			{
				this.notifyIcon.Visible = false;
				this.ShowInTaskbar = true;
			}
		}

		private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
		{
			this.Show();
			this.ShowInTaskbar = true;
			this.WindowState = FormWindowState.Normal;
		}

		/// <summary>
		/// BeginInvoke posts Close to the UI message loop, so it can be called from Load or from
		/// the completion handler without closing inside that handler.
		/// </summary>
		private void CloseForm()
		{
			BeginInvoke((Action)(() => { Close(); }));
		}

		/// <summary>
		/// Each .dat file is copied into a temporary DataStore, compressed from that copy into the
		/// archive, and the copy is deleted. The manifest goes in last, then the archive is
		/// finished and older backups are pruned.
		/// </summary>
		private void Backup(CancellationToken cancellationToken)
		{
			long importedSizeAcc = 0;
			int lastPercent = 0;
			Directory.CreateDirectory(this.backupCollection.BackupPath);

			using var dataStore = new DataStore(this.databaseDirectory, DataStoreOptions.BackupMode);
			using var backupTool = new BackupCompressionTool(this.backupCollection.BackupPath);
			this.ReportProgress(0, string.Format(Resources.Application.LogBackupToolStarted, this.productName));
			// The Where keeps only an exact ".dat" extension, because a three-letter search
			// pattern can also match longer extensions such as ".data".
			var dbFiles = Directory.GetFiles(this.databaseDirectory, "*.dat", SearchOption.AllDirectories)
				.Where(n => Path.GetExtension(n) == ".dat")
				.Select(n => new FileInfo(n)).ToList();

			// ExpectedException keeps the form open and shows the message in red instead of the
			// error dialog.
			if (dbFiles.Count == 0)
			{
				throw new ExpectedException(Resources.Application.LogDatabaseDirDoesNotExist);
			}

			long totalFileSize = dbFiles.Sum(f => f.Length);
			if (cancellationToken.IsCancellationRequested)
			{
				throw new OperationCanceledException();
			}

			string copyDir = TemporaryFilesManager.CreateTemporarySubfolder();
			try
			{
				this.ReportProgress(Resources.Application.StateCopyingStarted, true);
				using (var copyStore = new DataStore(copyDir, DataStoreOptions.None))
				{
					foreach (var dbFile in dbFiles)
					{
						if (cancellationToken.IsCancellationRequested)
						{
							throw new OperationCanceledException();
						}

						// Path relative to the data store location, without the leading separator;
						// it names both the copied file and the archive entry.
						string name = dbFile.FullName.Substring(dataStore.Location.Length + 1);

						string file = Path.Combine(copyDir, name);
						try
						{
							this.ReportProgress(lastPercent, string.Format(Resources.Application.LogBackupingFile, name));
							using (var conn = dataStore.GetSQLiteConnection(name))
							using (var copyConn = copyStore.GetSQLiteConnection(name))
							{
								new DatabaseCopyTool(conn, copyConn, true, this.cancellationTokenSource.Token, null)
									.CopyDefaultSchema();
							}

							this.ReportProgress(lastPercent,
								string.Format(Resources.Application.LogCompressingFile, name));
							backupTool.AddFile(new FileInfo(file), name, this.cancellationTokenSource.Token, null);
						}
						finally
						{
							// The temporary copy is removed even when copying or compressing
							// fails.
							if (File.Exists(file))
							{
								File.Delete(file);
							}
						}

						importedSizeAcc += dbFile.Length;
						// Progress is by source bytes and capped at 99 so that 100 means finished.
						// Example: 250 of 1000 bytes done gives 99 × 0.25 = 24.75, truncated to
						// 24.
						int percent = Math.Min((int)(99 * ((double)importedSizeAcc / totalFileSize)), 99);
						if (percent > lastPercent)
						{
							lastPercent = percent;
							this.ReportProgress(lastPercent);
						}
					}
				}

				backupTool.AddManifest(new ManifestFile(this.productName, this.productVersion, Application.ProductVersion));
				this.ReportProgress(99, Resources.Application.LogManifestFileAdded);
				backupTool.Finish();
				if (this.backupEnabledInRegistry)
				{
					this.backupCollection.RemoveOldBackups(this.preserveCount);
				}

				this.ReportProgress(100, Resources.Application.StateBackupFinished, true);
				this.UpdateBackupDate();
			}
			finally
			{
				// Temporary files are cleared whether the backup succeeds, fails or is cancelled.
				TemporaryFilesManager.ClearTempDir();
			}
		}

		/// <summary>
		/// Shows the folder dialog on the UI thread while the calling worker thread blocks in
		/// Invoke; returns null when the user cancels.
		/// </summary>
		private string? ShowAlternativeBackupFolderChoice(string problemMessage)
		{
			string? path = null;
			this.Invoke((Action)(() =>
			{
				this.folderDialog ??= new FolderBrowserDialog
				{
					ShowNewFolderButton = false
				};

				this.folderDialog.Description =
					problemMessage + Environment.NewLine +
					Resources.Application.SelectAnotherLocation;
				if (this.folderDialog.ShowDialog() == DialogResult.Cancel)
				{
					path = null;
				}
				else
				{
					path = this.folderDialog.SelectedPath;
				}
			}));

			return path;
		}

		/// <summary>
		/// Keeps asking for another folder until one holds backups or the user cancels, which
		/// returns null. Only the top-level call hides and reshows the form, so the recursive calls
		/// do not toggle it again.
		/// </summary>
		private IList<BackupZipFile>? GetBackupFileList(bool isTopLevel = true)
		{
			if (isTopLevel)
			{
				this.Invoke((Action)(() =>
				{
					this.Hide();
				}));
			}

			try
			{
				var backups = this.backupCollection.GetBackupFiles();
				switch (backups.Count)
				{
					case 0:
					{
						string? path = this.ShowAlternativeBackupFolderChoice(Resources.Application.BackupFilesNotFound);
						if (path == null)
						{
							return null;
						}
						else
						{
							this.backupCollection = new BackupFilesCollection(path);
							return this.GetBackupFileList(false);
						}
					}
					default:
						return backups;
				}
			}
			catch (Exception ex) when (ex is
				                           UnauthorizedAccessException or
				                           DirectoryNotFoundException or
				                           IOException or
				                           PathTooLongException)
			{
				// Only a missing directory gets its own message; the other listed I/O errors share
				// the "not accessible" text.
				string message = ex is DirectoryNotFoundException
					? Resources.Application.BackupDirectoryDoesNotExist
					: Resources.Application.BackupDirectoryNotAccessible;
				string? path = this.ShowAlternativeBackupFolderChoice(message);
				if (path == null)
				{
					return null;
				}
				else
				{
					this.backupCollection = new BackupFilesCollection(path);
					return this.GetBackupFileList(false);
				}
			}
			finally
			{
				if (isTopLevel)
				{
					this.Invoke((Action)(() =>
					{
						this.Show();
					}));
				}
			}
		}

		/// <summary>
		/// Picks the archive to restore: a single backup is used directly, several open the version
		/// selector on the UI thread, and a cancel at any step throws OperationCanceledException.
		/// </summary>
		private void Restore(CancellationToken cancellationToken)
		{
			var backupFiles = this.GetBackupFileList();
			// The folder dialog is no longer needed once the list is obtained, and it is disposed
			// on the thread that created it.
			this.Invoke((Action)(() => { this.folderDialog?.Dispose(); }));
			if (backupFiles == null)
			{
				throw new OperationCanceledException();
			}

			if (cancellationToken.IsCancellationRequested)
			{
				throw new OperationCanceledException();
			}

			BackupZipFile? unzipFile = null;
			if (backupFiles.Count > 1)
			{
				// The selector is centred on this form only when it is visible in the Normal
				// state; otherwise it is centred on the screen.
				Form? selectorParentForm =
					this.WindowState == FormWindowState.Normal ? this : null;
				var @delegate = new MethodInvoker(() =>
				{
					using var form = new FormBackupVersionSelector(this.backupCollection,
						selectorParentForm == null
							? FormStartPosition.CenterScreen
							: FormStartPosition.CenterParent, this.Icon);
					this.Hide();
					if ((selectorParentForm == null ? form.ShowDialog() : form.ShowDialog(selectorParentForm)) ==
					    DialogResult.OK)
					{
						unzipFile = form.SelectedFile;
					}

					this.Show();
				});

				if (this.InvokeRequired)
				{
					this.Invoke(@delegate);
				}
				else
				{
					@delegate.Invoke();
				}

				if (unzipFile == null)
				{
					throw new OperationCanceledException();
				}
			}
			else
			{
				unzipFile = backupFiles[0];
			}

			this.Restore(unzipFile.ZipFileName, cancellationToken);
		}

		/// <summary>
		/// Moves any existing database directory aside, unpacks every entry into a fresh one, and
		/// deletes the saved copy only after all entries succeed. Any failure deletes the partial
		/// directory, moves the saved one back and rethrows.
		/// </summary>
		private void Restore(string backupFile, CancellationToken cancellationToken)
		{
			long importedSizeAcc = 0;
			int lastPercent = 0;

			this.ReportProgress(0, string.Format(Resources.Application.LogRestoreToolStarted, this.productName));
			string? backupDatabaseDir = null;
			if (Directory.Exists(this.databaseDirectory))
			{
				// Chooses the first free name: "Db.bak", then "Db.bak1", "Db.bak2" and so on.
				int index = 1;
				backupDatabaseDir = this.databaseDirectory + ".bak";
				while (Directory.Exists(backupDatabaseDir))
				{
					backupDatabaseDir = this.databaseDirectory + ".bak" + index++;
				}

				Directory.Move(this.databaseDirectory, backupDatabaseDir);
			}

			try
			{
				Directory.CreateDirectory(this.databaseDirectory);
				// The trailing separator makes the prefix check below reject sibling paths such as
				// "C:\Db2\x" when the root is "C:\Db\".
				string databaseRoot = Path.GetFullPath(this.databaseDirectory);
				if (!databaseRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
				{
					databaseRoot += Path.DirectorySeparatorChar;
				}

				this.ReportProgress(Resources.Application.StateUnzippingStarted, true);
				// Progress is measured in compressed bytes against the archive file size.
				long totalFileSize = new FileInfo(backupFile).Length;
				lastPercent = 0;
				this.ReportProgress(Resources.Application.Unzipping);
				using var inputStream = new ZipInputStream(File.OpenRead(backupFile));
				ZipEntry? entry = null;
				var buffer = new byte[65536];
				// Example: archive 1000 bytes, 400 already done, current entry 200 compressed
				// bytes at 50% gives 99 × 500 / 1000 = 49.5, shown as 49.
				ProgressHandler copyProgressHandler = (_, pe) =>
				{
					if (cancellationToken.IsCancellationRequested)
					{
						// Stops StreamUtils.Copy; the loop's next cancellation check then throws.
						pe.ContinueRunning = false;
						return;
					}

					int percent =
						Math.Min(
							(int)(99 * ((importedSizeAcc + (double)((long)pe.PercentComplete * entry!.CompressedSize / 100)) / totalFileSize)),
							99);
					if (percent > lastPercent)
					{
						lastPercent = percent;
						this.ReportProgress(lastPercent);
					}
				};
				while ((entry = inputStream.GetNextEntry()) != null)
				{
					if (cancellationToken.IsCancellationRequested)
					{
						throw new OperationCanceledException();
					}

					string entryFileName = entry.Name;
					// Entry names stored with backslashes are converted so they resolve on systems
					// with a different separator.
					if (Path.DirectorySeparatorChar != '\\')
					{
						entryFileName = entryFileName.Replace('\\', Path.DirectorySeparatorChar);
					}

					this.ReportProgress(string.Format(Resources.Application.UnzippingFile, entryFileName));
					// Any entry whose full path falls outside databaseRoot, such as
					// "..\other\f.dat", aborts the restore and triggers the rollback below.
					string targetFile = Path.GetFullPath(Path.Combine(this.databaseDirectory, entryFileName));
					if (!targetFile.StartsWith(databaseRoot, StringComparison.OrdinalIgnoreCase))
					{
						throw new InvalidDataException("Backup archive entry has an invalid path: " + entry.Name);
					}
					string directoryPath = Path.GetDirectoryName(targetFile) ?? "";
					if (directoryPath.Length > 0)
					{
						Directory.CreateDirectory(directoryPath);
					}

					using (var outputStream = File.Create(targetFile))
					{
						StreamUtils.Copy(inputStream, outputStream, buffer, copyProgressHandler,
							TimeSpan.FromMilliseconds(500), entry, string.Empty, entry.Size);
					}

					importedSizeAcc += entry.CompressedSize;
					if (cancellationToken.IsCancellationRequested)
					{
						throw new OperationCanceledException();
					}
				}

				// The manifest is written by the backup side and is not part of the restored
				// database.
				File.Delete(Path.Combine(this.databaseDirectory, "Manifest.xml"));
				if (backupDatabaseDir != null)
				{
					Directory.Delete(backupDatabaseDir, true);
				}

				this.ReportProgress(100, Resources.Application.StateRestoreFinished);
			}
			catch
			{
				// Deletes the partial directory, moves the saved one back and rethrows, so the
				// caller still sees the original error.
				Directory.Delete(this.databaseDirectory, true);
				if (backupDatabaseDir != null)
				{
					Directory.Move(backupDatabaseDir, this.databaseDirectory);
				}

				throw;
			}
		}

		/// <summary>
		/// Reads name and version from the client executable next to this tool; if that file is
		/// missing, both keep their current values.
		/// </summary>
		private void GetProductInfo(ref string productName, ref string productVersion)
		{
			try
			{
				var versionInfo = FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(
					System.IO.Path.GetDirectoryName(Application.ExecutablePath)!, RenriVelRelativePath));
				if (!string.IsNullOrEmpty(versionInfo.ProductName))
				{
					productName = versionInfo.ProductName;
				}

				productVersion = versionInfo.ProductVersion;
			}
			catch (FileNotFoundException)
			{
			}
		}

		private static Icon? TryGetRenriVelIcon()
		{
			try
			{
				return Icon.ExtractAssociatedIcon(System.IO.Path.Combine(
					System.IO.Path.GetDirectoryName(Application.ExecutablePath)!, RenriVelRelativePath));
			}
			catch (FileNotFoundException)
			{
				return null;
			}
		}

		/// <summary>
		/// Marshals to the UI thread, brings the window back from the tray, and shows the message
		/// in red; anything but an ExpectedException also opens a modal error dialog.
		/// </summary>
		private void ReportError(Exception e, int progress)
		{
			if (this.InvokeRequired)
			{
				this.Invoke((MethodInvoker)(() => { this.ReportError(e, progress); }));
				return;
			}

			this.WindowState = FormWindowState.Normal;
			this.ReportProgress(progress, e.Message);
			this.lblProgress.ForeColor = this.ErrorColor;
			if (!(e is ExpectedException))
			{
				string title = this.operation == OperationType.Backup
					? string.Format(Resources.Application.BackUpTool, this.productName)
					: string.Format(Resources.Application.RestoreTool, this.productName);
				using var form = new FormError(
					string.Format(Resources.Application.OperationFailed,
						this.operation == OperationType.Backup
							? Resources.Application.BackupForOperationFailed
							: Resources.Application.RestoreForOperationFailed, this.productName), e,
					title);
				form.ShowDialog(this);
			}
		}

		/// <summary>
		/// These overloads all funnel into the three-argument version, keeping the current label
		/// text or bar value for whatever is not given.
		/// </summary>
		private void ReportProgress(int percent)
		{
			this.ReportProgress(percent, this.lblProgress.Text);
		}

		private void ReportProgress(string message)
		{
			this.ReportProgress(message, false);
		}

		private void ReportProgress(string message, bool showBalloon)
		{
			this.ReportProgress(this.prgProgress.Value, message, showBalloon);
		}

		private void ReportProgress(int percent, string message)
		{
			this.ReportProgress(percent, message, false);
		}

		private void ReportProgress(int percent, string message, bool showBalloon)
		{
			if (this.lblProgress.InvokeRequired)
			{
				this.lblProgress.Invoke((MethodInvoker)(() => { this.ReportProgress(percent, message, showBalloon); }));
				return;
			}

			this.lblProgress.Text = message;
			this.prgProgress.Value = percent;
			// Keeps the tray tooltip under 64 characters: a longer message becomes its first 60
			// characters plus "...".
			this.notifyIcon.Text = message.Length >= 64 ? message.Substring(0, 60) + "..." : message;
			this.notifyIcon.BalloonTipText = message;
			// The balloon is shown only while the form sits in the tray.
			if (showBalloon && this.WindowState == FormWindowState.Minimized)
			{
				this.notifyIcon.ShowBalloonTip(BaloonTooltipTimeout);
			}
		}

		/// <summary>
		/// Same confirmation as FormClosing, but answering No simply leaves the operation running;
		/// when nothing runs, the button just closes.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			if (this.worker != null && this.worker.WorkerSupportsCancellation && this.worker.IsBusy)
			{
				if (MessageBox.Show(Resources.Application.BackupInProgress, Resources.Application.BackupInProgressTitle,
					    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					this.btnCancel.Text = Resources.Application.Cancelling;
					this.worker.CancelAsync();
					this.cancellationTokenSource.Cancel();
				}
			}
			else
			{
				this.Close();
			}
		}

		/// <summary>
		/// Creating the named mutex tells whether another process holds it. If this process created
		/// it, it keeps the mutex and reports false. Otherwise, a zero timeout reports true at
		/// once, and a nonzero timeout reports true only if the wait fails. An abandoned mutex
		/// counts as free.
		/// </summary>
		private bool IsOtherInstanceRunning(int timeoutMs)
		{
			if (this.applicationMutex != null)
			{
				return false;
			}

			var mutex = new Mutex(true, (this.localMutex ? @"Local\" : @"Global\") + this.instanceString, out bool created);
			bool result;
			if (!created)
			{
				if (timeoutMs != 0)
				{
					try
					{
						result = !mutex.WaitOne(timeoutMs, false);
					}
					catch (AbandonedMutexException)
					{
						result = false;
					}
				}
				else
				{
					result = true;
				}

				mutex.Close();
			}
			else
			{
				result = false;
				this.applicationMutex = mutex;
			}

			return result;
		}

		private static void LaunchApplication(string path, string[] arguments)
		{
			// The arguments are joined with single spaces; quoting is left to the caller.
			Process.Start(path, string.Join(" ", arguments));
		}

		private static string GetRenriVelPath()
		{
			string renriVelPath = System.IO.Path.Combine(Path.GetDirectoryName(Application.ExecutablePath)!,
				FormBackup.RenriVelRelativePath);
			return renriVelPath;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Designer generated Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(FormBackup));
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblProgress = new System.Windows.Forms.Label();
			this.prgProgress = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// notifyIcon
			// 
			this.notifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			resources.ApplyResources(this.notifyIcon, "notifyIcon");
			this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblProgress
			// 
			resources.ApplyResources(this.lblProgress, "lblProgress");
			this.lblProgress.Name = "lblProgress";
			// 
			// prgProgress
			// 
			resources.ApplyResources(this.prgProgress, "prgProgress");
			this.prgProgress.Name = "prgProgress";
			this.prgProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// MainForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.prgProgress);
			this.Controls.Add(this.lblProgress);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Resize += new System.EventHandler(this.MainForm_Resize);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
