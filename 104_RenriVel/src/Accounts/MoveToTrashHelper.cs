/*
 * Finds trash destinations and moves items or whole folders into them. The trash is taken from the
 * source folder's special folder of the matching folder type, with the fallback mail account's
 * trash used when none is found.
 */
using RenriVel.Storage.Application;
using System.Threading;
using System;

namespace RenriVel.Accounts
{
    public static class MoveToTrashHelper
    {
        public static Folder GetTrashFolderWithFallback(FolderType folderType, Folder sourceFolder)
        {
            Folder trashFolder = sourceFolder.GetSpecialFolderOfType(SpecialFolderType.Trash, true, folderType);

            if (trashFolder == null)
            {
                // Reached when the source folder yields no trash folder of its type.
                trashFolder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Trash, true);
            }

            return trashFolder;
        }

        /// <summary>
        /// Moves the given items of the collection into the trash for the collection's folder.
        /// </summary>
        public static void MoveItemsToTrash<TItem, TStorageItem>(ItemCollection<TItem, TStorageItem> collection, IEnumerable<TItem> items)
            where TItem : Item<TItem, TStorageItem>, new()
            where TStorageItem : Storage.Data.IRepositoryItemWithFolder, Storage.Data.ICategorizableRepositoryItem
        {
            Folder trashFolder = GetTrashFolderWithFallback(collection.Folder.Type, collection.Folder);
            // The items are materialized into a list before the single MoveRange call.
            collection.MoveRange(items.ToList(), trashFolder);
        }
        
        public static void MoveFolderToTrash(Folder folder, CancellationToken cancellationToken)
        {
            // Folders tied to a category, and folders already inside trash or spam, are deleted
            // outright instead of being moved.
            if (folder.AssociatedCategoryName != null || folder.IsTrashSubfolder || folder.IsSpamSubfolder)
            {
                folder.Delete();
                return;
            }

            var trashFolder = MoveToTrashHelper.GetTrashFolderWithFallback(folder.Type, folder);

            // If the trash folder has the Virtual flag, only the folder's content is moved there;
            // otherwise the folder itself is moved under the trash.
            if ((trashFolder.dataObject.Flags & Storage.FolderFlags.Virtual) != 0)
            {
                folder.MoveContentToTrash(trashFolder);
            }
            else
            {
                folder.Move(trashFolder);
            }
        }
    }
}
