using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;

namespace RenriVel.Importers.Outlook
{
    /// <summary>
    /// One Outlook folder in the tree that the import reads from the Outlook session, with the
    /// user's choice whether to import it. A folder is told apart by its folder path together with
    /// the path of the data file (store) it lies in.
    /// </summary>
    public class OutlookImportFolder
    {
        public OutlookImportFolder(string folderPath, string name, OlItemType defaultItemType, string storePath)
        {
            FolderPath = folderPath;
            Name = name;
            DefaultItemType = defaultItemType;
            StorePath = storePath;
        }

        public string FolderPath { get; }

        public string Name { get; }

        /// <summary>
        /// The kind of item the folder holds by default (mail, contacts, calendar...).
        /// </summary>
        public OlItemType DefaultItemType { get; }

        public string StorePath { get; }

        /// <summary>
        /// Whether the user chose to import this folder.
        /// </summary>
        public bool Import { get; set; }

        public List<OutlookImportFolder> SubFolders { get; } = new List<OutlookImportFolder>();
    }
}
