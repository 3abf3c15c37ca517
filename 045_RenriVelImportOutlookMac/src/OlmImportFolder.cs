/*
 * Represents one selectable folder of the archive in a tree linked both ways. It holds the type
 * that decides how the folder is counted and imported, and maps that type to an importer.
 */
using RenriVel.Logging;
using RenriVel.Storage.Application;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace RenriVel.Import.OutlookMac
{
    [DebuggerDisplay("{DisplayName} ({FolderType}) [{ItemsCount}]")]
    public class OlmImportFolder : IImportFolder
    {
        private List<OlmImportFolder> subfolders = new List<OlmImportFolder>();

        public OlmImportFolder(string displayName, string fullPath)
        {
            DisplayName = displayName;
            // New folders default to Mail; readFolders changes the type only when the folder name
            // or content matches a known type.
            FolderType = FolderType.Mail;
            FullPath = fullPath;
        }

        public string DisplayName { get; private set; }
        public bool Import { get; set; }
        public FolderType FolderType { get; internal set; }
        internal string FullPath { get; private set; }

        public IEnumerable<IImportFolder> GetSubfolders() => subfolders;

        public OlmImportFolder ParentFolder { get; private set; }

        /// <summary>
        /// Returns a new importer for the folder's type, bound to the given cache node, or null for
        /// any other type.
        /// </summary>
        public Importer GetImporter(OlmCachedEntry entry)
        {
            if(FolderType == FolderType.Mail)
            {
                return new OlmMailImporter(entry);
            }
            if(FolderType == FolderType.Contact)
            {
                return new OlmContactImporter(entry);
            }
            if(FolderType == FolderType.Event)
            {
                return new OlmEventImporter(entry);
            }
            if(FolderType == FolderType.Task)
            {
                return new OlmTaskImporter(entry);
            }
            if(FolderType == FolderType.Note)
            {
                return new OlmNoteImporter(entry);
            }
            return null;
        }

        /// <summary>
        /// A node counts as root until AddSubfolder gives it a parent.
        /// </summary>
        public bool IsRootFolder { get { return ParentFolder == null; } }

        internal long ItemsCount { get; set; }

        /// <summary>
        /// Mail folders count their records directly, and zero when the cache node has no children.
        /// The other types ask their importer, which reads counts from the XML.
        /// </summary>
        internal void CountItems(OlmCachedEntry cachedEntry)
        {
            if (FolderType == FolderType.Mail)
            {
                ItemsCount = cachedEntry.HasChildren ? cachedEntry.Records.Count() : 0;
            }
            else if (FolderType == FolderType.Contact)
            {
                ItemsCount = new OlmContactImporter(cachedEntry).GetItemsCount();
            }
            else if (FolderType == FolderType.Event)
            {
                ItemsCount = new OlmEventImporter(cachedEntry).GetItemsCount();
            }
            else if (FolderType == FolderType.Task)
            {
                ItemsCount = new OlmTaskImporter(cachedEntry).GetItemsCount();
            }
            else if (FolderType == FolderType.Note)
            {
                ItemsCount = new OlmNoteImporter(cachedEntry).GetItemsCount();
            }
        }

        /// <summary>
        /// Joins display names below the root with '/': root &gt; Inbox &gt; Work gives
        /// "Inbox/Work", and the root itself gives an empty string.
        /// </summary>
        internal string GetDisplayFolderPath()
        {
            if(IsRootFolder)
            {
                return string.Empty;
            }
            if(ParentFolder != null && !ParentFolder.IsRootFolder)
            {
                return ParentFolder.GetDisplayFolderPath() + "/" + DisplayName;
            }
            return DisplayName;
        }

        internal OlmImportFolder GetSubfolder(string name)
        {
            return subfolders.Where(s => s.DisplayName == name).FirstOrDefault();
        }

        internal bool HasSubfolder(string name)
        {
            return subfolders.Where(s => s.DisplayName == name).Any();
        }

        /// <summary>
        /// Setting the parent link is what makes the child report itself as non-root.
        /// </summary>
        internal void AddSubfolder(OlmImportFolder folder)
        {
            folder.ParentFolder = this;
            subfolders.Add(folder);
        }
    }
}
