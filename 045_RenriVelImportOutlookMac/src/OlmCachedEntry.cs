/*
 * Models a zip archive as an in-memory tree of root, folder and record nodes. A null zip entry
 * makes the root, while entries with an empty file name or a bare folder path make folders named
 * by their last path segment. Every other entry makes a record named by its file name. Children
 * are attached through AddEntryWithCheck and read back filtered by type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Compression;
using System.Linq;

namespace RenriVel.Import.OutlookMac
{
    [DebuggerDisplay("{Name} [{Type}]")]
    public class OlmCachedEntry
    {
        private List<OlmCachedEntry> childEntries;

        public EntryType Type { get; set; }

        public bool HasChildren => childEntries != null && childEntries.Count > 0;

        public OlmCachedEntry Parent { get; set; }
        public ZipArchiveEntry Entry { get; set; }
        public ZipArchive Archive { get; set; }
        public string Name { get; set; }
        public IEnumerable<OlmCachedEntry> ChildEntries => childEntries ??= [];

        public IEnumerable<OlmCachedEntry> SubFolders => ChildEntries.Where(e => e.Type == EntryType.Folder);

        public IEnumerable<OlmCachedEntry> Records => ChildEntries.Where(e => e.Type == EntryType.Record);

        /// <summary>
        /// For a folder, returns the first existing child with the same name, of any type, instead
        /// of adding it, so repeated paths merge into one node and the caller must continue with
        /// the returned node. Records are always appended, duplicates included.
        /// </summary>
        public OlmCachedEntry AddEntryWithCheck(OlmCachedEntry entry)
        {
            var childList = childEntries ??= [];
            if (entry.Type == EntryType.Folder)
            {
                var folder = childList.Where(e => e.Name == entry.Name).FirstOrDefault();

                if (folder != null)
                {
                    return folder;
                }
            }

            childList.Add(entry);
            return entry;
        }

        public OlmCachedEntry(ZipArchive archive, ZipArchiveEntry entry)
        {
            Archive = archive;
            Entry = entry;
            if (entry != null)
            {
                Type = GetEntryType(entry);
                Name = Type == EntryType.Record ? entry.Name : GetFolderNameFromPath(entry.FullName);
            }
            else
            {
                Type = EntryType.Root;
                Name = string.Empty;
            }
        }

        public OlmCachedEntry(ZipArchive archive, string folderPath)
        {
            Archive = archive;
            Type = EntryType.Folder;
            Name = GetFolderNameFromPath(folderPath);
        }

        public string GetFolderNameFromPath(string path)
        {
            var folderPath = path.TrimEnd('/');
            var folderEndIndex = folderPath.LastIndexOf('/');

            // Example: "Accounts/Inbox/" trims to "Accounts/Inbox", whose last slash is at 8,
            // giving "Inbox". With no slash, or only a leading one, the whole trimmed path is
            // returned.
            return folderEndIndex <= 0 ? folderPath : folderPath.Substring(folderEndIndex + 1);
        }

        private static EntryType GetEntryType(ZipArchiveEntry entry)
        {
            // A zip directory entry has an empty name after its last slash, which marks it as a
            // folder.
            if (string.IsNullOrEmpty(entry.Name))
            {
                return EntryType.Folder;
            }

            return EntryType.Record;
        }
    }
}
