/*
 * Represents one dbx folder for import by holding its folder record, opening the folder's own dbx
 * file and reading that file's message tree. Importer fills the parent and subfolder links after
 * construction. The path and special type produced here choose the destination queue. The file
 * stream stays open so that Items can read messages later.
 */
using RenriVel.Import;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace RenriVel.Import.Dbx;

internal class MailFolder : IImportFolder
{
    internal FolderInfo folderInfo;
    private FileHeader fileHeader;
    /// <summary>
    /// Null when the folder has no file name or its header's root pointer is 0, and Items then
    /// yields nothing.
    /// </summary>
    internal TreeCollection tree;
    /// <summary>
    /// Opened in the constructor and shared by the tree and every MailItem read from it; Importer
    /// disposes it once the folder is imported.
    /// </summary>
    internal Stream stream;
    internal List<MailFolder> subFolders;
    internal MailFolder parentFolder;

    public string InternalPath
    {
        get
        {
            if (parentFolder != null)
            {
                // Example: a LocalStore root gives "Local Folders/", and its child Work gives
                // "Local Folders/Work/".
                return parentFolder.InternalPath + Name + "/";
            }

            if (folderInfo.DataStore == "LocalStore")
            {
                return "Local Folders/";
            }

            return Name + "/";
        }
    }

    public string Name
    {
        get
        {
            // Slashes become underscores, so a name cannot add path segments.
            return folderInfo.Name.Replace('/', '_');
        }
    }

    public SpecialFolderType SpecialType
    {
        get
        {
            switch (folderInfo.SpecialType)
            {
                case 1: // inbox
                    return SpecialFolderType.Inbox;
                case 2: // outbox
                    return SpecialFolderType.Outbox;
                case 3: // sent items
                    return SpecialFolderType.Sent;
                case 4: // deleted items
                    return SpecialFolderType.Trash;
                case 5: // drafts
                    return SpecialFolderType.Draft;
                default:
                    // Any other code, including an absent one read as uint.MaxValue, becomes
                    // Undefined and is imported as a regular folder.
                    return SpecialFolderType.Undefined;
            }
        }
    }

    public MailFolder ParentFolder
    {
        get
        {
            return this.parentFolder;
        }
    }

    public MailItemCollection Items
    {
        get
        {
            // Returns a new collection on each call; the collection reads folderInfo on demand.
            return new MailItemCollection(this);
        }
    }

    public IEnumerable<MailFolder> Subfolders
    {
        get
        {
            return this.subFolders.AsReadOnly();
        }
    }

    public string DisplayName
    {
        get
        {
            return this.Name;
        }
    }

    public bool Import { get; set; }

    public FolderType FolderType
    {
        get
        {
            return FolderType.Mail;
        }
    }

    internal MailFolder(string rootFolder, FolderInfo folderInfo)
    {
        this.folderInfo = folderInfo;
        this.subFolders = new List<MailFolder>();
        if (!string.IsNullOrEmpty(folderInfo.FileName))
        {
            // A missing file throws FileNotFoundException, which Importer catches to skip this
            // folder.
            stream = File.Open(Path.Combine(rootFolder, folderInfo.FileName), FileMode.Open, FileAccess.Read, FileShare.Read);
            fileHeader = new FileHeader(stream);
            if (fileHeader.RootNodePtr != 0)
            {
                tree = new TreeCollection(stream, fileHeader.RootNodePtr);
            }
        }

        Import = true;
    }

    public IEnumerable<IImportFolder> GetSubfolders()
    {
        return Subfolders.Cast<IImportFolder>();
    }
}
