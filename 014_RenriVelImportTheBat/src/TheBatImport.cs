/*
 * Imports mail from a working directory that is either taken from the current user's registry on
 * Windows or passed in. ImportFolder walks the directory tree depth-first and creates a target
 * mail folder for each subdirectory. It then reads every .tbb file in a folder through
 * TheBatBaseFile and queues its messages. Counts flow back up the recursion so that empty folders
 * can be deleted.
 */
using RenriVel.Import.TheBat.Resources;
using RenriVel.Storage.Application;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace RenriVel.Import.TheBat
{
  public class TheBatImport : Importer
  {
    private readonly string workingDirectory;

    public TheBatImport()
    {
      if (!OperatingSystem.IsWindows())
        throw new OperationException(Resources.TheBat.CouldnTDetermineWhere);
      RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("Software\\RIT\\The Bat!");
      if (registryKey == null)
        throw new OperationException(Resources.TheBat.CouldnTDetermineWhere);
      string str = (string) registryKey.GetValue("Working Directory", (object) "");
      // The registry value may hold environment variables, which are expanded; a missing value
      // yields an empty path.
      this.workingDirectory = str != null ? Environment.ExpandEnvironmentVariables(str) : string.Empty;
    }

    public TheBatImport(string workingDirectory)
    {
      this.workingDirectory = Environment.ExpandEnvironmentVariables(workingDirectory);
    }

    public override void Import(
      CancellationToken cancellationToken,
      IImportTarget target,
      IImportProgress progress)
    {
      // The root folder starts with an empty display path, and its messages go straight into the
      // given target.
      this.ImportFolder(cancellationToken, progress, this.workingDirectory, Array.Empty<string>(), target);
    }

    private int ImportFolder(
      CancellationToken cancellationToken,
      IImportProgress progress,
      string folder,
      string[] path,
      IImportTarget target)
    {
      int num = 0;
      string[] directories = Directory.GetDirectories(folder);
      int index1 = 0;
      while (index1 < directories.Length)
      {
        string str1 = directories[index1];
        string fileName = Path.GetFileName(str1);
        // The folder is created before the recursion so that it can act as the child's target. It
        // is removed afterwards if nothing was imported into it or below it.
        Folder folder1 = target.GetTargetFolder(FolderType.Mail).CreateFolder(FolderType.Mail, fileName);
        ImportTargetFolder target1 = new ImportTargetFolder(folder1);
        // The display path gains this directory's name. The name $KNOWN$ is shown as "Inbox -
        // Known" in progress text only, while the created folder keeps the raw name.
        int merged = this.ImportFolder(cancellationToken, progress, str1, ((IEnumerable<string>) path).Union<string>((IEnumerable<string>) new string[1]
        {
          fileName == "$KNOWN$" ? "Inbox - Known" : fileName
        }).ToArray<string>(), (IImportTarget) target1);
        if (merged == 0)
          folder1.Delete(cancellationToken);
        else
          num += merged;
        cancellationToken.ThrowIfCancellationRequested();
        ++index1;
      }
      string[] files = Directory.GetFiles(folder, "*.tbb");
      // With no .tbb files the count from subfolders is returned without opening an import queue.
      if (!((IEnumerable<string>) files).Any<string>())
        return num;
      using (ImportQueue importQueue = target.GetImportQueue(FolderType.Mail))
      {
        foreach (string path1 in files)
        {
          string message = string.Format(Resources.TheBat.ImportingFolder0, (object) string.Join("/", path));
          // Each file starts with a fresh progress report, labelled with the folder path joined by
          // slashes.
          progress.Report(0L, 1L, message);
          using (FileStream stream = File.Open(path1, FileMode.Open, FileAccess.Read))
          {
            using (TheBatBaseFile theBatBaseFile = new TheBatBaseFile((Stream) stream))
            {
              long item = 0;
              foreach (RenriVel.Storage.Application.Mail.MailItem messages in theBatBaseFile.Messages)
              {
                ++num;
                importQueue.Add(messages);
                // Progress grows by 48 plus the message size for each message and is reported
                // against the file length. The report at the end of the file marks it complete.
                item += 48L + (long) messages.Size;
                progress.Report(item, stream.Length);
                cancellationToken.ThrowIfCancellationRequested();
              }
              progress.Report(stream.Length, stream.Length);
            }
          }
        }
        return num;
      }
    }
  }
}
