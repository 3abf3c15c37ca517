/*
 * Imports mail from EML files into a destination folder, either by walking a directory or from an
 * explicit list of files. When walking a directory with subfolders included, each subdirectory
 * becomes a new mail folder. ImportDataWorker runs on a BackgroundWorker: it first sets the
 * progress total, then hands off to ImportFolder or ImportFiles. Those methods parse each file,
 * carry over X-Mozilla-Status flags, add the item to the folder and report progress and speed. The
 * speed-sampling fields are static, so every instance and ImportDirectory share them, and each
 * entry point resets them before it starts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Microsoft.Experimental.IO;
using RenriVel.Common.UI;
using RenriVel.Importers.Thunderbird;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;

namespace RenriVel.Importers.Eml
{
  /// <summary>
  /// Class controlling mail import of mail from EML files.
  /// </summary>
  ///<remarks>
  /// This class is responsible for the import of mail and folder
  /// structure from a directory full of EML files.
  ///</remarks>
  ///<threadsafety static="true" instance="false"/>
  internal class EmlImport : IImporterJob
  {
    private int totalCount;
    private int alreadyDone;

    /// <summary>
    /// Throughput sampling state: the last sampled done-count, its time in DateTime ticks (100 ns
    /// units), and the files-per-second shown in progress text.
    /// </summary>
    private static int lastDone;
    private static long lastTime;
    private static float lastSpeed;

    private string path;
    private string[] files;
    private Folder destinationFolder;
    private bool includeSubfolders;
    private bool importedToLocalFolders;
    private bool targetFolderIsInLocalFolders;

    /// <summary>
    /// Creates a EmlImport with specified path and target folder
    /// </summary>
    /// <param name="path">Directory to get EML-files from</param>
    /// <param name="destinationFolder">Folder to import emails into</param>
    /// <param name="includeSubfolders">Specifies subfolders should be included in import</param>
    public EmlImport(string path, Folder destinationFolder, bool includeSubfolders)
    {
      this.path = path;
      this.destinationFolder = destinationFolder;
      this.includeSubfolders = includeSubfolders;

      // Computed once here; ImportDataWorker copies it into importedToLocalFolders only after an
      // import that did not throw.
      targetFolderIsInLocalFolders = ImportUtils.IsInLocalFolders(destinationFolder);
    }

    /// <summary>
    /// Creates a EmlImport with specified path and target folder
    /// </summary>
    /// <param name="files">Files to get emails from</param>
    /// <param name="destinationFolder">Folder to import emails into</param>
    public EmlImport(IEnumerable<string> files, Folder destinationFolder)
    {
      // Materialised as an array so its length can serve as the progress total before any file is
      // read.
      this.files = new List<string>(files).ToArray();
      this.destinationFolder = destinationFolder;

      targetFolderIsInLocalFolders = ImportUtils.IsInLocalFolders(destinationFolder);
    }

    /// <summary>
    /// Follows the same traversal as ImportFolder, so the progress total matches the files it will
    /// visit. For example, two .eml files at the top and three in one subdirectory give 5 with
    /// subfolders included, and 2 without.
    /// </summary>
    private int CalculateTotalCount(string path)
    {
      int totalCount = 0;

      if (includeSubfolders)
      {
        foreach (string folder in LongPathDirectory.EnumerateDirectories(path))
        {
          totalCount += this.CalculateTotalCount(folder);
        }
      }

      foreach (string file in LongPathDirectory.EnumerateFiles(path, "*.eml"))
      {
        totalCount++;
      }

      return totalCount;
    }

    /// <summary>
    /// This method does the actual importing.
    /// 
    /// This method is expected to be run in a separate thread.
    /// </summary>
    /// <param name="owner">Parent window</param>
    /// <param name="worker">BackgroundWorker running this job</param>
    /// <param name="e">DoWorkEventArgs for <paramref name="worker"/></param>
    public void ImportDataWorker(IWin32Window owner, BackgroundWorker worker,
      DoWorkEventArgs e)
    {
      lastTime = DateTime.Now.Ticks;
      lastDone = 0;
      lastSpeed = 0;

      try
      {
        // path is only set by the directory constructor; otherwise the file list from the other
        // constructor is used. A false result means the worker's cancellation was seen, so it
        // becomes e.Cancel.
        if (this.path != null)
        {
          totalCount = CalculateTotalCount(this.path);
          e.Cancel = !ImportFolder(worker, this.path, string.Empty, this.destinationFolder);
        }
        else
        {
          totalCount = this.files.Length;
          e.Cancel = !ImportFiles(worker, this.files, null, this.destinationFolder, ref alreadyDone, ref totalCount);
        }
        // Also reached after a cancelled run, so a partial import still marks the flag.
        if (this.targetFolderIsInLocalFolders)
        {
          this.importedToLocalFolders = true;
        }
      }
      catch (Exception ex)
      {
        // Any exception ends the import and is shown to the user; the final 100% report below
        // still runs.
        e.Cancel = true;
        RenriVel.Common.UI.MessageBox.Show(
          Resources.Importers.Eml.AnErrorOccurredDuringThe + ex.Message,
          Resources.Importers.Eml.Error, MessageBoxButtons.OK, MessageBoxIcon.Error
        );
      }
      worker.ReportProgress(100, Resources.Importers.Eml.Completed);
    }

    /// <summary>
    /// Resets the shared speed statistics, then imports only the top-level *.eml files of
    /// directory, advancing the caller's counters by reference.
    /// </summary>
    public static void ImportDirectory(BackgroundWorker worker, string directory, string baseFolder,
      Folder mailFolder, ref int alreadyDone, ref int totalCount)
    {
      lastTime = DateTime.Now.Ticks;
      lastDone = 0;
      lastSpeed = 0;

      EmlImport.ImportFiles(worker, LongPathDirectory.EnumerateFiles(directory, "*.eml"), baseFolder, mailFolder, ref alreadyDone, ref totalCount);
    }

    private static bool ImportFiles(BackgroundWorker worker, IEnumerable<string> files, string baseFolder,
      Folder mailFolder, ref int alreadyDone, ref int totalCount)
    {
      // A folder with an associated category is not filled directly: mail goes to the account's
      // Inbox and is tagged with that category name instead.
      string targetCategory = null;
      if (mailFolder.AssociatedCategoryName != null)
      {
        targetCategory = mailFolder.AssociatedCategoryName;
        mailFolder = mailFolder.Account.GetSpecialFolder(SpecialFolderType.Inbox, false);
      }

      foreach (string file in files)
      {
        IMail mail;
        // The file stream is closed right after parsing, so MailParser must have read everything
        // it needs inside this block.
        using (FileStream fileStream = LongPathFile.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
          mail = new MailParser(fileStream);
        }

        MailItem mailItem = new MailItem(mail, mail.Envelope.OriginationDate, null, null, null);

        string mozillaFlagsStr;
        // Both status headers hold hex text (e.g. "0001" parses to 1) and go through the same
        // conversion; their flags are OR-ed into the item, and unparsable values are ignored.
        if (mail.Headers.TryGetValue("X-Mozilla-Status", out mozillaFlagsStr))
        {
          uint mozillaFlags;
          if (UInt32.TryParse(mozillaFlagsStr, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out mozillaFlags))
          {
            mailItem.Flags |= ThunderbirdMailImport.MozillaStatusToFlags((MozillaStatus)mozillaFlags);
          }
        }
        if (mail.Headers.TryGetValue("X-Mozilla-Status2", out mozillaFlagsStr))
        {
          uint mozillaFlags;
          if (UInt32.TryParse(mozillaFlagsStr, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out mozillaFlags))
          {
            mailItem.Flags |= ThunderbirdMailImport.MozillaStatusToFlags((MozillaStatus)mozillaFlags);
          }
        }
        if (targetCategory != null && !mailItem.CategoryNames.Contains(targetCategory))
        {
          mailItem.CategoryNames.Add(targetCategory);
        }
        mailFolder.MailItems.Add(mailItem);
        
        alreadyDone++;
        // Speed is recomputed at most every 500 ms; between samples the previous value is shown.
        // Example: 40 files done in 0.8 s since the last sample gives 50 files/s.
        if (DateTime.Now.Ticks - lastTime > TimeSpan.TicksPerMillisecond * 500)
        {
          lastSpeed = (float)(alreadyDone - lastDone) / ((float)(DateTime.Now.Ticks - lastTime) / TimeSpan.TicksPerSecond);
          lastTime = DateTime.Now.Ticks;
          lastDone = alreadyDone;
        }

        string progressStr = String.Format(Resources.Importers.Eml.ImportingFolder0Completed123,
          baseFolder ?? string.Empty, alreadyDone.ToString(), totalCount.ToString(), lastSpeed);

        // Percentage of the shared total, clamped to 100 in case more files are imported than were
        // counted. Example: 3 of 8 gives 37.
        int progress = Math.Min((int)(((float)alreadyDone / totalCount) * 100), 100);

        worker.ReportProgress(progress, progressStr);

        // Checked after each file, so cancellation takes effect once the current message has been
        // added; false propagates up through ImportFolder.
        if (worker.CancellationPending)
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Depth-first: each subdirectory is created and imported before this directory's own files,
    /// and baseFolder grows by "/name" per level for the progress text. A false result from any
    /// level stops the whole traversal.
    /// </summary>
    private bool ImportFolder(BackgroundWorker worker, string folder, string baseFolder, Folder mailFolder)
    {
      if (this.includeSubfolders)
      {
        foreach (string subfolder in LongPathDirectory.EnumerateDirectories(folder))
        {
          string subfolderName = Path.GetFileName(subfolder);

          Folder newFolder = mailFolder.CreateFolder(FolderType.Mail, subfolderName);
          if (!ImportFolder(worker, subfolder, baseFolder + "/" + subfolderName, newFolder))
          {
            return false;
          }
        }
      }

      return EmlImport.ImportFiles(worker, LongPathDirectory.EnumerateFiles(folder, "*.eml"), baseFolder,
        mailFolder, ref alreadyDone, ref totalCount);
    }

    public string Name
    {
      get { return Resources.Importers.Eml.ImportingFromFolder; }
    }

    public bool ImportedToLocalFolders
    {
      get
      {
        return this.importedToLocalFolders;
      }
    }
  }
}
