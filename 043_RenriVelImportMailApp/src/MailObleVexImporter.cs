/*
 * Imports messages from the Mail application's .emlx files in a mailbox folder tree into storage,
 * keeping read and flagged states where it can. GetFolders builds the tree once from the
 * .mboxCache.plist file under a virtual root, and GetCountEstimate counts .emlx files for
 * progress. Import opens the Envelope Index SQLite database to read message states and places the
 * tree under the target's Inbox. It then calls ImportFolder, which walks the tree recursively,
 * creates destination subfolders only where something is selected, and passes each folder's files
 * to EmlImport. If the index is missing or fails, the same walk runs without states.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using cancel = System.Threading.CancellationToken;
using Microsoft.Data.Sqlite;
using RenriVel.Logging;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail;
using MailFlags = RenriVel.Storage.MailFlags;
using Foundation;

namespace RenriVel.Import.MailApp
{
    /// <summary>
    /// Reads from folders from Apple's Mail application and import email items to the storage.
    /// </summary>
    public class MailObleVexImporter : Importer, IImporterWithFolders
    {
        
        private string rootFolder;
        /// <summary>
        /// -1 means not yet computed; GetCountEstimate and Import fill it once and reuse it after
        /// that.
        /// </summary>
        private long totalCount = -1;
        private long alreadyDone = 0;

        /// <summary>
        /// Constructs the importer.
        /// </summary>
        /// <param name="path">Path to the folder with the mails.</param>
        public MailObleVexImporter(string path)
        {
            rootFolder = path;
        }

        /// <summary>
        /// Gets total count estimate. This get called before Import method.
        /// </summary>
        public override long GetCountEstimate()
        {
            // Counted only on the first call; later changes to folder selection are not counted
            // again.
            if (totalCount < 0)
            {
                // The cast holds because GetFolders always returns the cached MailAppImportFolder
                // root.
                return totalCount = CalculateTotalCount((MailAppImportFolder)GetFolders());
            }
            else
            {
                return totalCount;
            }
        }

        MailAppImportFolder dummyRootImportFolder;

        /// <summary>
        /// Imports the selected folders from the root folder with all of its subfolders.
        /// </summary>
        /// <param name="cancellationToken">To cancel the import.</param>
        /// <param name="target">To create folder structure as needed.</param>
        /// <param name="progress">To give progres feedback to.</param>
        public override void Import(cancel cancellationToken, IImportTarget target, IImportProgress progress)
        {
            var importFolder = (MailAppImportFolder)GetFolders();

            alreadyDone = 0;
            // In case of after dummy's property change GetCountEstimate is called.
            if (totalCount == -1)
            {
                totalCount = CalculateTotalCount(importFolder);
            }

            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Before mail import", "MAILAPP");

            // Without a Mail root, nothing is imported, not even without message states.
            var root = MailAppImporter.GetMailRootFolder();
            if (root == null)
            {
                return;
            }
            // The Envelope Index database sits in the MailData folder under the versioned root.
            string filePath = Path.Combine(Path.Combine(root, "MailData"), "Envelope Index");
            if (File.Exists(filePath))
            {
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Opening the Envelope Index", "MAILAPP");
                try
                {
                    using (var connection = new SqliteConnection("Data Source=" + filePath))
                    {
                        connection.Open();
                        // No Inbox in the target means no folder is imported at all.
                        var destinationFolder = target.GetTargetFolder(SpecialFolderType.Inbox);
                        if (destinationFolder != null)
                        {
                            ImportFolder(cancellationToken, progress, importFolder, destinationFolder, connection);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, whether opening the database or during the walk, is traced, and
                    // the whole walk then runs again without message states. A cancellation caught
                    // here is thrown again at the first check of the second walk, as long as the
                    // token stays cancelled.
                    Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, ex.ToString(), "MAILAPP");
                    var destinationFolder = target.GetTargetFolder(SpecialFolderType.Inbox);
                    if (destinationFolder != null)
                    {
                        ImportFolder(cancellationToken, progress, importFolder, destinationFolder, null);
                    }
                }
            }
            else
            {
                var destinationFolder = target.GetTargetFolder(SpecialFolderType.Inbox);
                if (destinationFolder != null)
                {
                    ImportFolder(cancellationToken, progress, importFolder, destinationFolder, null);
                }
            }
            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "After mail import", "MAILAPP");
        }

        /// <summary>
        /// Reads all folders and sub folders but not the email items.
        /// </summary>
        /// <returns>A list of IImportFolder objects.</returns>
        public IImportFolder GetFolders()
        {
            List<IImportFolder> folders = null;

            // The tree is built once per instance, even when reading the cache fails, so a failed
            // read is never retried.
            if (dummyRootImportFolder == null)
            {
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Before getting folders of '" + rootFolder + "'", "MAILAPP");

                // Generally there is a .mboxCache.plist file in the local folders
                // and in account folders.
                var cachePath = Path.Combine(rootFolder, ".mboxCache.plist");
                if (File.Exists(cachePath))
                {
                    try
                    {
                        var format = NSPropertyListFormat.Xml;
                        NSError error = null;
                        var stream = new NSInputStream(cachePath);
                        stream.Open();
                        // The format is passed by reference as the read requires; mutable
                        // containers are requested, and the result is used only if no error is
                        // reported and it is a dictionary.
                        var obj = NSPropertyListSerialization.PropertyListWithStream(stream,
                            NSPropertyListReadOptions.MutableContainersAndLeaves, ref format,
                            out error);
                        if (error == null && obj is NSDictionary dict)
                        {
                            // Only the mboxes entry holds the mailbox tree; without it the virtual
                            // root gets no children.
                            if (dict.TryGetValue(new NSString("mboxes"), out NSObject v) &&
                                v is NSDictionary mboxes)
                            {
                                folders = ReadFoldersFromCache(mboxes, rootFolder);
                            }
                        }
                        stream.Close();
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, ex.ToString(), "MAILAPP");
                    }
                }
                else
                {
                    Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Could not get mbox cache at '" + cachePath + "'", "MAILAPP");
                }
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "After reading folders", "MAILAPP");

                // A virtual root folder that contain the real top level folders.
                dummyRootImportFolder = new MailAppImportFolder("dummy", rootFolder, folders ?? new List<IImportFolder>(), FolderType.Mail);
            }

            // The virtual root points at rootFolder itself, so counting and importing it covers
            // every .emlx file below that path.
            return dummyRootImportFolder;
        }

        private List<IImportFolder> ReadFoldersFromCache(NSDictionary cacheDict, string rootPath)
        {
            var folders = new List<IImportFolder>();
            foreach (NSObject key in cacheDict.Keys)
            {
                // Entries whose value is not a dictionary are skipped without error.
                var val = cacheDict[key] as NSDictionary;
                if (val != null)
                {
                    NSObject v;
                    if (val.TryGetValue(new NSString("IMAPMailboxAttributes"), out v) &&
                        v is NSNumber number &&
                        number.Int32Value == 34) // This is not selectable
                    {
                        continue;
                    }
                    
                    string pathComponent = null;
                    // MailboxPathComponent gives the folder name on disk; if it is absent, the
                    // dictionary key is used instead.
                    if (val.TryGetValue(new NSString("MailboxPathComponent"), out v))
                    {
                        pathComponent = v.ToString();
                    }
                    pathComponent = pathComponent ?? key.ToString();
                    // For example rootPath /m/acct and component INBOX give /m/acct/INBOX.mbox,
                    // and its children are resolved under that .mbox path.
                    var path = Path.Combine(rootPath, pathComponent + ".mbox");

                    // Folders with children are named by their path component and recurse; leaf
                    // folders are named by the key.
                    if (val.TryGetValue(new NSString("IMAPMailboxChildren"), out v) && v is NSDictionary children)
                    {
                        var subfolders = ReadFoldersFromCache(children, path);
                        folders.Add(new MailAppImportFolder(pathComponent, path, subfolders, FolderType.Mail));
                    }
                    else
                    {
                        // For id could be used 'RemoteAccountGUID'.
                        folders.Add(new MailAppImportFolder(key.ToString(), path, FolderType.Mail));
                    }
                }
            }
            return folders;
        }

        private int CalculateTotalCount(MailAppImportFolder folder)
        {
            int count = 0;
            // A folder not marked for import counts as zero, even if its subfolders are selected.
            if (folder.Import)
            {
                var di = new DirectoryInfo(folder.PhysicalPath);
                if (di.Exists)
                {
                    // The recursive search counts every .emlx file below the path, including files
                    // in subfolders, whatever their selection state.
                    count += di.GetFiles("*.emlx", SearchOption.AllDirectories).Length;
                }
            }
            return count;
        }

        private void ImportFolder(cancel cancellationToken, IImportProgress progress, MailAppImportFolder importFolder, Storage.Application.Folder destinationFolder, SqliteConnection conn)
        {
            // Checked on entry and again after each subfolder, so cancellation stops the walk
            // between folders.
            if (cancellationToken.IsCancellationRequested)
            {
                throw new OperationCanceledException();
            }

            if (importFolder.Import)
            {
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Importing folder " + importFolder.DisplayName, "MAILAPP");

                // Messages are looked for inside the versioned subfolder named by the Mail
                // identifier; if that identifier is empty, the mailbox path itself is searched.
                var folder = new DirectoryInfo(Path.Combine(importFolder.PhysicalPath, MailAppImporter.GetLastVersionFolderId()));
                if (folder.Exists)
                {
                    // The query is lazy, so each later use of messageFiles lists the files again.
                    var messageFiles = folder.GetFiles("*.emlx", SearchOption.AllDirectories).Select(f => f.FullName);
                    Import.Eml.EmlImport import;
                    if (conn != null)
                    {
                        try
                        {
                            // Every file starts as MailFlags.None, so messages with no matching
                            // database row are still imported without states.
                            var filesToFlags = messageFiles.ToDictionary(f => f, f => MailFlags.None);

                            foreach (var file in messageFiles)
                            {
                                // The file name without its extension is the message's row id;
                                // 123.emlx looks up rowid 123, while 123.partial.emlx gives
                                // 123.partial, which finds no row.
                                var filename = Path.GetFileNameWithoutExtension(file);

                                using (var command = new SqliteCommand("SELECT read, flagged FROM messages WHERE rowid = @filename", conn))
                                {
                                    command.Parameters.AddWithValue("@filename", filename);
                                    using (var reader = command.ExecuteReader())
                                    {
                                        if (reader.Read())
                                        {
                                            MailFlags flags = MailFlags.None;
                                            // The columns are read as text, and only the value 1
                                            // sets a state; read and flagged are combined with OR,
                                            // so a message can have both.
                                            if (reader.GetString(0) == "1")
                                            {
                                                flags |= MailFlags.HasBeenRead;
                                            }
                                            if (reader.GetString(1) == "1")
                                            {
                                                flags |= MailFlags.Flagged;
                                            }
                                            filesToFlags[file] = flags;
                                        }
                                    }
                                }
                            }

                            import = new Import.Eml.EmlImport(filesToFlags);
                        }
                        catch (Exception ex)
                        {
                            import = new Import.Eml.EmlImport(messageFiles);
                            // Any failure while reading states drops all states for this folder,
                            // and its files are imported plainly.
                            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, ex.ToString(), "MAILAPP");
                        }
                    }
                    else
                    {
                        import = new Import.Eml.EmlImport(messageFiles);
                    }
                    
                    import.Import(cancellationToken, new ImportTargetFolder(destinationFolder),
                        new ImportProgressChain(progress, alreadyDone, totalCount, messageFiles.Count()));
                }
            }
            
            // Subfolders are visited even when this folder itself is not imported, so selected
            // descendants are still reached.
            var directories = importFolder.GetSubfolders();
            foreach (var subfolder in directories)
            {
                // A destination folder is created only when the subfolder or one of its
                // descendants is selected, so empty branches do not appear in storage.
                if (ContainsSomeSelectedFolders(subfolder))
                {
                    var destinationSubfolder = destinationFolder.CreateFolder(FolderType.Mail, subfolder.DisplayName);
                    // The same connection, possibly null, is passed down, so the whole tree is
                    // imported either with or without message states.
                    ImportFolder(cancellationToken, progress, (MailAppImportFolder)subfolder, destinationSubfolder, conn);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        throw new OperationCanceledException();
                    }
                }
            }
        }

        private static bool ContainsSomeSelectedFolders(IImportFolder directory)
        {
            // A null folder counts as having nothing selected.
            if (directory == null)
            {
                return false;
            }
            if (!directory.Import)
            {
                // An unselected folder is kept if any descendant at any depth is selected; Any
                // stops at the first match.
                return directory.GetSubfolders().Any(ContainsSomeSelectedFolders);
            }
            return true;
        }
    }
}
