/*
 * Imports an archive file opened as a zip by mirroring its directory tree as selectable folders
 * and then sending each selected folder to an importer for its type. ReadFolders opens the zip and
 * builds a tree of cached entries with ReadZip and FindEntry. It turns that tree into
 * OlmImportFolder nodes whose type comes from the folder name at the top level or from the single
 * XML record a folder holds. Import reopens the zip, rebuilds the cache tree and walks the folder
 * tree and cache tree together in ImportFolder. Progress is reported against a total that counts
 * only folders marked for import.
 */
using RenriVel.Import.OutlookMac.Resources;
using RenriVel.Logging;
using RenriVel.Storage.Application;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;

namespace RenriVel.Import.OutlookMac
{
    public class OlmFileImporter : Importer, IImporterWithFolders
    {
        /// <summary>
        /// Maps the name of a folder's only XML record to the folder type, with case-sensitive
        /// lookups. Contact and group records both map to contacts.
        /// </summary>
        internal static Dictionary<string, RenriVel.Storage.Application.FolderType> xmlToFolderType
            = new Dictionary<string, FolderType>
            {
                { "Contacts.xml", FolderType.Contact },
                { "Groups.xml", FolderType.Contact },
                { "Calendar.xml", FolderType.Event },
                { "Tasks.xml", FolderType.Task },
                { "Notes.xml", FolderType.Note },
            };

        /// <summary>
        /// Maps folder names to types; consulted only for direct children of the root folder.
        /// </summary>
        private static Dictionary<string, RenriVel.Storage.Application.FolderType> folderNameToFolderType
            = new Dictionary<string, FolderType>
            {
                { "Address Book", FolderType.Contact },
                { "Calendar", FolderType.Event },
                { "Notes", FolderType.Note },
                { "Tasks", FolderType.Task },
            };

        internal static string AttachmentsFolder = "com.microsoft.__Attachments";
        internal static string MessagesFolder = "com.microsoft.__Messages";
        /// <summary>
        /// Folders whose contents are treated as belonging to their parent. readFolders lifts their
        /// children up a level, and ImportFolder searches inside them when a subfolder is not found
        /// directly.
        /// </summary>
        private static List<string> SkippedFolders = new List<string> { MessagesFolder, AttachmentsFolder };

        private string olmFile;
        private OlmImportFolder rootFolder;
        /// <summary>
        /// Running item count of folders already imported, used to offset each folder's progress.
        /// </summary>
        private long alreadyDone;
        /// <summary>
        /// -1 marks the total as not computed yet.
        /// </summary>
        private long totalCount = -1;

        public OlmFileImporter(string olmFile)
			=> this.olmFile = olmFile;

        [MemberNotNull(nameof(rootFolder))]
        public IImportFolder GetFolders()
        {
            // The folder tree is built on first request and reused afterwards, along with any
            // Import flags the caller sets on it.
            if (rootFolder == null)
            {
                ReadFolders();
            }

            return rootFolder;
        }

        [MemberNotNull(nameof(rootFolder))]
        public override long GetCountEstimate()
        {
            if (rootFolder == null)
            {
                ReadFolders();
            }

            // Computed once and then cached in totalCount.
            if (totalCount < 0)
            {
                return totalCount = CalculateTotalCount((OlmImportFolder)GetFolders());
            }
            return totalCount;
        }

        public override void Import(CancellationToken cancellationToken, IImportTarget importTarget, IImportProgress progress)
        {
            alreadyDone = 0;
            totalCount = GetCountEstimate();
            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Before import", "OUTLOOK_MAC");
            if (!File.Exists(olmFile))
            {
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "The path " + olmFile + " does not exist", "OUTLOOK_MAC");
                return;
            }

