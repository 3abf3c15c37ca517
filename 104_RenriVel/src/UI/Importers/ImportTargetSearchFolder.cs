/*
 * Import target that sends everything to the mail search-folder root. Both GetTargetFolder
 * overloads ignore their arguments and return that root, both import queues are built over it, and
 * CreateSearchFolder passes straight through to the account manager.
 */
using RenriVel.Import;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Importers
{
    /// <summary>
    /// A class that takes the import folder as a search folder
    /// </summary>
    public class ImportTargetSearchFolder : IImportTarget, IImportTargetSearchFolder
    {
        public ImportTargetSearchFolder()
        { }

        public Folder CreateSearchFolder(ItemType type, string name, QueryTextAndFolders query)
        {
            return Program.AccountManager.CreateSearchFolder(type, name, query);
        }

        public ImportQueue GetImportQueue(FolderType type, params string[] sourcePath)
        {
            return new UIImportQueue(GetTargetFolder(type, sourcePath), 1000, 1000000, 100, Program.Settings);
        }
        public ImportQueue GetImportQueue(SpecialFolderType specialFolderType)
        {
            return new UIImportQueue(GetTargetFolder(specialFolderType), 1000, 1000000, 100, Program.Settings);
        }
        public Folder GetTargetFolder(FolderType type, params string[] sourcePath)
        {
            // Folder type and source path are ignored, so imports from different source folders
            // all land in the same root.
            return Program.AccountManager.GetSearchFolderRoot(ItemType.Mail);            
        }            
        public Folder GetTargetFolder(SpecialFolderType specialFolderType)
        {
            return Program.AccountManager.GetSearchFolderRoot(ItemType.Mail);            
        }
    }
}
