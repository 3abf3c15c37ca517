/*
 * Wraps one folder of a PST file read through XstReader so it can be shown and selected as a node
 * in an import folder tree. The constructor works out the folder type, and if that fails the
 * folder starts out deselected with the default type. Subfolders are built on first request and
 * cached, so any Import flag a caller sets on a child survives later tree walks.
 */
using RenriVel.Storage.Application;
using System.Collections.Generic;
using System.Linq;
using XstReader;
using Folder = XstReader.Folder;

namespace RenriVel.Import.Pst
{
    internal class PstImportFolder : IImportFolder
    {
        private readonly Folder folder;
        private List<IImportFolder>? subfolders;
        private readonly FolderType folderType;

        private static string[] ignoredFolderTypes = new[] { "IPF.Configuration", "IPF.Note.OutlookHomepage", "IPF.Journal" };

        #region Constructors

        public PstImportFolder(Folder folder)
        {
            this.folder = folder;

            Import = true;

            try
            {
                folderType = Helper.DetermineFolderType(folder);
            }
            catch
            {
                Import = false;
                folderType = default;
            }
        }

        #endregion

        #region Properties

        public string DisplayName
        {
            get
            {
                return folder.Name ?? folder.Comment ?? string.Empty;
            }
        }

        public bool Import
        {
            get;
            set;
        }

        #endregion

        #region Methods

        public IEnumerable<IImportFolder> GetSubfolders()
        {
            // Subfolders are filtered by exact, case-sensitive match of their container class
            // against the ignore list. The list is built only once, so repeated calls return the
            // same child objects.
            subfolders ??= new List<IImportFolder>(folder.Folders.Where(f => !ignoredFolderTypes.Contains(f.ContainerClass)).Select(f => new PstImportFolder(f)));

            return subfolders;
        }

        public bool HasSubfolders()
        {
            return GetSubfolders().Count() > 0;
        }

        public Folder Folder => folder;
        public FolderType FolderType => folderType;

        #endregion
    }
}
