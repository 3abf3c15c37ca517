using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using RenriVel.Storage.Application;

namespace RenriVel.Importers.Dbx
{
  /// <summary>
  /// List of Emails in folder
  /// </summary>
  internal class MailFolder
  {
    /// <summary>
    /// The folder that is encapsulated
    /// </summary>
    internal FolderInfo folderInfo;

    /// <summary>
    /// Header of file containing encapsulated folder
    /// </summary>
    private FileHeader fileHeader;

    /// <summary>
    /// Tree collection containing all emails representing emails in this list
    /// </summary>
    internal TreeCollection tree;

    /// <summary>
    /// Input file stream that file is read from
    /// </summary>
    internal Stream stream;

    /// <summary>
    /// Subfolders of this folder
    /// </summary>
    internal List<MailFolder> subFolders;

    internal MailFolder parentFolder;

    /// <summary>
    /// The path to this folder in RenriVel's tree of folders
    /// </summary>
    public string InternalPath
    {
      get
      {
        if (parentFolder != null)
        {
          return parentFolder.InternalPath + Name + "/";
        }
        if (folderInfo.DataStore == "LocalStore")
        {
          return "Local Folders/";
        }
        return Name + "/";
      }
    }

    /// <summary>
    /// Name of this folder
    /// </summary>
    public string Name
    {
      get { return folderInfo.Name.Replace('/', '_'); }
    }

    /// <summary>
    /// Type of this folder
    /// </summary>
    public SpecialFolderType SpecialType
    {
      get
      {
        switch (folderInfo.SpecialType)
        {
          case 1: return SpecialFolderType.Inbox;
          case 2: return SpecialFolderType.Outbox;
          case 3: return SpecialFolderType.SentItems;
          case 4: return SpecialFolderType.DeletedItems;
          case 5: return SpecialFolderType.Drafts;
          default: return SpecialFolderType.None;
        }
      }
    }

    /// <summary>
    /// Parent folder
    /// </summary>
    public MailFolder ParentFolder
    {
      get { return parentFolder; }
    }

    /// <summary>
    /// Items in this folder
    /// </summary>
    public MailItemCollection Items
    {
      get { return new MailItemCollection(this); }
    }

    /// <summary>
    /// Subfolders of this folder
    /// </summary>
    public IEnumerable<MailFolder> Subfolders
    {
      get { return subFolders.AsReadOnly(); }
    }

    /// <summary>
    /// Creates a new MailFolder
    /// </summary>
    /// <param name="rootFolder">Path to root folder</param>
    /// <param name="folderInfo"><see cref="FolderInfo"/> description for this folder</param>
    internal MailFolder(string rootFolder, FolderInfo folderInfo)
    {
      this.folderInfo = folderInfo;

      subFolders = new List<MailFolder>();

      if (!string.IsNullOrEmpty(folderInfo.FileName))
      {
        stream = new FileStream(
          Path.Combine(
            rootFolder,
            folderInfo.FileName
          ),
          FileMode.Open,
          FileAccess.Read,
          FileShare.Read
        );

        fileHeader = new FileHeader(stream);
        if (fileHeader.RootNodePtr != 0)
        {
          this.tree = new TreeCollection(stream, fileHeader.RootNodePtr);
        }
      }
    }
  }
}