            try
            {
                // The archive is reopened and its cache tree rebuilt here, because ReadFolders
                // keeps only the folder nodes. Importers read from the archive during the walk, so
                // it stays open until ImportFolder returns.
                ZipArchive zip = ReadZip(olmFile, out OlmCachedEntry root);
                using (zip)
                {
                    ImportFolder(cancellationToken, importTarget, progress, rootFolder, new string[0], root);
                }
            }
            catch (Exception exc)
            {
                // Any failure ends the walk and is only logged. This includes the cancellation
                // exception thrown by ImportFolder.
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, exc.ToString(), "OUTLOOK_MAC");
            }

            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Import finished", "OUTLOOK_MAC");
        }

        /// <summary>
        /// Walks the folder tree and the cache tree side by side, importing a folder before its
        /// subfolders. basePath grows by each display name so target folders mirror the archive
        /// hierarchy. A null cache node ends that branch.
        /// </summary>
        private void ImportFolder(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress, OlmImportFolder folder, string[] basePath, OlmCachedEntry cachedEntry)
        {
            if(cachedEntry == null)
            {
                return;
            }
            // Only folders flagged for import with a nonzero type are imported. Unflagged folders
            // are still walked for selected descendants.
            if (folder.Import && folder.FolderType != 0)
            {
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Before import folder " + folder.DisplayName, "OUTLOOK_MAC");
                var importFolder = target.GetTargetFolder(folder.FolderType, basePath);
                if (importFolder != null)
                {
                    // The chained progress maps the folder importer's own reports into the overall
                    // range. With folders of 10 and 5 items, the second starts at 10 of 15.
                    folder.GetImporter(cachedEntry)?
                        .Import(cancellationToken, new ImportTargetFolder(importFolder), new ImportProgressChain(progress, alreadyDone, totalCount, folder.ItemsCount));
                    // The folder's counted items are added even if its importer is null or imports
                    // fewer items, which keeps the running total in step with totalCount.
                    alreadyDone += folder.ItemsCount;
                    progress.Report(alreadyDone, totalCount, importFolder.DisplayName);
                }
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "After import folder", "OUTLOOK_MAC");
            }

            foreach (OlmImportFolder subFolder in folder.GetSubfolders())
            {
                // Subtrees with nothing selected are skipped entirely.
                if (containsSomeSelectedFolders(subFolder))
                {
                    var cachedSubFolder = cachedEntry.SubFolders
                       .Where(s => s.Name == subFolder.DisplayName)
                       .FirstOrDefault();

                    // readFolders flattened skipped folders, so a folder shown under this node may
                    // sit inside one of them in the cache tree; those are searched next.
                    if (cachedSubFolder == null)
                    {
                        foreach (var skippedFolder in cachedEntry.SubFolders
                            .Where(s => SkippedFolders.Contains(s.Name)))
                        {
                            cachedSubFolder = skippedFolder.SubFolders
                                .Where(s => s.Name == subFolder.DisplayName)
                                .FirstOrDefault();

                            if (cachedSubFolder != null)
                            {
                                break;
                            }
                        }
                    }

                    if (cachedSubFolder != null)
                    {
                        ImportFolder(cancellationToken, target, progress, subFolder, basePath.Concat(new[] { subFolder.DisplayName }).ToArray(), cachedSubFolder);
                    }
                    // Cancellation is checked after each selected subfolder and throws, unwinding
                    // the whole recursion.
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }
        }

        /// <summary>
        /// True when the folder or any descendant is flagged for import; a null folder counts as
        /// none.
        /// </summary>
        private bool containsSomeSelectedFolders(IImportFolder folder)
        {
            if (folder == null)
            {
                return false;
            }

            if (folder.Import)
            {
                return true;
            }

            foreach (var subFolder in folder.GetSubfolders())
            {
                if (containsSomeSelectedFolders(subFolder))
                {
                    return true;
                }
            }

            return false;
        }

        [MemberNotNull(nameof(rootFolder))]
        private void ReadFolders()
        {
            // The root node is assigned before any check, so callers get an empty tree, not null,
            // when the file is missing or unreadable.
            rootFolder = new OlmImportFolder(Olm.OlmDataFile, string.Empty);
            if (!File.Exists(olmFile))
            {
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "The path " + olmFile + " does not exists", "OUTLOOK_MAC");
                return;
            }

            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Before reading folders", "OUTLOOK_MAC");
            try
            {
                ZipArchive zip = ReadZip(olmFile, out OlmCachedEntry root);
                using (zip)
                {
                    readFolders(rootFolder, root);
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, exc.ToString(), "OUTLOOK_MAC");
            }
            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "After reading folders", "OUTLOOK_MAC");
        }

        /// <summary>
        /// Builds the cache tree: a root with no zip entry, and each archive entry attached under
        /// its parent path, with intermediate folder nodes created as needed. The returned archive
        /// belongs to the caller, which disposes it.
        /// </summary>
        private ZipArchive ReadZip(string file, out OlmCachedEntry root)
        {
            var archive = ZipFile.OpenRead(file);
            root = new OlmCachedEntry(archive, (ZipArchiveEntry)null);
            foreach (var entry in archive.Entries)
            {
                var cachedEntry = new OlmCachedEntry(archive, entry);
                var parent = FindEntry(root, GetParentPath(entry));
                parent.AddEntryWithCheck(cachedEntry);
            }

            return archive;
        }

        /// <summary>
        /// Walks to the node for a '/'-separated path, creating nodes that are missing. For "a/b"
        /// with nothing cached, it creates "a" under the root and then "a/b" under it, each named
        /// with its full prefix. An empty or null path means the root.
        /// </summary>
        private static OlmCachedEntry FindEntry(OlmCachedEntry root, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return root;
            }
            var parts = path.Split('/');
            OlmCachedEntry cursor = root;
            for (int index = 0; index < parts.Length; index++)
            {
                OlmCachedEntry child = null;
                if (root.HasChildren)
                {
                    child = cursor.SubFolders.Where(s => s.Name == parts[index]).FirstOrDefault();
                }
                if (child != null)
                {
                    cursor = child;
                }
                else
                {
                    var fullName = new StringBuilder(path.Length);
                    for (int f = 0; f <= index; f++)
                    {
                        if (f > 0)
                        {
                            fullName.Append('/');
                        }
                        fullName.Append(parts[f]);
                    }
                    child = new OlmCachedEntry(root.Archive, fullName.ToString());
                    // The walk continues from the node that AddEntryWithCheck returns.
                    child = cursor.AddEntryWithCheck(child);
                    cursor = child;
                }
            }

            return cursor;
        }

        public static EntryType GetEntryType(ZipArchiveEntry entry)
        {
            // Zip directory entries end with '/', which gives them an empty Name.
            if (string.IsNullOrEmpty(entry.Name))
            {
                return EntryType.Folder;
            }

            return EntryType.Record;
        }

        public static string GetParentPath(ZipArchiveEntry entry)
        {
            // Trailing slashes are trimmed first so a directory entry's parent is found: "a/b/"
            // gives "a" and "a/b/c.xml" gives "a/b". A top-level entry returns null, which
            // FindEntry treats as the root.
            int index = entry.FullName.Trim('/').LastIndexOf('/');
            if (index >= 0)
            {
                return entry.FullName.Substring(0, index);
            }

            return null;
        }

        /// <summary>
        /// Turns cache nodes into folder nodes, depth first.
        /// </summary>
        private void readFolders(OlmImportFolder parentFolder, OlmCachedEntry parentEntry)
        {
            if (!parentEntry.HasChildren)
            {
                return;
            }

            foreach (var entry in parentEntry.SubFolders)
            {
                if (SkippedFolders.Contains(entry.Name))
                {
                    // Children of a skipped folder are attached to the current parent, not to a
                    // node of their own.
                    readFolders(parentFolder, entry);
                    continue;
                }
                var folder = new OlmImportFolder(entry.Name, null);
                parentFolder.AddSubfolder(folder);
                FolderType expectedFolderType;

                // Names such as Calendar set the type only for top-level folders. Deeper folders
                // keep the Mail default unless their contents decide otherwise.
                if (parentFolder.IsRootFolder && folderNameToFolderType.TryGetValue(entry.Name, out expectedFolderType))
                {
                    folder.FolderType = expectedFolderType;
                }

                //Check contents to determine folder type
                if (entry.Records.Count() == 1 && xmlToFolderType.TryGetValue(entry.Records.First().Name, out FolderType type))
                {
                    folder.FolderType = type;
                }

                // Counting must come after the type is decided, because CountItems picks its
                // counting method by type.
                folder.CountItems(entry);

                readFolders(folder, entry);
            }
        }

        /// <summary>
        /// Sums item counts of flagged folders over the whole tree. A flagged parent with 4 items
        /// and a flagged child with 6 gives 10; unflagged folders add nothing, but their
        /// descendants are still visited.
        /// </summary>
        private long CalculateTotalCount(OlmImportFolder folder)
        {
            if (folder == null)
            {
                return 0;
            }
            return (folder.Import ? folder.ItemsCount : 0) + folder.GetSubfolders().Sum(subdir => CalculateTotalCount(subdir as OlmImportFolder));
        }
    }
}
