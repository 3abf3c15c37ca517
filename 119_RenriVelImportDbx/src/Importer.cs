/*
 * Builds a folder tree from folders.dbx and copies each selected folder's messages into an import
 * target. The constructor walks the folder index tree, opens each folder's own dbx file through
 * MailFolder, links folders by parent Id, and keeps the first top-level LocalStore folder as root.
 * Import walks that tree in pre-order and totals the stored counts for progress. It then feeds
 * each present message into a queue chosen from the folder's special type or its path.
 */
using RenriVel.Import;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using RenriVel.Logging;


namespace RenriVel.Import.Dbx;

public class Importer : Import.Importer, IImporterWithFolders
{
    /// <summary>
    /// Root of the tree; it stays null when no top-level LocalStore folder exists, and then
    /// GetFolders returns null and Import does nothing.
    /// </summary>
    private IImportFolder rootFolder;

    public Importer(string path)
    {
        Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Getting root file name", "OUTLOOKEXPRESS");
        path ??= GetRootFileName();

        if (string.IsNullOrWhiteSpace(path))
        {
            throw new ArgumentNullException(nameof(path));
        }

        Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, $"Path: {path}", "OUTLOOKEXPRESS");
        Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Loading folder list", "OUTLOOKEXPRESS");
        using (FileStream f = File.Open(Path.Combine(path, "folders.dbx"), FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            FileHeader fileHeader = new FileHeader(f);
            Dictionary<long, MailFolder> folderList = new Dictionary<long, MailFolder>();
            // The tree yields absolute offsets of folder records; the tree and FolderInfo both
            // seek before reading, so interleaving their reads on f disturbs neither.
            foreach (long l in new TreeCollection(f, fileHeader.Index2NodePtr))
            {
                try
                {
                    FolderInfo folderInfo = new FolderInfo(f, l);
                    Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, $"File Name: {folderInfo.FileName}", "OUTLOOKEXPRESS");
                    MailFolder thisNewFolder = new MailFolder(path, folderInfo);
                    // Ids key the dictionary, and a repeated Id makes Add throw ArgumentException,
                    // which is not caught here.
                    folderList.Add(folderInfo.Id, thisNewFolder);
                }
                catch (FileNotFoundException)
                {
                    Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "File not found", "OUTLOOKEXPRESS");
                    //do nothing, ignore folders as specified in the folder list but missing on disk
                }
            }

            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Transforming folder list to folder tree", "OUTLOOKEXPRESS");
            foreach (MailFolder folder in folderList.Values)
            {
                // uint.MaxValue marks a top-level folder and is also what ToUint returns for a
                // missing parent field. Only the first LocalStore one met in dictionary order
                // becomes root; other top-level folders stay unlinked.
                if (folder.folderInfo.Parent == 4294967295u)
                {
                    if (folder.folderInfo.DataStore == "LocalStore" && this.rootFolder == null)
                    {
                        this.rootFolder = folder;
                    }
                }
                else if (folderList.TryGetValue(folder.folderInfo.Parent, out MailFolder value))
                {
                    value.subFolders.Add(folder);
                    folder.parentFolder = value;
                }
            }

            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Folder tree loaded", "OUTLOOKEXPRESS");
        }
    }

    public static string GetRootFileName()
    {
        if (OperatingSystem.IsWindows())
        {
            RegistryKey identitiesKey = Registry.CurrentUser.OpenSubKey("Identities", false);
            if (identitiesKey == null)
            {
                return null;
            }

            string text = (string)identitiesKey.GetValue("Default User ID");
            string path2 = "Identities\\" + text + "\\Software\\Microsoft\\Outlook Express\\5.0";
            identitiesKey = Registry.CurrentUser.OpenSubKey(path2);
            if (identitiesKey == null)
            {
                return null;
            }

            // A missing value yields the empty default, which the constructor rejects as
            // whitespace; a non-string value becomes null through the as cast.
            return identitiesKey.GetValue("Store Root", "") as string;
        }

        return null;
    }

    public static void TryOpenRootFoldersFile(string path)
    {
        path ??= GetRootFileName();
        // An unresolved or absent directory throws FileNotFoundException; opening folders.dbx and
        // closing it at once checks only that the file can be opened for reading.
        if (path == null || !Directory.Exists(path))
        {
            throw new FileNotFoundException();
        }

        using FileStream fileStream = File.Open(Path.Combine(path, "folders.dbx"), FileMode.Open, FileAccess.Read, FileShare.Read);
    }

    private ImportQueue GetDestinationImportQueue(IImportTarget target, MailFolder dbxFolder)
    {
        // Special folders go to the target's queue for that type, and others go by path segments,
        // e.g. "Local Folders/Work/" splits into "Local Folders", "Work" and a trailing empty
        // string.
        return dbxFolder.SpecialType != SpecialFolderType.Undefined
            ? target.GetImportQueue(dbxFolder.SpecialType)
            : target.GetImportQueue(FolderType.Mail, dbxFolder.InternalPath.Split('/'));
    }

    public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
    {
        long overallCount = 0L;
        long count = 0L;
        List<IImportFolder> importFolders = GetImportFolders(GetFolders()).ToList();
        foreach (MailFolder folder in importFolders)
        {
            // The total sums each folder's stored count rather than the enumerated messages, which
            // skip deleted records, so the final count can differ from overallCount.
            overallCount += folder.Items.Count;
        }

        if (overallCount <= 0)
        {
            return;
        }

        foreach (MailFolder folder in importFolders)
        {
            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, $"Importing folder: {folder.Name}", "OUTLOOKEXPRESS");
            using (ImportQueue queue = GetDestinationImportQueue(target, folder))
            {
                if (queue == null)
                {
                    throw new ImportException($"Failed to get destination import queue for folder {folder.Name}");
                }

                foreach (MailItem item in folder.Items)
                {
                    // Progress is reported before each message, so the last report shows the count
                    // before the final message; cancellation is checked once per message.
                    string message = string.Format(Resources.Dbx.ImportingFolder0Completed12, folder.Name, count, overallCount);
                    progress.Report(count, overallCount, message);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        throw new OperationCanceledException();
                    }

                    Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, $"Importing message: {item.Envelope.Subject} ({item.ReceivedDate})", "OUTLOOKEXPRESS");

                    DateTime receivedDate = item.ReceivedDate;
                    // Fallback order: the stored received date, then a date TryGetReceivedDate
                    // finds in the message, then the envelope's origination date; ToDateTime gives
                    // MinValue for an out-of-range stored time.
                    if (receivedDate == DateTime.MinValue && !item.TryGetReceivedDate(out receivedDate))
                    {
                        receivedDate = item.Envelope.OriginationDate;
                    }

                    RenriVel.Storage.Application.Mail.MailItem mailItem = new RenriVel.Storage.Application.Mail.MailItem(item, null, receivedDate)
                    {
                        Flags = item.Flags,
                    };

                    queue.Add(mailItem);

                    count++;

                    Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Imported message", "OUTLOOKEXPRESS");
                }

                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Imported folder", "OUTLOOKEXPRESS");
            }

            folder.stream?.Dispose();
        }
    }

    /// <summary>
    /// Yields folders in pre-order; a folder whose Import is false is skipped, but its subfolders
    /// are still visited, and a null root yields nothing.
    /// </summary>
    private IEnumerable<IImportFolder> GetImportFolders(IImportFolder topFolder)
    {
        if (topFolder == null)
        {
            yield break;
        }

        if (topFolder.Import)
        {
            yield return topFolder;
        }

        foreach (IImportFolder folder in topFolder.GetSubfolders().SelectMany(f => GetImportFolders(f)))
        {
            yield return folder;
        }
    }

    public IImportFolder GetFolders()
    {
        return this.rootFolder;
    }
}
